/*
 * Hosts a modal card payment or refund on the shared PSDK terminal for one amount, whose sign
 * picks the operation. Once the window loads, it awaits the view model, keeps the result in
 * PaymentResult, waits briefly and closes with DialogResult set to whether the operation
 * succeeded. Meanwhile it shows the signature when the view model state reaches Completed, answers
 * terminal confirmation requests with a Yes/No message box, and lets the Cancel button ask the
 * terminal to abort. Closing unhooks the view model events and ends the terminal session while
 * leaving the terminal itself alive.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;

using Ixdara.Psdk.Core;

namespace Xpress.Controls.Payment.Dialogs
{
    public partial class PsdkPaymentDialog: Window
    {
        private readonly PaymentViewModel _paymentVm;
        private readonly double _amount;

        public PaymentResult PaymentResult { get; private set; }

        public PsdkPaymentDialog(double amount)
        {
            InitializeComponent();

            _amount = amount;

            // Use pre-initialized PSDK terminal
            var terminal = PosExecutable.Models.MainControlViewModel.PsdkTerminal ?? throw new InvalidOperationException("PSDK Terminal not initialized");
            // The line above throws inside the constructor if the shared terminal has not been set
            // up, so no payment is attempted.
            _paymentVm = new PaymentViewModel(terminal);
            DataContext = _paymentVm;

            // The sign is dropped for display, so an amount of -2500 shows as 2,500 ISK in a
            // culture that groups with commas.
            AmountText.Text = $"{Math.Abs(amount):N0} ISK";


            // Subscribe to state changes
            _paymentVm.PropertyChanged += OnStateChanged;
            _paymentVm.ConfirmationRequested += OnConfirmationRequested;
            // Start payment when dialog opens
            Loaded += OnLoaded;
        }

        /// <summary>
        /// Handle PSDK confirmation request - shows WPF dialog and either confirms or aborts
        /// </summary>
        private Task<bool> OnConfirmationRequested(UserInputRequest request)
        {
            // Runs the message box on the window's dispatcher whatever thread raised the request,
            // and returns its answer as the task result.
            return Dispatcher.InvokeAsync(() =>
            {
                var result = MessageBox.Show(
                    this,
                    request.Message ?? $"Færsla krefst staðfestingar ({request.InputType})",
                    "Staðfesting",
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question);

                return result == MessageBoxResult.Yes; // true = confirm, false = abort
            }).Task;
        }

        private async void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                PaymentResult result;

                // Zero counts as a payment; the refund branch passes the absolute amount, so -2500
                // refunds 2500.
                if (_amount >= 0)
                {
                    // Positive amount = payment
                    result = await _paymentVm.ProcessPayment(_amount, "ISK");
                }
                else
                {
                    // Negative amount = refund
                    result = await _paymentVm.ProcessRefund(Math.Abs(_amount), "ISK");
                }

                PaymentResult = result;
                await Task.Delay(1500);
                DialogResult = result.Success;
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Payment error: {ex.Message}", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                DialogResult = false;
                Close();
            }
        }

        private void OnStateChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(PaymentViewModel.State))
            {
                // Marshals the panel update onto the window's dispatcher, whichever thread raised
                // the change.
                Dispatcher.Invoke(() =>
                {
                    if (_paymentVm.State == PaymentState.Completed)
                    {
                        // Payment succeeded - show signature
                        SignaturePanel.Visibility = Visibility.Visible;
                        LoadSignatureImage();
                    }
                    else
                    {
                        SignaturePanel.Visibility = Visibility.Collapsed;
                    }
                });
            }
        }

        private void LoadSignatureImage()
        {
            try
            {
                var base64 = _paymentVm.SignatureBase64;
                
                // A null or empty signature leaves the image unchanged; bad base64 or image data
                // ends in the catch with no image set.
                if (!string.IsNullOrEmpty(base64))
                {
                    var imageData = Convert.FromBase64String(base64);
                    var image = new System.Windows.Media.Imaging.BitmapImage();

                    using (var ms = new System.IO.MemoryStream(imageData))
                    {
                        image.BeginInit();
                        // OnLoad makes the decoder read the whole stream during EndInit, so the
                        // image stays usable after the using block disposes the MemoryStream.
                        image.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                        image.StreamSource = ms;
                        image.EndInit();
                    }

                    SignatureImage.Source = image;
                }
            }
            catch (Exception ex)
            {
            }
        }

        private async void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // The button is disabled so abort is requested once; the dialog itself is closed by
            // OnLoaded when the payment call returns or throws.
            CancelButton.IsEnabled = false;
            CancelButton.Content = "Hætti við...";

            try
            {
                await PosExecutable.Models.MainControlViewModel.PsdkTerminal.AbortAsync();
            }
            catch (Exception ex)
            {
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            // Unhooks the view model handlers, then starts ending the terminal session without
            // awaiting it.
            _paymentVm.PropertyChanged -= OnStateChanged;
            _paymentVm.ConfirmationRequested -= OnConfirmationRequested;
            // Only end session, don't dispose terminal (it's long-lived)
            PosExecutable.Models.MainControlViewModel.PsdkTerminal?.EndSessionAsync();
            base.OnClosed(e);
        }
    }
}
