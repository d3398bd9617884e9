/*
 * Supports follow-up activities on partner prospects in the client. PartnerProspectFollowUpSort
 * orders follow-up records by end date, then follow-up date, then creation time.
 * PartnerProspectFollowUpClient exposes a follow-up for binding, with setters that write base
 * fields and raise its own PropertyChanged event. Several of its properties use PPRowId to reach
 * the parent prospect through ClientHelper, and through that prospect's _Pid they reach its
 * reseller. Created and UpdatedAt are held in UTC and shown in local time, with DateTime.MinValue
 * left unconverted as the unset value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools.Util;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;

namespace Torlatec.ClientTools.DataModel
{
    public class PartnerProspectFollowUpSort : IComparer
    {
        /// <summary>
        /// Both arguments are cast to PartnerProspectFollowUp, so any other type throws
        /// InvalidCastException, and a null argument fails when its fields are read.
        /// </summary>
        public int Compare(object _x, object _y)
        {
            var x = (PartnerProspectFollowUp)_x;
            var y = (PartnerProspectFollowUp)_y;

            // Sorts ascending on the raw fields. Two items with equal _Ended fall through to
            // _FollowUp, and _Created decides only when both of those dates tie.
            var result = DateTime.Compare(x._Ended, y._Ended);
            if (result != 0)
                return result;

            result = DateTime.Compare(x._FollowUp, y._FollowUp);
            if (result != 0)
                return result;

            return DateTime.Compare(x._Created, y._Created);
        }
    }

    [ClientTable(LabelKey = "FollowUpActivities")]
    public class PartnerProspectFollowUpClient : PartnerProspectFollowUp, INotifyPropertyChanged
    {
        [Display(Name = "RowId", ResourceType = typeof(VouchersClientText))]
        [Key]
        public new int PrimaryKeyId
        {
            // Reads the base RowId property, while the setter writes _RowId directly.
            get { return RowId; }
            set { _RowId = value; NotifyPropertyChanged("PrimaryKeyId"); }
        }

        /// <summary>
        /// Also marked Key, together with PrimaryKeyId.
        /// </summary>
        [Display(Name = "CreateDate", ResourceType = typeof(UserNotesClientText))]
        [Key]
        public new DateTime Created
        {
            get { if (_Created == DateTime.MinValue) return _Created; return _Created.ToLocalTime(); }
            set { if (value != DateTime.MinValue) _Created = value.ToUniversalTime(); else _Created = DateTime.MinValue; NotifyPropertyChanged("Created"); }
        }
        [Display(Name = "Name", ResourceType = typeof(GLTableText))]
        [NoSQL]
        public string Name
        {
            // Name of the parent prospect, found by PPRowId; NoSQL is set on this property and on
            // ResellerName.
            get { return ClientHelper.GetName(CompanyId, typeof(PartnerProspect), PPRowId); }
        }
        [Display(Name = "Name", ResourceType = typeof(GLTableText))]
        [NoSQL]
        public string ResellerName
        {
            get
            {
                // Makes two lookups: first the prospect by PPRowId, then the reseller name by that
                // prospect's _Pid. Returns null when the prospect is not found.
                var prs = (PartnerProspect)ClientHelper.GetRef(CompanyId, typeof(PartnerProspect), PPRowId);
                if (prs != null)
                    return ClientHelper.GetName(CompanyId, typeof(Reseller), prs._Pid);
                return null;
            }
        }

        /// <summary>
        /// Uid and UserName are read-only here and never raise notifications.
        /// </summary>
        [Display(Name = "Uid")]
        public int Uid
        {
            get { return _Uid; }
        }
        [Display(Name = "UserName", ResourceType = typeof(UserNotesClientText))]
        public string UserName
        {
            get { return _UserName; }
        }
        [Display(Name = "FollowUpDate", ResourceType = typeof(CrmFollowUpClientText))]
        public new DateTime FollowUp
        {
            // FollowUp and Ended are stored and returned without time-zone conversion, unlike
            // Created and UpdatedAt.
            get { return _FollowUp; }
            set { _FollowUp = value; NotifyPropertyChanged("FollowUp"); }
        }
        [Display(Name = "EndDate", ResourceType = typeof(CrmFollowUpClientText))]
        public new DateTime Ended
        {
            get { return _Ended; }
            set { _Ended = value; NotifyPropertyChanged("Ended"); }
        }
        [Display(Name = "Probability", ResourceType = typeof(CrmFollowUpClientText))]
        public new int Probability
        {
            get { return _Probability; }
            // Narrowed into a byte field, so only values from 0 to 255 round-trip unchanged.
            set { _Probability = (byte)value; NotifyPropertyChanged("Probability"); }
        }
        [Display(Name = "Amount", ResourceType = typeof(CrmFollowUpClientText))]
        public new double Amount
        {
            get { return _Amount; }
            set { _Amount = value; NotifyPropertyChanged("Amount"); }
        }
        [StringLength(1000)]
        [Display(Name = "UserNote", ResourceType = typeof(UserNotesClientText))]
        public new string Text
        {
            get { return _Text; }
            set { _Text = value; NotifyPropertyChanged("Text"); }
        }
        [AppEnum(EnumName = "FollowUpAction", Enumtype = typeof(FollowUpAction))]
        [Display(Name = "FollowUpAction", ResourceType = typeof(CrmFollowUpClientText))]
        public new string FollowUpAction
        {
            get { return AppEnums.FollowUpAction.ToString((int)_Action); }
            set { if (value != null) { _Action = (FollowUpAction)AppEnums.FollowUpAction.IndexOf(value); NotifyPropertyChanged("FollowUpAction"); } }
        }
        [Display(Name = "UpdatedAt", ResourceType = typeof(DCOrderText))]
        public new DateTime UpdatedAt
        {
            // Read-only. MinValue is returned as is; any other value is converted to local time.
            get { if (_UpdatedAt == DateTime.MinValue) return _UpdatedAt; return _UpdatedAt.ToLocalTime(); }
        }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public PartnerProspectClient Prospect { get { return ClientHelper.GetRefClient<PartnerProspectClient>(CompanyId, typeof(PartnerProspect), PPRowId); } }
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public ResellerClient PartnerRef
        {
            get
            {
                // Makes the same two-step lookup as ResellerName but returns the ResellerClient
                // object, and returns null when the prospect is missing.
                var prospect = (PartnerProspect)ClientHelper.GetRef(CompanyId, typeof(PartnerProspect), PPRowId);
                if (prospect != null)
                    return ClientHelper.GetRefClient<ResellerClient>(CompanyId, typeof(Reseller), prospect._Pid);
                return null;
            }
        }

        /// <summary>
        /// Plain auto-properties; assigning them raises no notification.
        /// </summary>
        public IEnumerable<UserDocsClient> Attachments { get; set; }
        public IEnumerable<UserNotesClient> Notes { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            // Does nothing when no handler is attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the object itself, hiding the base member.
        /// </summary>
        public new object CalculatedFields => this;
    }
}
