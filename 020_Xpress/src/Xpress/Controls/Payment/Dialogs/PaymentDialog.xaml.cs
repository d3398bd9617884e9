using System.Windows;
using Elvelix.Interfaces.Payment;

namespace Xpress.Controls.Payment.Dialogs
{
    /// <summary>
    /// Shows a terminal payment run by PaymentDialogViewModel (the older Verifone Android path): the
    /// terminal's status, its prompts for the cashier to confirm, and an abort. It closes with the
    /// payment once the terminal is done, true when approved.
    /// </summary>
    public partial class PaymentDialog : Window
    {
        public IElvelixPayment Payment { get; private set; }

        public PaymentDialog(PaymentDialogViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
            vm.Completed += (sender, payment) => Dispatcher.Invoke(() =>
            {
                Payment = payment;
                DialogResult = payment?.Status == PaymentStatus.Completed;
            });
            Loaded += async (sender, args) => await vm.PerformPayment();
        }
    }
}
