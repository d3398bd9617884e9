using System;
using System.Windows;
using System.Windows.Data;

namespace Xpress.Controls.Base
{
    /// <summary>
    /// Turns null into Visibility.Hidden and any other value, an empty string included, into
    /// Visibility.Visible.
    /// </summary>
    class EmptyToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns Visibility values, so the result can be bound directly to a Visibility property.
            return value == null ? Visibility.Hidden : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; two-way bindings are not supported.
            throw new NotSupportedException();
        }
    }
}
