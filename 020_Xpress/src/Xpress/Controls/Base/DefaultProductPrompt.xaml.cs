/*
 * Shows a modal prompt with a title, two text boxes for a price and a note, and one of several
 * button sets. The constructor puts the message into both boxes, makes them editable when isInput
 * is true, sets the title from the message type, and shows or hides buttons according to the
 * button set. Yes and OK set DialogResult to true; No, Cancel and Close set it to false. Only OK
 * copies the two boxes into resultPrice and resultNote, so callers should read them only after OK.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Xpress.Controls.Base
{
    /// <summary>
    /// Interaction logic for DefaultProductPrompt.xaml
    /// </summary>
    public partial class DefaultProductPrompt : Window
    {
        bool isInputControl = false;
        ValidationRule validationRule;
        /// <summary>
        /// Holds the raw box text with no parsing, and stays null unless OK closes the prompt.
        /// </summary>
        public string resultPrice;
        public string resultNote;

        public DefaultProductPrompt(string Message, PosExecutable.Controls.Base.MessageType Type, PosExecutable.Controls.Base.MessageButtons Buttons, bool isInput = false, ValidationRule validation = null)
        {
            InitializeComponent();
            priceMsg.Focus();
            priceMsg.Text = Message;
            noteMsg.Text = Message;

            // Only when isInput is true are the boxes made editable here.
            if (isInput)
                priceMsg.IsReadOnly = false;
            if (isInput)
                noteMsg.IsReadOnly = false;

            switch (Type)
            {
                case PosExecutable.Controls.Base.MessageType.Info:
                    txtTitle.Text = "Info";
                    break;
                case PosExecutable.Controls.Base.MessageType.Confirmation:
                    txtTitle.Text = "Confirmation";
                    break;
                case PosExecutable.Controls.Base.MessageType.Success:
                    txtTitle.Text = "Success";
                    break;
                case PosExecutable.Controls.Base.MessageType.Warning:
                    txtTitle.Text = "Viðvörun";
                    break;
                // Product uses the message as the title and clears both boxes, so the user starts
                // from empty fields.
                case PosExecutable.Controls.Base.MessageType.Product:
                    txtTitle.Text = Message;
                    priceMsg.Text = "";
                    noteMsg.Text = "";
                    break;
                case PosExecutable.Controls.Base.MessageType.Error:
                    txtTitle.Text = "Error";
                    break;
            }

            // IsDefault makes Enter trigger that button and IsCancel makes Escape trigger it. Any
            // button set not listed below leaves the buttons as the XAML defines them.
            switch (Buttons)
            {
                case PosExecutable.Controls.Base.MessageButtons.OkCancel:
                    btnYes.Visibility = Visibility.Collapsed;
                    btnNo.Visibility = Visibility.Collapsed;
                    btnOk.IsDefault = true;
                    btnCancel.IsCancel = true;
                    break;
                case PosExecutable.Controls.Base.MessageButtons.YesNo:
                    btnOk.Visibility = Visibility.Collapsed;
                    btnCancel.Visibility = Visibility.Collapsed;
                    btnYes.IsDefault = true;
                    btnNo.IsCancel = true;
                    break;
                case PosExecutable.Controls.Base.MessageButtons.Ok:
                    btnOk.Visibility = Visibility.Visible;
                    btnCancel.Visibility = Visibility.Collapsed;
                    btnYes.Visibility = Visibility.Collapsed;
                    btnNo.Visibility = Visibility.Collapsed;
                    btnOk.IsDefault = true;
                    // With Cancel hidden, Escape is routed to the Close button instead.
                    btnClose.IsCancel = true;
                    break;
                default:
                    break;
            }
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // Yes returns true without copying the boxes, so resultPrice and resultNote stay null.
            this.DialogResult = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            // These copies happen only here, so a true DialogResult from Yes carries no price or
            // note.
            resultPrice = priceMsg.Text;
            resultNote = noteMsg.Text;
            this.Close();
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }


    }
}
