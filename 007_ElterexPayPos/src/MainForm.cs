/*
 * Hosts the payment flow in one window. The payment screen fills the content panel until a result
 * arrives, then ShowScreen swaps it for a coloured message label. The screen reaches the form's
 * Log, ShowNotification, Model and Result through its reference to the form. Cart checking is
 * stopped whenever the screen is replaced or the window closes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Elterex.Pay.Pos.Common;
using Elterex.Pay.Pos.Controls;
using Elterex.Pay.Pos.Properties;
using Elterex.Pay.Pos.Screens;
using Elterex.Pay.Pos.Services;

namespace Elterex.Pay.Pos
{
    /// <summary>
    /// Borderless window dragged by its title bar. It shows the payment screen, then the success
    /// or error screen in its place. The close button cancels the cart while the payment screen
    /// shows, and otherwise closes the window.
    /// </summary>
    internal class MainForm : DraggableBorderlessForm
    {
        /// <summary>
        /// Static, so writes to the one log file from every instance and thread are serialised.
        /// </summary>
        private static readonly object LogLock = new object();
        private readonly Panel _content = new Panel { Dock = DockStyle.Fill };
        private readonly Label _notification = new Label { Dock = DockStyle.Top, Height = 40, Visible = false, ForeColor = Color.White, BackColor = AppSettings.SecondaryColor, TextAlign = ContentAlignment.MiddleCenter };
        private readonly PaymentScreen _paymentScreen;
        private bool _done;

        public ApplicationStatusType ApplicationStatus { get; set; }
        public PaymentModel Model { get; }
        public PaymentResult Result { get; } = new PaymentResult();
        public string Version => Pos.Version.Current;

        public MainForm(PaymentModel model, ITalvonoApi api)
        {
            Model = model;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            Size = AppSettings.FormSizeLarge;
            Text = "Talvono " + Version;

            var title = new Label { Dock = DockStyle.Fill, Text = Text, ForeColor = Color.White, TextAlign = ContentAlignment.MiddleLeft, Font = new Font("Segoe UI", 12) };
            var close = new ImageButton { Dock = DockStyle.Right, Width = 48, Text = "✕", FlatStyle = FlatStyle.Flat, ForeColor = Color.White };
            close.FlatAppearance.BorderSize = 0;
            // ShowScreen clears the panel, so the payment screen is present only while a payment
            // is still open.
            close.Click += (s, e) => { if (_content.Contains(_paymentScreen)) _paymentScreen.CancelCart(); else Close(); };
            var header = new Panel { Dock = DockStyle.Top, Height = 40, BackColor = AppSettings.PrimaryColor };
            header.Controls.AddRange(new Control[] { title, close });
            // Docked controls are laid out from the last added, so the header takes the top edge,
            // the notification sits below it and the content fills the rest.
            Controls.AddRange(new Control[] { _content, _notification, header });
            DraggableControl = title;

            _paymentScreen = new PaymentScreen(this, api) { Dock = DockStyle.Fill };
            _content.Controls.Add(_paymentScreen);
            // Closing by any route, the close button or otherwise, stops the cart check.
            FormClosing += (s, e) => _paymentScreen.CancelCheckCart();
        }

        public void Log(string message)
        {
            lock (LogLock)
            {
                // Appends a timestamped line to ElterexPayPos.log beside the executable;
                // AppendAllText creates the file if it is missing.
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ElterexPayPos.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + message + Environment.NewLine);
            }
        }

        public void ShowNotification(string message)
        {
            _notification.Text = message;
            _notification.Visible = true;
        }

        public void ShowErrorScreen(string message, ErrorSeverityEnum severity)
        {
            // Warnings get the secondary colour; every other severity gets the error colour.
            ShowScreen(message, severity == ErrorSeverityEnum.Warning ? AppSettings.SecondaryColor : AppSettings.ErrorColor);
        }

        /// <summary>
        /// The sale can be reported both by the confirm and by the check that polls alongside it,
        /// so only the first report is shown. The window closes two seconds later.
        /// </summary>
        public void ShowSuccessScreen()
        {
            if (_done) return;
            _done = true;
            ShowScreen(Resources.SaleSuccessful, AppSettings.SuccessColor);
            // A WinForms Timer ticks on the UI thread, so Close runs there. Stopping it on the
            // first tick means it closes the window only once.
            var timer = new Timer { Interval = 2000 };
            timer.Tick += (s, e) => { timer.Stop(); Close(); };
            timer.Start();
        }

        private void ShowScreen(string message, Color color)
        {
            // The check stops before the payment screen is removed, so no further results arrive
            // once a result screen shows.
            _paymentScreen.CancelCheckCart();
            _content.Controls.Clear();
            _content.Controls.Add(new Label { Dock = DockStyle.Fill, Text = message, BackColor = color, ForeColor = Color.White, TextAlign = ContentAlignment.MiddleCenter, Font = new Font("Segoe UI", 16, FontStyle.Bold) });
        }
    }
}
