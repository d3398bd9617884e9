/*
 * Lets a binding display one property of the bound object, chosen by name through the converter
 * parameter, as text.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Xpress.Resources;

public class DebtorConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        try
        {
            // A null value gives an empty string. A missing property or a bad parameter throws,
            // and the catch turns that into null.
            var result = value?.GetType().GetProperty((string)parameter).GetValue(value) ?? "";
            return result.ToString();
        }
        catch { }
        return null;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return "";
    }
}
