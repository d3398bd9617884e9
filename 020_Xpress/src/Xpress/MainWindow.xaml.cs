/*
 * Login window that signs in to the remote service, picks a company and then swaps its own content
 * for the main POS layout. Saved credentials are DPAPI-protected per Windows user and are tried on
 * load. A successful login leads to companySelect and then startExpress, which builds the shared
 * API, logger and user-rights objects in Globals. The session field is shared across all these
 * steps and logout. The original login content is kept so that changing user can restore it.
 */
using System;
using System.Windows;
using PosExecutable.Controls.Base;
using ZenmeTor.Service;
using Xpress.Properties;
using Helpers;
using ZenmeTor.System;
using Torlatec.ClientTools.DataModel;
using System.Threading.Tasks;
using System.Windows.Input;
using PosExecutable.Controls;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using Torlatec.Common;
using Torlatec.DataModel;
using XpressErrorLogger;
using Xpress.Models;

namespace Xpress
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// This is the main login screen, once launched we first look for an user settings corresponding
        /// to the user who is currently logged into windows. Stored by windows in settings, if unable, or
        /// no user settings stored that correspond to the current user, we don't automatically sign in.
        ///
        /// If a user has not previously signed in, once the login button is pressed. An API connection is
        /// established to the ZenmeTor. And a session alongside it. Should the login be sucessful,
        /// we store the user's login details, and we move onwards to the company selection.
        /// </summary>
        private CrudAPI api;
        public Company returnCompany;
        /// <summary>
        /// Created anew on each login attempt and used later by company selection, startExpress and
        /// logout.
        /// </summary>
        private Session session;
        /// <summary>
        /// The login screen captured at construction, so mc_ChangeUser can put it back after the
        /// main layout has replaced it.
        /// </summary>
        private object content;

        public MainWindow()
        {
            // Subscribed before InitializeComponent so the automatic login attempt in OnLoaded
            // runs once the window is shown.
            this.Loaded += OnLoaded;
            InitializeComponent();
            this.ToggleFullScreen(true);
            // Forces the Icelandic culture for localized resources, whatever the machine's culture
            // is.
            WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture = new System.Globalization.CultureInfo("is");
            content = this.Content;
            PreviewKeyDown += OnPreviewKeyDown;
        }

        #region Full Screen Handling

        private bool _isFullScreen;
        private void ToggleFullScreen(bool? fullScreenOverride = null)
        {
            // Passing a value forces that state, and passing nothing flips the current one.
            bool isEnabled = fullScreenOverride ?? !_isFullScreen;
            if (isEnabled)
            {
                WindowState = WindowState.Maximized;
                WindowStyle = WindowStyle.None;
            }
            else
            {
                WindowState = WindowState.Normal;
                WindowStyle = WindowStyle.SingleBorderWindow;
            }

            _isFullScreen = isEnabled;
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // SystemKey is also checked because, while Alt is held, WPF reports the real key there
            // and sets Key to Key.System.
            if ((e.Key == Key.F12 || e.SystemKey == Key.F12) && Keyboard.IsKeyDown(Key.LeftAlt))
            {
                ToggleFullScreen();
            }
        }

        #endregion

        private void BtnKeyb_OnClick(object sender, RoutedEventArgs e)
        {
            // Blocks until the on-screen keyboard call finishes and discards its result.
            _ = OnScreenKeyboard.ShowReliable().Result;
        }

        public async void OnLoaded(object sender, RoutedEventArgs e)
        {
            loginID.Focus();
            SpecialMsg.Text = "";

            var encryptedKey = Xpress.Properties.Settings.Default.key;
            var encryptedPassword = Xpress.Properties.Settings.Default.val;
            // The automatic login runs only when both a saved key and a saved value exist, which
            // happens only after a login with keepMeLoggedIn set.
            if (!string.IsNullOrEmpty(encryptedPassword) && !string.IsNullOrEmpty(encryptedKey))
            {
                try
                {
                    var autoLoginkey = UnprotectSetting(encryptedKey);
                    var autoLoginValue = UnprotectSetting(encryptedPassword);

                    var connection = new TorlatecConnection(APITarget.Live);

                    this.session = new Session(connection);
                    // companySelect is async void and is not awaited here, so the encrypted
                    // globals below are set while the company list is still loading. They are set
                    // even when this login fails.
                    if (await session.LoginAsync(autoLoginkey, autoLoginValue, Torlatec.Common.User.LoginType.API, Guid.Parse("00000000-0000-0000-0000-000000000000"), language: Torlatec.Common.Language.Default, clientInfo: Environment.MachineName) == Torlatec.Common.ErrorCodes.Succeeded)
                    {
                        companySelect();
                    }

                    Globals.EncryptedUsername = Globals.EncryptString(autoLoginkey);
                    Globals.EncryptedPassword = Globals.EncryptString(autoLoginValue);
                }
                catch (Exception)
                {
                    DialogPrompt x = new DialogPrompt("Gekk ekki að ná í notendanafn og lykilorð.", MessageType.Error, MessageButtons.Ok);
                    x.ShowDialog();
                    // Any failure, whether bad Base64, a decryption problem or a connection error,
                    // clears the saved credentials and turns off keepMeLoggedIn, so the next start
                    // goes to the manual login.
                    Xpress.Properties.Settings.Default.keepMeLoggedIn = false;
                    Xpress.Properties.Settings.Default.key = string.Empty;
                    Xpress.Properties.Settings.Default.val = string.Empty;
                    Xpress.Properties.Settings.Default.Save();
                }
            }
        }

        private async void loginBtn(object sender, RoutedEventArgs e)
        {
            // Disables the inputs and shows the button's progress indicator for as long as the
            // login runs.
            this.SetLoggingIn(true);

            // The text is read into locals first because the fields are cleared at the end,
            // whatever the outcome.
            var loginIDText = loginID.Text;
            var passwordText = password.Password.ToString();

            try
            {
                var connection = new TorlatecConnection(APITarget.Live);

                this.session = new Session(connection);
                var errorCodes = await session.LoginAsync(loginIDText, passwordText, Torlatec.Common.User.LoginType.API, Guid.Parse("00000000-0000-0000-0000-000000000000"), language: Torlatec.Common.Language.Default, clientInfo: Environment.MachineName);
                if (errorCodes == Torlatec.Common.ErrorCodes.Succeeded)
                {
                    if (Xpress.Properties.Settings.Default.keepMeLoggedIn)
                    {
                        // Credentials are saved only on success and only when keepMeLoggedIn is
                        // set, and they are protected for the current Windows user.
                        Xpress.Properties.Settings.Default.key = ProtectSetting(loginIDText);
                        Xpress.Properties.Settings.Default.val = ProtectSetting(passwordText);
                        Xpress.Properties.Settings.Default.Save();
                    }

                    companySelect();

                    Globals.EncryptedUsername = Globals.EncryptString(loginIDText);
                    Globals.EncryptedPassword = Globals.EncryptString(passwordText);
                }
                else if (errorCodes == Torlatec.Common.ErrorCodes.ReadingFile) // Not Datasystem user
                {
                    DialogPrompt x = new DialogPrompt("Þessi notandi er ekki gagnaþjónsnotandi", MessageType.Info, MessageButtons.Ok);
                    x.ShowDialog();
                }
                else
                {
                    DialogPrompt x = new DialogPrompt("Notendanafn eða lykilorð er rangt", MessageType.Info, MessageButtons.Ok);
                    x.ShowDialog();
                }
            }
            catch (Exception)
            {
                DialogPrompt x = new DialogPrompt("Eitthvað fór úrskeiðis við að tengjast Torlatec þjóninum.", MessageType.Error, MessageButtons.Ok);
                x.ShowDialog();
            }

            // This runs after success as well, because companySelect continues on its own and the
            // login grid is hidden from there.
            loginID.Text = "";
            password.Password = "";
            this.SetLoggingIn(false);
            this.loginID.Focus();
        }

        private async void companySelect(int companyId = 0)
        {
            Company[] listOfCompanies;
            // With a positive id only that one company is fetched into a local array and nothing
            // else happens. The calls here pass no id, so the else branch runs.
            if (companyId > 0)
            {
                Company company = await session.GetCompany(companyId);
                listOfCompanies = new Company[] { company };
            }
            else
            {
                listOfCompanies = await session.GetCompanies();
                CompanyComboBox.ItemsSource = listOfCompanies;
                // The user's default company is preselected in the combo box when it appears in
                // the list.
                var defaultCompany = listOfCompanies?.FirstOrDefault(o => o.CompanyId == session.User._DefaultCompany);
                if (defaultCompany != null)
                {
                    CompanyComboBox.SelectedItem = defaultCompany;
                }

                // With exactly one company the picker is skipped and the main layout starts
                // directly. The visibility changes below then apply to the saved login content
                // that mc_ChangeUser restores.
                if (listOfCompanies != null && listOfCompanies.Length == 1)
                {
                    companyId = listOfCompanies.First().CompanyId;

                    await startExpress(companyId);
                }

                // An empty or missing list clears the saved login so the next start does not retry
                // automatically, and then the application shuts down.
                if (listOfCompanies == null || listOfCompanies.Length == 0)
                {
                    DialogPrompt x = new DialogPrompt("Eitthvað fór úrskeiðis við að tengjast Torlatec þjóninum.\nSmelltu á Ókei og ræstu XPress POS aftur.", MessageType.Info, MessageButtons.Ok);
                    x.ShowDialog();
                    SetLoggingIn(false);
                    this.LoginGrid.Visibility = Visibility.Visible;
                    this.CompanyListGrid.Visibility = Visibility.Hidden;
                    Xpress.Properties.Settings.Default.keepMeLoggedIn = false;
                    Xpress.Properties.Settings.Default.key = string.Empty;
                    Xpress.Properties.Settings.Default.val = string.Empty;
                    Xpress.Properties.Settings.Default.Save();
                    password.Password = string.Empty;
                    Application.Current.Shutdown();
                }

                this.LoginGrid.Visibility = Visibility.Hidden;
                this.CompanyListGrid.Visibility = Visibility.Visible;
                this.CompanyComboBox.Focus();
            }
        }

        private static string ProtectSetting(string value)
        {
            // CurrentUser scope means only the same Windows account can decrypt the value. Base64
            // makes the bytes storable in a string setting.
            var data = ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        private static string UnprotectSetting(string stored)
        {
            // A stored value that is not valid Base64 throws FormatException here, and OnLoaded
            // handles it by clearing the settings.
            var data = Convert.FromBase64String(stored);
            try
            {
                data = ProtectedData.Unprotect(data, null, DataProtectionScope.CurrentUser);
            }
            catch (CryptographicException)
            {
                // Values saved by earlier versions are plain Base64.
            }
            // When unprotecting fails, the raw Base64-decoded bytes are decoded as UTF-8
            // unchanged.
            return Encoding.UTF8.GetString(data);
        }

        private void SetLoggingIn(bool loggingIn)
        {
            MaterialDesignThemes.Wpf.ButtonProgressAssist.SetIsIndeterminate(this.loginButton, loggingIn);
            MaterialDesignThemes.Wpf.ButtonProgressAssist.SetIsIndicatorVisible(this.loginButton, loggingIn);
            loginID.IsEnabled = password.IsEnabled = loginButton.IsEnabled = !loggingIn;
        }

        private async void companyBtn(object sender, RoutedEventArgs e)
        {
            if (this.CompanyComboBox.SelectedItem != null)
            {
                await startExpress(((Company)this.CompanyComboBox.SelectedItem).CompanyId);
            }
        }

        private async Task startExpress(int companyId)
        {

            // The default company is set on the session before the company is fetched and the API
            // is built from it.
            this.session.SetDefaultCompany(companyId);

            Company userCompany = await session.GetCompany(companyId);
            CrudAPI api = new CrudAPI(this.session, userCompany);

            Globals.Api = api;
            // The logger is created once per process and kept across user changes; it is cleared
            // only by CloseButton_OnClick.
            if(Globals.log4j == null)
                Globals.log4j = new Lvl(api, Environment.GetEnvironmentVariable("USERNAME"));

            Globals.minUserRights = new MinimumUserRights(api, userCompany as CompanyClient);

            ((MinimumUserRights)Globals.minUserRights).RunAll($"The user doesn't have permission to\nmake transactions in this company.");

            // The main layout replaces the whole window content, and InitPage is awaited before
            // the change-user event is hooked.
            var mc = new MainLayout(api);
            this.Content = mc;

            await mc.InitPage();

            mc.ChangeUserEvent += mc_ChangeUser;
        }

        public void mc_ChangeUser(object sener, EventArgs e)
        {
            // Restores the captured login screen, ends the session and clears saved credentials,
            // so returning to this screen never logs in automatically.
            this.Content = content;
            Globals.log4j.Log("Log session ended.", 1, true);
            this.session.LogOut();
            this.SetLoggingIn(false);
            this.LoginGrid.Visibility = Visibility.Visible;
            this.CompanyListGrid.Visibility = Visibility.Hidden;
            Xpress.Properties.Settings.Default.keepMeLoggedIn = false;
            Xpress.Properties.Settings.Default.key = string.Empty;
            Xpress.Properties.Settings.Default.val = string.Empty;
            Xpress.Properties.Settings.Default.Save();
            password.Password = string.Empty;
            this.loginID.Focus();
        }

        private async void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (Globals.log4j != null)
            {
                Globals.log4j.Log("Log session ended.", 1, true);
                // The logger is flushed and cleared before shutdown so the final log entry is
                // sent.
                await Globals.log4j.SendaOgNulla();
                Globals.log4j = null;
            }

            Application.Current.Shutdown();
        }

        private void MainWindow_OnManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            // Marking boundary feedback handled stops WPF from moving the whole window when a
            // touch pan reaches the end of a scrollable area.
            e.Handled = true;
        }

        private void EventSetter_OnHandler(object sender, ManipulationDeltaEventArgs e)
        {
            // Reports zero overflow in every component, so no boundary feedback is raised for this
            // manipulation.
            e.ReportBoundaryFeedback(new ManipulationDelta(new Vector(0, 0), 0.0, new Vector(0, 0), new Vector(0, 0)));
        }
    }
}
