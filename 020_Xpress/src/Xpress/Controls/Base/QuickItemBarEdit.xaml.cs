/*
 * Edits the quick-item button bar on the sale screen's edit grid. A click loads a button into the
 * edit panel and its live preview, Edit writes the panel's values back to that slot, and Remove
 * empties it. A double-click followed by a click on another button swaps the two slots. Every
 * write goes to vm.QuickItemBarItems at the item's Position and sets QuickItemsIsEdited, which
 * Save and Exit checks before serializing the bar and the categories into the branch settings.
 */
using PosExecutable.Models;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ColorPicker;
using PosExecutable.Controls;
using ZenmeTor.Service;
using ZenmeTor.System;
using Torlatec.ClientTools.DataModel;
using Xpress.Models;
using ColorConverter = System.Windows.Media.ColorConverter;

namespace Xpress.Controls.Base;

public partial class QuickItemBarEdit : UserControl
{
    /// <summary>
    /// Casts DataContext on every access, so the control must be bound to a MainControlViewModel
    /// before any handler runs, or the cast throws.
    /// </summary>
    private MainControlViewModel vm => (MainControlViewModel)DataContext;
    /// <summary>
    /// Button last clicked. Edit, Remove and the swap all write to the list slot at its Position,
    /// so they rely on a click having set it first.
    /// </summary>
    private QuickItem? currentSelectedItem;
    
    /// <summary>
    /// Copy of the double-clicked button's values, so the swap still has them after that slot is
    /// overwritten.
    /// </summary>
    private QuickItem? switchItem;

    private bool changed;
    
    /// <summary>
    /// Set by the double-click handler so that the click arriving with the double-click is ignored
    /// rather than taken as the swap target.
    /// </summary>
    private bool doubleClicked;
    
    /// <summary>
    /// True between a double-click and the next single click, which then performs the swap.
    /// </summary>
    private bool switchItemSet;

    public QuickItemBarEdit()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Writes the button layout, and the categories that the edit grid's other editor edits under
    /// the same flag, back to the branch settings only when something changed; the sale bar shows
    /// when a button has a product. It always returns to the sale screen.
    /// </summary>
    private async void SaveAndExit_OnClick(object sender, RoutedEventArgs e)
    {
        if (vm.QuickItemsIsEdited == true)
        {
            var capi = MainLayout.GetApi;
            await capi.Query<XpressSettings>();
            var s = Newtonsoft.Json.JsonConvert.SerializeObject(vm.QuickItemBarItems);
            vm.BranchConfig!.QuickItems = s;
            vm.BranchConfig.QuickJson = Newtonsoft.Json.JsonConvert.SerializeObject(vm.QuickCategories);
            vm.ShowQuickItemBar = vm.QuickItemBarItems.Any(o => o.Product != null);
            await capi.Update(vm.BranchConfig);
            // Cleared only after the update is awaited, so if saving throws the flag stays set and
            // a later Save and Exit writes again.
            vm.QuickItemsIsEdited = false;
        }

        vm.setMainLayoutVisibility(MainLayoutGrid.PosGrid);
    }

