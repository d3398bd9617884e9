/*
 * Code-behind for the email tooltip control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace PosExecutable.Controls.Settings;

public partial class EmailToolTip : UserControl
{
    public EmailToolTip()
    {
        InitializeComponent();
    }
}
