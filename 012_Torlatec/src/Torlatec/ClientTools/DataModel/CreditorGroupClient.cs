/*
 * Wraps a creditor group record for client-side editing and binding. Each public property reads
 * and writes a backing field inherited from CreditorGroup, then raises PropertyChanged with its
 * own public name. Data annotations on the properties declare the key, required fields, maximum
 * lengths, foreign-key tables for lookups, and localized labels taken from text resource types.
 * Several public names differ from the fields they use, such as PurchaseAccount over
 * _RevenueAccount and PurchaseVat over _Vat, so bindings and notifications use the public name
 * while the base field stores the value. RevenueFollowDC is the one property that converts between
 * a stored bool and enum text, and GroupAccounting carries related posting rows without
 * notification.
 */
using System;
using Torlatec.Common;
using Torlatec.DataModel;
using Localization = Torlatec.ClientTools.Localization;
using ZenmeTor.Service;
using System.Collections.Generic;
using Torlatec.Common.Utility;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
#nullable enable
namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Marks the class as a client table whose label is looked up under the key CreditorGroups.
    /// </summary>
    [ClientTable(LabelKey = "CreditorGroups")]
    public class CreditorGroupClient : CreditorGroup, INotifyPropertyChanged
    {
        /// <summary>
        /// Group is the record key: it must be present and may hold at most 10 characters. Like
        /// every setter below, it raises PropertyChanged even when the new value equals the old
        /// one, and it does not check for null.
        /// </summary>
        [Key]
        [Required]
        [StringLength(10)]
        [Display(Name = "Group", ResourceType = typeof(DCGroupText))]
        public string Group
        {
            get { return _Group; }
            set { _Group = value; NotifyPropertyChanged("Group"); }
        }
        /// <summary>
        /// Name is optional but is limited to 30 characters by the StringLength rule.
        /// </summary>
        [StringLength(30)]
        [Display(Name = "Name", ResourceType = typeof(DCGroupText))]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; NotifyPropertyChanged("Name"); }
        }

        /// <summary>
        /// The public name IsDefault is backed by _Default, so notifications carry IsDefault while
        /// the base class stores the flag under its own field name.
        /// </summary>
        [Display(Name = "IsDefault", ResourceType = typeof(DCGroupText))]
        public bool IsDefault
        {
            get { return _Default; }
            set { _Default = value; NotifyPropertyChanged("IsDefault"); }
        }

        /// <summary>
        /// Price list code checked against CreditorPriceList; its label comes from
        /// InvPriceListClientText rather than DCGroupText.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(CreditorPriceList))]
        [Display(Name = "PriceList", ResourceType = typeof(InvPriceListClientText))]
        public string PriceList
        {
            get { return _PriceList; }
            set { _PriceList = value; NotifyPropertyChanged("PriceList"); }
        }

        /// <summary>
        /// Required ledger account validated against GLAccount. The display key and the
        /// notification both use the spelling SummeryAccount, so bindings must match that spelling
        /// exactly.
        /// </summary>
        [Required]
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "SummeryAccount", ResourceType = typeof(DCGroupText))]
        public string SummeryAccount
        {
            get { return _SummeryAccount; }
            set { _SummeryAccount = value; NotifyPropertyChanged("SummeryAccount"); }
        }

        [Display(Name = "UseFirstIfBlank", ResourceType = typeof(DCGroupText))]
        public bool UseFirstIfBlank
        {
            get { return _UseFirstIfBlank; }
            set { _UseFirstIfBlank = value; NotifyPropertyChanged("UseFirstIfBlank"); }
        }

        /// <summary>
        /// Exposes the bool _RevenueFollowDC as text of the FollowItemCreditor app enum. The getter
        /// hands the stored flag to the enum's ToString, and the setter turns text back into a
        /// flag.
        /// </summary>
        [AppEnum(EnumName = "FollowItemCreditor")]
        [Display(Name = "PurchasePosting", Description = "ReceiptFollow", ResourceType = typeof(DCGroupText))]
        public string RevenueFollowDC
        {
            get { return AppEnums.FollowItemCreditor.ToString(_RevenueFollowDC); }
            set
            {
                // A null value is ignored outright: the field keeps its old value and no
                // notification is raised.
                if (value == null) return;
                // Only text whose index in FollowItemCreditor is 1 stores true; any other index
                // stores false. For example, the text at index 0 clears the flag, and so does text
                // whose lookup gives some other index.
                _RevenueFollowDC = AppEnums.FollowItemCreditor.IndexOf(value) == 1;
                NotifyPropertyChanged("RevenueFollowDC");
            }
        }

        /// <summary>
        /// PurchaseAccount and its numbered variants 1 to 4 read and write the _RevenueAccount
        /// fields of the base class. Only the unnumbered one is marked Required.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Required]
        [Display(Name = "PurchaseAccount", ResourceType = typeof(InvGroupText))]
        public string PurchaseAccount
        {
            get { return _RevenueAccount; }
            set { _RevenueAccount = value; NotifyPropertyChanged("PurchaseAccount"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "PurchaseAccount1", ResourceType = typeof(InvGroupText))]
        public string PurchaseAccount1
        {
            get { return _RevenueAccount1; }
            set { _RevenueAccount1 = value; NotifyPropertyChanged("PurchaseAccount1"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "PurchaseAccount2", ResourceType = typeof(InvGroupText))]
        public string PurchaseAccount2
        {
            get { return _RevenueAccount2; }
            set { _RevenueAccount2 = value; NotifyPropertyChanged("PurchaseAccount2"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "PurchaseAccount3", ResourceType = typeof(InvGroupText))]
        public string PurchaseAccount3
        {
            get { return _RevenueAccount3; }
            set { _RevenueAccount3 = value; NotifyPropertyChanged("PurchaseAccount3"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "PurchaseAccount4", ResourceType = typeof(InvGroupText))]
        public string PurchaseAccount4
        {
            get { return _RevenueAccount4; }
            set { _RevenueAccount4 = value; NotifyPropertyChanged("PurchaseAccount4"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "EndDiscountAccount", ResourceType = typeof(DCGroupText))]
        public string EndDiscountAccount
        {
            get { return _EndDiscountAccount; }
            set { _EndDiscountAccount = value; NotifyPropertyChanged("EndDiscountAccount"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "SettlementDiscountAccount", ResourceType = typeof(DCGroupText))]
        public string SettlementDiscountAccount
        {
            get { return _SettlementDiscountAccount; }
            set { _SettlementDiscountAccount = value; NotifyPropertyChanged("SettlementDiscountAccount"); }
        }

        /// <summary>
        /// PurchaseVat and its numbered variants map onto _Vat to _Vat4 and are validated against
        /// GLVat.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "PurchaseVat", ResourceType = typeof(InvGroupText))]
        public string PurchaseVat
        {
            get { return _Vat; }
            set { _Vat = value; NotifyPropertyChanged("PurchaseVat"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "PurchaseVat1", ResourceType = typeof(InvGroupText))]
        public string PurchaseVat1
        {
            get { return _Vat1; }
            set { _Vat1 = value; NotifyPropertyChanged("PurchaseVat1"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "PurchaseVat2", ResourceType = typeof(InvGroupText))]
        public string PurchaseVat2
        {
            get { return _Vat2; }
            set { _Vat2 = value; NotifyPropertyChanged("PurchaseVat2"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "PurchaseVat3", ResourceType = typeof(InvGroupText))]
        public string PurchaseVat3
        {
            get { return _Vat3; }
            set { _Vat3 = value; NotifyPropertyChanged("PurchaseVat3"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "PurchaseVat4", ResourceType = typeof(InvGroupText))]
        public string PurchaseVat4
        {
            get { return _Vat4; }
            set { _Vat4 = value; NotifyPropertyChanged("PurchaseVat4"); }
        }

        /// <summary>
        /// The PurchaseVatOpr properties are checked against GLVatType, a different table from the
        /// one used by the PurchaseVat properties.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLVatType))]
        [Display(Name = "PurchaseVatOpr", ResourceType = typeof(InvGroupText))]
        public string PurchaseVatOpr
        {
            get { return _VatOpr; }
            set { _VatOpr = value; NotifyPropertyChanged("PurchaseVatOpr"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLVatType))]
        [Display(Name = "PurchaseVatOpr1", ResourceType = typeof(InvGroupText))]
        public string PurchaseVatOpr1
        {
            get { return _VatOpr1; }
            set { _VatOpr1 = value; NotifyPropertyChanged("PurchaseVatOpr1"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLVatType))]
        [Display(Name = "PurchaseVatOpr2", ResourceType = typeof(InvGroupText))]
        public string PurchaseVatOpr2
        {
            get { return _VatOpr2; }
            set { _VatOpr2 = value; NotifyPropertyChanged("PurchaseVatOpr2"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLVatType))]
        [Display(Name = "PurchaseVatOpr3", ResourceType = typeof(InvGroupText))]
        public string PurchaseVatOpr3
        {
            get { return _VatOpr3; }
            set { _VatOpr3 = value; NotifyPropertyChanged("PurchaseVatOpr3"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLVatType))]
        [Display(Name = "PurchaseVatOpr4", ResourceType = typeof(InvGroupText))]
        public string PurchaseVatOpr4
        {
            get { return _VatOpr4; }
            set { _VatOpr4 = value; NotifyPropertyChanged("PurchaseVatOpr4"); }
        }

        /// <summary>
        /// AutoNumber, LayoutGroup and ItemNameGroup are declared nullable, so null is an expected
        /// value for these references.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(NumberSerie))]
        [Display(Name = "AutoNumber", ResourceType = typeof(DCGroupText))]
        public string? AutoNumber
        {
            get { return _AutoNumber; }
            set { _AutoNumber = value; NotifyPropertyChanged("AutoNumber"); }
        }

        /// <summary>
        /// Plain flag with the same assign-then-notify pattern as the other setters.
        /// </summary>
        [Display(Name = "CompressPosting", ResourceType = typeof(DCGroupText))]
        public bool CompressPosting
        {
            get { return _CompressPosting; }
            set { _CompressPosting = value; NotifyPropertyChanged("CompressPosting"); }
        }


        [ForeignKey(ForeignKeyTable = typeof(CreditorLayoutGroup))]
        [Display(Name = "LayoutGroup", ResourceType = typeof(DCAccountText))]
        public string? LayoutGroup
        {
            get { return _LayoutGroup; }
            set { _LayoutGroup = value; NotifyPropertyChanged("LayoutGroup"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(InvItemNameGroup))]
        [Display(Name = "ItemNameGroup", ResourceType = typeof(DCAccountText))]
        public string? ItemNameGroup
        {
            get { return _ItemNameGroup; }
            set { _ItemNameGroup = value; NotifyPropertyChanged("ItemNameGroup"); }
        }


        /// <summary>
        /// Currency adjustment account, validated against GLAccount like the other account fields
        /// and not required.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "CurrencyAdjustment", ResourceType = typeof(DCGroupText))]
        public string CurrencyAdjustment
        {
            get { return _CurrencyAdjustment; }
            set { _CurrencyAdjustment = value; NotifyPropertyChanged("CurrencyAdjustment"); }
        }

        /// <summary>
        /// PaymentFee is a plain double with no range check, so any value, including a negative
        /// one, is stored and announced.
        /// </summary>
        [Display(Name = "PaymentFee", ResourceType = typeof(DCGroupText))]
        public double PaymentFee
        { get { return _PaymentFee; } set { _PaymentFee = value; NotifyPropertyChanged("PaymentFee"); } }

        /// <summary>
        /// MandatoryItem and ExemptDuty are written as one-line properties but behave exactly like
        /// the longer setters.
        /// </summary>
        [Display(Name = "MandatoryItem", ResourceType = typeof(DCGroupText))]
        public bool MandatoryItem { get { return _MandatoryItem; } set { _MandatoryItem = value; NotifyPropertyChanged("MandatoryItem"); } }
        [Display(Name = "ExemptDuty", ResourceType = typeof(DCGroupText))]
        public bool ExemptDuty { get { return _ExemptDuty; } set { _ExemptDuty = value; NotifyPropertyChanged("ExemptDuty"); } }

        /// <summary>
        /// DiscountAccount and DiscountAccountOffset are a pair of GLAccount references, and
        /// neither is required.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "DiscountAccount", ResourceType = typeof(DCGroupText))]
        public string DiscountAccount
        {
            get { return _DiscountAccount; }
            set { _DiscountAccount = value; NotifyPropertyChanged("DiscountAccount"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "DiscountAccountOffset", ResourceType = typeof(DCGroupText))]
        public string DiscountAccountOffset
        {
            get { return _DiscountAccountOffset; }
            set { _DiscountAccountOffset = value; NotifyPropertyChanged("DiscountAccountOffset"); }
        }

        /// <summary>
        /// The property is named BankMessage but its label key is BankNotificationText;
        /// notifications use BankMessage.
        /// </summary>
        [Display(Name = "BankNotificationText", ResourceType = typeof(DCGroupText))]
        public string BankMessage { get { return _BankMessage; } set { _BankMessage = value; NotifyPropertyChanged("BankMessage"); } }

        /// <summary>
        /// Holds the related DCGroupPostingClient rows. This auto-property raises no
        /// PropertyChanged, so replacing the collection is not announced to bindings.
        /// </summary>
        public IEnumerable<DCGroupPostingClient>? GroupAccounting { get; set; }
        #region "Notify Property"
        /// <summary>
        /// Raised by every notifying setter, carrying the public property name.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// Public so other code can announce a change itself; when no handler is attached, the call
        /// does nothing.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
