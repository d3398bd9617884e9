/*
 * A gift-card dialog with amount and card-number boxes, plus barcode-scanner capture. Key presses
 * on the grid are checked against the configured header key and modifiers to open a popup whose
 * text box receives the scan. The terminator key and modifiers close it and copy the scanned text
 * into the card-number box. IsScanning is backed by the popup's open state, and focus leaving the
 * popup box also ends a scan. OK copies both boxes into the public fields.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using Helpers;
using PosExecutable.Controls.Base;
using PosExecutable.Models;
using Xpress.Models;
using Xpress.Services;

namespace Xpress.Controls.Base
{
    public partial class DialogPromptGiftCard : Window
    {
        private bool isInputControl;
        private ValidationRule validationRule;
        
        public string amountPrice;
        public string giftCardNumber;

        /// <summary>
        /// Read on every key press. A DataContext that is null or not a MainControlViewModel makes
        /// the scan handling throw.
        /// </summary>
        private MainControlViewModel vm => (MainControlViewModel)DataContext;
        

        public DialogPromptGiftCard(string Message, MessageType Type, MessageButtons Buttons, bool isInput = false)
        {
            InitializeComponent();
            // Both boxes start with the same message text.
            amountMsg.Text = Message;
            giftCardNrMsg.Text = Message;
            if (isInput) amountMsg.IsReadOnly = false;
            if (isInput) giftCardNrMsg.IsReadOnly = false;
            giftCardNrMsg.Focus();

            switch (Type)
            {
                case MessageType.Info:
                    txtTitle.Text = "Info";
                    break;
                case MessageType.Confirmation:
                    txtTitle.Text = "Confirmation";
                    break;
                case MessageType.Success:
                    txtTitle.Text = "Success";
                    break;
                case MessageType.Warning:
                    txtTitle.Text = "Viðvörun";
                    break;
                case MessageType.GiftCard:
                    txtTitle.Text = "Gjafabréf";
                    break;
                case MessageType.Error:
                    txtTitle.Text = "Error";
                    break;
            }

            switch (Buttons)
            {
                // YesNo hides both buttons. Other button sets keep the XAML defaults.
                case MessageButtons.YesNo:
                    btnOk.Visibility = Visibility.Collapsed;
                    btnCancel.Visibility = Visibility.Collapsed;
                    break;
                case MessageButtons.Ok:
                    btnOk.Visibility = Visibility.Visible;
                    btnCancel.Visibility = Visibility.Collapsed;
                    break;
            }
        }



        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            amountPrice = amountMsg.Text;
            giftCardNumber = giftCardNrMsg.Text;
            Close();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// When the popup closes, the window takes focus back and a synthetic Enter key-down is
        /// pushed through the input manager as if the user had pressed it.
        /// </summary>
        private void PopupEan_OnClosed(object sender, EventArgs args)
        {
            Focus();
            var upArgs = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Enter)
            {
                RoutedEvent = KeyDownEvent
            };
            System.Windows.Input.InputManager.Current.ProcessInput(upArgs);
        }
        
        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            HandleScanInput(sender, e);
        }

        private void HandleScanInput(object sender, KeyEventArgs e)
        {
            try
            {
                // A header key starts a scan only when none is running. Marking it handled keeps
                // the key out of the text boxes.
                if (e.Key == vm.Config.SearchHeaderKey && !IsScanning)
                {
                    if (MatchKeyboardModifiers(vm.Config.HeaderModifiers ?? ""))
                    {
                        if (!MatchKeyboardModifiers(vm.Config.HeaderModifiers ?? "")) return;
                        IsScanning = true;
                        e.Handled = true;
                        return;
                    }
                }

                // The terminator counts only during a scan. With the wrong modifiers it passes
                // through unhandled.
                if (e.Key == vm.Config.SearchTerminatorKey && IsScanning)
                {
                    if (MatchKeyboardModifiers(vm.Config.TerminatorModifiers ?? ""))
                    {
                        IsScanning = false;
                        e.Handled = true;
                    }
                }
            }
            catch
            {
                throw;
            }
        }
        
        public bool IsScanning
        {
            get => popupEan.IsOpen;
            set
            {
                // Setting the same state twice does nothing, which keeps the focus handler from
                // being attached twice.
                if (popupEan.IsOpen == value) return;
            
                popupEan.IsOpen = value;
            
                if (value)
                {
                    // Cleared and focused before each scan, so the earlier scanned text doesn't
                    // carry over.
                    popupTextBox.Text = "";
                    Keyboard.Focus(popupTextBox);
                    popupTextBox.LostKeyboardFocus += OnPopupTextBoxOnLostFocus;
                }
                else
                {
                    Globals.log4j.Log("popupTextBox.Text=" + popupTextBox.Text,333,true);
                    popupTextBox.LostKeyboardFocus -= OnPopupTextBoxOnLostFocus;
                    // The scan overwrites whatever was typed in the card-number box.
                    giftCardNrMsg.Text = popupTextBox.Text;
                }
            }
        }
        
        /// <summary>
        /// Focus leaving the popup box ends the scan, which copies the text just as the terminator
        /// key does.
        /// </summary>
        private void OnPopupTextBoxOnLostFocus(object sender, RoutedEventArgs args)
        {
            var focusElement = args.Source;
            IsScanning = false;
        }
        
        /// <summary>
        /// Each of Ctrl, Shift and Alt must match exactly: held when the config names it, released
        /// when it doesn't. For example, config "ctrl+shift" with only Ctrl held fails on Shift. An
        /// empty config requires all three to be released. Other modifier keys aren't checked.
        /// </summary>
        private bool MatchKeyboardModifiers(string configHeaderModifiers = "")
        {
            var keyModifier = Keyboard.Modifiers;
        
        
            var ctrlContains = configHeaderModifiers.ToLower().Contains("ctrl");
            var ctrlMatch = ((keyModifier & ModifierKeys.Control) != 0) == ctrlContains;
        
            var shiftContains = configHeaderModifiers.ToLower().Contains("shift");
            var shiftMatch = ((keyModifier & ModifierKeys.Shift) != 0) == shiftContains;
        
            var altContains = configHeaderModifiers.ToLower().Contains("alt");
            var altMatch = ((keyModifier & ModifierKeys.Alt) != 0) == altContains;
        
            return ctrlMatch && shiftMatch && altMatch;
        }
    }
}