    private void QuickItems_OnClick(object sender, RoutedEventArgs e)
    {
        // OriginalSource is the element actually clicked inside the bar; clicks on anything not
        // bound to a QuickItem are ignored.
        var item = (FrameworkElement)e.OriginalSource;

        if (item.DataContext is not QuickItem)
            return;
        
        
        var qitem = (QuickItem)item.DataContext;
        
        // Recorded before the early returns, so even the click that completes a double-click or a
        // swap becomes the target for Edit and Remove.
        this.currentSelectedItem = qitem;

        if (doubleClicked)
        {
            doubleClicked = false;
            return;
        }

        // The double-clicked slot takes this button's values, then this slot takes the snapshot in
        // switchItem, so the first slot's old values are still available. Double-clicking a button
        // and then clicking that same button writes its own values back, leaving it unchanged.
        if (switchItemSet)
        {
            switchItemSet = false;

            vm.QuickItemBarItems[switchItem!.Position].Product = currentSelectedItem.Product;
            // An empty slot stores "" as its item code rather than null.
            vm.QuickItemBarItems[switchItem!.Position].Item = currentSelectedItem.Product == null ? "" : currentSelectedItem.Product.Item;
            vm.QuickItemBarItems[switchItem!.Position].Text = currentSelectedItem.Text;
            vm.QuickItemBarItems[switchItem!.Position].Color = currentSelectedItem.Color;
            vm.QuickItemBarItems[switchItem!.Position].TextColor = currentSelectedItem.TextColor;
            vm.QuickItemBarItems[switchItem!.Position].Bold = currentSelectedItem.Bold;
            vm.QuickItemBarItems[switchItem!.Position].Underline = currentSelectedItem.Underline;
            vm.QuickItemBarItems[switchItem!.Position].Italic = currentSelectedItem.Italic;
            
            vm.QuickItemBarItems[currentSelectedItem!.Position].Product = switchItem!.Product;
            vm.QuickItemBarItems[currentSelectedItem!.Position].Item = switchItem.Product == null ? "" : switchItem.Product.Item;
            vm.QuickItemBarItems[currentSelectedItem!.Position].Text = switchItem.Text;
            vm.QuickItemBarItems[currentSelectedItem!.Position].Color = switchItem.Color;
            vm.QuickItemBarItems[currentSelectedItem!.Position].TextColor = switchItem.TextColor;
            vm.QuickItemBarItems[currentSelectedItem!.Position].Bold = switchItem.Bold;
            vm.QuickItemBarItems[currentSelectedItem!.Position].Underline = switchItem.Underline;
            vm.QuickItemBarItems[currentSelectedItem!.Position].Italic = switchItem.Italic;
            
            switchItem = null;
            
            vm.QuickItemsIsEdited = true;

            return;
        }
        
        
        
        // Only a button with a product shows an item code; an empty slot clears the text box.
        if (qitem.Product != null)
        {
            ItemTextBox.Text = qitem.Item;
        }
        else
        {
            ItemTextBox.Text = "";
        }
        
        Text.Text = qitem.Text;

        BoldToggle.IsSelected = qitem.Bold;
        
        ItalicToggle.IsSelected = qitem.Italic;
        
        UnderlineToggle.IsSelected = qitem.Underline;        
        
        // Colors are stored as strings, either names such as "White" or the "#AARRGGBB" form that
        // Color.ToString produces in EditButton_OnClick, and both parse here; a string that does
        // not parse throws.
        BackgroundColor.SelectedColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString(qitem.Color)!;
        TextColor.SelectedColor = (Color)ColorConverter.ConvertFromString(qitem.TextColor)!;
        
                
        var converter = new System.Windows.Media.BrushConverter();
        
        // The preview copies the stored styling, so the panel opens showing the button as it looks
        // now.
        previewButton.Background  = (Brush)converter.ConvertFromString(qitem.Color)!;
        previewButtonText.Foreground = (Brush)converter.ConvertFromString(qitem.TextColor)!;
        previewButtonText.Text = qitem.Text;
        
        previewButtonText.FontWeight = qitem.Bold ? FontWeights.Bold : FontWeights.Normal;
        previewButtonText.FontStyle = qitem.Italic ? FontStyles.Italic : FontStyles.Normal;
        previewButtonText.TextDecorations = qitem.Underline ? TextDecorations.Underline : null;

        // Hidden then Visible makes the panel go through a visibility change even when it was
        // already open for another button.
        EditPanel.Visibility = Visibility.Hidden;
        EditPanel.Visibility = Visibility.Visible;
    }
    
    private void Text_OnTextChanged(object sender, TextChangedEventArgs e)
    {
        // Updates only the preview; the slot's text changes only when Edit is pressed.
        var textBox = (TextBox)sender;

        previewButtonText.Text = textBox.Text;
    }

    private void PickerControlBase_OnColorChanged(object sender, RoutedEventArgs e)
    {
        Color selectedColor = ((PortableColorPicker)sender).SelectedColor;

        var converter = new System.Windows.Media.BrushConverter();

        Brush brush = (Brush)converter.ConvertFromString(selectedColor.ToString())!;

        // Pickers are told apart by name: the one named BackgroundColor colors the preview button,
        // and any other picker colors its text. Passing the color's "#AARRGGBB" string through
        // BrushConverter yields a brush of that color.
        if (((PortableColorPicker)sender).Name == "BackgroundColor")
        {
            previewButton.Background = brush;
        }
        else
        {
            previewButtonText.Foreground = brush;
        }
    }
    
