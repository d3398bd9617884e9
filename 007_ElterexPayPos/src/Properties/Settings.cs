using System.Configuration;

namespace Elterex.Pay.Pos.Properties
{
    /// <summary>
    /// Application settings, overridden in ElterexPayPos.exe.config. The server address ends in a
    /// slash, since the service paths are resolved against it.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [ApplicationScopedSetting, DefaultSettingValue("http://127.0.0.1:5080/")]
        public string TalvonoApiUrl => (string)this[nameof(TalvonoApiUrl)];

        [ApplicationScopedSetting, DefaultSettingValue("pos")]
        public string TalvonoAppId => (string)this[nameof(TalvonoAppId)];

        [ApplicationScopedSetting, DefaultSettingValue("secret")]
        public string TalvonoSecret => (string)this[nameof(TalvonoSecret)];

        [ApplicationScopedSetting, DefaultSettingValue("1")]
        public string LocationId => (string)this[nameof(LocationId)];

        [ApplicationScopedSetting, DefaultSettingValue("1")]
        public string RegisterId => (string)this[nameof(RegisterId)];
    }
}
