/*
 * Exposes a company user's access record for grids and reports: localized column labels, notifying
 * setters for editable flags, and text forms of rights, profile, menu and user type.
 * CompanyAccessClientText supplies labels by looking up resource keys on every read, so a change
 * of language shows without rebuilding. CompanyUserAccessClient wraps fields inherited from
 * CompanyUserAccess and raises PropertyChanged from its setters. GenerateTaskString turns the
 * packed rights value into one readable line listing the permission for each company task.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.DataModel;
using Newtonsoft.Json;
using Torlatec.ClientTools;
using System.ComponentModel;
using Torlatec.ClientTools.Util;
using Torlatec.ClientTools.DataModel;
using ZenmeTor.DebtorCreditor;
using ZenmeTor.Service;
using ZenmeTor;
using System.Linq;
using System.ComponentModel.Design;
using Torlatec.Common.Utility;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Each getter calls Localization.lookup on every access. No result is cached.
    /// </summary>
    public class CompanyAccessClientText
    {
        public static string UserId { get { return Torlatec.ClientTools.Localization.lookup("UserId"); } }
        public static string UserName { get { return Torlatec.ClientTools.Localization.lookup("UserName"); } }
        public static string UserLoginId { get { return Torlatec.ClientTools.Localization.lookup("LoginId"); } }
        public static string UserRights { get { return Torlatec.ClientTools.Localization.lookup("UserRights"); } }

        public static string FixedProfiles { get { return Torlatec.ClientTools.Localization.lookup("FixedProfiles"); } }
        public static string Ledger { get {return Torlatec.ClientTools.Localization.lookup("Ledger"); } }
        public static string Tools { get { return Torlatec.ClientTools.Localization.lookup("Tools"); } }
        public static string Dashboard { get { return Torlatec.ClientTools.Localization.lookup("Dashboard"); } }

        public static string Menu { get { return Torlatec.ClientTools.Localization.lookup("Menu"); } }
        public static string MainMenu { get { return Torlatec.ClientTools.Localization.lookup("MainMenu"); } }

        public static string ServerUser { get { return Torlatec.ClientTools.Localization.lookup("ServerUser"); } }

        public static string IgnoreTwoFactor { get { return Torlatec.ClientTools.Localization.lookup("IgnoreTwoFactor"); } }
        /// <summary>
        /// Fills the localized "HideOBJ" template with the localized name of the hidden item. The
        /// same is done for the internal project label below.
        /// </summary>
        public static string HideCostPrice { get { return string.Format(Torlatec.ClientTools.Localization.lookup("HideOBJ"), Torlatec.ClientTools.Localization.lookup("CostPrice")); } }
        public static string HideInternalProject { get { return string.Format(Torlatec.ClientTools.Localization.lookup("HideOBJ"), Torlatec.ClientTools.Localization.lookup("InternalProject")); } }
        public static string BlockLayout { get { return Torlatec.ClientTools.Localization.lookup("BlockLayout"); } }

        public static string UserType { get { return Torlatec.ClientTools.Localization.lookup("UserType"); } }
        public static string AllowApproval { get { return Torlatec.ClientTools.Localization.lookup("AllowApproval"); } }
        public static string AllowSkipCreditMax { get { return Torlatec.ClientTools.Localization.lookup("AllowSkipCreditMax"); } }
    }

    /// <summary>
    /// Several labels come from other text classes; their ResourceType names the class that holds
    /// the key.
    /// </summary>
    [ClientTable(LabelKey = "UserRights", Backup = false)]
    public class CompanyUserAccessClient : CompanyUserAccess, INotifyPropertyChanged
    {
        [DisplayAttribute(Name = "UserId", ResourceType = typeof(CompanyAccessClientText))]
        [Key]
        public int Userid => _Uid;

        [DisplayAttribute(Name = "UserName", ResourceType = typeof(CompanyAccessClientText))]
        public string UserName
        {
            get { return _Name; }
            set { _Name = value; NotifyPropertyChanged("UserName"); }
        }

        [DisplayAttribute(Name = "UserLoginId", ResourceType = typeof(CompanyAccessClientText))]
        public string UserLoginId { get { return _LoginId; } set { _LoginId = value; NotifyPropertyChanged("LoginId"); } }

        [DisplayAttribute(Name = "UserRights", ResourceType = typeof(CompanyAccessClientText))]
        public string UserTasks { get { return GenerateTaskString(_Rights); } }

        [DisplayAttribute(Name = "FixedProfiles", ResourceType = typeof(CompanyAccessClientText))]
        public string FixedProfile
        {
            get
            {
                // Reduces the packed rights to one of the fixed profiles and shows its localized
                // name.
                var profileLevel = Torlatec.Common.User.AccessLevel.GetFixedProfile(_Rights);
                return AppEnums.FixedProfiles.ToString((int)profileLevel);
            }
        }

        [DisplayAttribute(Name = "Expire", ResourceType = typeof(InvSerieBatchText))]
        public DateTime Expire
        {
            get { return _Expire; }
            set { _Expire = value; NotifyPropertyChanged("Expire"); }
        }

        [DisplayAttribute(Name = "Menu", ResourceType = typeof(CompanyAccessClientText))]
        public int Menu
        {
            get { return _Menu; }
            // The value is stored as a byte, so in the default unchecked context only the low 8
            // bits are kept, e.g. 300 becomes 44.
            set { _Menu = (byte)value; NotifyPropertyChanged("Menu"); NotifyPropertyChanged("MenuName"); }
        }

        [DisplayAttribute(Name = "MainMenu", ResourceType = typeof(CompanyAccessClientText))]
        public string MainMenu
        {
            // Resolves the menu number to its key through ClientHelper for this company.
            get { return ClientHelper.GetKey(CompanyId, typeof(CompanyMainMenu), _Menu); }
        }

        [DisplayAttribute(Name = "Ledger", ResourceType = typeof(CompanyAccessClientText))]
        public bool Ledger { get { return _Ledger; } set { _Ledger = value; NotifyPropertyChanged("Ledger"); } }

        [DisplayAttribute(Name = "Debtor", ResourceType = typeof(ProjectTransClientText))]
        public bool Debtor { get { return _Debtor; } set { _Debtor = value; NotifyPropertyChanged("Debtor"); } }

        [DisplayAttribute(Name = "Creditor", ResourceType = typeof(EmployeePriceText))]
        public bool Creditor { get { return _Creditor; } set { _Creditor = value; NotifyPropertyChanged("Creditor"); } }

        [DisplayAttribute(Name = "Inventory", ResourceType = typeof(CompanyDataCountClientText))]
        public bool Inventory { get { return _Inventory; } set { _Inventory = value; NotifyPropertyChanged("Inventory"); } }

        [DisplayAttribute(Name = "Project", ResourceType = typeof(ProjectTransClientText))]
        public bool Project { get { return _Project; } set { _Project = value; NotifyPropertyChanged("Project"); } }

        [DisplayAttribute(Name = "Company", ResourceType = typeof(SubscriptionInvoiceLineClientText))]
        public bool Company { get { return _Company; } set { _Company = value; NotifyPropertyChanged("Company"); } }

        [DisplayAttribute(Name = "Tools", ResourceType = typeof(CompanyAccessClientText))]
        public bool Tools { get { return _Tools; } set { _Tools = value; NotifyPropertyChanged("Tools"); } }

        [DisplayAttribute(Name = "Crm", ResourceType = typeof(SubscriptionClientText))]
        public bool Crm { get { return _Crm; } set { _Crm = value; NotifyPropertyChanged("Crm"); } }

        [DisplayAttribute(Name = "Dashboard", ResourceType = typeof(CompanyAccessClientText))]
        public bool Dashboard { get { return _Dashboard; } set { _Dashboard = value; NotifyPropertyChanged("Dashboard"); } }

        [DisplayAttribute(Name = "HideCostPrice", ResourceType = typeof(CompanyAccessClientText))]
        public bool HideCostPrice { get { return _HideCostPrice; } set { _HideCostPrice = value; NotifyPropertyChanged("HideCostPrice"); } }

        [DisplayAttribute(Name = "HideInternalProject", ResourceType = typeof(CompanyAccessClientText))]
        public bool HideInternalProject { get { return _HideInternalProjects; } set { _HideInternalProjects = value; NotifyPropertyChanged("HideInternalProject"); } }

        [DisplayAttribute(Name = "BlockLayout", ResourceType = typeof(CompanyAccessClientText))]
        public bool BlockLayout { get { return _BlockLayout; } set { _BlockLayout = value; NotifyPropertyChanged("BlockLayout"); } }

        /// <summary>
        /// Derived from the user type, true only for server users, and left out of JSON.
        /// </summary>
        [JsonIgnore]
        [DisplayAttribute(Name = "ServerUser", ResourceType = typeof(CompanyAccessClientText))]
        public bool ServerUser { get { return (_UserType == Torlatec.Common.UserType.Server); } }

        [DisplayAttribute(Name = "UserType", ResourceType = typeof(CompanyAccessClientText))]
        public string UserType { get { return AppEnums.UserType.ToString((int)_UserType); } }

        /// <summary>
        /// Role, two-factor state, employee and ignore-two-factor are read-only here, so they raise
        /// no events.
        /// </summary>
        [DisplayAttribute(Name = "Role", ResourceType = typeof(UserClientText))]
        public Torlatec.Common.User.UserRoles Role { get { return (Torlatec.Common.User.UserRoles)_Role; } }

        [DisplayAttribute(Name = "HasTwoFactor", ResourceType = typeof(UserClientText))]
        public bool HasTwoFactor { get { return _HasTwoFactor; } }

        [DisplayAttribute(Name = "Employee", ResourceType = typeof(ProjectTransClientText))]
        [ForeignKeyAttribute(ForeignKeyTable = typeof(Torlatec.DataModel.Employee))]
        public string Employee { get { return _Employee; } }

        [DisplayAttribute(Name = "IgnoreTwoFactor", ResourceType = typeof(CompanyAccessClientText))]
        public bool IgnoreTwoFactor { get { return _IgnoreTwoFactor; } }
        [DisplayAttribute(Name = "AllowApproval", ResourceType = typeof(CompanyAccessClientText))]
        public bool AllowApproval { get { return _AllowApproval; } set { _AllowApproval = value; NotifyPropertyChanged("AllowApproval"); } }
        [DisplayAttribute(Name = "AllowSkipCreditMax", ResourceType = typeof(CompanyAccessClientText))]
        public bool AllowSkipCreditMax { get { return _AllowSkipCreditMax; } set { _AllowSkipCreditMax = value; NotifyPropertyChanged("AllowSkipCreditMax"); } }
        /// <summary>
        /// Walks every CompanyTasks value in Enum.GetValues order and writes "task=permission;" for
        /// each, with a trailing semicolon. With two tasks the result has the form "T1=P1;T2=P2;".
        /// Each permission is read from Rights by AccessLevel.Get.
        /// </summary>
        public static string GenerateTaskString(long Rights)
        {
            // Takes a pooled builder; ToStringAndRelease hands it back, so it must not be used
            // after the return line.
            var b = StringBuilderReuse.Create();
            var tasks = Enum.GetValues(typeof(Torlatec.Common.User.CompanyTasks));
            foreach (Torlatec.Common.User.CompanyTasks rt in tasks)
            {
                b.Append(AppEnums.CompanyTasks.ToString((int)rt));
                b.Append('=');
                b.Append(AppEnums.CompanyPermissions.ToString((int)Torlatec.Common.User.AccessLevel.Get(Rights, rt)));
                b.Append(';');
            }
            return b.ToStringAndRelease();
        }

        /// <summary>
        /// Navigation references resolved through ClientHelper for reporting; they are excluded
        /// from JSON.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public CompanyMainMenuClient MainMenuRef { get { return ClientHelper.GetRefClient<CompanyMainMenuClient>(CompanyId, typeof(CompanyMainMenu), (int)_Menu); } }

        [JsonIgnore]
        [Reporting]
        public EmployeeClient EmployeeRef
        {
            get { return ClientHelper.GetRefClient<EmployeeClient>(CompanyId, typeof(Torlatec.DataModel.Employee), _Employee); }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

}
