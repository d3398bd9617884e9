/*
 * Picks InvoiceTemplate for SaleWithLines items and LineTemplate for every other item, including
 * null.
 */
using System.Windows;
using System.Windows.Controls;

namespace Xpress
{
    public class InvoiceTemplateSelector : DataTemplateSelector
    {
        public DataTemplate InvoiceTemplate { get; set; }

        public DataTemplate LineTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if(item is PosExecutable.Models.SaleWithLines)
                return InvoiceTemplate;
            return LineTemplate;
        }
    }
}
