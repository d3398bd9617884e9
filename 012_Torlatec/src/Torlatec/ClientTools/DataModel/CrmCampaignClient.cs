/*
 * Adapts the CRM campaign record for client-side editing and display. The row class wraps the
 * inherited fields in properties that raise change notifications, turns stored enum values into
 * strings from the application's lists, and stores the creation time in UTC while showing it in
 * local time. Two comparers give the sort orders: campaigns by end, start and creation date, and
 * members by name. A small text class supplies the localized labels that the display attributes
 * look up by property name.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using Torlatec.ClientTools;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Orders campaigns by end date, then start date, then creation time. It compares the raw
    /// fields, so the creation time is compared as stored, not in its local-time view.
    /// </summary>
    public class CrmCampaignSort : IComparer
    {
        public int Compare(object _x, object _y)
        {
            // Both arguments must be non-null CrmCampaign instances. Any other object fails the
            // cast, and a null fails on the first field access.
            var x = (CrmCampaign)_x;
            var y = (CrmCampaign)_y;
            var c = DateTime.Compare(x._Ended, y._Ended);
            if (c != 0)
                return c;
            c = DateTime.Compare(x._StartDate, y._StartDate);
            if (c != 0)
                return c;
            return DateTime.Compare(x._Created, y._Created);
        }
    }

    /// <summary>
    /// DisplayAttribute reads these static properties by their names, so each label is localized
    /// when it is requested. Status resolves the CampaignStatus key.
    /// </summary>
    public class CrmCampaignClientText
    {
        public static string StartDate { get { return Torlatec.ClientTools.Localization.lookup("StartDate"); } }
        public static string Name { get { return Torlatec.ClientTools.Localization.lookup("Name"); } }
        public static string Status { get { return Torlatec.ClientTools.Localization.lookup("CampaignStatus"); } }
        public static string CampaignType { get { return Torlatec.ClientTools.Localization.lookup("CampaignType"); } }
    }

    [ClientTable(LabelKey = "CrmCampaigns")]
    public class CrmCampaignClient : CrmCampaign, INotifyPropertyChanged
    {
        [DisplayAttribute(Name = "RowId", ResourceType = typeof(VouchersClientText)), Key]
        public int PrimaryKeyId { get { return RowId; } set { _RowId = value; NotifyPropertyChanged("PrimaryKeyId"); } }

        /// <summary>
        /// Stored as UTC and shown as local. In a UTC+2 zone, setting 10:00 local stores 08:00 UTC,
        /// and reading returns 10:00. DateTime.MinValue marks an unset date and skips both
        /// conversions, so the offset never shifts it.
        /// </summary>
        [DisplayAttribute(Name = "CreateDate", ResourceType = typeof(UserNotesClientText)), Key]
        public DateTime Created { get { return _Created != DateTime.MinValue ? _Created.ToLocalTime() : DateTime.MinValue; } set { if (value != DateTime.MinValue) { _Created = value.ToUniversalTime(); } else { _Created = DateTime.MinValue; } NotifyPropertyChanged("Created"); } }

        [DisplayAttribute(Name = "StartDate", ResourceType = typeof(CrmCampaignClientText))]
        public DateTime StartDate { get { return _StartDate; } set { _StartDate = value; NotifyPropertyChanged("StartDate"); } }

        [DisplayAttribute(Name = "EndDate", ResourceType = typeof(CrmFollowUpClientText))]
        public DateTime Ended { get { return _Ended; } set { _Ended = value; NotifyPropertyChanged("Ended"); } }

        [AppEnum(EnumName = "CampaignStatus")]
        [DisplayAttribute(Name = "Status", ResourceType = typeof(CrmCampaignClientText))]
        public string Status
        {
            // The enum's integer value indexes the CampaignStatus list to give the displayed
            // string. The setter maps back with IndexOf and ignores a null without notifying.
            get { return AppEnums.CampaignStatus.ToString((int)_Status); }
            set
            {
                if (value == null)
                    return;
                _Status = (CampaignStatus)AppEnums.CampaignStatus.IndexOf(value);
                NotifyPropertyChanged("Status");
            }
        }

        [AppEnum(EnumName = "CampaignType")]
        [DisplayAttribute(Name = "CampaignType", ResourceType = typeof(CrmCampaignClientText))]
        public string CampaignType
        {
            // Uses the same string-to-index mapping as Status, against the CampaignType list.
            get { return AppEnums.CampaignType.ToString((int)_CampaignType); }
            set
            {
                if (value == null)
                    return;
                _CampaignType = (CampaignType)AppEnums.CampaignType.IndexOf(value);
                NotifyPropertyChanged("CampaignType");
            }
        }

        [DisplayAttribute(Name = "Name", ResourceType = typeof(CrmCampaignClientText)), Required]
        public string Name { get { return _Name; } set { _Name = value; } }

        [ForeignKey(ForeignKeyTable = typeof(CrmCampaignGroup))]
        [DisplayAttribute(Name = "Group", ResourceType = typeof(CrmFollowUpClientText))]
        public string Group { get { return _Group; } set { _Group = value; NotifyPropertyChanged("Group"); } }

        [ForeignKeyAttribute(ForeignKeyTable = typeof(Employee))]
        [DisplayAttribute(Name = "Employee", ResourceType = typeof(EmployeeText))]
        public string Employee { get { return _Employee; } set { _Employee = value; NotifyPropertyChanged("Employee"); } }

        [DisplayAttribute(Name = "UserNote", ResourceType = typeof(UserNotesClientText))]
        [StringLength(1000)]
        public string Text { get { return _Text; } set { _Text = value; NotifyPropertyChanged("Text"); } }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no subscribers this does nothing.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the row itself, so calculated columns bind to its own properties.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }

    public class CrmCampaignMemberSort : IComparer<CrmCampaignMemberClient>
    {
        /// <summary>
        /// Sorts by member name, culture-aware and case-insensitive, so "anna" and "Anna" compare
        /// equal.
        /// </summary>
        public int Compare(CrmCampaignMemberClient x, CrmCampaignMemberClient y)
        {
            return String.Compare(x.Name, y.Name, System.StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
