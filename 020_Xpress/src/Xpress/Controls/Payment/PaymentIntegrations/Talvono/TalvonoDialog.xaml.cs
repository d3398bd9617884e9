/*
 * Hosts the Talvono payment flow in a window. It builds a TalvonoDialogViewModel and starts the
 * first page once the window has loaded. When the view model raises OperationCompleted, the result
 * is turned into DialogResult and PaymentReferenceId before the window closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using PosExecutable.Models;
using Xpress.Controls.Payment.PaymentIntegrations.Common;
using Xpress.Models;
using Xpress.Services.Talvono;

namespace Xpress.Controls.Payment.PaymentIntegrations.Talvono
{
    public partial class TalvonoDialog : PaymentDialogWindow
    {
        private readonly TalvonoDialogViewModel _vm;

        public string PaymentReferenceId { get; private set; }

        private const string OperationCancelledByUser = "CANCELLED_BY_USER";
        private const string OperationFailedGeneric = "FAILED_GENERIC";

        public TalvonoDialog(PosConfig config,
            IEnumerable<XpressOrderLine> orderLines,
            decimal amount,
            string reference = null)
        {
            _vm = new TalvonoDialogViewModel(config, orderLines, amount, reference);
            DataContext = _vm;
            InitializeComponent();

            _vm.OperationCompleted += OnVmOperationCompleted;

            // Initialize first page after window is loaded
            Loaded += OnDialogLoaded;
        }

        /// <summary>
        /// Waits for Loaded so that the first page's navigation hook runs once the view exists.
        /// </summary>
        private async void OnDialogLoaded(object sender, RoutedEventArgs e)
        {
            await _vm.InitializeFirstPageAsync();
        }

        private void OnVmOperationCompleted(object sender, TalvonoClient.PaymentResponse result)
        {
            // Completion comes from asynchronous flow code, so the result is applied on the UI
            // thread.
            Dispatcher.Invoke(() =>
            {
                // Success needs a non-null result that is neither cancelled, an error nor a client
                // error. A null result arrives when the user cancels before any cart was created.
                if (result != null &&
                    !result.ResultCodeValue.IsCancelled &&
                    !result.ResultCodeValue.IsError &&
                    !result.ResultCodeValue.IsClientError)
                {
                    PaymentReferenceId = result.PaymentInfo.ReferenceNumber;
                    DialogResult = true;
                }
                else
                {
                    PaymentReferenceId = null;
                    DialogResult = false;
                }

                // Close runs only on a loaded window, and any exception it throws is ignored so
                // that the result handling still completes.
                if (IsLoaded)
                {
                    try
                    {
                        Close();
                    }
                    catch
                    {
                        /* ignore */
                    }
                }
            });
        }

        private void NumPadControl_OnKeyPressed(object sender, Key e)
        {
        }
    }
}
