/*
 * Modal prompt that collects the text typed in its SSN box. OK returns true with that text in
 * resultText, while Close returns false and leaves resultText null.
 */
using System.Windows;
using System.Windows.Controls;

namespace PosExecutable.Controls.Base;

public partial class ReceiptWithIDPrompt
{
    public string resultText;
    private bool isInputControl;
    private ValidationRule validationRule;

    public ReceiptWithIDPrompt()
    {
      InitializeComponent();
        // Focus is requested in the constructor so that typing can start in the box as soon as the
        // window opens.
        SSNTextBox.Focus();

    }

    private void btnOk_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
        resultText = SSNTextBox.Text;
        Close();
    }


    private void btnClose_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }
}
