using System;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ESC_POS_USB_NET.Printer;
using PosExecutable.Controls.Base;
using PosExecutable.Models;
using Xpress.Models;

namespace PosExecutable.Controls.Payment
{
    /// <summary>
    /// The checkout panel of the sale screen: the sale's lines, what is left to pay, the payment
    /// choices (shown while the card is expanded) and the buttons that finish, save or fetch a sale.
    /// MainLayout handles the events it raises.
    /// </summary>
    public partial class PaymentCard : UserControl
    {
        public event EventHandler InvoiceRequested;
        public event EventHandler SaveOrderBtnClicked;
        public event EventHandler FindOrderBtnClicked;
        public event EventHandler InsertDebtorRequested;
        public event EventHandler CardPaymentRequested;
        public event EventHandler GiftCardPaymentRequested;
        public event EventHandler PaymentCompleted;
        public event RoutedEventHandler PaymentOptionsToggleRequested;
        public event SelectionChangedEventHandler GridDataChanged;

        private MainControlViewModel vm => DataContext as MainControlViewModel;

        public PaymentCard()
        {
            InitializeComponent();
            // The expand and retract storyboards are also started from code, so they name their
            // target themselves.
            Storyboard.SetTarget(OnClickToggleExpand.Storyboard, paymentOptions);
            Storyboard.SetTarget(OnClickToggleRetract.Storyboard, paymentOptions);
        }

        public void RecalculateAmount() => vm?.RequestRecalculate();

        public void UpdatePriceSimple() => vm?.RequestRecalculate();

        /// <summary>Brings the selected line into view.</summary>
        public void Autoscroll()
        {
            if (dgDebtorOrderLineGrid.SelectedItem != null)
                dgDebtorOrderLineGrid.ScrollIntoView(dgDebtorOrderLineGrid.SelectedItem);
        }

        /// <summary>
        /// Opens the cash drawer through the receipt printer it hangs on (the default printer):
        /// ESC p 0 pulses the drawer's pin 2.
        /// </summary>
        public void OpenCashDrawer()
        {
            var printer = new Printer(new PrinterSettings().PrinterName, "ISO-8859-15");
            printer.Append(new byte[] { 27, 112, 0, 25, 250 });
            printer.PrintDocument();
        }

        public void PaymentCard_Close(object sender, EventArgs e)
        {
            paymentCardToggleButton.IsChecked = false;
            if (vm != null)
                vm.PaymentShow = false;
        }

        public void DebtorCard_Close(object sender, EventArgs e)
        {
            if (vm != null)
                vm.DebShow = false;
        }

        private void PaymentCardToggleButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (vm != null)
                vm.PaymentShow = paymentCardToggleButton.IsChecked == true;
            PaymentOptionsToggleRequested?.Invoke(this, e);
        }

        /// <summary>A sale is finished only when it has lines and nothing is left to pay.</summary>
        private void Invoice_OnClick(object sender, RoutedEventArgs e)
        {
            if (vm?.OrderLines == null || vm.OrderLines.Count == 0)
                return;
            if (vm.ToPay > 0)
            {
                new DialogPrompt("Eftir að greiða " + vm.ToPay, MessageType.Warning).ShowDialog();
                return;
            }
            InvoiceRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>A customer typed into the debtor card is created by MainLayout.</summary>
        private void DebtorCard_OnDebtorCreated(object sender, EventArgs e) => InsertDebtorRequested?.Invoke(this, e);

        private void SaveOrder_OnClick(object sender, RoutedEventArgs e) => SaveOrderBtnClicked?.Invoke(this, EventArgs.Empty);

        private void FindOrder_OnClick(object sender, RoutedEventArgs e) => FindOrderBtnClicked?.Invoke(this, EventArgs.Empty);

        private void RemoveLine_OnClick(object sender, RoutedEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext is XpressOrderLine line)
                vm.OrderLines.Remove(line);
        }

        /// <summary>
        /// An item picked in a line's item box replaces the line's item; the line is selected first
        /// since MainLayout works on the selected line.
        /// </summary>
        private void Item_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var box = (ComboBox)sender;
            if (e.AddedItems.Count == 0 || !(box.IsDropDownOpen || box.IsKeyboardFocusWithin))
                return;
            dgDebtorOrderLineGrid.SelectedItem = box.DataContext;
            GridDataChanged?.Invoke(sender, e);
        }
    }
}
