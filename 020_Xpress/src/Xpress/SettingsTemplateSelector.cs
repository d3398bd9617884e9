using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;

namespace Xpress
{
    /// <summary>
    /// Template selector for settings items.
    /// </summary>
    public class SettingsTemplateSelector : DataTemplateSelector
    {
        public DataTemplate OrderTemplate { get; set; }
        public DataTemplate InvoiceTemplate { get; set; }
        public DataTemplate SettingsTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Returns InvoiceTemplate for every item, whatever its type or null, so OrderTemplate
            // and SettingsTemplate are never chosen.
            return InvoiceTemplate;
        }
    }
}
