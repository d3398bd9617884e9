/*
 * Lets the user pick an inventory item by clicking it or with the Choose button; the caller reads
 * item and itemName once DialogResult is true.
 */
using System.Windows;
using System.Windows.Input;
using PosExecutable.Models;
using Torlatec.ClientTools.DataModel;

namespace Xpress.Controls.Base;

public partial class EditViewItemList
{
    public string item, itemName;
    private MainControlViewModel vm => (MainControlViewModel)DataContext;

    public EditViewItemList()
    {
        InitializeComponent();
        SearchTextBox.Focus();
    }

    private void Items_OnItemSelected(object sender, MouseButtonEventArgs e)
    {
        // Ignores clicks on anything not bound to an inventory item, such as empty list space.
        if (((FrameworkElement)e.OriginalSource).DataContext is not InvItemClient) return;

        InvItemClient chosenItem = ((FrameworkElement)e.OriginalSource).DataContext as InvItemClient;
        
        item = chosenItem.Item;
        itemName = chosenItem.Name;
        DialogResult = true;
        Close();
    }


    private void btnClose_Click(object sender, RoutedEventArgs e)
    {
        // Clears the shared view model's search so the next opening starts unfiltered.
        vm.SearchString = "";
        DialogResult = false;
        Close();
    }

    private void Choose_OnClick(object sender, RoutedEventArgs e)
    {
        if (ItemList.SelectedItem is not InvItemClient chosenItem) return;
        item = chosenItem.Item;
        itemName = chosenItem.Name;
        DialogResult = true;
        vm.SearchString = "";
        Close();
    }

    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        // Sends the search box text to the view model only when this button is clicked.
        vm.SearchString = SearchTextBox.Text;
    }
}
