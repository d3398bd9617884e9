using System;
using System.Collections.Generic;
using Torlatec.Common;
using Torlatec.DataModel;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
#if !SILVERLIGHT
using System.Data;
using DataRowView = System.Data.DataRowView;
#endif
namespace Torlatec.ClientTools.DataModel
{
    public static class DCDocSendLogClientText
    {
        public static string Created { get { return Torlatec.ClientTools.Localization.lookup("Created"); } }
        public static string Message { get { return Torlatec.ClientTools.Localization.lookup("Message"); } }
        public static string Fails { get { return Torlatec.ClientTools.Localization.lookup("Error"); } }
        public static string To { get { return Torlatec.ClientTools.Localization.lookup("SentTo"); } }
        public static string Server { get { return Torlatec.ClientTools.Localization.lookup("Server"); } }
        public static string DocNumber { get { return Torlatec.ClientTools.Localization.lookup("DocNum"); } }
        public static string Status { get { return Torlatec.ClientTools.Localization.lookup("Status"); } }
        public static string Time { get { return Torlatec.ClientTools.Localization.lookup("Time"); } }
        public static string Debtor { get { return Torlatec.ClientTools.Localization.lookup("Debtor"); } }
        public static string Creditor { get { return Torlatec.ClientTools.Localization.lookup("Creditor"); } }
        public static string Name { get { return Torlatec.ClientTools.Localization.lookup("Name"); } }
        public static string LogType { get { return Torlatec.ClientTools.Localization.lookup("Type"); } }
    }

    public class LogDateSort : System.Collections.IComparer
    {
        public int Compare(object _x, object _y)
        {
            return DateTime.Compare(((DCDocSendLog)_y)._Date, ((DCDocSendLog)_x)._Date);
        }
    }

    public class DebtorSendLogClient : DCDocSendLogClient, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public override byte __DCType() { return 1; }

        public override Type BaseEntityType() { return typeof(Torlatec.DataModel.DebtorSendLog); }

        [Display(Name = "Debtor", ResourceType = typeof(DCDocSendLogClientText))]
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Debtor))]
        [Key]
        public string Account { get { return _DCAccount; } }

        [Display(Name = "Name", ResourceType = typeof(DCDocSendLogClientText))]
        [NoSQL]
        public string Name { get { return ClientHelper.GetName(_CompanyId, typeof(Debtor), _DCAccount); } }

        [JsonIgnore]
        [Reporting]
        public DebtorClient Debtor { get { return ClientHelper.GetRefClient<DebtorClient>(_CompanyId, typeof(Debtor), _DCAccount); } }

    }

    public class CreditorSendLogClient : DCDocSendLogClient, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public override byte __DCType() { return 2; }

        public override Type BaseEntityType() { return typeof(Torlatec.DataModel.CreditorSendLog); }

        [Display(Name = "Creditor", ResourceType = typeof(DCDocSendLogClientText))]
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Creditor))]
        [Key]
        public string Account { get { return _DCAccount; } }

        [Display(Name = "Name", ResourceType = typeof(DCDocSendLogClientText))]
        [NoSQL]
        public string Name { get { return ClientHelper.GetName(_CompanyId, typeof(Creditor), _DCAccount); } }

        [JsonIgnore]
        [Reporting]
        public CreditorClient Creditor { get { return ClientHelper.GetRefClient<CreditorClient>(_CompanyId, typeof(Creditor), _DCAccount); } }

    }

    public abstract class DCDocSendLogClient : DCDocSendLog, INotifyPropertyChanged
    {
        [Display(Name = "Time", ResourceType = typeof(DCDocSendLogClientText))]
        [Key]
        public DateTime Date
        {
            get { return _Date.ToLocalTime(); }
        }

        [Display(Name = "UserId", ResourceType = typeof(UserDocsClientText))]
        public int UserId
        {
            get { return _Uid; }
        }

        string _MergePaymId;

        [StringLength(1000)]
        [Display(Name = "Message", ResourceType = typeof(DCDocSendLogClientText))]
        public string Message
        {
            get { return _Message; }
        }

        [Display(Name = "To", ResourceType = typeof(DCDocSendLogClientText))]
        public string To
        {
            get { return _To; }
        }

        [Display(Name = "Bcc", ResourceType = typeof(DebtorEmailSetupClientText))]
        public string Bcc
        {
            get { return _BCC; }
        }

        [Display(Name = "CC", ResourceType = typeof(DebtorEmailSetupClientText))]
        public string Cc
        {
            get { return _CC; }
        }

        [Display(Name = "Server", ResourceType = typeof(DCDocSendLogClientText))]
        public string Server
        {
            get { return _Server == null || (_LogType != DCDocType.oioubl && _LogType != DCDocType.peppol && _LogType != DCDocType.UBL) ? null : _Server; }
        }

        [Display(Name = "MergePaymId", ResourceType = typeof(DCTransText))]
        [NoSQL]
        public string MergePaymId
        {
            get { return _Server != null && ((_LogType == DCDocType.BS || _LogType == DCDocType.LS)) ? _Server : null; }
        }

        [Display(Name = "DCAccount", ResourceType = typeof(GLDailyJournalText))]
        public string DCAccount { get { return _DCAccount; } }
        [AppEnum(EnumName = "DebtorCreditor")]
        [Display(Name = "AccountType", ResourceType = typeof(GLDailyJournalText))]
        public string DCType { get { return AppEnums.DebtorCreditor.ToString((int)_DCType); } }
        [Display(Name = "DocNumber", ResourceType = typeof(DCDocSendLogClientText))]
        public long DocNumber { get { return _DocNumber; } }
        [AppEnum(EnumName = "CompanyDocLayout", Enumtype = typeof(CompanyDocumentUse))]
        [Display(Name = "DocumentUseFor", ResourceType = typeof(CompanyDocumentLayoutText))]
        public string DocType { get { return AppEnums.CompanyDocLayout.ToString((int)_DocType); } }
        [AppEnum(EnumName = "DocumentStatus", Enumtype = typeof(DCDocStatus))]
        [Display(Name = "Status", ResourceType = typeof(DCDocSendLogClientText))]
        public string Status { get { return AppEnums.DocumentStatus.ToString((int)_Status); } }
        [AppEnum(EnumName = "DCDocType", Enumtype = typeof(DCDocType))]
        [Display(Name = "LogType", ResourceType = typeof(DCDocSendLogClientText))]
        public string LogType { get { return AppEnums.DCDocType.ToString((int)_LogType); } }
        [Display(Name = "Fileextension", ResourceType = typeof(VouchersClientText))]
        public string Fileextension { get { return _Fileextenson == 0 ? null : _Fileextenson.ToString(); } }
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
