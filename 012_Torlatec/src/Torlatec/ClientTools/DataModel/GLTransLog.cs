/*
 * Presents posted-transaction log entries as a read-only client table and orders them newest
 * first. GLTransLogSort compares raw timestamps and then posted-journal ids, both in descending
 * order, through either the generic or the non-generic comparer interface. GLTransLogClient
 * exposes the inherited fields through getter-only properties and converts the time to local time
 * for display. It maps enum codes to text through AppEnums, and resolves a journal name and
 * reference only for daily-journal entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.ClientTools;
using Torlatec.ClientTools.DataModel;

using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    public class GLTransLogSort : IComparer<GLTransLogClient>, System.Collections.IComparer
    {
        /// <summary>
        /// Casts both arguments to GLTransLogClient, so any other object type throws
        /// InvalidCastException.
        /// </summary>
        public int Compare(object x, object y) { return Compare((GLTransLogClient)x, (GLTransLogClient)y); }
        public int Compare(GLTransLogClient x, GLTransLogClient y)
        {
            // The arguments are swapped so that later times sort first. For example, x at 10:00
            // and y at 11:00 gives 1, which places x after y. The comparison uses the raw _Time,
            // not the local-converted Time property.
            int compare = DateTime.Compare(y._Time, x._Time);
            if (compare != 0)
                return compare;
            // Breaks ties on equal times with the higher JournalPostedId first: x=5 and y=8 gives
            // 3, so x follows y.
            return y._JournalPostedId - x._JournalPostedId;
        }
    }

    /// <summary>
    /// Every write flag is false and all properties are getter-only, so the table can only be
    /// viewed; Backup is also turned off.
    /// </summary>
    [ClientTable(LabelKey = "GLTransLog", Backup=false, CanInsert = false, CanDelete = false, CanUpdate = false)]
    public class GLTransLogClient : GLTransLog
    {
        [Display(Name = "UserName", ResourceType = typeof(VouchersClientText)), NoSQL]
        public string UserName { get { return _ByUserName; } }
        [Display(Name = "Uid")]
        public int ByUser { get { return _ByUser; } }

        /// <summary>
        /// Converted with ToLocalTime on every read. A stored value whose Kind is Utc or
        /// Unspecified is treated as UTC, while one marked Local is returned unchanged.
        /// </summary>
        [Display(Name = "CreateDate", ResourceType = typeof(VouchersClientText)), Key]
        public DateTime Time { get { return _Time.ToLocalTime(); } }

        [Display(Name = "JournalPostedId", ResourceType = typeof(GLDailyJournalText)), Key]
        public int JournalPostedId { get { return _JournalPostedId; } }

        [Display(Name = "PostingDate", ResourceType = typeof(VouchersClientText))]
        public DateTime TransDate { get { return _TransDate; } }

        [Display(Name = "Amount", ResourceType = typeof(GLDailyJournalText))]
        public double Amount { get { return _Amount; } }

        [Display(Name = "Voucher", ResourceType = typeof(GLDailyJournalText)), Key]
        public int Voucher { get { return _Voucher; } }

        [Display(Name = "InvoiceNumber", ResourceType = typeof(DCInvoiceText))]
        public int Invoice { get { return _Invoice; } }

        /// <summary>
        /// The stored action enum is cast to int and passed to AppEnums.TransLogActions.ToString to
        /// produce its display name.
        /// </summary>
        [AppEnum(EnumName = "TransLogActions"), Display(Name = "Action", ResourceType = typeof(VouchersClientText))]
        public string Action { get { return AppEnums.TransLogActions.ToString((int)_Action); } }

        [AppEnum(EnumName="GLDailyJournalPostedReference"), Display(Name = "Reference", ResourceType = typeof(GLDailyJournalText))]
        public string JournalType { get { return AppEnums.GLDailyJournalPostedReference.ToString((int)_JournalType); } }

        [Display(Name = "ReferenceId", ResourceType = typeof(GLDailyJournalText))]
        public int Journal { get { return _Journal; } }

        [Display(Name = "Comment", ResourceType = typeof(GLDailyJournalText))]
        public string Comment { get { return _Comment; } }

        [Display(Name = "Text", ResourceType = typeof(GLDailyJournalText))]
        public string TransText { get { return _TransText; } }

        [Display(Name = "Journal", ResourceType = typeof(GLDailyJournalText))]
        public string JournalName
        {
            get
            {
                // Only daily-journal references get a name. For any other reference type, null is
                // returned rather than looking _Journal up in GLDailyJournal.
                if (_JournalType == GLDailyJournalPostedReference.DailyJournal)
                    return ClientHelper.GetName(CompanyId, typeof(GLDailyJournal), _Journal);
                return null;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public GLDailyJournalClient JournalRef
        {
            // Uses the same daily-journal test as JournalName; if either condition changes, keep
            // the two in step.
            get { return (_JournalType == GLDailyJournalPostedReference.DailyJournal) ? ClientHelper.GetRefClient<GLDailyJournalClient>(CompanyId, typeof(GLDailyJournal), _Journal) : null; }
        }
    }
}
