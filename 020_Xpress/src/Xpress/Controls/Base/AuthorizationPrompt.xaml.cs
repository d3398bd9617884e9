/*
 * Asks for an employee code and accepts only an admin employee. The OK handler compares the
 * entered password with each employee's xUserCode field or number and takes the first match. If
 * there is no match, or the match's xpressRole is not "Admin notandi", it shows a warning, clears
 * the input and keeps the window open. Close and Cancel set DialogResult to false.
 */
using System.Linq;
using System.Windows;
using PosExecutable.Controls.Base;
using PosExecutable.Models;
using Torlatec.ClientTools.DataModel;
using Xpress.Controls;
using Xpress.Controls.Base;

namespace Xpress.Controls.Base;

public partial class AuthorizationPrompt : Window
{
    private string authKey;

    public AuthorizationPrompt(string message)
    {
        InitializeComponent();
        txtMessage.Text = message;
        txtInput.Focus();
    }

    private void BtnClose_OnClick(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }

    private void BtnOk_OnClick(object sender, RoutedEventArgs e)
    {
        // DataContext must be a MainControlViewModel, or this cast throws.
        var user = ((MainControlViewModel)DataContext).Employees
            .Where(d => d.GetUserField("xUserCode")?.ToString() == txtInput.Password || d.Number == txtInput.Password)
            .FirstOrDefault();
        
        var role = "";
        if (user != null) role = user.GetUserField("xpressRole")?.ToString();

        if (user == null)
        {
            var popup = new DialogPrompt("Starfsmaður fannst ekki.", MessageType.Warning,
                MessageButtons.Ok, false);
            popup.ShowDialog();
            txtInput.Password = "";
            txtInput.Focus();
            return;
        }
        
        if (role != "Admin notandi")
        {
            var popup = new DialogPrompt("Starfsmaður er ekki með yfirmanna réttindi..", MessageType.Warning,
                MessageButtons.Ok, false);
            popup.ShowDialog();
            txtInput.Password = "";
            txtInput.Focus();
            return;
        }
        
        // Both failing cases have already returned, so this is always true here.
        DialogResult = role == "Admin notandi";
        Close();
    }

    private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }
}