    private void ToggleButton_OnSelected(object sender, RoutedEventArgs e)
    {
        ListBoxItem button = (ListBoxItem)sender;
        
        // Toggles are told apart by name, and any toggle other than Bold and Italic is treated as
        // the underline toggle. IsSelected is read each time, so the preview follows the toggle's
        // current state.
        if (button.Name == "BoldToggle")
        {
            previewButtonText.FontWeight = button.IsSelected ? FontWeights.Bold : FontWeights.Normal;
        }
        else if (button.Name == "ItalicToggle")
        {
            previewButtonText.FontStyle = button.IsSelected ? FontStyles.Italic : FontStyles.Normal;
        }
        else
        {
            previewButtonText.TextDecorations = button.IsSelected ? TextDecorations.Underline : null;
        }
    }

    private void EditButton_OnClick(object sender, RoutedEventArgs e)
    {
        // The product is found by exact item-code match; SingleOrDefault gives null when none
        // matches and throws when several do.
        var product = vm.AllItems.SingleOrDefault(i => i.Item == ItemTextBox.Text);
        var text = Text.Text;
        var colorText = BackgroundColor.SelectedColor.ToString();
        var colorTextText = TextColor.SelectedColor.ToString();
        var bold = BoldToggle.IsSelected;
        var italic = ItalicToggle.IsSelected;
        var underline = UnderlineToggle.IsSelected;

        // Nothing is written unless the code matches a product and the label is not empty. The
        // panel closes either way, so an unmatched code is dropped without a message.
        if (product != null && text != "" && colorText != "" && colorTextText != "")
        {
            vm.QuickItemBarItems[currentSelectedItem!.Position].Product = product;
            vm.QuickItemBarItems[currentSelectedItem!.Position].Item = product.Item;
            vm.QuickItemBarItems[currentSelectedItem!.Position].Text = text;
            vm.QuickItemBarItems[currentSelectedItem!.Position].Color = colorText;
            vm.QuickItemBarItems[currentSelectedItem!.Position].TextColor = colorTextText;
            vm.QuickItemBarItems[currentSelectedItem!.Position].Bold = bold;
            vm.QuickItemBarItems[currentSelectedItem!.Position].Italic = italic;
            vm.QuickItemBarItems[currentSelectedItem!.Position].Underline = underline;

            vm.QuickItemsIsEdited = true;
        }
        

        EditPanel.Visibility = Visibility.Hidden;
    }
    

    private void RemoveButton_OnClick(object sender, RoutedEventArgs e)
    {
        // Resets the slot to the empty state: no product, empty code and label, white background,
        // black text and no styling. The save step's ShowQuickItemBar check counts such slots as
        // unused.
        vm.QuickItemBarItems[currentSelectedItem!.Position].Product = null;
        vm.QuickItemBarItems[currentSelectedItem!.Position].Item = "";
        vm.QuickItemBarItems[currentSelectedItem!.Position].Text = "";
        vm.QuickItemBarItems[currentSelectedItem!.Position].Color = "white";
        vm.QuickItemBarItems[currentSelectedItem!.Position].TextColor = "black";
        vm.QuickItemBarItems[currentSelectedItem!.Position].Bold = false;
        vm.QuickItemBarItems[currentSelectedItem!.Position].Italic = false;
        vm.QuickItemBarItems[currentSelectedItem!.Position].Underline = false;

        vm.QuickItemsIsEdited = true;
        
        EditPanel.Visibility = Visibility.Hidden;
    }
    
    private void Control_OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        doubleClicked = true;
        
        
        var item = (FrameworkElement)e.OriginalSource;

        var qitem = (item.DataContext as QuickItem)!;


        // Copied field by field rather than kept as a reference, so the swap reads the values the
        // button had at double-click time.
        switchItem = new QuickItem
        {
            Position = qitem.Position,
            Item = qitem.Item,
            Product = qitem.Product,
            Text = qitem.Text,
            Color = qitem.Color,
            TextColor = qitem.TextColor,
            Bold = qitem.Bold,
            Italic = qitem.Italic,
            Underline = qitem.Underline
        };

        switchItemSet = true;
    }
    

    private void ItemSearchButton_OnClick(object sender, RoutedEventArgs e)
    {
        // The search dialog shares this control's view model. On OK only its chosen item code is
        // copied into the text box, and nothing is stored until Edit is pressed.
        var editItem = new EditViewItemList();
        editItem.DataContext = DataContext;
        if (editItem.ShowDialog() == true)
        {
            ItemTextBox.Text = editItem.item;
        }
    }
}
