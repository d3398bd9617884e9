/*
 * Bar of quick items that reports the product of a clicked item through QuickItemSelected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MaterialDesignThemes.Wpf;
using Xpress.Models;
using XpressErrorLogger;
using PosExecutable.Models;

namespace Xpress.Controls.Base
{
    /// <summary>
    /// Interaction logic for QuickItemBar.xaml
    /// </summary>
    public partial class QuickItemBar : UserControl
    {
        public QuickItemBar()
        {
            this.InitializeComponent();
        }

        private void QuickItems_OnClick(object sender, RoutedEventArgs e)
        {
            // Uses the DataContext of the element actually clicked, so a click on anything whose
            // data is not a QuickItem is ignored.
            if (!(((FrameworkElement)e.OriginalSource).DataContext is QuickItem)) return;

            var product = ((FrameworkElement)e.OriginalSource).DataContext as QuickItem;

            if (product != null)
            {
                // The product is passed as the sender with empty event args, so handlers must cast
                // sender to get it.
                QuickItemSelected?.Invoke(product.Product, EventArgs.Empty);
            }
        }

        public event EventHandler QuickItemSelected;
    }


    
}
