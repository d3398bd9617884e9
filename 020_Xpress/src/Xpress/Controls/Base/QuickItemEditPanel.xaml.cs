/*
 * Edits a grid of quick-item tiles held in the view model's CurrentQuickItems, with a preview
 * button that shows each tile's look before it is applied. A single click loads the clicked tile
 * into the edit fields and the preview. EditButton writes the fields back to the tile,
 * RemoveButton resets it, and the remaining handlers only restyle the preview as fields change. A
 * double-click snapshots a tile into switchItem; the click that follows it is swallowed, and the
 * next click on a tile swaps the two tiles' contents. Every write indexes CurrentQuickItems by the
 * item's Position and sets QuickItemsIsEdited. SaveAndExit stores QuickCategories as JSON in the
 * QuickJSON setting when changed is set, then returns to the POS grid.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Newtonsoft.Json;
using PosExecutable.Controls;
using ZenmeTor.System;
using PosExecutable.Models;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Color = System.Windows.Media.Color;
using QuickItem = Xpress.Models.QuickItem;

namespace Xpress.Controls.Base;

public partial class QuickItemEditPanel
{
    /// <summary>
    /// Set by every tile click; the edit, remove and swap paths use its Position as the target
    /// slot.
    /// </summary>
    private QuickItem currentSelectedItem;
    /// <summary>
    /// A copy taken at double-click time, so the first tile's values survive after its slot is
    /// overwritten during the swap.
    /// </summary>
    private QuickItem switchItem;
    private bool changed = false;
    /// <summary>
    /// Set by the double-click handler so that the Click following the double-click only records
    /// the selection and does nothing else.
    /// </summary>
    private bool doubleClicked = false;
    private bool switchItemSet = false;
    
    /// <summary>
    /// Casts on each access, so a DataContext of any other type throws InvalidCastException here.
    /// </summary>
    private MainControlViewModel vm => (MainControlViewModel)DataContext;
    
    public QuickItemEditPanel()
    {
        InitializeComponent();
    }
    
    private void QuickItems_OnClick(object sender, RoutedEventArgs e)
    {
        
        // Clicks whose source is not bound to a QuickItem, such as the panel background, are
        // ignored.
        if (((FrameworkElement)e.OriginalSource).DataContext is not QuickItem) return;

        QuickItem i = ((FrameworkElement)e.OriginalSource).DataContext as QuickItem;

        currentSelectedItem = i;
        
        if (doubleClicked)
        {
            doubleClicked = false;
            return;
        }

        // Second tile of a swap: the clicked tile takes switchItem's slot's values and vice versa.
        // For example, double-click position 2, then click position 5: slot 2 gets 5's content and
        // slot 5 gets the snapshot of 2.
        if (switchItemSet)
        {
            switchItemSet = false;
            // Relies on Position being the item's index in CurrentQuickItems.
            vm.CurrentQuickItems[switchItem.Position].Product = currentSelectedItem.Product;
            // An empty tile has no Product, so Item is cleared rather than dereferenced.
            vm.CurrentQuickItems[switchItem.Position].Item = currentSelectedItem.Product == null ? "" : currentSelectedItem.Product.Item;
            vm.CurrentQuickItems[switchItem.Position].Text = currentSelectedItem.Text;
            vm.CurrentQuickItems[switchItem.Position].Color = currentSelectedItem.Color;
            vm.CurrentQuickItems[switchItem.Position].TextColor = currentSelectedItem.TextColor;
            vm.CurrentQuickItems[switchItem.Position].Bold = currentSelectedItem.Bold;
            vm.CurrentQuickItems[switchItem.Position].Underline = currentSelectedItem.Underline;
            vm.CurrentQuickItems[switchItem.Position].Italic = currentSelectedItem.Italic;
            
            
            // Reads from the snapshot, not from slot switchItem.Position, which the block above
            // has just overwritten.
            vm.CurrentQuickItems[currentSelectedItem.Position].Product = switchItem.Product;
            vm.CurrentQuickItems[currentSelectedItem.Position].Item = switchItem.Product == null ? "" : switchItem.Product.Item;
            vm.CurrentQuickItems[currentSelectedItem.Position].Text = switchItem.Text;
            vm.CurrentQuickItems[currentSelectedItem.Position].Color = switchItem.Color;
            vm.CurrentQuickItems[currentSelectedItem.Position].TextColor = switchItem.TextColor;
            vm.CurrentQuickItems[currentSelectedItem.Position].Bold = switchItem.Bold;
            vm.CurrentQuickItems[currentSelectedItem.Position].Underline = switchItem.Underline;
            vm.CurrentQuickItems[currentSelectedItem.Position].Italic = switchItem.Italic;
            switchItem = null;
            vm.QuickItemsIsEdited = true;
            return;
        }
        
        
        

        if (i.Product != null)
        {
            ItemTextBox.Text = i.Item;
        }
        else
        {
            ItemTextBox.Text = "";
        }
        
        Text.Text = i.Text;
        BoldToggle.IsSelected = i.Bold;
        ItalicToggle.IsSelected = i.Italic;
        UnderlineToggle.IsSelected = i.Underline;
        // ColorConverter accepts named colours such as "white" (written by RemoveButton) and
        // "#AARRGGBB" strings (written by EditButton); any other text throws FormatException.
        BackgroundColor.SelectedColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString(i.Color);
        TextColor.SelectedColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString(i.TextColor);
            
        // The preview is styled the same way the selection changes do, so it matches the tile
        // before any field is touched.
        System.Windows.Media.BrushConverter brushConverter = new System.Windows.Media.BrushConverter();
        previewButton.Background = (System.Windows.Media.Brush)brushConverter.ConvertFromString(i.Color); //Convert it to that.
        previewButtonText.Foreground = (System.Windows.Media.Brush)brushConverter.ConvertFromString(i.TextColor); //Convert it to that.
        previewButtonText.Text = i.Text;
        previewButtonText.FontWeight = i.Bold ? FontWeights.Bold : FontWeights.Normal;
        previewButtonText.FontStyle = i.Italic ? FontStyles.Italic : FontStyles.Normal;
        previewButtonText.TextDecorations = i.Underline ? TextDecorations.Underline : null;
        EditPanel.Visibility = Visibility.Hidden; 
        EditPanel.Visibility = Visibility.Visible; 
    }

    private void EditButton_OnClick(object sender, RoutedEventArgs e)
    {
        // Matches the typed item code against every known item; no match leaves item null, and
        // more than one match throws InvalidOperationException.
        var item = vm.AllItems.SingleOrDefault(i => i.Item == ItemTextBox.Text); 
        var text = Text.Text;
        
        // Color.ToString gives "#AARRGGBB", e.g. opaque white becomes "#FFFFFFFF", which the click
        // handler can parse back.
        var color = BackgroundColor.SelectedColor.ToString();
        var textColor = TextColor.SelectedColor.ToString();
        var bold = BoldToggle.IsSelected;
        var italics = ItalicToggle.IsSelected;
        var underline = UnderlineToggle.IsSelected;

        // If the code matches no item or the text is empty, nothing is written, yet the panel
        // still closes below and the edits are discarded.
        if (item != null && text != "" && color != "" && textColor != "")
        {
            vm.CurrentQuickItems[currentSelectedItem.Position].Product = item;
            vm.CurrentQuickItems[currentSelectedItem.Position].Item = item.Item;
            vm.CurrentQuickItems[currentSelectedItem.Position].Text = text;
            vm.CurrentQuickItems[currentSelectedItem.Position].Color = color;
            vm.CurrentQuickItems[currentSelectedItem.Position].TextColor = textColor;
            vm.CurrentQuickItems[currentSelectedItem.Position].Bold = bold;
            vm.CurrentQuickItems[currentSelectedItem.Position].Italic = italics;
            vm.CurrentQuickItems[currentSelectedItem.Position].Underline = underline;
            vm.QuickItemsIsEdited = true;
        }

        EditPanel.Visibility = Visibility.Hidden;
        
    }
    
    private async void SaveAndExit_OnClick(object sender, RoutedEventArgs e)
    {
        if (changed)
        {
            // The settings round trip runs only when changed is set; either way the view switches
            // back to PosGrid.
            CrudAPI api = MainLayout.GetApi;

            var settings = await api.Query<XpressSettings>();

            // Single throws unless exactly one setting has the key QuickJSON.
            XpressSettings setting = settings.Single(s => s.Key == "QuickJSON");
        
            // The whole QuickCategories collection is written, not only the tiles of the current
            // category.
            string json = JsonConvert.SerializeObject(vm.QuickCategories);
        
            setting.Value = json;
            await api.Update(setting);

            changed = false;
        }
        
        vm.setMainLayoutVisibility(MainLayoutGrid.PosGrid);
    }

    private void RemoveButton_OnClick(object sender, RoutedEventArgs e)
    {
        // Resets the slot to a blank tile with named default colours, which the click handler can
        // convert again later.
        vm.CurrentQuickItems[currentSelectedItem.Position].Product = null;
        vm.CurrentQuickItems[currentSelectedItem.Position].Item = "";
        vm.CurrentQuickItems[currentSelectedItem.Position].Text = "";
        vm.CurrentQuickItems[currentSelectedItem.Position].Color = "white";
        vm.CurrentQuickItems[currentSelectedItem.Position].TextColor = "black";
        vm.CurrentQuickItems[currentSelectedItem.Position].Bold = false;
        vm.CurrentQuickItems[currentSelectedItem.Position].Italic = false;
        vm.CurrentQuickItems[currentSelectedItem.Position].Underline = false;
        vm.QuickItemsIsEdited = true;
        EditPanel.Visibility = Visibility.Hidden;
    }
    
    private void Text_OnTextChanged(object sender, TextChangedEventArgs e)
    {
        TextBox t = (TextBox)sender;

        previewButtonText.Text = t.Text;
    }
    
    /// <summary>
    /// Shared by both colour combo boxes; the one named "Color" sets the preview background, any
    /// other sets the text colour.
    /// </summary>
    private void Color_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        ComboBox cb = (ComboBox)sender;
        
        if(cb.SelectedItem != null)
        {
            // Expects items whose Content is a colour name string that BrushConverter can parse.
            string name = ((ComboBoxItem)cb.SelectedItem as ComboBoxItem).Content as string;

            if (cb.Name == "Color")
            {
                previewButton.Background = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromString(name); //Convert it to that.
            }
            else
            {
                previewButtonText.Foreground = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromString(name); //Convert it to that.
            }
        }
    }

    /// <summary>
    /// Shared by the three style toggles; any ListBoxItem not named BoldToggle or ItalicToggle is
    /// treated as the underline toggle.
    /// </summary>
    private void ToggleButton_OnSelected(object sender, RoutedEventArgs e)
    {
        ListBoxItem i = (ListBoxItem)sender;

        if (i.Name == "BoldToggle")
        {
            previewButtonText.FontWeight = i.IsSelected ? FontWeights.Bold : FontWeights.Normal;
        } 
        else if (i.Name == "ItalicToggle")
        {
            previewButtonText.FontStyle = i.IsSelected ? FontStyles.Italic : FontStyles.Normal;
        }
        else
        {
            previewButtonText.TextDecorations = i.IsSelected ? TextDecorations.Underline : null;
        }

    }

    /// <summary>
    /// Shared by both pickers: the one named BackgroundColor paints the preview button, any other
    /// paints its text.
    /// </summary>
    private void PickerControlBase_OnColorChanged(object sender, RoutedEventArgs e)
    {
        ColorPicker.PortableColorPicker cp = (ColorPicker.PortableColorPicker)sender;

        var value = cp.SelectedColor;
        
        // Round-trips the colour through its "#AARRGGBB" string to get a brush.
        System.Windows.Media.Brush brush = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromString(value.ToString());

        if (cp.Name == "BackgroundColor")
        {
            previewButton.Background = brush;
        }
        else
        {
            previewButtonText.Foreground = brush;
        }
    }

    private void Control_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        doubleClicked = true;
        // Captures the tile under the pointer for the swap that completes on a later click.
        QuickItem i = ((FrameworkElement)e.OriginalSource).DataContext as QuickItem;
        switchItem = new QuickItem
        {
            Position = i.Position,
            Item = i.Item, 
            Product = i.Product,
            Text = i.Text,
            Color = i.Color,
            TextColor = i.TextColor,
            Bold = i.Bold,
            Italic = i.Italic,
            Underline = i.Underline
        };
        switchItemSet = true;
    }

    private void ItemSearchButton_OnClick(object sender, RoutedEventArgs e)
    {
        EditViewItemList ev = new EditViewItemList();
        ev.DataContext = DataContext;

        // ShowDialog returns bool?, so both cancel (false) and null leave the fields untouched.
        if (ev.ShowDialog() != true) return;
        
        // Fills both the item code, which EditButton later looks up, and the tile text from the
        // chosen item.
        ItemTextBox.Text = ev.item;
        Text.Text = ev.itemName;
        
    }
}
