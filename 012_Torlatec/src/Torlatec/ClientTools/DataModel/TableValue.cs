/*
 * Client-side row classes for per-table property settings and for per-user and per-profile table,
 * field, method and report restrictions. Each row class derives from its stored record and
 * re-exposes the inherited backing fields as properties, most of which raise PropertyChanged when
 * written. Each also adds a CompanyRef lookup that is kept out of JSON. Permission levels are
 * shown as strings and converted to and from their index in the CompanyPermissions list, and a
 * null assignment is ignored. TableValueClient lets a table be chosen by name and resolves it to a
 * numeric class id in the same field that TableNo edits. TableValueSort orders these values by
 * table id, then by property name.
 */
using System;
using Torlatec.DataModel;
using Torlatec.Common;
using Torlatec.ClientTools.Util;
using ZenmeTor.GeneralLedger;
using System.Collections.Generic;
using Torlatec.ClientTools;
using Torlatec.Common.Utility;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Implements both the generic and the non-generic comparer interfaces, so it can sort typed
    /// and untyped collections.
    /// </summary>
    public class TableValueSort : System.Collections.Generic.IComparer<TableValue>, System.Collections.IComparer
    {
        #region IComparer Members

        /// <summary>
        /// Casts both arguments and delegates, so each must be a TableValue.
        /// </summary>
        public int Compare(Object _x, Object _y)
        {
            return Compare((TableValue)_x, (TableValue)_y);
        }

        public int Compare(TableValue x, TableValue y)
        {
            // The ids decide first: TableId 5 against 9 gives -4, so the first row sorts earlier.
            // Only equal ids reach the name comparison, which is culture-sensitive and
            // case-sensitive and puts a null name before any other.
            int c = x.TableId - y.TableId;
            if (c == 0) return String.Compare(x._Property, y._Property);
            return c;
        }

        #endregion
    }

    /// <summary>
    /// Editable row for a per-table property setting, keyed by table number and property name. The
    /// table can also be chosen by its name through Table.
    /// </summary>
    public class TableValueClient : TableValue, INotifyPropertyChanged
    {
        [DisplayAttribute(Name = "Name", ResourceType = typeof(TableFieldsText)), Key]
        public string Table
        {
            // Maps the stored class id back to its base type and shows that type's name. An id
            // with no mapped type yields null rather than an exception.
            get { return Global.ClassId2BaseType(_TableId)?.Name; }
            // A name that does not resolve to a client table type, or whose type is not a
            // TorlatecBaseEntity, leaves _TableId unchanged and raises no notification.
            set
            {
                var type = Global.GetClientTableType(value);
                if (type != null)
                {
                    // An instance is created only to ask it for its ClassId. The type therefore
                    // needs a public parameterless constructor, or Activator throws.
                    var tableType = Activator.CreateInstance(type) as TorlatecBaseEntity;
                    if (tableType != null)
                    {
                        _TableId = tableType.ClassId();
                        // For class id 61, the id is replaced by the instance's UserFieldTableId
                        // when the instance is a TableData. A type with that id that is not a
                        // TableData keeps 61.
                        if (_TableId == 61)
                        {
                            var td = tableType as TableData;
                            if (td != null)
                                _TableId = td.UserFieldTableId();
                        }
                        // Table and TableNo both read _TableId, so both bindings are told to
                        // refresh.
                        NotifyPropertyChanged("Table");
                        NotifyPropertyChanged("TableNo");
                    }
                }
            }
        }

        [DisplayAttribute(Name = "TableNo", ResourceType = typeof(TableFieldsText)), Key, Required]
        public int TableNo
        {
            // Takes the class id as given. Table derives its name from this same field, so an id
            // with no mapped type shows no name.
            get { return _TableId; }
            set {
                _TableId = value;
                NotifyPropertyChanged("TableNo"); 
            }
        }

        /// <summary>
        /// Together with the table id this forms the row key, and TableValueSort uses it as the
        /// second sort level.
        /// </summary>
        [DisplayAttribute(Name = "Property", ResourceType = typeof(TableFieldsText)), Key, Required]
        [StringLength(50)]
        public string Property
        {
            get { return _Property; }
            set {
                _Property = value;
                NotifyPropertyChanged("Property");
            }
        }

        [DisplayAttribute(Name = "Value", ResourceType = typeof(TableFieldsText))]
        [StringLength(50)]
        public string Value
        {
            get { return _Value; }
            set {
                _Value = value;
                NotifyPropertyChanged("Value");
            }
        }

        [DisplayAttribute(Name = "Mandatory", ResourceType = typeof(TableFieldsText))]
        public bool Mandatory
        {
            get { return _Mandatory; }
            set
            {
                _Mandatory = value;
                NotifyPropertyChanged("Mandatory");
            }
        }

        [DisplayAttribute(Name = "Hide", ResourceType = typeof(TableFieldsText))]
        public bool Hide
        {
            get { return _Hide; }
            set 
            {
                _Hide = value;
                NotifyPropertyChanged("Hide");
            }
        }

        [DisplayAttribute(Name = "ShowInDropdown", ResourceType = typeof(TableFieldsText))]
        public bool ShowInDropdown
        {
            get { return _ShowInDropdown; }
            set 
            { 
                _ShowInDropdown = value;
                NotifyPropertyChanged("ShowInDropdown");
            }
        }

        [DisplayAttribute(Name = "BlockedOnEdit", ResourceType = typeof(TableFieldsText))]
        public bool BlockedOnEdit
        {
            get { return _BlockedOnEdit; }
            set 
            {
                _BlockedOnEdit = value;
                NotifyPropertyChanged("BlockedOnEdit");
            }
        }
        [DisplayAttribute(Name = "RemoveCheckmarkInHeader", ResourceType = typeof(TableFieldsText))]
        public bool RemoveCheckmarkInHeader
        {
            get { return _RemoveCheckmarkInHeader; }
            set
            {
                _RemoveCheckmarkInHeader = value;
                NotifyPropertyChanged("RemoveCheckmarkInHeader");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Private, so notifications come only from this class's own setters. The null-conditional
        /// call makes it a no-op when there are no subscribers.
        /// </summary>
        void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the row itself, so calculated columns bind to its own properties.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }

    /// <summary>
    /// Access level for one table granted to one user, keyed by user id and table id.
    /// </summary>
    [ClientTable(LabelKey = "TableRights")]
    public class UserTableAccessClient : UserTableAccess, INotifyPropertyChanged
    {
        [DisplayAttribute(Name = "UserId", ResourceType = typeof(UserProfileText)), Key]
        public int Uid { get { return _Uid; } set { _Uid = value; NotifyPropertyChanged("Uid"); } }

        [DisplayAttribute(Name = "TableId", ResourceType = typeof(UserDocsClientText)), Key]

        public int TableId { get { return _TableId; } set { _TableId = value; NotifyPropertyChanged("TableId"); } }

        [DisplayAttribute(Name = "Rights", ResourceType = typeof(UserProfileText)), AppEnum(EnumName = "CompanyPermissions")]
        public string Rights
        {
            // The enum's integer value indexes the CompanyPermissions list to give the displayed
            // string. The setter maps back with IndexOf.
            get { return AppEnums.CompanyPermissions.ToString((int)_Rights); }
            set
            {
                if (value == null)
                    return;
                var rights = (Torlatec.Common.User.CompanyPermissions)AppEnums.CompanyPermissions.IndexOf(value);
                // Notifies only on an actual change, so reassigning the current level raises
                // nothing.
                if (rights != _Rights)
                {
                    _Rights = rights;
                    NotifyPropertyChanged("Rights");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public object CalculatedFields { get { return this; } }

        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }

    /// <summary>
    /// Access level for one field of a table, granted to one user.
    /// </summary>
    public class UserTableFieldAccessClient : UserTableFieldAccess, INotifyPropertyChanged
    {
        [DisplayAttribute(Name = "UserId", ResourceType = typeof(UserProfileText)), Key]
        public int Uid { get { return _Uid; } set { _Uid = value; NotifyPropertyChanged("Uid"); } }

        [DisplayAttribute(Name = "TableId", ResourceType = typeof(UserDocsClientText)), Key]
        public int TableId { get { return _TableId; } set { _TableId = value; NotifyPropertyChanged("TableId"); } }

        [DisplayAttribute(Name = "Field", ResourceType = typeof(UserProfileText))]

        public string Field { get { return _Field; } set { _Field = value; NotifyPropertyChanged("Field"); } }

        [DisplayAttribute(Name = "Rights", ResourceType = typeof(UserProfileText)), AppEnum(EnumName = "CompanyPermissions", ValidIndexes = new int[] { 0, 1 } )]
        public string Rights
        {
            get { return AppEnums.CompanyPermissions.ToString((int)_Rights); }
            set
            {
                if (value == null)
                    return;
                // Accepts only the first two list positions, matching ValidIndexes on the
                // attribute. Any other index, for example 2, leaves the level unchanged and raises
                // no notification.
                var rightsIndex = AppEnums.CompanyPermissions.IndexOf(value);
                if (rightsIndex == 0 || rightsIndex == 1)
                {
                    var rights = (Torlatec.Common.User.CompanyPermissions)rightsIndex;
                    if (rights != _Rights)
                    {
                        _Rights = rights;
                        NotifyPropertyChanged("Rights");
                    }
                }
            }
        }

        /// <summary>
        /// Plain auto-property that holds any object and raises no change notification.
        /// </summary>
        public object FieldSource
        {
            get;
            set;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public object CalculatedFields { get { return this; } }

        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }

    /// <summary>
    /// Field-level access like UserTableFieldAccessClient, but keyed by profile name instead of
    /// user id.
    /// </summary>
    public class UserProfileTableFieldAccessClient : UserProfileTableFieldAccess, INotifyPropertyChanged
    {
        [ForeignKeyAttribute(ForeignKeyTable = typeof(UserProfile))]
        [DisplayAttribute(Name = "Profile", ResourceType = typeof(UserProfileText)), Key]
        public string Profile { get { return _Profile; } set { _Profile = value; NotifyPropertyChanged("Profile"); } }

        [DisplayAttribute(Name = "TableId", ResourceType = typeof(UserDocsClientText)), Key]
        public int TableId { get { return _TableId; } set { _TableId = value; NotifyPropertyChanged("TableId"); } }

        [DisplayAttribute(Name = "Field", ResourceType = typeof(UserProfileText))]

        public string Field { get { return _Field; } set { _Field = value; NotifyPropertyChanged("Field"); } }

        [DisplayAttribute(Name = "Rights", ResourceType = typeof(UserProfileText)), AppEnum(EnumName = "CompanyPermissions", ValidIndexes = new int[] { 0, 1 })]
        public string Rights
        {
            get { return AppEnums.CompanyPermissions.ToString((int)_Rights); }
            set 
            {
                if (value == null)
                    return;
                var rights = AppEnums.CompanyPermissions.IndexOf(value);
                // Compares the indexes as integers before casting, so only a different index is
                // stored and notified.
                if (rights != (int)_Rights)
                {
                    _Rights = (Torlatec.Common.User.CompanyPermissions)rights;
                    NotifyPropertyChanged("Rights");
                }
            }
        }

        [JsonIgnore]
        [Reporting]
        public UserProfileClient ProfileRef { get { return ClientHelper.GetRefClient<UserProfileClient>(CompanyId, typeof(UserProfile), _Profile); } }

        public object FieldSource
        {
            get;
            set;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public object CalculatedFields { get { return this; } }

        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }

    /// <summary>
    /// Blocks a named method for one user. The user id and the method name together form the key.
    /// </summary>
    [ClientTable(LabelKey = "BlockFunctions")]
    public class UserRestrictedMethodClient : UserRestrictedMethod, INotifyPropertyChanged
    {
        [DisplayAttribute(Name = "UserId", ResourceType = typeof(UserProfileText)), Key]
        public int Uid { get { return _Uid; } set { _Uid = value; NotifyPropertyChanged("Uid"); } }

        [DisplayAttribute(Name = "Method", ResourceType = typeof(UserDocsClientText)), Key]
        public string Method { get { return _Method; } set { _Method = value; NotifyPropertyChanged("Method"); } }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public object CalculatedFields { get { return this; } }

        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }

    /// <summary>
    /// Blocks a named report for one user, keyed by user id and Name.
    /// </summary>
    public class UserRestrictedReportClient : UserRestrictedReport, INotifyPropertyChanged
    {
        [DisplayAttribute(Name = "UserId", ResourceType = typeof(UserProfileText)), Key]
        public int UserId { get { return Uid; } set { Uid = value; NotifyPropertyChanged(nameof(UserId)); } }

        [DisplayAttribute(Name = "Name", ResourceType = typeof(DCGroupText)), Key]
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged(nameof(Name)); } }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }

    /// <summary>
    /// Table access level granted to a user profile rather than to a single user.
    /// </summary>
    [ClientTable(LabelKey = "UserProfileTableAccessClient")]
    public class UserProfileTableAccessClient : UserProfileTableAccess, INotifyPropertyChanged
    {
        [ForeignKeyAttribute(ForeignKeyTable = typeof(UserProfile))]
        [DisplayAttribute(Name = "Profile", ResourceType = typeof(UserProfileText)), Key]
        public string Profile { get { return _Profile; } set { _Profile = value; NotifyPropertyChanged("Profile"); } }

        [DisplayAttribute(Name = "TableId", ResourceType = typeof(UserDocsClientText)), Key]
        public int TableId { get { return _TableId; } set { _TableId = value; NotifyPropertyChanged("TableId"); } }

        [DisplayAttribute(Name = "Rights", ResourceType = typeof(UserProfileText)), AppEnum(EnumName = "CompanyPermissions")]
        public string Rights
        {
            get { return AppEnums.CompanyPermissions.ToString((int)_Rights); }
            set
            {
                if (value == null)
                    return;
                // Narrows the list index to a byte before comparing and storing it. Only a changed
                // level is written and notified.
                var rights = (byte)AppEnums.CompanyPermissions.IndexOf(value);
                if (rights != _Rights)
                {
                    _Rights = rights;
                    NotifyPropertyChanged("Rights");
                }
            }
        }

        [JsonIgnore]
        [Reporting]
        public UserProfileClient ProfileRef { get { return ClientHelper.GetRefClient<UserProfileClient>(CompanyId, typeof(UserProfile), _Profile); } }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public object CalculatedFields { get { return this; } }

        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }

    /// <summary>
    /// Blocks a named method for a profile, keyed by profile name and method name.
    /// </summary>
    [ClientTable(LabelKey = "UserProfileRestrictedMethodClient")]
    public class UserProfileRestrictedMethodClient : UserProfileRestrictedMethod, INotifyPropertyChanged
    {
        [ForeignKeyAttribute(ForeignKeyTable = typeof(UserProfile))]
        [DisplayAttribute(Name = "Profile", ResourceType = typeof(UserProfileText)), Key]
        public string Profile { get { return _Profile; } set { _Profile = value; NotifyPropertyChanged("Profile"); } }

        [DisplayAttribute(Name = "Method", ResourceType = typeof(UserDocsClientText)), Key]
        public string Method { get { return _Method; } set { _Method = value; NotifyPropertyChanged("Method"); } }

        [JsonIgnore]
        [Reporting]
        public UserProfileClient ProfileRef { get { return ClientHelper.GetRefClient<UserProfileClient>(CompanyId, typeof(UserProfile), _Profile); } }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public object CalculatedFields { get { return this; } }

        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }

    /// <summary>
    /// Blocks a named report for a profile, keyed by profile name and Name.
    /// </summary>
    public class UserProfileRestrictedReportClient : UserProfileRestrictedReport, INotifyPropertyChanged
    {
        [ForeignKeyAttribute(ForeignKeyTable = typeof(UserProfile))]
        [DisplayAttribute(Name = "Profile", ResourceType = typeof(UserProfileText)), Key]
        public string Profile { get { return _Profile; } set { _Profile = value; NotifyPropertyChanged("Profile"); } }

        [DisplayAttribute(Name = "Name", ResourceType = typeof(DCGroupText)), Key]
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }

        [JsonIgnore]
        [Reporting]
        public UserProfileClient ProfileRef { get { return ClientHelper.GetRefClient<UserProfileClient>(CompanyId, typeof(UserProfile), _Profile); } }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public object CalculatedFields { get { return this; } }

        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }

    }

}
