/*
 * Binds a debtor layout group to client views. The group is keyed by Name and holds report
 * choices, document layouts from the company document layout table, bank payment details,
 * per-document e-mail fields and a default flag. Each setter stores the value in the base field
 * and then calls NotifyPropertyChanged with the property's own name so bindings refresh. No setter
 * compares the old and new values, so writing the same value still raises an event.
 * CalculatedFields and CompanyRef are read-only helpers that return the instance itself or its
 * company.
 */
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey="DebtorLayoutGroups")]
    public class DebtorLayoutGroupClient : Torlatec.DataModel.DebtorLayoutGroup, System.ComponentModel.INotifyPropertyChanged
    {     
        /// <summary>
        /// Name is both the key and required, with a 30-character limit. StringLength only reports
        /// an error when validation runs; it does not trim what the setter stores.
        /// </summary>
        [StringLength(30)]
        [Key]
        [Display(Name = "Name", ResourceType = typeof(LayoutGroupClientText))]
        [Required]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; NotifyPropertyChanged("Name"); }
        }

        /// <summary>
        /// The properties ending in Rep are free text with no foreign key attribute. By contrast,
        /// Invoice, Creditnote, Packnote, OrderConfirmation and Offer below are tied to
        /// CompanyDocumentLayout.
        /// </summary>
        [Display(Name = "StatementRep", ResourceType = typeof(LayoutGroupClientText))]
        public string StatementRep
        {
            get { return _StatementRep; }
            set { _StatementRep = value; NotifyPropertyChanged("StatementRep"); }
        }

        [Display(Name = "StatementCurRep", ResourceType = typeof(LayoutGroupClientText))]
        public string StatementCurRep
        {
            get { return _StatementCurRep; }
            set { _StatementCurRep = value; NotifyPropertyChanged("StatementCurRep"); }
        }

        [Display(Name = "CollectionRep", ResourceType = typeof(LayoutGroupClientText))]
        public string CollectionRep
        {
            get { return _CollectionRep; }
            set { _CollectionRep = value; NotifyPropertyChanged("CollectionRep"); }
        }

        [Display(Name = "CollectionCurRep", ResourceType = typeof(LayoutGroupClientText))]
        public string CollectionCurRep
        {
            get { return _CollectionCurRep; }
            set { _CollectionCurRep = value; NotifyPropertyChanged("CollectionCurRep"); }
        }

        [Display(Name = "InterestNoteRep", ResourceType = typeof(LayoutGroupClientText))]
        public string InterestNoteRep
        {
            get { return _InterestNoteRep; }
            set { _InterestNoteRep = value; NotifyPropertyChanged("InterestNoteRep"); }
        }

        [Display(Name = "InterestNoteCurRep", ResourceType = typeof(LayoutGroupClientText))]
        public string InterestNoteCurRep
        {
            get { return _InterestNoteCurRep; }
            set { _InterestNoteCurRep = value; NotifyPropertyChanged("InterestNoteCurRep"); }
        }

        [Display(Name = "InvoiceRep", ResourceType = typeof(LayoutGroupClientText))]
        public string InvoiceRep
        {
            get { return _InvoiceRep; }
            set { _InvoiceRep = value; NotifyPropertyChanged("InvoiceRep"); }
        }

        [Display(Name = "CreditnoteRep", ResourceType = typeof(LayoutGroupClientText))]
        public string CreditnoteRep
        {
            get { return _CreditnoteRep; }
            set { _CreditnoteRep = value; NotifyPropertyChanged("CreditnoteRep"); }
        }

        [Display(Name = "PacknoteRep", ResourceType = typeof(LayoutGroupClientText))]
        public string PacknoteRep
        {
            get { return _PacknoteRep; }
            set { _PacknoteRep = value; NotifyPropertyChanged("PacknoteRep"); }
        }

        [Display(Name = "OrderConfirmationRep", ResourceType = typeof(LayoutGroupClientText))]
        public string OrderConfirmationRep
        {
            get { return _OrderConfirmationRep; }
            set { _OrderConfirmationRep = value; NotifyPropertyChanged("OrderConfirmationRep"); }
        }

        [Display(Name = "OfferRep", ResourceType = typeof(LayoutGroupClientText))]
        public string OfferRep
        {
            get { return _OfferRep; }
            set { _OfferRep = value; NotifyPropertyChanged("OfferRep"); }
        }

        /// <summary>
        /// The caption comes from the SalesPickingListRep resource, but the change notice uses the
        /// property name PickingListRep, because bindings match on property names.
        /// </summary>
        [Display(Name = "SalesPickingListRep", ResourceType = typeof(LayoutGroupClientText))]
        public string PickingListRep
        {
            get { return _PickingListRep; }
            set
            {
                _PickingListRep = value;
                NotifyPropertyChanged("PickingListRep");
            }
        }

        /// <summary>
        /// ForeignKey marks this value as a key into the CompanyDocumentLayout table rather than
        /// free text. The same holds for Creditnote, Packnote, OrderConfirmation and Offer.
        /// </summary>
        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.CompanyDocumentLayout))]
        [Display(Name = "Invoice", ResourceType = typeof(LayoutGroupClientText))]
        public string Invoice
        {
            get { return _Invoice; }
            set { _Invoice = value; NotifyPropertyChanged("Invoice"); }
        }

        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.CompanyDocumentLayout))]
        [Display(Name = "Creditnote", ResourceType = typeof(LayoutGroupClientText))]
        public string Creditnote
        {
            get { return _Creditnote; }
            set { _Creditnote = value; NotifyPropertyChanged("Creditnote"); }
        }
      
        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.CompanyDocumentLayout))]
        [Display(Name = "Packnote", ResourceType = typeof(LayoutGroupClientText))]
        public string Packnote
        {
            get { return _Packnote; }
            set { _Packnote = value; NotifyPropertyChanged("Packnote"); }
        }

        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.CompanyDocumentLayout))]
        [Display(Name = "OrderConfirmation", ResourceType = typeof(LayoutGroupClientText))]
        public string OrderConfirmation
        {
            get { return _OrderConfirmation; }
            set { _OrderConfirmation = value; NotifyPropertyChanged("OrderConfirmation"); }
        }

        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.CompanyDocumentLayout))]
        [Display(Name = "Offer", ResourceType = typeof(LayoutGroupClientText))]
        public string Offer
        {
            get { return _Offer; }
            set { _Offer = value; NotifyPropertyChanged("Offer"); }
        }

        /// <summary>
        /// With no ResourceType, the caption is the literal Name text "IBAN". The length limit is
        /// 40 characters.
        /// </summary>
        [Display(Name = "IBAN")]
        [StringLength(40)]
        public string IBAN
        {
            get { return _IBAN; }
            set
            {
                _IBAN = value;
                NotifyPropertyChanged("IBAN");
            }
        }

        /// <summary>
        /// The property is named NationalBank but captioned with the BankAccount resource, and its
        /// change notice uses NationalBank. The length limit is 30 characters.
        /// </summary>
        [StringLength(30)]
        [Display(Name = "BankAccount", ResourceType = typeof(LayoutGroupClientText))]
        public string NationalBank
        {
            get { return _NationalBank; }
            set { _NationalBank = value; NotifyPropertyChanged("NationalBank"); }
        }

        [StringLength(50)]
        [Display(Name = "BankName", ResourceType = typeof(CompanyClientText))]
        public string BankName
        {
            get { return _BankName; }
            set { _BankName = value; NotifyPropertyChanged("BankName"); }
        }

        /// <summary>
        /// SWIFT is limited to 11 characters, and, like IBAN, its caption is the literal Name text.
        /// </summary>
        [StringLength(11)]
        [Display(Name = "SWIFT")]
        public string SWIFT
        {
            get { return _SWIFT; }
            set
            {
                _SWIFT = value;
                NotifyPropertyChanged("SWIFT");
            }
        }

        /// <summary>
        /// FIK is captioned with the BankGiro resource and limited to 10 characters.
        /// </summary>
        [StringLength(10)]
        [Display(Name = "BankGiro", ResourceType = typeof(LayoutGroupClientText))]
        public string FIK
        {
            get { return _FIK; }
            set
            {
                _FIK = value;
                NotifyPropertyChanged("FIK");
            }
        }

        /// <summary>
        /// Wraps the base field _Default, but the notice carries the property name IsDefault, not
        /// the field name. The caption comes from DCGroupText.
        /// </summary>
        [Display(Name = "IsDefault", ResourceType = typeof(DCGroupText))]
        public bool IsDefault
        {
            get { return _Default; }
            set
            {
                _Default = value;
                NotifyPropertyChanged("IsDefault");
            }
        }

        /// <summary>
        /// The e-mail properties are plain strings with no length or format attribute, so any text
        /// is stored as given.
        /// </summary>
        [Display(Name = "InvoiceEmail", ResourceType = typeof(LayoutGroupClientText))]
        public string InvoiceEmail { get { return _InvoiceEmail; } set { _InvoiceEmail = value; NotifyPropertyChanged("InvoiceEmail"); } }

        [Display(Name = "CreditnoteEmail", ResourceType = typeof(LayoutGroupClientText))]
        public string CreditnoteEmail { get { return _CreditnoteEmail; } set { _CreditnoteEmail = value; NotifyPropertyChanged("CreditnoteEmail"); } }
   
        [Display(Name = "PacknoteEmail", ResourceType = typeof(LayoutGroupClientText))]
        public string PacknoteEmail { get { return _PacknoteEmail; } set { _PacknoteEmail = value; NotifyPropertyChanged("PacknoteEmail"); } }

        [Display(Name = "OrderConfirmationEmail", ResourceType = typeof(LayoutGroupClientText))]
        public string OrderConfirmationEmail { get { return _OrderConfirmationEmail; } set { _OrderConfirmationEmail = value; NotifyPropertyChanged("OrderConfirmationEmail"); } }

        [Display(Name = "OfferEmail", ResourceType = typeof(LayoutGroupClientText))]
        public string OfferEmail { get { return _OfferEmail; } set { _OfferEmail = value; NotifyPropertyChanged("OfferEmail"); } }

        [Display(Name = "StatementEmail", ResourceType = typeof(LayoutGroupClientText))]
        public string StatementEmail { get { return _StatementEmail; } set { _StatementEmail = value; NotifyPropertyChanged("StatementEmail"); } }

        [Display(Name = "StatementCurEmail", ResourceType = typeof(LayoutGroupClientText))]
        public string StatementCurEmail { get { return _StatementCurEmail; } set { _StatementCurEmail = value; NotifyPropertyChanged("StatementCurEmail"); } }

        [Display(Name = "CollectionEmail", ResourceType = typeof(LayoutGroupClientText))]
        public string CollectionEmail { get { return _CollectionEmail; } set { _CollectionEmail = value; NotifyPropertyChanged("CollectionEmail"); } }

        [Display(Name = "InterestNoteEmail", ResourceType = typeof(LayoutGroupClientText))]
        public string InterestNoteEmail { get { return _InterestNoteEmail; } set { _InterestNoteEmail = value; NotifyPropertyChanged("InterestNoteEmail"); } }

        [Display(Name = "PickingListEmail", ResourceType = typeof(LayoutGroupClientText))]
        public string PickingListEmail
        {
            get { return _PickingListEmail; }
            set { _PickingListEmail = value; NotifyPropertyChanged("PickingListEmail"); }
        }

        /// <summary>
        /// NotifyPropertyChanged is public, so code outside the class can also raise a notice for
        /// any name.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local before the null check, so a handler removed by
            // another thread after the check cannot turn the call into a null dereference.
            var p = PropertyChanged;
            if (p != null) p(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the instance itself as object, so a consumer reading CalculatedFields sees the
        /// same properties as the group.
        /// </summary>
        public object CalculatedFields
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// JsonIgnore keeps CompanyRef out of JSON output. Nothing is stored: every read calls
        /// Global.CompanyRef with the current CompanyId.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }
}
