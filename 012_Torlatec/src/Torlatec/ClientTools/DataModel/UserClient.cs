/*
 * Client-side wrappers around the shared data-model records for notification events, notification
 * subscriptions, partner DLLs, their company shares and users. Each wrapper reads and writes the
 * underscore-prefixed backing fields of its base class through properties. Each property carries a
 * Display attribute whose Name is a static property on one of the *Text classes, and those
 * properties return text from Localization.lookup each time they are read. Setters store the value
 * and then call the wrapper's own NotifyPropertyChanged, so bound views refresh. Fields stored as
 * enum indexes are shown as strings through AppEnums lists. Reference properties resolve related
 * records on every read from CompanyId and a stored id, through ClientHelper or Global.
 */
#nullable enable
using Torlatec.Common;
using Torlatec.DataModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Binding wrapper over NotificationEvent: Level and Notification are edited as strings, and
    /// choosing a new DCType clears the chosen DCAccount.
    /// </summary>
    public class NotificationEventClient : NotificationEvent, INotifyPropertyChanged
    {
        /// <summary>
        /// The getter turns the stored _Level index into its AppEnums.NotificationLevel string, and
        /// the setter maps a string back to an index with IndexOf. Assigning null returns early, so
        /// the field keeps its value and no change event is raised.
        /// </summary>
        [AppEnum(EnumName = "NotificationLevel")]
        [Display(Name = "Level", ResourceType = typeof(NotificationEventText))]
        public string? Level { get { return AppEnums.NotificationLevel.ToString((int)_Level); } set { if (value == null) return; _Level = (NotificationLevel)AppEnums.NotificationLevel.IndexOf(value); NotifyPropertyChanged("Level"); } }

        /// <summary>
        /// Same string and index mapping as Level, but over the AppEnums.NotificationEvent list and
        /// the _Notification flags field. Assigning null is ignored.
        /// </summary>
        [AppEnum(EnumName = "NotificationEvent")]
        [Display(Name = "Notification", ResourceType = typeof(NotificationSubscribeText))]
        public string? Notification { get { return AppEnums.NotificationEvent.ToString((int)_Notification); } set { if (value == null) return; _Notification = (NotificationEventFlags)AppEnums.NotificationEvent.IndexOf(value); NotifyPropertyChanged("Notification"); } }

        [Display(Name = "Text", ResourceType = typeof(UserDocsClientText))]
        public string? Text { get { return _Text; } set { _Text = value; NotifyPropertyChanged("Text"); } }

        [Display(Name = "Data", ResourceType = typeof(NotificationEventText))]
        public string? Data { get { return _Data; } set { _Data = value; NotifyPropertyChanged("Data"); } }

        [Display(Name = "Reference", ResourceType = typeof(NotificationEventText))]
        public string? Reference { get { return _Reference; } set { _Reference = value; NotifyPropertyChanged("Reference"); } }

        /// <summary>
        /// The string shown comes from AppEnums.DCAccountType, and the byte stored in _DCType is
        /// that string's index.
        /// </summary>
        [Display(Name = "Type", ResourceType = typeof(InvPackagingProductText))]
        public string? DCType
        {
            get { return AppEnums.DCAccountType.ToString((int)_DCType); }
            set
            {
                // Assigning null is ignored, so the current type and account stay as they are.
                if (value != null)
                {
                    // The index is cast to byte to match the type of _DCType.
                    var newVal = (byte)AppEnums.DCAccountType.IndexOf(value);
                    // An event is raised and the account is cleared only when the type actually
                    // changes. For example, if _DCType is already 2 and the new string maps to 2,
                    // nothing happens and the chosen account is kept.
                    if (newVal != _DCType)
                    {
                        _DCType = newVal;
                        NotifyPropertyChanged("DCType");
                        // The account is cleared by writing _DCAccount directly, so no DCAccount
                        // change event is raised at this point. Only the DCType event fires.
                        _DCAccount = null; // ensure user pick a new account first
                    }
                }
            }
        }

        [Display(Name = "Account", ResourceType = typeof(GLDailyJournalText))]
        public string? DCAccount
        {
            get
            {
                return _DCAccount;
            }
            // Empty and whitespace-only input is stored as null, so "" and "   " count as the same
            // "no account" value.
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                    value = null;

                // The event is raised only on a real change. For example, if the account is
                // already null and "  " is assigned, it becomes null, matches the stored value,
                // and no event is raised.
                if (_DCAccount != value)
                {
                    _DCAccount = value;
                    NotifyPropertyChanged("DCAccount");
                }
            }
        }

        /// <summary>
        /// Read-only. The stored _Created value is converted to local time on every read.
        /// </summary>
        [Display(Name = "CreateDate", ResourceType = typeof(VouchersClientText))]
        public DateTime Created { get { return this._Created.ToLocalTime(); } }

        /// <summary>
        /// Raised by NotifyPropertyChanged with the name each setter passes in.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            // The null-conditional invoke makes this a no-op when nothing is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Resource type for the Notification display label. The Display attribute finds the static
    /// property by the name given in Name, so renaming the property breaks the labels that refer to
    /// it.
    /// </summary>
    public class NotificationSubscribeText
    {
        public static string Notification
        {
            get
            {
                return Torlatec.ClientTools.Localization.lookup("Notification");
            }
        }
    }

    /// <summary>
    /// Binding wrapper over NotificationSubscribe. The subscriber's Uid and UserName are read-only,
    /// and LoginId, Notification, Comment and Disable can be edited.
    /// </summary>
    public class NotificationSubscribeClient : NotificationSubscribe, INotifyPropertyChanged
    {
        /// <summary>
        /// Read-only view of _Uid. The label is taken from JobInfoClientText.
        /// </summary>
        [Display(Name = "UserId", ResourceType = typeof(JobInfoClientText))]
        public int Uid { get { return _Uid; } }
        /// <summary>
        /// Read-only, so there is no setter and no change event.
        /// </summary>
        [Display(Name = "UserName", ResourceType = typeof(VouchersClientText))]
        public string? UserName { get { return _UserName; } }
        [Display(Name = "LoginId", ResourceType = typeof(UserClientText))]
        public string? LoginId { get { return _LoginId; } set { _LoginId = value; NotifyPropertyChanged("LoginId"); } }

        /// <summary>
        /// Uses the same AppEnums.NotificationEvent string and index mapping as
        /// NotificationEventClient.Notification. Assigning null is ignored.
        /// </summary>
        [StringLength(500)]
        [AppEnum(EnumName = "NotificationEvent")]
        [Display(Name = "Notification", ResourceType = typeof(NotificationSubscribeText))]
        public string? Notification { get { return AppEnums.NotificationEvent.ToString((int)_Notification); } set { if (value == null) return; _Notification = (NotificationEventFlags)AppEnums.NotificationEvent.IndexOf(value); NotifyPropertyChanged("Notification"); } }

        [Display(Name = "Comment", ResourceType = typeof(SubscriptionClientText))]
        public string? Comment { get { return _Comment; } set { _Comment = value; NotifyPropertyChanged("Comment"); } }
        [Display(Name = "Disable", ResourceType = typeof(PartnerDLLClientText))]
        public bool Disable { get { return _Disable; } set { _Disable = value; NotifyPropertyChanged("Disable"); } }

        /// <summary>
        /// Raised by NotifyPropertyChanged with the name each setter passes in.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Label texts for the partner DLL and share wrappers. SharedToCompany reads the "CompanyId"
    /// key, so its text differs from its property name.
    /// </summary>
    public class PartnerDLLClientText
    {
        public static string Updated { get { return Localization.lookup("Updated"); } }
        public static string Name { get { return Localization.lookup("Name"); } }
        public static string DllType { get { return Localization.lookup("DllType"); } }
        public static string UserDocFile { get { return Localization.lookup("UserDocFile"); } }
        public static string Disable { get { return Localization.lookup("Disable"); } }
        public static string Comment { get { return Localization.lookup("Comment"); } }
        public static string SharedToCompany { get { return Localization.lookup("CompanyId"); } }
        public static string CompanyName { get { return Localization.lookup("CompanyName"); } }
        public static string RowId { get { return Localization.lookup("RowId"); } }
        public static string VersionDLL1 { get { return Localization.lookup("VersionDLL1"); } }
        public static string VersionDLL2 { get { return Localization.lookup("VersionDLL2"); } }
    }

    /// <summary>
    /// Binding wrapper over PartnerDLL. It exposes the DLL's bytes, type, version numbers, owner
    /// Pid and row key.
    /// </summary>
    public class PartnerDLLClient : PartnerDLL, INotifyPropertyChanged
    {
        [Display(Name = "Updated", ResourceType = typeof(PartnerDLLClientText))]
        public DateTime Updated
        {
            // DateTime.MinValue is returned unchanged as the "never updated" value. Every other
            // value is converted to local time, so an unset date is not shifted by the local UTC
            // offset.
            get { return (_Updated == DateTime.MinValue) ? _Updated : _Updated.ToLocalTime(); }
        }

        [Display(Name = "Name", ResourceType = typeof(PartnerDLLClientText))]
        public string? Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }

        /// <summary>
        /// Exposes the base field _DLLType under the name DllType, which is also the name of the
        /// change event raised.
        /// </summary>
        [Display(Name = "DllType", ResourceType = typeof(PartnerDLLClientText))]
        public byte DllType { get { return _DLLType; } set { _DLLType = value; NotifyPropertyChanged("DllType"); } }

        /// <summary>
        /// Exposes the raw DLL bytes in _Data. The setter stores the given array and raises
        /// "DllData".
        /// </summary>
        [Display(Name = "UserDocFile", ResourceType = typeof(PartnerDLLClientText))]
        public byte[]? DllData { get { return _Data; } set { _Data = value; NotifyPropertyChanged("DllData"); } }

        [Display(Name = "Disable", ResourceType = typeof(PartnerDLLClientText))]
        public bool Disable { get { return _Disable; } set { _Disable = value; NotifyPropertyChanged("Disable"); } }

        [StringLength(200)]
        [Display(Name = "Comment", ResourceType = typeof(PartnerDLLClientText))]
        public string? Comment { get { return _Comment; } set { _Comment = value; NotifyPropertyChanged("Comment"); } }

        /// <summary>
        /// Exposed as int but stored as short, so the cast keeps only the low 16 bits. In an
        /// unchecked context, assigning 70000 stores 4464.
        /// </summary>
        [Display(Name = "VersionDLL1", ResourceType = typeof(PartnerDLLClientText))]
        public int VersionDLL1 { get { return _VersionDLL1; } set { _VersionDLL1 = (short)value; NotifyPropertyChanged("VersionDLL1"); } }
        /// <summary>
        /// Same int-to-short narrowing as VersionDLL1.
        /// </summary>
        [Display(Name = "VersionDLL2", ResourceType = typeof(PartnerDLLClientText))]
        public int VersionDLL2 { get { return _VersionDLL2; } set { _VersionDLL2 = (short)value; NotifyPropertyChanged("VersionDLL2"); } }

        /// <summary>
        /// Marked as the key and wraps the base RowId. The setter raises "RowId", not
        /// "PrimaryKeyId", so listeners must watch for that name.
        /// </summary>
        [Display(Name = "RowId", ResourceType = typeof(VouchersClientText))]
        [Key]
        public int PrimaryKeyId { get { return RowId; } set { RowId = value; NotifyPropertyChanged("RowId"); } }

        /// <summary>
        /// Labelled as Reseller and wraps _Pid directly.
        /// </summary>
        [Display(Name = "Reseller", ResourceType = typeof(SubscriptionClientText))]
        public int Pid { get { return _Pid; } set { _Pid = value; NotifyPropertyChanged("Pid"); } }

        /// <summary>
        /// Raised by NotifyPropertyChanged with the name each setter passes in.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Binding wrapper over PartnerDLLShare. It links a partner DLL, identified by RowId, to a
    /// company, identified by SharedToCompany, and CompanyName is read-only.
    /// </summary>
    public class PartnerDLLShareClient : PartnerDLLShare, INotifyPropertyChanged
    {
        /// <summary>
        /// Wraps _CompanyId. The label comes from the "CompanyId" lookup key in
        /// PartnerDLLClientText.
        /// </summary>
        [Display(Name = "SharedToCompany", ResourceType = typeof(PartnerDLLClientText))]
        public int SharedToCompany { get { return _CompanyId; } set { _CompanyId = value; NotifyPropertyChanged("SharedToCompany"); } }

        /// <summary>
        /// Read-only, so there is no setter and no change event.
        /// </summary>
        [Display(Name = "CompanyName", ResourceType = typeof(PartnerDLLClientText))]
        public string? CompanyName { get { return _CompanyName; } }

        [Display(Name = "RowId", ResourceType = typeof(PartnerDLLClientText))]
        public int RowId { get { return _RowId; } set { _RowId = value; NotifyPropertyChanged("PartnerDLLRowId"); } }

        /// <summary>
        /// Raised by NotifyPropertyChanged with the name each setter passes in.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Label texts for the user wrapper. Most properties return one lookup, but some use a key
    /// different from their name, and some join two lookups.
    /// </summary>
    public class UserClientText
    {
        public static string UserId { get { return Localization.lookup("UserId"); } }
        public static string PartnerId { get { return Localization.lookup("PartnerId"); } }
        public static string Name { get { return Localization.lookup("Name"); } }
        public static string LoginId { get { return Localization.lookup("LoginId"); } }
        public static string Email { get { return Localization.lookup("Email"); } }
        public static string Status { get { return Localization.lookup("UserStatus"); } }
        public static string Role { get { return Localization.lookup("Role"); } }
        public static string Created { get { return Localization.lookup("UserCreated"); } }
        public static string Nationality { get { return Localization.lookup("NationalityKey"); } }
        public static string CountryCode { get { return Localization.lookup("CountryCode"); } }
        public static string Phone { get { return Localization.lookup("PhoneNo"); } }
        public static string Language { get { return Localization.lookup("Language"); } }
        public static string Theme { get { return Localization.lookup("Theme"); } }
        public static string AutoDropDown { get { return Localization.lookup("AutoDropDown"); } }
        /// <summary>
        /// Two lookups are combined. For example, if the keys were to return "Auto drop down" and
        /// "Large data", the label would read "Auto drop down (Large data)".
        /// </summary>
        public static string AutoDropDownBigData { get { return Localization.lookup("AutoDropDown") + " (" + Localization.lookup("LargeData") + ")"; } }
        public static string Contact { get { return Localization.lookup("Contact"); } }
        public static string Description { get { return Localization.lookup("Description"); } }
        public static string ClosePageOnEsc { get { return Localization.lookup("ClosePageOnEsc"); } }
        public static string MultiplyLogin { get { return Localization.lookup("MultiplyLogin"); } }
        /// <summary>
        /// Joins two lookups with a single space, the same way as DefaultPrinter, DefaultPath,
        /// AppDocPath and ConfirmDelete below.
        /// </summary>
        public static string OperationName { get { return Localization.lookup("Operation") + " " + Localization.lookup("Name"); } }
        public static string Company { get { return Localization.lookup("Company"); } }
        public static string BelongsTo { get { return Localization.lookup("BelongsTo"); } }
        public static string AllowMathExpression { get { return Localization.lookup("FormulaCalculation"); } }
        public static string CreatedBy { get { return Localization.lookup("CreatedBy"); } }
        public static string UpdatedBy { get { return Localization.lookup("UpdatedBy"); } }
        public static string ShowOnWeb { get { return Localization.lookup("ShowOnWeb"); } }
        public static string AutoSave { get { return Localization.lookup("AutoSave"); } }
        public static string ServerUser { get { return Localization.lookup("ServerUser"); } }
        public static string ColumnFilter { get { return Localization.lookup("FilterByField"); } }
        public static string Delay { get { return Localization.lookup("Delay"); } }
        public static string Delayed { get { return Localization.lookup("Delayed"); } }
        public static string UnlimitedSpeed { get { return Localization.lookup("UnlimitedSpeed"); } }
        public static string UserType { get { return Localization.lookup("UserType"); } }
        public static string Category { get { return Localization.lookup("CategoryGrouping"); } }
        public static string DefaultCompany { get { return Localization.lookup("DefaultCompany"); } }
        public static string HasTwoFactor { get { return Localization.lookup("TwoFactorLogin"); } }
        public static string DefaultPrinter { get { return Localization.lookup("Default") + " " + Localization.lookup("Printer"); } }
        public static string DefaultPath { get { return Localization.lookup("Default") + " " + Localization.lookup("Path"); } }
        public static string AppDocPath { get { return Localization.lookup("Document") + " " + Localization.lookup("Path"); } }
        public static string ShowGridLines { get { return Localization.lookup("ShowGridLines"); } }
        public static string ConfirmDelete { get { return Localization.lookup("Delete") + " " + Localization.lookup("Confirmation"); } }
        public static string UseDefaultBrowser { get { return Localization.lookup("UseDefaultBrowser"); } }
        public static string SendInvoice { get { return Localization.lookup("Sendinvoicebyemail"); } }
        public static string IncludeFilterInLayout { get { return Localization.lookup("IncludeFilterInLayout"); } }
        public static string Logo { get { return Localization.lookup("Logo"); } }
        public static string CompaniesOverview { get { return Localization.lookup("CompaniesOverview"); } }
        public static string Marketing { get { return Localization.lookup("Marketing"); } }
        public static string HighlightRow { get { return Localization.lookup("HighlightRow"); } }
    }

    /// <summary>
    /// Binding wrapper over User. It exposes profile fields and settings, turns zero-valued numbers
    /// into null, shows enum indexes as strings, and resolves linked reseller, accountant and
    /// company records on demand.
    /// </summary>
    public class UserClient : User, INotifyPropertyChanged
    {
        /// <summary>
        /// Read-only views of the base Uid and Pid values.
        /// </summary>
        [Display(Name = "UserId", ResourceType = typeof(UserClientText))]
        public int Userid { get { return Uid; } }

        [Display(Name = "PartnerId", ResourceType = typeof(UserClientText))]
        public int PartnerId { get { return Pid; } }

        /// <summary>
        /// Name, LoginId and Email carry Required, and LoginId is also marked as the key.
        /// </summary>
        [Display(Name = "Name", ResourceType = typeof(UserClientText))]
        [Required]
        public string? Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }

        [Display(Name = "LoginId", ResourceType = typeof(UserClientText))]
        [Key]
        [Required]
        public string? LoginId { get { return _LoginId; } set { _LoginId = value; NotifyPropertyChanged("LoginId"); } }

        [Display(Name = "Email", ResourceType = typeof(UserClientText))]
        [Required]
        [DataType(DataType.EmailAddress)]
        public string? Email { get { return _Email; } set { _Email = value; NotifyPropertyChanged("Email"); } }

        /// <summary>
        /// Casts between the stored byte _Status and the UserStatus enum in both directions.
        /// </summary>
        [Display(Name = "Status", ResourceType = typeof(UserClientText))]
        public Torlatec.Common.User.UserStatus Status { get { return (Torlatec.Common.User.UserStatus)_Status; } set { _Status = (byte)value; NotifyPropertyChanged("Status"); } }

        /// <summary>
        /// The setter raises "BelongsTo", which matches the Display name, not the property name.
        /// </summary>
        [Display(Name = "BelongsTo", ResourceType = typeof(UserClientText))]
        public int Belongs2Pid { get { return _Belongs2Pid; } set { _Belongs2Pid = value; NotifyPropertyChanged("BelongsTo"); } }

        /// <summary>
        /// Not stored. Each read looks up the name of the Reseller whose id is _Belongs2Pid within
        /// this CompanyId, so its value changes when Belongs2Pid changes, but no ResellerName event
        /// is raised.
        /// </summary>
        [Display(Name = "ResellerName", ResourceType = typeof(SubscriptionClientText))]
        public string? ResellerName { get { return ClientHelper.GetName(this.CompanyId, typeof(Reseller), _Belongs2Pid); } }

        [Display(Name = "Company", ResourceType = typeof(UserClientText))]
        public string? Company { get { return _CompanyName; } set { _CompanyName = value; NotifyPropertyChanged("Company"); } }

        /// <summary>
        /// Casts between the stored byte _Role and UserRoles. UnivisorRef and ResellerRef test this
        /// raw byte.
        /// </summary>
        [Display(Name = "Role", ResourceType = typeof(UserClientText))]
        public Torlatec.Common.User.UserRoles Role { get { return (Torlatec.Common.User.UserRoles)_Role; } set { _Role = (byte)value; NotifyPropertyChanged("Role"); } }

        /// <summary>
        /// Read-only. The stored _Created value is converted to local time on every read.
        /// </summary>
        [Display(Name = "Created", ResourceType = typeof(UserClientText))]
        public DateTime Created { get { return this._Created.ToLocalTime(); } }

        [Display(Name = "Nationality", ResourceType = typeof(UserClientText))]
        [Required]
        public Torlatec.Common.CountryCode Nationality { get { return _Nationality; } set { _Nationality = value; NotifyPropertyChanged("Nationality"); } }

        /// <summary>
        /// A stored 0 means "none" and is shown as null. Assigning null stores 0, so assigning
        /// either null or 0 reads back as null.
        /// </summary>
        [Display(Name = "CountryCode", ResourceType = typeof(UserClientText))]
        public short? CountryCode { get { return _CountryCode == 0 ? (short?)null : _CountryCode; } set { _CountryCode = value == null ? (short)0 : value.Value; NotifyPropertyChanged("CountryCode"); } }

        /// <summary>
        /// Same zero-as-null rule as CountryCode, widened to long.
        /// </summary>
        [Display(Name = "Phone", ResourceType = typeof(UserClientText))]
        public long? Phone { get { return _Phone == 0 ? (long?)null : _Phone; } set { _Phone = value == null ? 0 : value.Value; NotifyPropertyChanged("Phone"); } }

        [Display(Name = "AutoDropDown", ResourceType = typeof(UserClientText))]
        public bool AutoDropDown { get { return _AutoDropDown; } set { _AutoDropDown = value; NotifyPropertyChanged("AutoDropDown"); } }

        [Display(Name = "AutoDropDownBigData", ResourceType = typeof(UserClientText))]
        public bool AutoDropDownBigData { get { return _AutoDropDownBigData; } set { _AutoDropDownBigData = value; NotifyPropertyChanged("AutoDropDownBigData"); } }

        [Display(Name = "ClosePageOnEsc", ResourceType = typeof(UserClientText))]
        public bool ClosePageOnEsc { get { return _ClosePageOnEsc; } set { _ClosePageOnEsc = value; NotifyPropertyChanged("ClosePageOnEsc"); } }

        [Display(Name = "AutoSave", ResourceType = typeof(UserClientText))]
        public bool AutoSave { get { return _AutoSave; } set { _AutoSave = value; NotifyPropertyChanged("AutoSave"); } }

        [Display(Name = "MultiplyLogin", ResourceType = typeof(UserClientText))]
        public bool MultiplyLogin { get { return _MultiplyLogin; } set { _MultiplyLogin = value; NotifyPropertyChanged("MultiplyLogin"); } }

        [Display(Name = "AllowMathExpression", ResourceType = typeof(UserClientText))]
        public bool AllowMathExpression { get { return _AllowMathExpression; } set { _AllowMathExpression = value; NotifyPropertyChanged("AllowMathExpression"); } }

        /// <summary>
        /// The string is looked up in AppEnums.Language and stored as a byte index. The change
        /// event is named "Language", not "UserLanguage". Assigning null is ignored.
        /// </summary>
        [AppEnum(EnumName = "Language")]
        [Display(Name = "Language", ResourceType = typeof(UserClientText))]
        public string? UserLanguage { get { return AppEnums.Language.ToString((int)_Language); } set { if (value == null) return; _Language = (byte)AppEnums.Language.IndexOf(value); NotifyPropertyChanged("Language"); } }


        /// <summary>
        /// Same string and byte-index mapping over AppEnums.Theme. Assigning null is ignored.
        /// </summary>
        [AppEnum(EnumName = "Theme")]
        [Display(Name = "Theme", ResourceType = typeof(UserClientText))]
        public string? Theme { get { return AppEnums.Theme.ToString((int)_Theme); } set { if (value == null) return; _Theme = (byte)AppEnums.Theme.IndexOf(value); NotifyPropertyChanged("Theme"); } }

        /// <summary>
        /// Read-only view of _CreatedBy.
        /// </summary>
        [Display(Name = "CreatedBy", ResourceType = typeof(UserClientText))]
        public int CreatedBy { get { return _CreatedBy; } }

        [Display(Name = "ColumnFilter", ResourceType = typeof(UserClientText))]
        public bool ColumnFilter { get { return _ColumnFilter; } set { _ColumnFilter = value; NotifyPropertyChanged("ServerUser"); } }

        [Display(Name = "DefaultPrinter", ResourceType = typeof(UserClientText))]
        public string? Printer { get { return _Printer; } set { _Printer = value; NotifyPropertyChanged("Printer"); } }

        [Display(Name = "DefaultPath", ResourceType = typeof(UserClientText))]
        public string? StoragePath { get { return _StoragePath; } set { _StoragePath = value; NotifyPropertyChanged("StoragePath"); } }

        [Display(Name = "AppDocPath", ResourceType = typeof(UserClientText))]
        public string? AppDocPath { get { return _AppDocPath; } set { _AppDocPath = value; NotifyPropertyChanged("AppDocPath"); } }

        [Display(Name = "Delay", ResourceType = typeof(UserClientText))]
        public bool Delay { get { return _Delay; } set { _Delay = value; NotifyPropertyChanged("Delay"); } }

        [Display(Name = "UnlimitedSpeed", ResourceType = typeof(UserClientText))]
        public bool UnlimitedSpeed { get { return _UnlimitedSpeed; } set { _UnlimitedSpeed = value; NotifyPropertyChanged("UnlimitedSpeed"); } }
        [Display(Name = "ShowGridLines", ResourceType = typeof(UserClientText))]
        public bool ShowGridLines { get { return _ShowGridLines; } set { _ShowGridLines = value; NotifyPropertyChanged("ShowGridLines"); } }

        /// <summary>
        /// The AppEnums.UserType index is cast to the UserType enum. Assigning null is ignored.
        /// </summary>
        [AppEnum(EnumName = "UserType")]
        [Display(Name = "UserType", ResourceType = typeof(UserClientText))]
        public string? UserType { get { return AppEnums.UserType.ToString((int)_UserType); } set { if (value == null) return; _UserType = (UserType)AppEnums.UserType.IndexOf(value); NotifyPropertyChanged("UserType"); } }

        /// <summary>
        /// Read-only. It exposes the base field _DelayUser under the name Delayed.
        /// </summary>
        [Display(Name = "Delayed", ResourceType = typeof(UserClientText))]
        public int Delayed { get { return _DelayUser; } }

        [Display(Name = "ConfirmDelete", ResourceType = typeof(UserClientText))]
        public bool ConfirmDelete { get { return _ConfirmDelete; } set { _ConfirmDelete = value; NotifyPropertyChanged("ConfirmDelete"); } }

        [Display(Name = "UseDefaultBrowser", ResourceType = typeof(UserClientText))]
        public bool UseDefaultBrowser { get { return _UseDefaultBrowser; } set { _UseDefaultBrowser = value; NotifyPropertyChanged("UseDefaultBrowser"); } }

        /// <summary>
        /// DefaultCompany and HasTwoFactor are read-only here, so they cannot be changed through
        /// this wrapper.
        /// </summary>
        [Display(Name = "DefaultCompany", ResourceType = typeof(UserClientText))]
        public int DefaultCompany { get { return _DefaultCompany; } }

        [Display(Name = "HasTwoFactor", ResourceType = typeof(UserClientText))]
        public bool HasTwoFactor { get { return _HasTwoFactor; } }

        [Display(Name = "CompaniesOverview", ResourceType = typeof(UserClientText))]
        public bool CompaniesOverview { get { return _CompaniesOverview; } set { _CompaniesOverview = value; NotifyPropertyChanged("CompaniesOverview"); } }

        [Display(Name = "Marketing", ResourceType = typeof(UserClientText))]
        public bool Marketing { get { return _Marketing; } set { _Marketing = value; NotifyPropertyChanged("Marketing"); } }

        [Display(Name = "HighlightRow", ResourceType = typeof(UserClientText))]
        public bool HighlightRow { get { return _HighlightRow; } set { _HighlightRow = value; NotifyPropertyChanged("HighlightRow"); } }

        /// <summary>
        /// Left out of JSON and marked for reporting. The Reseller record is fetched through
        /// ClientHelper on each read from CompanyId and _Belongs2Pid.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public ResellerClient? Belongs2Ref { get { return ClientHelper.GetRefClient<ResellerClient>(this.CompanyId, typeof(Reseller), _Belongs2Pid); } }

        /// <summary>
        /// Returns an AccountantClient only when the raw role byte is 2 and Pid is non-zero, and
        /// returns null otherwise. For example, a role of 2 with a Pid of 0 returns null without
        /// any lookup.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public AccountantClient? UnivisorRef { get { if ((_Role == 2) && Pid != 0) return ClientHelper.GetRefClient<AccountantClient>(this.CompanyId, typeof(Accountant), Pid); else return null; } }

        /// <summary>
        /// Same pattern as UnivisorRef, but for a role byte of 3, resolving Pid to a
        /// ResellerClient.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public ResellerClient? ResellerRef { get { if ((_Role == 3) && Pid != 0) return ClientHelper.GetRefClient<ResellerClient>(this.CompanyId, typeof(Reseller), Pid); else return null; } }

        /// <summary>
        /// Plain auto-property with no change notification, so replacing the collection does not
        /// refresh bindings.
        /// </summary>
        public IEnumerable<UserNotesClient>? Notes { get; set; }

        /// <summary>
        /// Raised by NotifyPropertyChanged with the name each setter passes in.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Hides the base member with new and returns the wrapper itself, so its properties are
        /// what this member exposes.
        /// </summary>
        public new object CalculatedFields { get { return this; } }
        /// <summary>
        /// Left out of JSON and resolved on each read through Global.CompanyRef from CompanyId.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }
}
