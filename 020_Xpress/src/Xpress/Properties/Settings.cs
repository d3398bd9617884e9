using System.Configuration;

namespace Xpress.Properties
{
    /// <summary>
    /// The user's saved sign-in: whether to keep it, and the stored user name (key) and password (val).
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool keepMeLoggedIn
        {
            get => (bool)this[nameof(keepMeLoggedIn)];
            set => this[nameof(keepMeLoggedIn)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string key
        {
            get => (string)this[nameof(key)];
            set => this[nameof(key)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string val
        {
            get => (string)this[nameof(val)];
            set => this[nameof(val)] = value;
        }
    }
}
