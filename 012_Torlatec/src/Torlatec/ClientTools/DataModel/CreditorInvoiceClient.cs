/*
 * Wraps a creditor invoice for the client side, adding key and foreign-key properties on top of
 * the inherited invoice fields. Account and Name are read-only views of the stored creditor
 * account, and the name is looked up through ClientHelper by company and account. Creditor and
 * OrderGroupRef resolve full referenced client objects the same way and are left out of JSON.
 * Setters store into inherited fields and raise change notifications, including for dependent
 * properties such as HasVoucher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using Torlatec.Common;
using Torlatec.DataModel;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Torlatec.ClientTools;
using Torlatec.Common.Utility;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "CreditorInvoice", CanDelete = false, CanUpdate =true, CanInsert=false)]
    public class CreditorInvoiceClient : DCInvoiceClient, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public override byte __DCType()
        {
            return (byte)DCType.Creditor;
        }

        public override Type BaseEntityType()
        {
            return typeof(Torlatec.DataModel.CreditorInvoice);
        }

        [Key]
        [NoSQL]
        [Display(Name = "RowId", ResourceType = typeof(VouchersClientText))]
        public Int32 PrimaryKeyId { get { return RowId; } set { RowId = value; NotifyPropertyChanged("PrimaryKeyId"); } }

        [Key]
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Creditor))]
        [Display(Name = "CAccount", ResourceType = typeof(GLTableText))]
        public string Account
        {
            get { return _DCAccount; }
        }

        [Display(Name = "Name", ResourceType = typeof(GLTableText))]
        [NoSQL]
        public string Name
        {
            get
            {
                // Resolved on every read through ClientHelper from company id and account. Nothing
                // is kept on this object.
                return ClientHelper.GetName(_CompanyId, typeof(Torlatec.DataModel.Creditor), _DCAccount);
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Creditor))]
        [Display(Name = "DeliveryAccount", ResourceType = typeof(DCOrderText))]
        public string DeliveryAccount
        {
            get
            {
                return _DeliveryAccount;
            }
            set
            {
                _DeliveryAccount = value;
                NotifyPropertyChanged("DeliveryAccount");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.CreditorOrderGroup))]
        [Display(Name = "OrderGroup", ResourceType = typeof(DCOrderText))]
        public string OrderGroup
        {
            get
            {
                return _OrderGroup;
            }
            set
            {
                _OrderGroup = value;
                NotifyPropertyChanged("OrderGroup");
            }
        }

        [Display(Name = "Invoice", ResourceType = typeof(GLDailyJournalText))]
        public string InvoiceAN { get { return _InvoiceAN ?? NumberConvert.ToStringNull(_InvoiceNumber); } set { SetInvoice(value); NotifyPropertyChanged("InvoiceNumber"); NotifyPropertyChanged("InvoiceAN"); } }

        [Display(Name = "HasVoucher", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        public bool HasVoucher { get { return _DocumentRef != 0; } }

        [Display(Name = "DocumentRef", ResourceType = typeof(GLDailyJournalLineText))]
        public int DocumentRef { get { return _DocumentRef; } set { _DocumentRef = value; NotifyPropertyChanged("DocumentRef"); NotifyPropertyChanged("HasVoucher"); } }

        [JsonIgnore]
        [Reporting]
        public CreditorClient Creditor { get { return ClientHelper.GetRefClient<CreditorClient>(_CompanyId, typeof(Torlatec.DataModel.Creditor), _DCAccount); } }

        [JsonIgnore]
        [Reporting]
        public CreditorOrderGroupClient OrderGroupRef { get { return ClientHelper.GetRefClient<CreditorOrderGroupClient>(CompanyId, typeof(Torlatec.DataModel.CreditorOrderGroup), _OrderGroup); } }

        /// <summary>
        /// Holds whatever lines a caller assigns. This class does not fill it and raises no
        /// notification for it.
        /// </summary>
        public IEnumerable<Torlatec.ClientTools.DataModel.CreditorInvoiceLines> InvoiceLines { get; set; }
    }
}
