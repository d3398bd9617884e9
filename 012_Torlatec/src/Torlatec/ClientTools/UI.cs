using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torlatec.Common;
using System.ServiceModel;
#if !SILVERLIGHT && !WINDOWS_UWP
using ZenmeTor.Service;
#endif

namespace Torlatec.ClientTools
{
    /// <summary>
    /// Base class for UserControls with information about the UserControl and other common functions on UserControls such as mapping between ControlName and ControlID used in Dashboard and Menus
    /// </summary>
    public abstract class UserControlPropertiesBase
    {
        public readonly int ControlId;
        public readonly bool MultipleInstance;
        public readonly string Control;
        public readonly System.Type controlType;
        public readonly String DefaultHeader;
        public readonly string HeaderIcon;
        public bool isFloatable;

        /// <summary>
        /// Base constructor to be called from all derived classes of a UserControl
        /// </summary>
        /// <param name="ControlId">A unique number of the UserControl</param>
        /// <param name="Control">A unique string name of the UserControl and will be used in UserControlPropertiesBase.ControlList</param>
        /// <param name="DefaultHeader">Default string to be displayed as Header string when form is opened</param>
        /// <param name="type">Type of the userControl</param>
        /// <param name="headerIcon">Path to any icon that will be displayed on Dashboard and Menus</param>
        public UserControlPropertiesBase(int ControlId, string Control, bool MultipleInstance, String DefaultHeader,System.Type type, string headerIcon)
        {
            this.ControlId = ControlId;
            this.Control = Control;
            this.MultipleInstance = MultipleInstance;
            this.DefaultHeader = DefaultHeader;
            this.controlType = type;
            this.HeaderIcon = headerIcon == null ? string.Empty : headerIcon;
            if (ControlList == null)
            {
                ControlList = new Dictionary<string, UserControlPropertiesBase>(650);
                ControlIdMap = new Dictionary<int, UserControlPropertiesBase>(650);
            }
            ControlList.Add(Control, this);
        }

        public static Dictionary<string, UserControlPropertiesBase> ControlList;
        public static Dictionary<int, UserControlPropertiesBase> ControlIdMap;

        /// <summary>
        /// Retrieve the unique string names of all userControls
        /// </summary>
        static public IEnumerable<string> GetControlNames
        {
            get { return ControlList.Keys; }
        }
    }
}
#if !SILVERLIGHT
#if !WINDOWS_UWP

namespace Torlatec.ClientTools
{
    public class MicrosoftAuthentication
    {
        private static readonly string clientId = "<your-client-id>";
        private static string[] scopes = { "user.read", "offline_access" };

        private static global::Microsoft.Identity.Client.IPublicClientApplication pca;
        private static global::Microsoft.Identity.Client.AuthenticationResult authResult;

        public static void Create()
        {
            pca = global::Microsoft.Identity.Client.PublicClientApplicationBuilder.Create(clientId).WithDefaultRedirectUri().Build();
            TokenCacheHelper.GetUserCache(pca.UserTokenCache);
        }

        public static string Username => authResult?.Account?.Username;
        public static string Password => authResult == null ? null : authResult.IdToken + "====" + authResult.TenantId;

        public static async System.Threading.Tasks.Task<bool> Login()
        {
            try
            {
                var accounts = await pca.GetAccountsAsync();
                if (accounts.Any())
                    authResult = await pca.AcquireTokenSilent(scopes, accounts.FirstOrDefault()).ExecuteAsync();
                else
                    authResult = await pca.AcquireTokenInteractive(scopes).ExecuteAsync();
            }
            catch (Exception ex)
            {
                if ((ex as global::Microsoft.Identity.Client.MsalException)?.ErrorCode != "authentication_canceled")
                {
                    try
                    {
                        authResult = await pca.AcquireTokenInteractive(scopes).ExecuteAsync();
                    }
                    catch { }
                }
            }

            return (authResult != null && await Session.VerifyGraphContentWithToken(authResult.Account.Username, authResult.AccessToken));
        }
    }

    public static class TokenCacheHelper
    {
        public delegate void TokenCacheCallback(string TokenCache);
        public static TokenCacheCallback SetTokenCache;
        internal static global::Microsoft.Identity.Client.ITokenCache GetUserCache(global::Microsoft.Identity.Client.ITokenCache usertokenCache)
        {
            usertokenCache.SetBeforeAccess(BeforeAccessNotification);
            usertokenCache.SetAfterAccess(AfterAccessNotification);
            return usertokenCache;
        }

        public static string TokenCache { get; set; }

        internal static void BeforeAccessNotification(global::Microsoft.Identity.Client.TokenCacheNotificationArgs args)
        {
            if (TokenCache != null)
            {
                byte[] tokenCache = System.Text.Encoding.UTF8.GetBytes(TokenCache);
                args.TokenCache.DeserializeMsalV3(tokenCache);
            }
        }

        internal static void AfterAccessNotification(global::Microsoft.Identity.Client.TokenCacheNotificationArgs args)
        {
            TokenCache = System.Text.Encoding.UTF8.GetString(args.TokenCache.SerializeMsalV3());
            SetTokenCache(TokenCache);
        }
    }
}
#endif
#endif
