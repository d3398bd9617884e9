/*
 * Category strip for the sale screen: clicking a category button makes it the view model's current
 * category. A quick-item selection from the inner panel is passed on through QuickItemSelected
 * with the original sender.
 */
using PosExecutable.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using Xpress.Models;

namespace Xpress.Controls.Base;

public partial class QuickItemCategories : UserControl
{
    public event EventHandler? QuickItemSelected;

    private MainControlViewModel vm => (MainControlViewModel)DataContext;
    public QuickItemCategories()
    {
        InitializeComponent();
    }

    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        var item = (FrameworkElement)e.OriginalSource;

        if (item.DataContext is not Category)
            return;

        if (item.DataContext is not Category category) return;
        vm.CurrentCategory = category;
    }

    private void QuickItemBackPanel_OnQuickItemSelected(object? sender, EventArgs e)
    {
        QuickItemSelected?.Invoke(sender, EventArgs.Empty);
    }
}
