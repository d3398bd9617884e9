/*
 * A WPF value converter whose Convert and ConvertBack both return null for every input, so any
 * binding through it yields null.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using Torlatec.ClientTools.DataModel;

namespace Xpress.Util
{
    public class PhotoConverterClass : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return null;
        }
    }

}
