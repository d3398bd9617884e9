/*
 * Runs the Pei payment dialog window. It binds the window to a PeiDialogViewModel and closes with
 * a DialogResult when the view model raises OperationCompleted. Barcode scanner input is caught by
 * watching for a configured header key with exact modifiers, which opens a popup text box. A
 * configured terminator key, or the text box losing focus, closes the popup and passes the trimmed
 * text to the view model as the barcode. IsScanning holds the shared state: it mirrors whether the
 * popup is open, and its setter does the opening and closing work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Helpers;
using PosExecutable.Models;
using Xpress.Models;
using Key = System.Windows.Input.Key;

namespace Xpress.Controls.Payment.PaymentIntegrations.Pei
{
    public partial class PeiDialog : Window
    {
        private readonly PosConfig _posConfig;
        private readonly PeiDialogViewModel _vm;
        public string ReferenceId;
        public PeiDialog(PosConfig config, IEnumerable<XpressOrderLine> orderLines, decimal amount,
            string reference = null)
        {
            // The view model starts its client login in its own constructor, so that work begins
            // before the window is shown.
            _vm = new PeiDialogViewModel(config, orderLines, amount, reference);
            DataContext = _vm;
            InitializeComponent();

            _vm.OperationCompleted += (sender, resp) =>
            {
                // The view model raises OperationCompleted after awaits, so DialogResult and Close
                // are run through the dispatcher on the UI thread.
                Dispatcher.Invoke(() =>
                {
                    if (resp.IsSuccess)
                    {
                        // ReferenceId is assigned only on success; a failed or cancelled result
                        // leaves it untouched by this handler.
                        ReferenceId = resp.Reference;
                        DialogResult = true;
                    }
                    else
                    {
                        DialogResult = false;
                    }

                    Close();
                });
            };
            _posConfig = config;

            // BeginInvoke queues the focus call behind the window's own setup work, so the barcode
            // box gets focus once the window is built.
            Dispatcher.BeginInvoke(new Action(() => { BarcodeTextBox.Focus(); }));
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            Focus();
            Activate();
        }

        /// <summary>
        /// After the scan popup closes, focus goes back to the window and a synthetic Enter
        /// key-down is pushed through the input manager, so whatever handles Enter in the window
        /// reacts as if the user had pressed it after scanning.
        /// </summary>
        private void PopupEan_OnClosed(object sender, EventArgs e)
        {
            Focus();
            var enterArgs = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Enter)
            {
                RoutedEvent = KeyDownEvent
            };
            InputManager.Current.ProcessInput(enterArgs);
        }

        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            HandleScanInput(sender, e);
        }

        private void HandleScanInput(object sender, KeyEventArgs e)
        {
            try
            {
                // A header key with the exact configured modifiers starts a scan only when none is
                // running; marking the event handled keeps the key out of other controls. A null
                // modifier setting counts as "no modifiers".
                if (e.Key == _posConfig.SearchHeaderKey && !IsScanning &&
                    MatchKeyboardModifiers(_posConfig.HeaderModifiers ?? ""))
                {
                    if (!MatchKeyboardModifiers(_posConfig.HeaderModifiers ?? ""))
                    {
                        return;
                    }

                    IsScanning = true;
                    e.Handled = true;
                }
                else if (e.Key == _posConfig.SearchTerminatorKey && IsScanning &&
                         MatchKeyboardModifiers(_posConfig.TerminatorModifiers ?? ""))
                {
                    // The terminator key only ends a scan already in progress, which closes the
                    // popup and hands over the barcode.
                    IsScanning = false;
                    e.Handled = true;
                }
            }
            catch
            {
                throw;
            }
        }

        public bool IsScanning
        {
            get
            {
                return popupEan.IsOpen;
            }
            set
            {
                // Setting the current value again does nothing, so the focus handler is never
                // subscribed twice.
                if (popupEan.IsOpen == value)
                {
                    return;
                }

                popupEan.IsOpen = value;

                if (value == true)
                {
                    // Clearing the box keeps a new scan from being appended to the previous one.
                    popupTextBox.Text = "";

                    Keyboard.Focus(popupTextBox);

                    // If focus leaves the text box, the scan ends just as it would with the
                    // terminator key.
                    popupTextBox.LostKeyboardFocus += OnPopupTextBoxOnLostFocus;
                }
                else
                {
                    Globals.log4j.Log("popupTextBox.Text=" + popupTextBox.Text, 333, true);

                    popupTextBox.LostKeyboardFocus -= OnPopupTextBoxOnLostFocus;
                    // Setting PeiBarCode also re-queries the OK command, which needs a non-blank
                    // barcode.
                    _vm.PeiBarCode = popupTextBox.Text.Trim();
                }
            }
        }

        private void OnPopupTextBoxOnLostFocus(object sender, RoutedEventArgs args)
        {
            IsScanning = false;
        }

        /// <summary>
        /// Each of Ctrl, Shift and Alt must be held exactly when its name appears, in any case, in
        /// the setting. For example, "Ctrl+Shift" matches Ctrl+Shift but not Ctrl+Shift+Alt, and an
        /// empty setting matches only when none of the three is held.
        /// </summary>
        private bool MatchKeyboardModifiers(string configHeaderModifiers = "")
        {
            var modfier = Keyboard.Modifiers;
            var matchCtrl = (modfier & ModifierKeys.Control) != 0 == configHeaderModifiers.ToLower().Contains("ctrl");
            var matchShift = (modfier & ModifierKeys.Shift) != 0 == configHeaderModifiers.ToLower().Contains("shift");
            var matchAlt = (modfier & ModifierKeys.Alt) != 0 == configHeaderModifiers.ToLower().Contains("alt");

            return matchCtrl && matchShift && matchAlt;
        }
    }
}
