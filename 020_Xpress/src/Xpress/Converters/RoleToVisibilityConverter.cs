/*
 * Multi-value converter to Visibility, where values[0] is a bool and values[1] an employee. If
 * either binding is unset it returns FalseValue. If the bool is false it returns TrueValue for
 * anyone. Otherwise only an employee whose xpressRole user field equals the literal compared in
 * the return gets TrueValue. By default TrueValue is Visible and FalseValue Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Helpers;
using MaterialDesignThemes.Wpf;
using ZenmeTor.Service;
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools.Util;
using Torlatec.Common;
using Torlatec.DataModel;
using WPFLocalizeExtension.Engine;
using PosExecutable;

namespace Xpress.Converters
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    class RoleToVisibilityConverter : IMultiValueConverter
    {
        public RoleToVisibilityConverter()
        {
            TrueValue = Visibility.Visible;
            FalseValue = Visibility.Collapsed;
        }

        /// <summary>
        /// Both values can be set from XAML, for example to use Hidden instead of Collapsed.
        /// </summary>
        public Visibility TrueValue { get; set; }
        public Visibility FalseValue { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
            {
                return FalseValue;
            }
            
            var canCount = (bool)values[0];
            if (!canCount)
            {
                return TrueValue;
            }

            // A second value that is not an EmployeeClient becomes null here and falls into the
            // empty-role branch, which returns FalseValue.
            var employee = values[1] as EmployeeClient;
            if (string.IsNullOrEmpty(employee?.GetUserField("xpressRole")?.ToString()))
            {
                // An employee with no role field is treated like any other non-admin role.
                return FalseValue;
            }
            var role = employee.GetUserField("xpressRole").ToString();
            
            return role == "Admin notandi" ? TrueValue : FalseValue;
        }
        
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // One-way only; binding back to the sources throws.
            throw new NotSupportedException();
        }
    }
}
