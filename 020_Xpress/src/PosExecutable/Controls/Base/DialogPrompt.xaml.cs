/*
 * Shows a modal prompt that either displays a message or collects one line of text. The title,
 * hint and button set are chosen from the message type and button mode passed to the constructor,
 * which sets everything up in one pass. The button handlers then set DialogResult and close the
 * window. Only the OK handler copies the text box into resultText, for the caller to read after
 * the dialog returns. Because the handlers set DialogResult, the window has to be opened with
 * ShowDialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace PosExecutable.Controls.Base;

public partial class DialogPrompt
{
    /// <summary>
    /// The caller reads this after the dialog closes. Only the OK button fills it, so it stays null
    /// when the user answers Yes, No or Cancel, or closes the window.
    /// </summary>
    public string resultText;
    private bool isInputControl;
    private ValidationRule validationRule;
    /// <summary>
    /// Set only for the CreateCreditNoKt type. It makes OK return an empty string instead of the
    /// text box contents, because that prompt's text is a localized question and not user input.
    /// </summary>
    private bool isNoKtPrompt;

    public DialogPrompt(string Message, MessageType Type, MessageButtons Buttons = MessageButtons.Ok, bool isInput = false, ValidationRule validation = null)
    {
        InitializeComponent();
        txtMessage.Text = Message;

        // For display-only messages the text box is locked and loses its underline, floating hint
        // and border, so it reads like a plain label. For input it stays editable with its themed
        // styling.
        if (isInput)
        {
            txtMessage.IsReadOnly = false;
        }
        else
        {
            txtMessage.IsReadOnly = true;
            MaterialDesignThemes.Wpf.TextFieldAssist.SetDecorationVisibility(txtMessage, Visibility.Hidden);
            MaterialDesignThemes.Wpf.HintAssist.SetIsFloating(txtMessage, false);
            txtMessage.BorderThickness = new Thickness(0);
        }

        // Most titles come from the localization dictionary for the current culture, while
        // Confirmation and Success use fixed English text. Several types also set the text box
        // hint that names what to type.
        switch (Type)
        {
            case MessageType.Info:
                txtTitle.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("Info", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                break;
            case MessageType.Confirmation:
                txtTitle.Text = "Confirmation";
                break;
            case MessageType.Success:
                txtTitle.Text = "Success";
                break;
            case MessageType.Warning:
                txtTitle.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("Warning", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                break;
            case MessageType.Email:
                txtTitle.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("Email", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                break;
            case MessageType.Discount:
                txtTitle.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("Discount", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                break;
            case MessageType.GiftCard:
                txtTitle.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("GiftCard", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                break;
            case MessageType.PriceChange:
                txtTitle.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("NewPrice", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                MaterialDesignThemes.Wpf.HintAssist.SetHint(txtMessage, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("NewPrice", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString());
                break;
            case MessageType.UseCreditNote:
                txtTitle.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("UseCreditNote", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                MaterialDesignThemes.Wpf.HintAssist.SetHint(txtMessage, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CreditNoteBarCode", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString());
                break;
            // This type replaces the caller's Message with a localized question and marks the
            // prompt so that OK yields an empty result.
            case MessageType.CreateCreditNoKt:
                txtTitle.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CreateCreditNote", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                txtMessage.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CreateCreditNoteQues", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                isNoKtPrompt = true;
                break;

            case MessageType.CreateCreditNote:
                txtTitle.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CreateCreditNote", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                MaterialDesignThemes.Wpf.HintAssist.SetHint(txtMessage, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CreditNoteSsn", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString());
                break;

            // For this type and for Authorization, the caller's Message becomes the title and the
            // text box is cleared, so the user starts with empty input under the hint.
            case MessageType.Category:
                txtTitle.Text = Message;
                txtMessage.Text = "";
                MaterialDesignThemes.Wpf.HintAssist.SetHint(txtMessage, "Nafn flokks");
                break;
            case MessageType.Authorization:
                txtTitle.Text = Message;
                txtMessage.Text = "";
                MaterialDesignThemes.Wpf.HintAssist.SetHint(txtMessage, "PIN");
                break;
            case MessageType.Error:
                txtTitle.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("Error", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                break;
            case MessageType.AddSerialNumber:
                txtTitle.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("SerialNumberPrompt", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                MaterialDesignThemes.Wpf.HintAssist.SetHint(txtMessage, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("SerialNumberInput", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString());
                break;
        }

        // IsDefault lets Enter press a button and IsCancel lets Escape press one. Each mode hides
        // the buttons it does not use and gives those keys to the buttons it shows.
        switch (Buttons)
        {
            case MessageButtons.OkCancel:
                btnYes.Visibility = Visibility.Collapsed;
                btnNo.Visibility = Visibility.Collapsed;
                btnOk.IsDefault = true;
                btnCancel.IsCancel = true;
                break;

            case MessageButtons.YesNo:
                btnOk.Visibility = Visibility.Collapsed;
                btnCancel.Visibility = Visibility.Collapsed;
                btnYes.IsDefault = true;
                btnNo.IsCancel = true;
                break;

            case MessageButtons.Ok:
                // For Warning this code assigns no Enter or Escape button. For every other type,
                // Enter presses OK and Escape presses the close button, which returns false.
                if (Type != MessageType.Warning)
                {
                    btnOk.IsDefault = true;
                    btnClose.IsCancel = true;
                }

                btnOk.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Collapsed;
                btnYes.Visibility = Visibility.Collapsed;
                btnNo.Visibility = Visibility.Collapsed;
                break;
        }
    }

    private void btnYes_Click(object sender, RoutedEventArgs e)
    {
        // Setting DialogResult on a window shown with ShowDialog ends the dialog and makes
        // ShowDialog return true. Yes leaves resultText unchanged.
        DialogResult = true;
        Close();
    }

    private void btnCancel_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }

    private void btnOk_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
        // For a CreateCreditNoKt prompt the caller gets an empty string, since the text box then
        // holds the dialog's own question. Otherwise the caller gets whatever was typed.
        resultText = isNoKtPrompt ? string.Empty : txtMessage.Text;
        Close();
    }
    private void btnNo_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }
    private void btnClose_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }

    private void DialogPrompt_OnLoaded(object sender, RoutedEventArgs e)
    {
        // The focus call is queued on the dispatcher instead of made directly, so it runs after
        // the load work already queued and the text box can take keyboard focus.
        Dispatcher.BeginInvoke(new Action(() => txtMessage.Focus()));
    }
}
