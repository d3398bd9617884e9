/*
 * Shows a modal prompt for using a gift card: depending on the version string it asks either for a
 * card number or for an amount. The constructor fills both boxes with the caller's message, sets
 * the title and buttons from the MessageType and MessageButtons, collapses the field the mode does
 * not use and records the mode in a flag. The OK handler writes the visible field into its output
 * and sets the other output to "0", so the caller always gets two strings after DialogResult is
 * true.
 */
using MaterialDesignThemes.Wpf;
using PosExecutable.Controls.Base;
using System;
using System.Windows;
using System.Windows.Controls;
using static PosExecutable.Controls.MainLayout;
using Elvelix.Interfaces;
using ZenmeTor.System;
using ZenmeTor.DebtorCreditor;
using Torlatec.DataModel;
using static PosExecutable.Controls.Base.MessageType;
using WPFLocalizeExtension.Engine;

namespace Elvelix.Controls.Base
{
    /// <summary>
    /// Interaction logic for GiftCardUsagePrompt.xaml
    /// </summary>
    public partial class GiftCardUsagePrompt : Window
    {
        private bool isInputControl;
        private ValidationRule validationRule;
        public string amountPrice;
        public string giftCardNumber;
        public string _version;
        public bool withID = false;
        public bool withoutID = false;
        public bool idgaf = false;
        /// <summary>
        /// Set only in "payment" mode; together with withID and withoutID it picks which box OK
        /// reads.
        /// </summary>
        public bool payment = false;

        public GiftCardUsagePrompt(string Message, MessageType Type, MessageButtons Buttons, string version, bool isInput = false)
        {
            InitializeComponent();
            amountMsg.Text = Message;
            giftCardNrMsg.Text = Message;
            if (isInput) amountMsg.IsReadOnly = false;
            if (isInput) giftCardNrMsg.IsReadOnly = false;
            // Focus starts in the card-number box, the one shown by the "withID" and "withoutID"
            // modes.
            giftCardNrMsg.Focus();
            _version = version;

            switch (Type)
            {
                case Info:
                    txtTitle.Text = "Info"; //Customize as desired
                    break;
                case Confirmation:
                    txtTitle.Text = "Confirmation"; //Customize as desired
                    break;
                case Success:
                    txtTitle.Text = "Success"; //Customize as desired
                    break;
                case Warning:
                    txtTitle.Text = "Viðvörun"; //Customize as desired
                    break;
                case GiftCard:
                    txtTitle.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("GiftCardUsagePrompt", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString(); //Customize as desired
                    break;
                case Error:
                    txtTitle.Text = "Error"; //Customize as desired
                    break;
            }

            switch (Buttons)
            {
                case MessageButtons.YesNo:
                    btnOk.Visibility = Visibility.Collapsed;
                    btnCancel.Visibility = Visibility.Collapsed;
                    break;
                case MessageButtons.Ok:
                    btnOk.Visibility = Visibility.Visible;
                    btnCancel.Visibility = Visibility.Collapsed;
                    break;
            }
            // "withID" and "withoutID" collapse the amount box, so only a card number is asked
            // for. "withoutIDAndTable" and "payment" collapse the card box, so only an amount is
            // asked for. Collapsed removes the control from layout. An unknown version leaves both
            // boxes visible.
            switch (_version)
            {
                case "withID":
                    amountMsg.Visibility = Visibility.Collapsed;
                    withID = true;
                    break;
                case "withoutID":
                    amountMsg.Visibility = Visibility.Collapsed;
                    withoutID = true;
                    break;
                case "withoutIDAndTable":
                    giftCardNrMsg.Visibility = Visibility.Collapsed;
                    idgaf = true;
                    break;
                case "payment":
                    giftCardNrMsg.Visibility = Visibility.Collapsed;
                    // MaterialDesign's HintAssist swaps the amount box's hint for the localized
                    // "GiftCardUsagePayment" text, so in this mode the box shows a payment hint.
                    HintAssist.SetHint(amountMsg, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("GiftCardUsagePayment", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString()); //Customize as desired
                    payment = true;
                    break;
                default:

                    break;
            }
        }

        #region Button Events

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            // Card-number modes return amountPrice "0" and the typed number, for example "withID"
            // with "1234" typed gives ("0", "1234").
            if (withID == true || withoutID == true)
            {
                amountPrice = "0";
                giftCardNumber = giftCardNrMsg.Text;
            }
            else if (payment == true)
            {
                amountPrice = amountMsg.Text;
                giftCardNumber = "0";
            }
            else
            {
                amountPrice = amountMsg.Text;
                giftCardNumber = "0";
            }
            
            this.Close();
        }

        #endregion

        #region Window Events

        /// <summary>
        /// Closing from the title bar matches Cancel: DialogResult is false and amountPrice and
        /// giftCardNumber stay null.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }

        #endregion
    }
}
