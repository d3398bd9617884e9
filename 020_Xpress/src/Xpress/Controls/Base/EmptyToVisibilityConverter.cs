using System;
using System.Windows;
using System.Windows.Data;

namespace Xpress.Controls.Base
{
    /// <summary>
    /// Turns null into "Hidden" and any other value, an empty string included, into "Visible".
    /// </summary>
    class EmptyToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns strings, not Visibility values, so a binding must convert the string to
            // Visibility.
            return value == null ? "Hidden" : "Visible";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; two-way bindings are not supported.
            throw new NotSupportedException();
        }
    }
}
