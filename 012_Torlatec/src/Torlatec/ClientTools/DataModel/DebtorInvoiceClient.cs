/*
 * Wraps a debtor invoice for the client side, exposing inherited stored fields as display
 * properties and computing derived ones. When a one-time debtor record is attached, Account and
 * Name come from it instead of the debtor account. Margin ratio, grace date, the payment link and
 * the recurrence text are worked out on read. GraceDate and the link's phone number are kept in
 * fields after a successful lookup. Reporting references resolve the debtor, delivery debtor,
 * layout group and order group clients by code and are left out of JSON.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "DebtorInvoice", CanDelete = false, CanUpdate = true, CanInsert = false)]
    public class DebtorInvoiceClient : DCInvoiceClient, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public override byte __DCType()
        {
            return (byte)DCType.Debtor;
        }

        public override Type BaseEntityType()
        {
            return typeof(Torlatec.DataModel.DebtorInvoice);
        }

        [Key]
        [NoSQL]
        public Int32 PrimaryKeyId { get { return RowId; } }

        [Key]
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Debtor))]
        [Display(Name = "DAccount", ResourceType = typeof(DCOrderText))]
        public string Account
        {
            // The one-time debtor's account wins when present. With no one-time record, or when
            // its account is null, the stored debtor account is used.
            get { return _OneTimeDC?._Account ?? _DCAccount; } 
        }

        [Display(Name = "Name", ResourceType = typeof(GLTableText))]
        [NoSQL]
        public string Name
        {
            get
            {
                // Unlike Account, this uses the one-time name even when that name is null, with no
                // fallback to the lookup.
                return _OneTimeDC != null ? _OneTimeDC._Name : ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.Debtor), _DCAccount);
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Debtor))]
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

        [Display(Name = "PricesInclVat", ResourceType = typeof(DCAccountText))]
        public Boolean PricesInclVat
        {
            get
            {
                return _PricesInclVat;
            }
        }

        [Display(Name = "CostValue", ResourceType = typeof(InventoryText))]
        public double CostValue
        {
            set
            {
                _CostValue = value;
                NotifyPropertyChanged("CostValue");
            }
            get
            {
                return _CostValue;
            }
        }
        [Display(Name = "Margin", ResourceType = typeof(DCInvoiceText))]
        [NoSQL]
        public double Margin
        {
            get
            {
                // Returns the stored margin field as is; it is not recomputed from CostValue and
                // SalesValue here.
                return _Margin;
            }
        }
        [Display(Name = "MarginRatio", ResourceType = typeof(DCInvoiceText))]
        [NoSQL]
        public double MarginRatio
        {
            get
            {
                double salesValue = _NetAmountCur;
                // A zero sales value returns 0 instead of dividing by zero.
                if (salesValue == 0)
                    return 0;
                // Gives the percent of sales left after cost, rounded to two decimals. For
                // example, sales 200 and cost 150 give (200 - 150) * 100 / 200 = 25. A cost above
                // sales gives a negative ratio.
                return Math.Round((salesValue - _CostValue) * 100 / salesValue, 2);
            }
        }
        [Display(Name = "SalesValue", ResourceType = typeof(DCOrderText))]
        public double SalesValue
        {
            get
            {
                return _NetAmountCur;
            }
        }

        [Display(Name = "IsOneTimeDebtor", ResourceType = typeof(DCInvoiceText))]
        [NoSQL]
        public bool IsOneTimeDebtor
        {
            get { return _OneTimeDC != null; }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.DebtorLayoutGroup))]
        [Display(Name = "LayoutGroup", ResourceType = typeof(DCAccountText))]
        public string LayoutGroup
        {
            get
            {
                return _LayoutGroup;
            }
            set
            {
                _LayoutGroup = value;
                NotifyPropertyChanged("LayoutGroup");
            }
        }

        [Display(Name = "StockUpdate", ResourceType = typeof(DCInvoiceText))]
        public bool StockUpdate
        {
            // Inverts the stored no-item-update flag.
            get { return !_NoItemUpdate; }
        }

        [Display(Name = "PackNote", ResourceType = typeof(DCOrderText))]
        public int PackNote
        {
            get { return _PackNote; }
            set { _PackNote = value; NotifyPropertyChanged("PackNote"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.DebtorOrderGroup))]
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

        [Display(Name = "Offer", ResourceType = typeof(DCOrderText))]
        public int Offer
        {
            get
            {
                return _Offer;
            }
            set
            {
                _Offer = value;
                NotifyPropertyChanged("Offer");
            }
        }

        [Display(Name = "MobilePayLink", ResourceType = typeof(DCInvoiceText))]
        public string MobilePayLink
        {
            get
            {
                // Zero means the phone number has not been read yet, so it is fetched from the
                // company. A missing company returns null without caching. A company value of 0
                // leaves the field at 0, so the lookup repeats on the next read.
                if (_mobileNumber == 0)
                {
                    var company = Company.Get(_CompanyId);
                    if (company == null)
                        return null;
                    _mobileNumber = company._MobilePay;
                }

                // A link is built only when the number is positive, the total is nonzero and the
                // invoice number is above zero; otherwise null is returned. The comment part is
                // the localized word for invoice followed by the number.
                if (_mobileNumber > 0)
                {
                    var totalweb = _Total;
                    var invoice = _InvoiceNumber;
                    if (totalweb != 0d && invoice > 0d)
                        return "https://mobilepay.dk/erhverv/betalingslink/betalingslink-svar?phone=" + _mobileNumber + "&amount=" + totalweb + "&comment=" + Localization.lookup("Invoice") + invoice + "&lock=1";
                }
                return null;
            }
        }
        [Display(Name = "GraceDate", ResourceType = typeof(DCTransText))]
        public DateTime GraceDate
        {
            get
            {
                // MinValue marks a grace date not yet known; any other value is returned as
                // cached.
                if (_GraceDate != DateTime.MinValue)
                    return _GraceDate;
                // Computes the date from the payment term and the due date, then stores it. If the
                // term is not found, the field stays MinValue and the lookup is tried again on the
                // next read.
                var p = ClientHelper.GetRef(_CompanyId, typeof(PaymentTerm), _Payment) as PaymentTerm;
                if (p != null)
                    _GraceDate = p.GetGraceDate(_DueDate);
                return _GraceDate;
            }
        }

        [Display(Name ="CreditnoteDate", ResourceType = typeof(DCInvoiceText))]
        public DateTime CreditnoteDate { get { return _CreditnoteDate; } }

        [Display(Name = "Recurring", ResourceType = typeof(GLBudgetClientText))]
        [AppEnum(EnumName = "RecurringMethod")]
        public string InvoiceInterval
        {
            get
            {
                // An interval of 0 shows as null. Other values map to their text through the
                // RecurringMethod enum.
                return ((int)_InvoiceInterval == 0) ? null : AppEnums.RecurringMethod.ToString((int)_InvoiceInterval);
            }
        }


        #region Virtual exports

        [JsonIgnore]
        [Reporting]
        public DebtorClient Debtor { get { return ClientHelper.GetRefClient<DebtorClient>(_CompanyId, typeof(Torlatec.DataModel.Debtor), _DCAccount); } }

        [JsonIgnore]
        [Reporting]
        public DebtorClient DeliveryDebtor { get { return ClientHelper.GetRefClient<DebtorClient>(_CompanyId, typeof(Torlatec.DataModel.Debtor), _DeliveryAccount); } }

        [JsonIgnore]
        [Reporting]
        public DebtorLayoutGroupClient Layout { get { return ClientHelper.GetRefClient<DebtorLayoutGroupClient>(_CompanyId, typeof(Torlatec.DataModel.DebtorLayoutGroup), _LayoutGroup); } }

        [JsonIgnore]
        [Reporting]
        public DebtorOrderGroupClient OrderGroupRef { get { return ClientHelper.GetRefClient<DebtorOrderGroupClient>(CompanyId, typeof(Torlatec.DataModel.DebtorOrderGroup), _OrderGroup); } }

        public IEnumerable<Torlatec.ClientTools.DataModel.DebtorInvoiceLines> InvoiceLines { get; set; }
        #endregion
    }
}
