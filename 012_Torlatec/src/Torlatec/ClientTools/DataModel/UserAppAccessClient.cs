/*
 * Extends UserAppAccess with properties for data binding. Each property carries a Display
 * attribute whose caption comes from the matching static property of UserAppAccessClientText,
 * which looks the text up by key through Localization on every read. The settable properties write
 * the inherited fields and then raise PropertyChanged so bound views refresh.
 */
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common.Attributes;
using Newtonsoft.Json;
using System.ComponentModel;
using Torlatec.ClientTools.DataModel;
using Torlatec.DataModel;
using Torlatec.Common;

namespace Torlatec.ClientTools.DataModel
{
    public class UserAppAccessClientText
    {
        public static string UserId { get { return Torlatec.ClientTools.Localization.lookup("UserId"); } }
        public static string UserName { get { return Torlatec.ClientTools.Localization.lookup("UserName"); } }
        public static string LoginId { get { return Torlatec.ClientTools.Localization.lookup("LoginId"); } }
    }

    public class UserAppAccessClient : UserAppAccess, INotifyPropertyChanged
    {
        /// <summary>
        /// Read-only view of the inherited Uid; this class raises no PropertyChanged for it.
        /// </summary>
        [Display(Name = "UserId", ResourceType = typeof(UserAppAccessClientText))]
        public int UserId
        {
            get { return Uid; }
        }

        /// <summary>
        /// StringLength(50) is metadata only: the limit applies where a validator checks the
        /// annotations, and the setter itself accepts any length.
        /// </summary>
        [StringLength(50)]
        [Display(Name = "UserName", ResourceType = typeof(UserAppAccessClientText))]
        public string UserName
        {
            get { return _UserName; }
            set
            {
                _UserName = value;
                // Fires even when the new value equals the old one.
                NotifyPropertyChanged("UserName");
            }
        }

        [Display(Name = "LoginId", ResourceType = typeof(UserAppAccessClientText))]
        public string LoginId
        {
            get { return _LoginId; }
            set
            {
                _LoginId = value;
                NotifyPropertyChanged("LoginId");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null and the call does nothing.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
