/*
 * Shows a modal prompt for selling a gift card: it asks for an amount and, in the "withID" mode, a
 * card number too. The constructor puts the caller's message in both text boxes, picks the title
 * from the MessageType, sets button visibility from the MessageButtons and sets mode flags from
 * the version string. The OK handler copies the typed text into amountPrice and giftCardNumber,
 * and the caller reads them after DialogResult is true. Cancel and close set DialogResult to false
 * and leave both fields null.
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

namespace Elvelix.Controls.Base
{
    /// <summary>
    /// Interaction logic for GiftCardSalePrompt.xaml
    /// </summary>
    public partial class GiftCardSalePrompt : Window
    {
        private bool isInputControl;
        private ValidationRule validationRule;
        /// <summary>
        /// Set only by the OK handler, from the amount box; it stays null when the prompt is
        /// cancelled or closed.
        /// </summary>
        public string amountPrice;
        /// <summary>
        /// Holds the typed card number only in "withID" mode; in every other mode OK stores the
        /// string "0".
        /// </summary>
        public string giftCardNumber;
        public string _version;
        public bool withID = false;
        public bool withoutID = false;
        public bool idgaf = false;

        public GiftCardSalePrompt(string Message, MessageType Type, MessageButtons Buttons, string version, bool isInput = false)
        {
            InitializeComponent();
            // Both boxes start with the same Message text, so anything the user leaves unedited is
            // returned as that message.
            amountMsg.Text = Message;
            giftCardNrMsg.Text = Message;
            // The boxes become editable only when isInput is true; otherwise they keep whatever
            // IsReadOnly state the markup gives them.
            if (isInput) amountMsg.IsReadOnly = false;
            if (isInput) giftCardNrMsg.IsReadOnly = false;
            amountMsg.Focus();
            _version = version;
            
            // A MessageType with no case here leaves the title as the markup sets it; GiftCard
            // looks its title up in the localization dictionary for the current culture.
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
                    txtTitle.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("GiftCardSalePromptTitle", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString(); //Customize as desired
                    break;
                case Error:
                    txtTitle.Text = "Error"; //Customize as desired
                    break;
            }

            // YesNo hides both OK and Cancel, Ok shows only OK, and any other value leaves the
            // markup's visibility as it is.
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
            // "withID" keeps the card field visible. "withoutID" and "withoutIDAndTable" hide it
            // with Hidden, which keeps its layout space. Any other version changes nothing, and OK
            // then still returns "0" as the card number.
            switch(_version)
            {
                case "withID":
                    withID = true;
                    break;
                case "withoutID":
                    giftCardNrMsg.Visibility = Visibility.Hidden;
                    withoutID = true;
                    break;
                case "withoutIDAndTable":
                    giftCardNrMsg.Visibility = Visibility.Hidden;
                    idgaf = true;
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
            // The values stay readable on the window object after it closes, which is how the
            // caller gets them.
            amountPrice = amountMsg.Text;

            // Only the withID flag is read here; withoutID and idgaf lead to the same "0" result.
            if (withID)
            {
                giftCardNumber = giftCardNrMsg.Text;
            }
            else
            {
                giftCardNumber = "0";
            }
            
            this.Close();
        }

        #endregion

        #region Window Events

        /// <summary>
        /// The title-bar close acts like Cancel: DialogResult is false and neither output field is
        /// set.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }

        #endregion
    }
}
