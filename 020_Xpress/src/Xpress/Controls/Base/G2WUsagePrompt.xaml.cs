/*
 * A gift-card entry dialog whose layout depends on a version string. The constructor sets the
 * title from the message type, the buttons from the button set, and which boxes show plus one flag
 * from the version. The OK handler uses those flags to copy box text into amountPrice and
 * giftCardNumber, putting "0" in the field that isn't used. Callers read DialogResult and these
 * public fields after the dialog closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Helpers;
using PosExecutable.Controls.Base;
using PosExecutable.Models;
using WPFLocalizeExtension.Engine;
using Xpress.Models;
using Xpress.Services;

namespace Xpress.Controls.Base
{
    public partial class G2WUsagePrompt : Window
    {
        private bool isInputControl;
        private ValidationRule validationRule;
        
        public string amountPrice;
        public string giftCardNumber;
        public string _version;
        public bool withID;
        public bool withoutID;
        public bool idgaf;
        public bool payment;
        

        public G2WUsagePrompt(string Message, MessageType Type, MessageButtons Buttons,string version, bool isInput = false)
        {
            InitializeComponent();
            // Both boxes start with the same message text.
            amountMsg.Text = Message;
            giftCardNrMsg.Text = Message;
            // Both boxes stay as the XAML defines them unless isInput is true.
            if (isInput) amountMsg.IsReadOnly = false;
            if (isInput) giftCardNrMsg.IsReadOnly = false;
            giftCardNrMsg.Focus();
            _version = version;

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
                    txtTitle.Text = LocalizeDictionary.Instance.GetLocalizedObject("GiftCardUsagePrompt", null, LocalizeDictionary.Instance.Culture).ToString();
                    break;
                case MessageType.Error:
                    txtTitle.Text = "Error";
                    break;
            }

            // YesNo hides both buttons. Other button sets leave the XAML defaults untouched.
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

            // An unrecognised version sets no flag and hides nothing, so OK falls through to the
            // final branch.
            switch (version)
            {
                case "withID":
                    amountMsg.Visibility = Visibility.Collapsed;
                    withID = true;
                    break;
                case "withoutID":
                    amountMsg.Visibility = Visibility.Collapsed;
                    withoutID = true;
                    break;
                // Hides the card-number box and sets idgaf, which the OK handler never reads, so
                // this version uses the default branch.
                case "withoutIDAndTable":
                    giftCardNrMsg.Visibility = Visibility.Collapsed;
                    idgaf = true;
                    break;
                // The card-number box becomes a read-only, 100-wide display with an amount hint,
                // and the amount box is hinted as the payment to enter.
                case "payment":
                    MaterialDesignThemes.Wpf.HintAssist.SetHint(giftCardNrMsg, LocalizeDictionary.Instance.GetLocalizedObject("GiftCardSaleAmount", null, LocalizeDictionary.Instance.Culture).ToString());
                    giftCardNrMsg.IsReadOnly = true;
                    giftCardNrMsg.Width = 100;
                    MaterialDesignThemes.Wpf.HintAssist.SetHint(amountMsg, LocalizeDictionary.Instance.GetLocalizedObject("GiftCardUsagePayment", null, LocalizeDictionary.Instance.Culture).ToString());
                    payment = true;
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
            // In the ID versions only the card number is taken, and the amount is fixed at "0".
            if (withID == true || withoutID == true)
            {
                amountPrice = "0";
                giftCardNumber = giftCardNrMsg.Text;
            }
            else if(payment==true)
            {
                amountPrice = amountMsg.Text;
                giftCardNumber = "0";
            }
            
            else
            {
                amountPrice = amountMsg.Text;
                giftCardNumber = "0";                
            }
            
            
            Close();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
