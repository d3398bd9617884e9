/*
 * Wraps the base application identity record for client-side display and editing.
 * AppIndentClientText supplies label strings through static properties, each fetched with
 * Localization.lookup on every read, and the Display attributes on AppIndentClient name those
 * properties through ResourceType. Editable properties write the base field and then raise
 * PropertyChanged so bound views refresh. AccessKey, PrimaryKey and Project only expose base
 * values and have no setter.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.ClientTools.Util;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Property names here must match the Name values in the Display attributes below, because
    /// DataAnnotations resolves a label by finding a static property of that name on the
    /// ResourceType. Renaming one side without the other loses the label.
    /// </summary>
    public class AppIndentClientText
    {
        public static string Comment { get { return Localization.lookup("Comment"); } }
        /// <summary>
        /// Reuses the Comment key and appends a literal suffix, so a localized Comment of
        /// "Kommentar" becomes "Kommentar 2".
        /// </summary>
        public static string Comment2 { get { return Localization.lookup("Comment") + " 2"; } }
        public static string Blocked { get { return Localization.lookup("Blocked"); } }
        public static string NeedRights { get { return Localization.lookup("NeedRights"); } }
        public static string IgnoreLog { get { return Localization.lookup("IgnoreLog"); } }
        public static string AccessKey { get { return Localization.lookup("AccessKey"); } }
        public static string PrimaryKey { get { return Localization.lookup("PrimaryKey"); } }
        public static string Project { get { return Localization.lookup("Project"); } }
        public static string UserId { get { return Localization.lookup("UserId"); } }
        /// <summary>
        /// Property name and lookup key differ here: the PublicSolution label reads the "Public"
        /// key, and ServerApp and ClientApp below do the same with "Server" and "Client".
        /// </summary>
        public static string PublicSolution { get { return Localization.lookup("Public"); } }
        public static string ServerApp { get { return Localization.lookup("Server"); } }
        public static string ClientApp { get { return Localization.lookup("Client"); } }
        public static string Delay { get { return Localization.lookup("Delay"); } }
        public static string Trusted { get { return Localization.lookup("Trusted"); } }

    }
    /// <summary>
    /// Each notifying setter writes the field before raising the event, so handlers that read the
    /// property see the new value.
    /// </summary>
    public class AppIndentClient : AppIdent, INotifyPropertyChanged
    {
        [Display(Name = "Comment", ResourceType = typeof(AppIndentClientText)), StringLength(50)]
        public string Comment { get { return _Comment; } set { _Comment = value; NotifyPropertyChanged("Comment"); } }

        [Display(Name = "Blocked", ResourceType = typeof(AppIndentClientText))]
        public bool Blocked { get { return _Blocked; } set { _Blocked = value; NotifyPropertyChanged("Blocked"); } }

        [Display(Name = "NeedRights", ResourceType = typeof(AppIndentClientText))]
        public bool NeedRights { get { return _NeedRights; } set { _NeedRights = value; NotifyPropertyChanged("NeedRights"); } }

        [Display(Name = "IgnoreLog", ResourceType = typeof(AppIndentClientText))]
        public bool IgnoreLog { get { return _IgnoreLog; } set { _IgnoreLog = value; NotifyPropertyChanged("IgnoreLog"); } }

        /// <summary>
        /// Read-only text form of the base access key; it cannot be edited through this class.
        /// </summary>
        [Display(Name = "AccessKey", ResourceType = typeof(AppIndentClientText))]
        public string AccessKey { get { return _AccessKey.ToString(); } }

        /// <summary>
        /// Key marks the base RowId as the entity key for DataAnnotations consumers. Having no
        /// setter, the row id stays whatever the base record holds.
        /// </summary>
        [Display(Name = "PrimaryKey", ResourceType = typeof(AppIndentClientText)), Key]
        public int PrimaryKey { get { return RowId; } }

        [Display(Name = "Project", ResourceType = typeof(AppIndentClientText))]
        public int Project { get { return Pid; } }

        [Display(Name = "UserId", ResourceType = typeof(AppIndentClientText))]
        public int UserId { set { _Uid = value; } get { return _Uid; } }

        [Display(Name = "Comment2", ResourceType = typeof(AppIndentClientText)), StringLength(50)]
        public string Comment2 { get { return _Comment2; } set { _Comment2 = value; NotifyPropertyChanged("Comment2"); } }

        /// <summary>
        /// Labels come from DCAccountText, not AppIndentClientText. The base stores the country as
        /// a byte, so the enum is cast both ways. CountryName is raised as well because it is
        /// derived from this value.
        /// </summary>
        [Display(Name = "Country", ResourceType = typeof(DCAccountText))]
        public CountryCode Country { get { return (CountryCode)_Country; } set { _Country = (byte)value; NotifyPropertyChanged("Country"); NotifyPropertyChanged("CountryName"); } }

        [Display(Name = "CountryName", ResourceType = typeof(DCAccountText))]
        public string CountryName
        {
            // Derived on each read from Country, so there is no separate field to keep in step.
            get { return UtilFunctions.CountryName(Country); }
            // Passes the current Country as the second argument to SetCountry and stores the
            // result in the byte field.
            set { _Country = (byte)UtilFunctions.SetCountry(value, Country); NotifyPropertyChanged("CountryName"); }
        }

        [Display(Name = "PublicSolution", ResourceType = typeof(AppIndentClientText))]
        public bool PublicSolution { get { return _PublicSolution; } set { _PublicSolution = value; NotifyPropertyChanged("PublicSolution"); } }

        [Display(Name = "ServerApp", ResourceType = typeof(AppIndentClientText))]
        public bool ServerApp { get { return _ServerApp; } set { _ServerApp = value; NotifyPropertyChanged("ServerApp"); } }

        [Display(Name = "ClientApp", ResourceType = typeof(AppIndentClientText))]
        public bool ClientApp { get { return _ClientApp; } set { _ClientApp = value; NotifyPropertyChanged("ClientApp"); } }

        [Display(Name = "Delay", ResourceType = typeof(AppIndentClientText))]
        public bool Delay { get { return _Delay; } set { _Delay = value; NotifyPropertyChanged("Delay"); } }

        [Display(Name = "Trusted", ResourceType = typeof(AppIndentClientText))]
        public bool Trusted { get { return _Trusted; } set { _Trusted = value; NotifyPropertyChanged("Trusted"); } }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            // The event is null while nothing is subscribed, so the check prevents a
            // NullReferenceException on unbound instances.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
