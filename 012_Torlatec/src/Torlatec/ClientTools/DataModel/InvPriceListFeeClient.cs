/*
 * Wraps a stored invoice fee row as a bindable client object. Each setter writes the inherited
 * backing field and raises PropertyChanged for itself and for any property derived from it, so
 * bound views refresh together. Debtor and creditor price-list views share one price-list code
 * field, and the debtor/creditor type byte decides which view exposes it. Name, text and reference
 * properties are not stored; each read resolves the related item, account, price list or company
 * through lookups keyed by CompanyId.
 */
using System;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "InvoiceFee")]
    public class InvPriceListFeeClient : Torlatec.DataModel.InvPriceListFee, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Key alias for the inherited row id: it reads RowId but writes _RowId directly.
        /// </summary>
        [Display(Name = "RowId", ResourceType = typeof(VouchersClientText))]
        [Key]
        public int PrimaryKeyId { get { return RowId; } set {_RowId = value; NotifyPropertyChanged("PrimaryKeyId"); } }

        [Display(Name = "PriceList", ResourceType = typeof(InvPriceListClientText))]
        [Key][Required]
        public string PriceList { get { return _PriceList; } set { _PriceList = value; NotifyPropertyChanged("PriceList"); } }

        /// <summary>
        /// Exposes the shared code only while the type byte is 1. A non-blank value stores the code
        /// and switches the type to 1. A blank value clears the code only if the row is already a
        /// debtor row. For example, with type 2 and code "P1", setting this to "" leaves "P1" and
        /// type 2 untouched. DCType is notified because the type may have changed.
        /// </summary>
        [Display(Name = "PriceListDebtor", ResourceType = typeof(InvPriceListClientText))]
        [ForeignKey(ForeignKeyTable = typeof(DebtorPriceList))]
        public string PriceListDebtor { get { if (_DCType != 1) return null; return _PriceList; } set { if (!String.IsNullOrWhiteSpace(value)) { _PriceList = value; _DCType = 1; } else if (_DCType == 1) _PriceList = null; NotifyPropertyChanged("PriceListDebtor"); NotifyPropertyChanged("DCType"); } }

        /// <summary>
        /// Mirror of PriceListDebtor for type 2. A blank value clears the code only when the row is
        /// already a creditor row, so it cannot wipe a debtor price list.
        /// </summary>
        [Display(Name = "PriceListCreditor", ResourceType = typeof(InvPriceListClientText))]
        [ForeignKey(ForeignKeyTable = typeof(CreditorPriceList))]
        public string PriceListCreditor { get { if (_DCType != 2) return null; return _PriceList; } set { if (!String.IsNullOrWhiteSpace(value)) { _PriceList = value; _DCType = 2; } else if (_DCType == 2) _PriceList = null; NotifyPropertyChanged("PriceListCreditor"); NotifyPropertyChanged("DCType"); } }

        /// <summary>
        /// Name and Text are both derived from the item code, so they are notified along with Item.
        /// </summary>
        [Display(Name = "Item", ResourceType = typeof(InvPriceListClientText))]
        [ForeignKey(ForeignKeyTable = typeof(InvItem))]
        public string Item { get { return _Item; } set { _Item = value; NotifyPropertyChanged("Item"); NotifyPropertyChanged("Name"); NotifyPropertyChanged("Text"); } }

        /// <summary>
        /// Excluded from storage by NoSQL and looked up again from _Item on every read.
        /// </summary>
        [Display(Name = "Name", ResourceType = typeof(InventoryText))]
        [Torlatec.Common.NoSQL]
        public string Name { get { return ClientHelper.GetName(this.CompanyId, typeof(InvItem), _Item); } }

        /// <summary>
        /// AccountName depends on the account code, so it is notified here too.
        /// </summary>
        [Display(Name = "Account", ResourceType = typeof(PaymentFormatText))]
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        public string Account { get { return _Account; } set { _Account = value; NotifyPropertyChanged("Account"); NotifyPropertyChanged("AccountName"); } }

        [Display(Name = "Name", ResourceType = typeof(GLTableText))]
        [Torlatec.Common.NoSQL]
        public string AccountName { get { return ClientHelper.GetName(this.CompanyId, typeof(GLAccount), _Account); } }

        /// <summary>
        /// Converts between the stored type byte and its DebtorCreditor enum label. Both price-list
        /// views are notified because whether they return a value depends on this byte.
        /// </summary>
        [Display(Name = "AccountType", ResourceType = typeof(GLDailyJournalText))]
        [AppEnum(EnumName = "DebtorCreditor")]
        public string DCType { get { return AppEnums.DebtorCreditor.ToString(this._DCType); } set { var val = (byte)AppEnums.DebtorCreditor.IndexOf(value); _DCType = val; NotifyPropertyChanged("DCType"); NotifyPropertyChanged("PriceListDebtor"); NotifyPropertyChanged("PriceListCreditor"); } }

        /// <summary>
        /// Force-loads the item reference for the current code. Text uses it only as a fallback.
        /// </summary>
        IdKey itm { get { return ClientHelper.GetRefForceLoad(this.CompanyId, typeof(InvItem), this._Item); } }

        /// <summary>
        /// A stored text wins. Otherwise the item's KeyName is shown, and the result is null when
        /// the item cannot be resolved.
        /// </summary>
        [Display(Name = "Text", ResourceType = typeof(InvTransText))]
        public string Text { get { var _text = _Text; return _text ?? itm?.KeyName; } set { _Text = value; NotifyPropertyChanged("Text"); } }

        [Display(Name = "Amount", ResourceType = typeof(PaymentFormatText))]
        public double Amount { get { return _Amount; } set { _Amount = value; NotifyPropertyChanged("Amount"); } }

        [Display(Name = "ValidFrom", ResourceType = typeof(InvPriceListClientText))]
        public DateTime ValidFrom { get { return _ValidFrom; } set { _ValidFrom = value; NotifyPropertyChanged("ValidFrom"); } }

        [Display(Name = "ValidTo", ResourceType = typeof(InvPriceListClientText))]
        public DateTime ValidTo { get { return _ValidTo; } set { _ValidTo = value; NotifyPropertyChanged("ValidTo"); } }

        [Display(Name = "AmountFrom", ResourceType = typeof(InvPriceListClientText))]
        public double AmountFrom { get { return _AmountFrom; } set { _AmountFrom = value; NotifyPropertyChanged("AmountFrom"); } }

        [Display(Name = "AmountTo", ResourceType = typeof(InvPriceListClientText))]
        public double AmountTo { get { return _AmountTo; } set { _AmountTo = value; NotifyPropertyChanged("AmountTo"); } }

        [Display(Name = "Disable", ResourceType = typeof(UserProfileText))]
        public bool Disable { get { return _Disable; } set { _Disable = value; NotifyPropertyChanged("Disable"); } }

        [Display(Name = "OnceOnly", ResourceType = typeof(InvPriceListClientText))]
        public bool OnceOnly { get { return _OnceOnly; } set { _OnceOnly = value; NotifyPropertyChanged("OnceOnly"); } }

        [Display(Name = "InclCreditnotes", ResourceType = typeof(InvPriceListClientText))]
        public bool InclCreditnotes { get { return _InclCreditnotes; } set { _InclCreditnotes = value; NotifyPropertyChanged("InclCreditnotes"); } }

        /// <summary>
        /// Stored as a bool. Reading maps true to label index 1 and false to index 0. Writing
        /// treats the label at index 0 as false and any other index as true.
        /// </summary>
        [Display(Name = "AmountPct", ResourceType = typeof(PaymentFormatText))]
        [AppEnum(EnumName = "AmountPct")]
        public string IsPct { get { return AppEnums.AmountPct.ToString(_IsPct ? 1 : 0); } set { _IsPct = AppEnums.AmountPct.IndexOf(value) != 0; NotifyPropertyChanged("IsPct"); } }
        
        /// <summary>
        /// Returns the debtor price-list record only when the type byte is 1, otherwise null.
        /// JsonIgnore keeps this lookup out of serialized output.
        /// </summary>
        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public DebtorPriceListClient MasterDebtorPriceList { get { if (_DCType == 1) return (DebtorPriceListClient)ClientHelper.GetRefClient<DebtorPriceListClient>(this.CompanyId, typeof(DebtorPriceList), _PriceList); return null; } }

        /// <summary>
        /// Same as MasterDebtorPriceList, but only for type 2.
        /// </summary>
        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public CreditorPriceListClient MasterCreditorPriceList { get { if (_DCType == 2) return (CreditorPriceListClient)ClientHelper.GetRefClient<CreditorPriceListClient>(this.CompanyId, typeof(CreditorPriceList), _PriceList); return null; } }

        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public InvItemClient InvItem { get { return (InvItemClient)ClientHelper.GetRefClient<InvItemClient>(this.CompanyId, typeof(InvItem), _Item); } }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(String propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
        /// <summary>
        /// Returns the row itself, so computed properties are read from the same object.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(this.CompanyId); } }
    }
}
