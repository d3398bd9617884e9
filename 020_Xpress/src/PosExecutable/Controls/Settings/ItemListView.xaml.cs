/*
 * Shows the item list with a search box. Clicking an item without variations adds it to the sale
 * through MainLayout. Clicking an item with variations loads them into the view model, builds a
 * view over them and switches the settings panel to the variation list. The search button copies
 * the text box into the view model's SearchString, and the control declares a direct AddItem
 * routed event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Helpers;
using MaterialDesignThemes.Wpf;
using PosExecutable.Models;
using ZenmeTor.System;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Xpress.Models;

namespace PosExecutable.Controls.Settings;

/// <summary>
///     Interaction logic for ItemListView.xaml
/// </summary>
public partial class ItemListView : UserControl
{
    public ItemListView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Casts DataContext on every access, so it throws if the context is not a
    /// MainControlViewModel.
    /// </summary>
    private MainControlViewModel vm => (MainControlViewModel)DataContext;

    private async void Items_OnItemSelected(object sender, MouseButtonEventArgs e)
    {
        // Ignores clicks whose source element is not bound to an inventory item.
        if (!(((FrameworkElement) e.OriginalSource).DataContext is InvItemClient))
            return;

        var item = ((FrameworkElement) e.OriginalSource).DataContext as InvItemClient;
        if (item is null)
            return;

        if(Globals.ErMedVoruafbrigdi(item) is false) //Check if the item should have variations
        {
            MainLayout._singleton.BackPanel_OnInvItemSelected(item, EventArgs.Empty);
        }
        else
        {
            //Item with variations
            vm.afbrigdivorunnar.Clear();
            // The list was cleared just above so that earlier variations don't remain. This await
            // must finish before the view is created over the collection.
            await Globals.GetItemVariations(item);

            vm.MainVarItems = new CollectionViewSource { Source = vm.afbrigdivorunnar }.View;
            ((MainControlViewModel)Globals.VM).ActiveSettingsPanel = "VarItemList";
        }
    }

    /// <summary>
    /// With the Direct strategy, only handlers attached to this control itself receive AddItem.
    /// </summary>
    public static readonly RoutedEvent AddItemEvent =
        EventManager.RegisterRoutedEvent("AddItem", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(ItemListView));

    public event RoutedEventHandler AddItem
    {
        add => AddHandler(AddItemEvent, value);
        remove => RemoveHandler(AddItemEvent, value);
    }

    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        ((MainControlViewModel) DataContext).SearchString = SearchTextBox.Text;
    }

    /// <summary>
    /// Moves focus to the search box and selects its text, so typing replaces the previous query.
    /// </summary>
    private void UIElement_OnGotFocus(object sender, RoutedEventArgs e)
    {
        SearchTextBox.Focus();
        SearchTextBox.SelectAll();
        e.Handled = true;
    }
}
