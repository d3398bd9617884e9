/*
 * Code-behind for the variant item list in the settings drawer: a click on a variant row hands
 * that variant to the main layout, and the search box feeds the view model's search string.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PosExecutable.Models;
using Torlatec.ClientTools.DataModel;

namespace PosExecutable.Controls.Settings;

public partial class VarItemListView : UserControl
{
    /// <summary>
    /// Direct routing raises AddItem only on this control, not on its ancestors.
    /// </summary>
    public static readonly RoutedEvent AddItemEvent =
        EventManager.RegisterRoutedEvent("AddItem", RoutingStrategy.Direct,
            typeof(RoutedEventHandler), typeof(VarItemListView));

    public VarItemListView()
    {
        InitializeComponent();
    }
    MainControlViewModel vm => DataContext as MainControlViewModel;
    private void Items_OnItemSelected(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        // Clicks on anything whose data context is not a variant detail are ignored.
        if (!(((FrameworkElement)e.OriginalSource).DataContext is InvVariantDetailClient)) return;
        var detail = ((FrameworkElement)e.OriginalSource).DataContext as InvVariantDetailClient;
        if(detail!=null)
            MainLayout._singleton.BackPanel_OnInvItemSelected(detail, System.EventArgs.Empty);
    }

    public event RoutedEventHandler AddItem
    {
        add => AddHandler(AddItemEvent, value);
        remove => RemoveHandler(AddItemEvent, value);
    }

    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        ((MainControlViewModel)DataContext).SearchString = SearchTextBox.Text;
    }

    /// <summary>
    /// Any focus reaching this element is moved into the search box with its text selected, and the
    /// event is marked handled so it stops here.
    /// </summary>
    private void UIElement_OnGotFocus(object sender, RoutedEventArgs e)
    {
        SearchTextBox.Focus();
        SearchTextBox.SelectAll();
        e.Handled = true;
    }
}
