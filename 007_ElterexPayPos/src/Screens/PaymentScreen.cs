/*
 * Drives one payment on a touch numpad: the constructor lays out the controls and immediately
 * starts creating the cart, and the form's ApplicationStatus then decides where input goes. In
 * CartCreated, digits fill the identifier box; in CartIdentitySet, they fill the SMS box. The
 * TextChanged handlers enable Continue once enough digits are present, and Continue submits
 * through ConfirmCart. UpdateStatus is the single place that sets the status label, colour, clear
 * buttons and cursor. CancelCheckCart only raises a flag that the polling loop in CheckCart reads.
 */
namespace Elterex.Pay.Pos.Screens
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using Elterex.Pay.Pos.Common;
    using Elterex.Pay.Pos.Helpers;
    using Elterex.Pay.Pos.Properties;
    using Elterex.Pay.Pos.Services;
    using Elterex.Pay.Pos.Services.Contracts;

    using Newtonsoft.Json;

    internal partial class PaymentScreen : BaseScreen
    {
        /// <summary>
        /// Set by ConfirmCart on each submit: SmsCode when the SMS box has text, GsmCode when the
        /// identifier passes IsGSMNumberValid, otherwise SsnAppCode. The completion handler reads
        /// it to pick the next status.
        /// </summary>
        private InputType inputType;

        private BackgroundWorker _checkCartWorker;
        /// <summary>
        /// Read at the top of each polling iteration, so a cancel takes effect after at most one
        /// request and one polling interval.
        /// </summary>
        private bool _checkCartWorkerCanceled;

        public PaymentScreen(MainForm form, ITalvonoApi api) : base(form, api)
        {
            this.InitializeComponent();

            // At 120 DPI the designer font sizes are replaced with smaller ones; every other DPI
            // keeps the designer sizes.
            if (this.CreateGraphics().DpiX == 120)
            {
                this.txtSsnAppCode.Font = new Font("Segoe UI Semibold", 15, FontStyle.Bold);
                this.txtSmsCode.Font = new Font("Segoe UI Semibold", 15, FontStyle.Bold);
                this.BtnContinue.Font = new Font("Segoe UI", 22, FontStyle.Bold);
                this.BtnBackspace.Font = new Font("Segoe UI", 22, FontStyle.Bold);
                this.valAmount.Font = new Font("Segoe UI", 15, FontStyle.Bold);
                this.lblAmount.Font = new Font("Segoe UI", 12);
                this.plhSsnAppCode.Font = new Font("Segoe UI", 9);
                this.plhSmsCode.Font = new Font("Segoe UI", 9);
                this.lblStatus.Font = new Font("Segoe UI", 8);
            }

            // The screen starts in Processing and ignores the numpad until InsertCart's completion
            // sets CartCreated.
            this.InsertCart();
        }

        private void numpad_Click(object sender, EventArgs e)
        {
            if (sender is Button b)
            {
                // In any status other than these two, presses are ignored.
                if (_form.ApplicationStatus == ApplicationStatusType.CartCreated)
                {
                    this.txtSsnAppCode.Text += b.Text;
                }
                else if (_form.ApplicationStatus == ApplicationStatusType.CartIdentitySet)
                {
                    this.txtSmsCode.Text += b.Text;
                }
            }
        }

        private void btnContinue_Click(object sender, EventArgs e)
        {
            // Any status other than CartCreated is treated as the SMS stage. The submitted box is
            // locked here, and ConfirmCart's failure path unlocks it again.
            if (_form.ApplicationStatus == ApplicationStatusType.CartCreated)
            {
                this.ToggleTxt(this.txtSsnAppCode, false);
            }
            else
            {
                this.ToggleTxt(this.txtSmsCode, false);
            }

            ConfirmCart();
        }

        private void btnBackspace_Click(object sender, EventArgs e)
        {
            if (_form.ApplicationStatus == ApplicationStatusType.CartCreated)
            {
                // Backspace is disabled while the box has no digits, so this is reached only with
                // at least one character.
                this.txtSsnAppCode.Text = this.txtSsnAppCode.Text.GetSubstringExact(this.txtSsnAppCode.TextLength - 1);
            }
            else
            {
                this.txtSmsCode.Text = this.txtSmsCode.Text.GetSubstringExact(this.txtSmsCode.TextLength - 1);
            }
        }

        private void btnClearSsnAppCode_Click(object sender, EventArgs e)
        {
            // The SMS box is cleared first and the identifier second. When both held text, the
            // TextChanged handlers set CartIdentitySet and then CartCreated, so the screen ends
            // back at identifier entry.
            this.ToggleTxt(this.txtSmsCode, false, true);
            this.ToggleTxt(this.txtSsnAppCode, true, true);
            this.ToggleBtnClear(this.BtnClearSmsCode, this.txtSmsCode, false);
            this.ToggleBtnClear(this.BtnClearSsnAppCode, this.txtSsnAppCode, false);
        }

        private void btnClearSmsCode_Click(object sender, EventArgs e)
        {
            this.ToggleTxt(this.txtSmsCode, true, true);
            this.ToggleBtnClear(this.BtnClearSmsCode, this.txtSmsCode, false);
        }

        private void txtSsnAppCode_TextChanged(object sender, EventArgs e)
        {
            var digits = this.txtSsnAppCode.Text.Count(char.IsDigit);

            // The identifier needs at least MinimumGsmCodeLength digits, while the SMS code below
            // must match SmsCodeLength exactly.
            this.ToggleBtnContinue(digits >= AppSettings.MinimumGsmCodeLength);
            this.ToggleBtnBackspace(digits > 0);

            // Emptying the box resets the status text and colour, which clears an earlier error
            // message.
            if (digits == 0)
            {
                this.UpdateStatus(ApplicationStatusType.CartCreated);
            }
        }

        private void txtSmsCode_TextChanged(object sender, EventArgs e)
        {
            var digits = this.txtSmsCode.Text.Count(char.IsDigit);

            this.ToggleBtnContinue(digits == AppSettings.SmsCodeLength);
            this.ToggleBtnBackspace(digits > 0);

            if (digits == 0)
            {
                this.UpdateStatus(ApplicationStatusType.CartIdentitySet);
            }
        }

        private void UpdateStatus(ApplicationStatusType status, string text = null)
        {
            // A caller's text overrides the status default; ConfirmCart passes the server message
            // with Error.
            text = text ?? status.StatusText;

            this.lblStatus.Text = text;
            this.pnlStatus.BackColor = status.StatusColor;

            // Passing the current Visible value changes only the enabled state, keeping the column
            // spans as they are.
            this.ToggleBtnClear(this.BtnClearSsnAppCode, this.txtSsnAppCode, status.UserInputAllowed, this.BtnClearSsnAppCode.Visible);
            this.ToggleBtnClear(this.BtnClearSmsCode, this.txtSmsCode, status.UserInputAllowed, this.BtnClearSmsCode.Visible);

            // Statuses not flagged ChangeApplicationState change only the label and colour, and
            // the stored status keeps routing input.
            if (status.ChangeApplicationState)
            {
                _form.ApplicationStatus = status;
            }

            if (!status.UserInputAllowed)
            {
                this.Cursor = Cursors.WaitCursor;
            }
            else
            {
                this.Cursor = Cursors.Arrow;
            }

            // Grows or shrinks the panel to the wrapped height of the text, plus 16 pixels.
            this.pnlStatus.Height = PrimitiveTypesHelpers.GetHeight(text, this.lblStatus.Font, this.lblStatus.Width) + 16;
        }

        private void HandleError(string messageText, ErrorSeverityEnum severity = ErrorSeverityEnum.Exception)
        {
            _form.ShowErrorScreen(messageText, severity);
        }

        private void ToggleBtnContinue(bool enabled)
        {
            this.BtnContinue.Enabled = enabled;
            this.BtnContinue.BackColor = this.BtnContinue.Enabled ? AppSettings.PrimaryColor : AppSettings.DisabledButtonBackgroundColor;
            this.BtnContinue.ForeColor = this.BtnContinue.Enabled ? Color.White : AppSettings.TextColor;
        }

        private void ToggleBtnBackspace(bool enabled)
        {
            this.BtnBackspace.Enabled = enabled;
            this.BtnBackspace.BackColor = this.BtnBackspace.Enabled ? AppSettings.SecondaryColor : AppSettings.DisabledButtonBackgroundColor;
        }

        private void ToggleBtnClear(Button btn, TextBox txt, bool enabled, bool? visible = null)
        {
            btn.Enabled = enabled;
            // When visibility is not given, it follows enabled. A visible button occupies column
            // 3, so the box spans 2 columns; a hidden one lets the box span 3.
            btn.Visible = visible ?? enabled;

            if (btn.Visible)
            {
                this.tlpForm.SetColumnSpan(txt, 2);
            }
            else
            {
                this.tlpForm.SetColumnSpan(txt, 3);
            }
        }

        private void ToggleTxt(TextBox txtBox, bool enabled, bool clearInput = false)
        {
            if (clearInput)
            {
                txtBox.Text = string.Empty;
            }

            // Text is assigned from code, which ReadOnly does not block, so the status checks in
            // the numpad handlers decide which box receives digits.
            txtBox.ReadOnly = !enabled;
            txtBox.BackColor = enabled ? AppSettings.EnabledTextBoxBackgroundColor : AppSettings.DisabledTextBoxBackgroundColor;
        }

        internal void CancelCheckCart()
        {
            this._checkCartWorkerCanceled = true;
        }
    }
}
