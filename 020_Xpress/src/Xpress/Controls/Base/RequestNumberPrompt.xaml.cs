using System.Windows;

namespace Xpress.Controls.Base
{
    /// <summary>
    /// Asks for a number (e.g. the sale's reference) under the given title. reqNumber set before the
    /// prompt is shown is offered for editing; after OK it holds what was entered.
    /// </summary>
    public partial class RequestNumberPrompt : Window
    {
        public string reqNumber;

        public RequestNumberPrompt(string title)
        {
            InitializeComponent();
            txtTitle.Text = title;
        }

        private void RequestNumberPrompt_OnLoaded(object sender, RoutedEventArgs e)
        {
            txtNumber.Text = reqNumber ?? "";
            txtNumber.SelectAll();
            txtNumber.Focus();
        }

        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            reqNumber = txtNumber.Text;
            DialogResult = true;
        }
    }
}
