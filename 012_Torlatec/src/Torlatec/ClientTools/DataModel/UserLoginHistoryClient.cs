/*
 * Presents user login records read-only for display and gives them a default order.
 * UserLoginHistoryClient exposes inherited fields as typed, captioned properties, with captions
 * looked up by key through UserLoginHistoryClientText. UserLoginHistoryDateSort puts the newest
 * login first and breaks ties by user id and then by origin. The sorter reads the raw _Login
 * value, while the Login property shows that value converted to local time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    public class UserLoginHistoryClientText
    {
        /// <summary>
        /// The Origin caption is looked up under the "AppKeys" key, not under "Origin".
        /// </summary>
        public static string Origin { get { return Torlatec.ClientTools.Localization.lookup("AppKeys"); } }
        public static string LoginTime { get { return Torlatec.ClientTools.Localization.lookup("LoginTime"); } }
        public static string UserName { get { return Torlatec.ClientTools.Localization.lookup("UserName"); } }
        public static string Mode { get { return Torlatec.ClientTools.Localization.lookup("Mode"); } }
        public static string Operation { get { return Torlatec.ClientTools.Localization.lookup("Operation"); } }
        public static string Duration { get { return Torlatec.ClientTools.Localization.lookup("Duration"); } }
        public static string ClientAPIVersion { get { return Torlatec.ClientTools.Localization.lookup("ClientAPIVersion"); } }
        public static string ToTime { get { return Torlatec.ClientTools.Localization.lookup("ToTime"); } }
        public static string RetVal { get { return Torlatec.ClientTools.Localization.lookup("RetVal"); } }
        public static string PcUser { get { return Torlatec.ClientTools.Localization.lookup("PcUser"); } }
        public static string Count { get { return Torlatec.ClientTools.Localization.lookup("Count"); } }
        public static string Size { get { return Torlatec.ClientTools.Localization.lookup("Size"); } }
    }

    public class UserLoginHistoryDateSort : System.Collections.Generic.IComparer<UserLoginHistoryClient>, System.Collections.IComparer
    {
        /// <summary>
        /// Casts and delegates; an argument that is not a UserLoginHistoryClient throws
        /// InvalidCastException.
        /// </summary>
        public int Compare(object x, object y)
        {
            return Compare((UserLoginHistoryClient)x, (UserLoginHistoryClient)y);
        }
        public int Compare(UserLoginHistoryClient x, UserLoginHistoryClient y)
        {
            // The arguments are reversed so that later logins come first: with x at 09:00 and y at
            // 10:00 the result is 1, which places y ahead.
            var r = DateTime.Compare(y._Login, x._Login);
            if (r != 0)
                return r;
            // At the same login instant the lower Uid comes first; for example, Uid 3 against Uid
            // 5 gives -2.
            r = x.Uid - y.Uid;
            if (r != 0)
                return r;
            // Last tie-break on the origin code, in ascending order.
            return (int)x._Origin - y._Origin;
        }
    }

    public class UserLoginHistoryClient : UserLogin
    {
        [Display(Name="Origin", ResourceType=typeof(UserLoginHistoryClientText))]
        public short Origin
        {
            get { return (short)_Origin; }
        }
        /// <summary>
        /// Together with the Key attribute on Uid, this marks a two-part key made of login time and
        /// user id.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        [Display(Name = "LoginTime", ResourceType = typeof(UserLoginHistoryClientText))]
        public DateTime Login
        {
            // ToLocalTime leaves a Local-kind value unchanged and treats an Unspecified-kind value
            // as UTC, so the time shown depends on the Kind that _Login carries.
            get { return (DateTime)_Login.ToLocalTime(); }
        }
        [Display(Name = "UserName", ResourceType = typeof(UserLoginHistoryClientText))]
        public string UserName
        {
            get { return (string)_UserName; }
        }
        [Display(Name = "Mode", ResourceType = typeof(UserLoginHistoryClientText))]
        public Torlatec.Common.User.LoginType Mode
        {
            // Exposes the stored code as a LoginType enum value rather than as a raw number.
            get { return (Torlatec.Common.User.LoginType)_Mode; }
        }

        [Display(Name = "ClientAPIVersion", ResourceType = typeof(UserLoginHistoryClientText))]
        public int ClientAPIVersion
        {
            get { return (int)_ClientAPIVersion; }
        }
        [Display(Name = "PcUser", ResourceType = typeof(UserLoginHistoryClientText))]
        public string PcUser
        {
            get { return (string)_PcUser; }
        }
        [System.ComponentModel.DataAnnotations.Key]
        [Display(Name = "Uid")]
        public int Uid
        {
            get { return (int)_Uid; }
        }
    }
}
