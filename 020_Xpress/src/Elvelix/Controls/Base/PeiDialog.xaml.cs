/*
 * Runs a modal payment dialog backed by PeiDialogViewModel, which is built from the POS config,
 * the order lines, the amount and an optional reference. A barcode scanner input is captured as
 * follows: a configured header key with matching modifiers opens a popup text box, and the scanner
 * types into it. The terminator key, or the box losing focus, closes the popup and hands the
 * trimmed text to the view model's PeiBarCode. When the view model raises OperationCompleted, the
 * dialog closes with DialogResult set, and with ReferenceId filled on success.
 */
using PosExecutable.Controls.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static PosExecutable.Controls.MainLayout;
using Elvelix.Interfaces;
using Elvelix.Services;
using ZenmeTor.System;
using Elvelix.Models;
using ZenmeTor.DebtorCreditor;
using Torlatec.DataModel;
using MaterialDesignThemes.Wpf;
using PosExecutable.Models;
using Helpers;
using System.Windows.Threading;

namespace Elvelix.Controls.Base
{
    public partial class PeiDialog : Window
    {
        private readonly PosConfig _posConfig;
        private readonly PeiDialogViewModel _vm;

        /// <summary>
        /// Filled only when the operation completes successfully; it stays null on failure or
        /// cancellation.
        /// </summary>
        public string ReferenceId;

        public PeiDialog(PosConfig config, System.Collections.Generic.IEnumerable<ElvelixOrderLine> orderLines, decimal amount, string reference = null)
        {
            // The view model is created and set as DataContext before InitializeComponent, so the
            // markup's bindings resolve against it from the start.
            _vm = new PeiDialogViewModel(config, orderLines, amount, reference);
            DataContext = _vm;
            InitializeComponent();
            _vm.OperationCompleted += (sender, resp) =>
            {
                // Dispatcher.Invoke runs this on the window's UI thread, which setting
                // DialogResult and calling Close need if the event is raised from another thread.
                Dispatcher.Invoke(() =>
                {
                    if (resp.IsSuccess)
                    {
                        ReferenceId = resp.Reference;
                        DialogResult = true;
                    }
                    else
                    {
                        DialogResult = false;
                    }
                    this.Close();
                });
            };
            _posConfig = config;
            // BeginInvoke queues the focus call, so it runs after the constructor has returned
            // rather than during construction.
            this.Dispatcher.BeginInvoke(new Action(()=>giftCardNrMsg.Focus()));
        }

        /// <summary>
        /// Once the window handle exists, the window takes focus and activation so key presses
        /// reach its handlers.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            Focus();
            Activate();
        }

        private void PopupEan_OnClosed(object sender, EventArgs e)
        {
            Focus();
            // After the popup closes, a synthetic Enter KeyDown is sent through InputManager and
            // routed to the element that now has focus.
            var args = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Enter)
            {
                RoutedEvent = KeyDownEvent
            };
            InputManager.Current.ProcessInput(args);
        }

        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            HandleScanInput(sender, e);
        }

        private void HandleScanInput(object sender, KeyEventArgs e)
        {
            try
            {
                //When one press the search header combo keys then look close to begin on ean input.
                //The terminator is supposedly Enter, but some of these scanners use TAB.
                if (e.Key == _posConfig.SearchHeaderKey && !IsScanning)
                {
                    if (MatchKeyboardModifiers(_posConfig.HeaderModifiers ?? ""))
                    {
                        IsScanning = true;
                        e.Handled = true;
                    }

                    return;
                }

                // The terminator ends a scan only while scanning and with matching modifiers; on a
                // match it is marked handled so it does not reach other controls.
                if (e.Key != _posConfig.SearchTerminatorKey || !IsScanning) return;
                {
                    if (!MatchKeyboardModifiers(_posConfig.TerminatorModifiers ?? "")) return;

                    IsScanning = false;
                    e.Handled = true;
                    return;
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// IsScanning mirrors popupEan.IsOpen. Setting the same value returns early, so the
        /// lost-focus handler is never subscribed twice or unsubscribed without being subscribed
        /// first.
        /// </summary>
        public bool IsScanning
        {
            get => popupEan.IsOpen;
            set
            {
                if (popupEan.IsOpen == value) return;
                popupEan.IsOpen = value;
                if (value)
                {
                    // Opening clears the previous scan, puts keyboard focus in the popup box and
                    // subscribes to lost focus, so clicking away also ends the scan.
                    popupTextBox.Text = "";
                    Keyboard.Focus(popupTextBox);
                    popupTextBox.LostKeyboardFocus += OnPopupTextBoxOnLostFocus;
                }
                else
                {
                    Globals.log4j.Log("popupTextBox.Text=" + popupTextBox.Text, 333, true);
                    popupTextBox.LostKeyboardFocus -= OnPopupTextBoxOnLostFocus;                   
                    // The scanned text is trimmed before it reaches the view model, e.g. " 5690\t"
                    // becomes "5690"; an empty scan passes "".
                    _vm.PeiBarCode = popupTextBox.Text.Trim();
                }
            }
        }
        /// <summary>
        /// Losing focus ends the scan the same way the terminator key does, including passing the
        /// text to the view model.
        /// </summary>
        private void OnPopupTextBoxOnLostFocus(object sender, RoutedEventArgs args)
        {
            IsScanning = false;
        }

        /// <summary>
        /// Requires an exact match: Ctrl, Shift and Alt must each be held if and only if the config
        /// string names them, case-insensitively. Empty config means no modifier may be held.
        /// </summary>
        private bool MatchKeyboardModifiers(string configHeaderModifiers = "")
        {
            var modifiers = Keyboard.Modifiers;
            // Each flag is true when that key disagrees with the config. For example, with config
            // "ctrl+shift" and only Ctrl held, shift is true, so the method returns false.
            var ctrl = (modifiers & ModifierKeys.Control) == 0 == configHeaderModifiers.ToLower().Contains("ctrl");
            var shift = (modifiers & ModifierKeys.Shift) == 0 == configHeaderModifiers.ToLower().Contains("shift");
            var alt = (modifiers & ModifierKeys.Alt) == 0 == configHeaderModifiers.ToLower().Contains("alt");
            return !(ctrl || shift || alt);
        }
    }
}
