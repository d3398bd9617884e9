/*
 * Supplies localized labels for company log columns, a comparer that orders log entries newest
 * first, and a read-only client view of a CompanyLog record. The view's properties return base
 * fields as they are, with two exceptions: DocumentType turns the log type into display text, and
 * LogTime converts the stored time to local time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.ClientTools.Controls;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Each property calls Localization.lookup again on every read; nothing is kept in this class.
    /// </summary>
    public static class CompanyLogClientText
    {
        public static string UserName { get { return Localization.lookup("UserName"); } }
        public static string MailServer { get { return Localization.lookup("MailServer"); } }
        public static string SendTo { get { return Localization.lookup("SendTo"); } }
        public static string Message { get { return Localization.lookup("Message"); } }
        public static string Invoice { get { return Localization.lookup("Invoice"); } }
        public static string Time { get { return Localization.lookup("Time"); } }
        public static string IpAddress { get { return Localization.lookup("IpAddress"); } }
    }

    public class LogTimeSort : System.Collections.IComparer
    {
        public int Compare(object _x, object _y)
        {
            // The arguments are swapped so that later times sort first; an entry at 10:00 sorts
            // before one at 09:00. An item that is not a CompanyLog throws on the cast, and a null
            // item throws when _Time is read.
            return System.DateTime.Compare(((CompanyLog)_y)._Time, ((CompanyLog)_x)._Time);
        }
    }

    public class CompanyLogClient : CompanyLog
    {
        [Display(Name = nameof(UserName), ResourceType = typeof(CompanyLogClientText))]
        public string UserName { get { return _UserName; } }

        [Display(Name = nameof(MailServer), ResourceType = typeof(CompanyLogClientText))]
        public string MailServer { get { return _MailServer; } }

        [Display(Name = nameof(SendTo), ResourceType = typeof(CompanyLogClientText))]
        public string SendTo { get { return _SendTo; } }

        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Debtor))]
        [Display(Name = "DAccount", ResourceType = typeof(DCTransText))]
        public string Account { get { return _Account; } }

        [Display(Name = nameof(Message), ResourceType = typeof(CompanyLogClientText))]
        public string Message { get { return _Message; } }

        [Display(Name = nameof(Invoice), ResourceType = typeof(CompanyLogClientText))]
        public long Invoice { get { return _Invoice; } }

        [Display(Name = "DocumentUseFor", ResourceType = typeof(CompanyDocumentLayoutText))]
        public string DocumentType
        {
            get
            {
                // Types below 13 are shown from the AppEnums.CompanyDocLayout list by index. From
                // 13 up, the CompanyLayoutType enum name is used as a localization key; for
                // example, type 13 looks up the name of CompanyLayoutType value 13.
                return (_LogType < 13) ? AppEnums.CompanyDocLayout.ToString((int)_LogType) : Localization.lookup(((CompanyLayoutType)_LogType).ToString());
            }
        }
        [Display(Name = "Time", ResourceType = typeof(CompanyLogClientText))]
        [Key]
        public DateTime LogTime
        {
            // ToLocalTime converts the time for display and treats a time of unspecified kind as
            // UTC. The Key attribute sits on this converted value.
            get { return _Time.ToLocalTime(); }
        }

    }
}
