/*
 * Modal PIN entry dialog. OK returns true and hands the password box contents back through
 * resultText, while Cancel or Close return false and leave resultText null.
 */
using System.Windows;
using System.Windows.Controls;

namespace PosExecutable.Controls.Base;

public partial class PinPrompt
{
    public string resultText;
    private bool isInputControl;
    private ValidationRule validationRule;

    public PinPrompt()
    {
        InitializeComponent();
        FloatingPasswordBox.Focus();

    }

    private void btnCancel_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }

    private void btnOk_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
        // PasswordBox exposes its contents as a plain string only through Password, which is read
        // here when OK is pressed.
        resultText = FloatingPasswordBox.Password;
        Close();
    }


    private void btnClose_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }
}
