/*
 * Value converter that turns the main view model into a boolean for one-way bindings. A missing
 * view model or debtor gives false. The limit check allows equality, so a balance of 80000 plus an
 * order of 20000 against a limit of 100000 still gives true.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using PosExecutable.Models;

namespace Xpress
{
    //Checks that the debtor's balance plus the order total stays within the debtor's credit limit
    public class IReikningConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var mainControlVM = (MainControlViewModel)value;

            if (mainControlVM?.Debtor == null)
            {
                return false;
            }

            if (mainControlVM.Debtor.Balance + mainControlVM.OrderLineTotal > mainControlVM.Debtor.CreditMax)
            {
                return false;
            }

            return true;
        }

        public object ConvertBack(
            object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // Returning null means this converter only supports one-way bindings.
            return null;
        }
    }
}
