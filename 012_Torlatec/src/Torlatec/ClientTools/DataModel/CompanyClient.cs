/*
 * Presents the Company base record as an editable, bindable object for the client. Nearly every
 * property reads or writes a backing member inherited from Company and then calls
 * NotifyPropertyChanged with its own name, so bound views can refresh. Display attributes give
 * each property a label from a resource text class, and StringLength and Required set validation
 * limits. Properties tagged AppEnum are strings that map to and from numeric codes through the
 * matching AppEnums list. ApprovalReminders uses GetWeekDays and SetWeekDays to turn a bit mask
 * into a ';'-separated list of day names and back.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.DataModel;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.ClientTools.Util;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// The table attribute marks company rows as neither insertable nor deletable for whatever
    /// client table code reads these flags. PropertyChanged comes from implementing
    /// INotifyPropertyChanged here, not from the base record.
    /// </summary>
    [ClientTable(LabelKey = "Company", CanDelete = false, CanInsert =false)]
    public class CompanyClient : Company, INotifyPropertyChanged
    {
        /// <summary>
        /// This is a plain public field, not a property, so assigning it raises no PropertyChanged
        /// event and carries no Display or validation attributes.
        /// </summary>
        public CompanyDocument TopBarLogo;

        /// <summary>
        /// The key property only exposes the inherited RowId and has no setter, so the row identity
        /// cannot be changed through this class.
        /// </summary>
        [Display(Name = "CompanyId", ResourceType = typeof(CompanyClientText))]
        [Key]
        public int PrimaryKeyId { get { return RowId; } }

        /// <summary>
        /// The name is stored in the inherited _Name member. Required and the 60-character limit
        /// are the only validation rules declared for it.
        /// </summary>
        [StringLength(60)]
        [Display(Name = "CompanyName", ResourceType = typeof(CompanyClientText))]
        [Required]
        public string CompanyName { get { return _Name; } set { _Name = value; NotifyPropertyChanged("CompanyName"); } }
        /// <summary>
        /// Read-only, so no change notification is ever raised for it.
        /// </summary>
        [Display(Name = "OwnerId", ResourceType = typeof(CompanyClientText))]
        public int OwnerUid { get { return _OwnerUid; }}
        /// <summary>
        /// Country and CountryName read the same _CountryId, so this setter raises both names.
        /// Without the second notification, a bound country-name field would keep showing the old
        /// name.
        /// </summary>
        [Display(Name = "Country", ResourceType = typeof(CompanyClientText))]
        public CountryCode Country { get { return _CountryId; } set { _CountryId = value; NotifyPropertyChanged("Country"); NotifyPropertyChanged("CountryName"); } }
        /// <summary>
        /// The getter turns the stored code into a name through UtilFunctions.CountryName. The
        /// setter passes the typed name and the current code to SetCountry and stores whatever code
        /// it returns. It raises only CountryName, so anything bound to Country gets no
        /// notification from this path.
        /// </summary>
        [Display(Name = "CountryName", ResourceType = typeof(DCAccountText))]
        public string CountryName { get { return UtilFunctions.CountryName(_CountryId); } set { _CountryId = UtilFunctions.SetCountry(value, _CountryId); NotifyPropertyChanged("CountryName"); } }
        /// <summary>
        /// The getter turns the stored currency code into text by using it as an index into the
        /// AppEnums.Currencies list. The setter uses that list's IndexOf to go from text back to
        /// the code.
        /// </summary>
        [AppEnum(EnumName = "Currencies", Enumtype = typeof(Currencies))]
        [Display(Name = "Currency", ResourceType = typeof(CompanyClientText))]
        public string Currency { get { return AppEnums.Currencies.ToString((int)_CurrencyId); } set {
                // A null value leaves the stored currency as it is, but the setter still raises
                // the Currency notification.
                if (value != null)
                    _CurrencyId = (Currencies)AppEnums.Currencies.IndexOf(value);
                NotifyPropertyChanged("Currency");
            }
        }
        /// <summary>
        /// Stores the position of the given name in the Currencies list, narrowed to a byte. The
        /// getter reads the byte back through the same list, so the list order is the stored
        /// encoding.
        /// </summary>
        [AppEnum(EnumName = "Currencies", Enumtype = typeof(Currencies))]
        [Display(Name = "GroupCurrency", ResourceType = typeof(CompanyClientText))]
        public string GroupCurrency { get { return AppEnums.Currencies.ToString(_GroupCurrency); } set { _GroupCurrency = (byte)AppEnums.Currencies.IndexOf(value); NotifyPropertyChanged("GroupCurrency"); } }
        /// <summary>
        /// Only the list position is stored. Inserting or reordering names in
        /// AppEnums.PaymentCodeOption would change what existing stored values mean.
        /// </summary>
        [AppEnum(EnumName = "PaymentCodeOption")]
        [Display(Name = "PaymentCodeOption", ResourceType = typeof(CompanyClientText))]
        public string PaymentCodeOption { get { return AppEnums.PaymentCodeOption.ToString(_PaymentCodeOption); } set { _PaymentCodeOption = AppEnums.PaymentCodeOption.IndexOf(value); NotifyPropertyChanged("PaymentCodeOption"); } }

        /// <summary>
        /// Address1 to Address3 are independent 40-character lines, each raising its own
        /// notification.
        /// </summary>
        [StringLength(40)]
        [Display(Name = "Address1", ResourceType = typeof(CompanyClientText))]
        public string Address1 { get { return _Address1; } set { _Address1 = value; NotifyPropertyChanged("Address1"); } }
        [StringLength(40)]
        [Display(Name = "Address2", ResourceType = typeof(CompanyClientText))]
        public string Address2 { get { return _Address2; } set { _Address2 = value; NotifyPropertyChanged("Address2"); } }
        [StringLength(40)]
        [Display(Name = "Address3", ResourceType = typeof(CompanyClientText))]
        public string Address3 { get { return _Address3; } set { _Address3 = value; NotifyPropertyChanged("Address3"); } }
        /// <summary>
        /// Exposes the inherited _Id member under the CompanyRegNo label. It is separate from
        /// PrimaryKeyId, which comes from RowId.
        /// </summary>
        [StringLength(20)]
        [Display(Name = "CompanyRegNo", ResourceType = typeof(CompanyClientText))]
        public string Id { get { return _Id; } set { _Id = value; NotifyPropertyChanged("Id"); } }

        /// <summary>
        /// With no ResourceType, the Display name is used literally as the label rather than looked
        /// up in a resource class. IBAN, GLN, EORI and WWW below work the same way.
        /// </summary>
        [StringLength(11)]
        [Display(Name = "SWIFT")]
        public string SWIFT { get { return _SWIFT; } set { _SWIFT = value; NotifyPropertyChanged("SWIFT"); } }
        [StringLength(40)]
        [Display(Name = "IBAN")]
        public string IBAN { get { return _IBAN; } set { _IBAN = value; NotifyPropertyChanged("IBAN"); } }

        /// <summary>
        /// The property is named NationalBank but is labelled BankAccount. It stores _NationalBank
        /// with a 30-character limit.
        /// </summary>
        [StringLength(30)]
        [Display(Name = "BankAccount", ResourceType = typeof(CompanyClientText))]
        public string NationalBank { get { return _NationalBank; } set { _NationalBank = value; NotifyPropertyChanged("NationalBank"); } }
        [StringLength(50)]
        [Display(Name = "BankName", ResourceType = typeof(CompanyClientText))]
        public string BankName { get { return _BankName; } set { _BankName = value; NotifyPropertyChanged("BankName"); } }
        /// <summary>
        /// FIK is shown under the BankGiro label and is limited to 10 characters.
        /// </summary>
        [StringLength(10)]
        [Display(Name = "BankGiro", ResourceType = typeof(CompanyClientText))]
        public string FIK { get { return _FIK; } set { _FIK = value; NotifyPropertyChanged("FIK"); } }
        [StringLength(30)]
        [Display(Name = "Phone", ResourceType = typeof(CompanyClientText))]
        public string Phone { get { return _Phone; } set { _Phone = value; NotifyPropertyChanged("Phone"); } }
        /// <summary>
        /// Read-only view of the inherited ScanEmail value. The DataType attribute marks it as an
        /// e-mail address for display.
        /// </summary>
        [Display(Name = "ScanEmail", ResourceType = typeof(CompanyClientText))]
        [DataType(DataType.EmailAddress)]
        public string ScanMail { get { return ScanEmail; } }
        /// <summary>
        /// Created and LastInvoice below have no setter, so this class never changes them.
        /// </summary>
        [Display(Name = "Created", ResourceType = typeof(CompanyClientText))]
        public DateTime Created { get { return _Created; } }
        [Display(Name = "LastInvoice", ResourceType = typeof(CompanyClientText))]
        public DateTime LastInvoice { get { return _LastInvoice; } }
        [Display(Name = "ResellerAccess", ResourceType = typeof(CompanyClientText))]
        public bool ResellerAccess { get { return _ResellerAccess; } set { _ResellerAccess = value; NotifyPropertyChanged("ResellerAccess"); } }
        /// <summary>
        /// The Delete flag and the Deleted date share one label but are separate members. Setting
        /// either one leaves the other unchanged.
        /// </summary>
        [Display(Name = "Deleted", ResourceType = typeof(CompanyClientText))]
        public bool Delete { get { return _Delete; } set { _Delete = value; NotifyPropertyChanged("Delete"); } }
        [Display(Name = "Deleted", ResourceType = typeof(CompanyClientText))]
        public DateTime Deleted { get { return _Deleted; } set { _Deleted = value; NotifyPropertyChanged("Deleted"); } }
        /// <summary>
        /// Deactive and Deactivated work the same way: a flag and a date, each set on its own.
        /// </summary>
        [Display(Name = "Deactivate", ResourceType = typeof(CompanyClientText))]
        public bool Deactive { get { return _Deactive; } set { _Deactive = value; NotifyPropertyChanged("Deactive"); } }
        [Display(Name = "PrimoPerDimension", ResourceType = typeof(CompanyClientText))]
        public bool FullPrimo { get { return _FullPrimo; } set { _FullPrimo = value; NotifyPropertyChanged("FullPrimo"); } }
        [Display(Name = "Deactivated", ResourceType = typeof(CompanyClientText))]
        public DateTime Deactivated { get { return _Deactivated; } set { _Deactivated = value; NotifyPropertyChanged("Deactivated"); } }
        [Display(Name = "DoInvoice", ResourceType = typeof(CompanyClientText))]
        public bool DoInvoice { get { return _DoInvoice; } set { _DoInvoice = value; NotifyPropertyChanged("DoInvoice"); } }
        /// <summary>
        /// The ForeignKey attribute ties this code to the Withholding table. The label is taken
        /// from GLDailyJournalText, not from CompanyClientText.
        /// </summary>
        [Display(Name = "Withholding", ResourceType = typeof(GLDailyJournalText))]
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Withholding))]
        public string Withholding { get { return _Withholding; } set { _Withholding = value; NotifyPropertyChanged("Withholding"); } }

        [Display(Name = "LogTableChanges", ResourceType = typeof(CompanyClientText))]
        public bool LogTableChanges { get { return _LogTableChanges; } set { _LogTableChanges = value; NotifyPropertyChanged("LogTableChanges"); } }

        /// <summary>
        /// Backed by _FIKDebtorIdPart. As a byte it can only hold values from 0 to 255.
        /// </summary>
        [Display(Name = "DebtorAccountLen", ResourceType = typeof(CompanyClientText))]
        public byte DebtorAccountLen { get { return _FIKDebtorIdPart; } set { _FIKDebtorIdPart = value; NotifyPropertyChanged("DebtorAccountLen"); } }

        [Display(Name = "CompanyType", ResourceType = typeof(CompanyClientText))]
        public CompanyTypeType CompanyType { get { return _CompanyType; } set { _CompanyType = value; NotifyPropertyChanged("CompanyType"); } }

        /// <summary>
        /// Read-only. The getter casts the stored _ConvertedFrom value to ConvertFromType on each
        /// read.
        /// </summary>
        [Display(Name = "ConvertedFrom", ResourceType = typeof(CompanyClientText))]
        public ConvertFromType ConvertedFrom { get { return (ConvertFromType)_ConvertedFrom; }}

        /// <summary>
        /// The 'new' modifier hides a base member with the same name. Code that holds the object as
        /// a Company reaches the base member instead and raises no notification. This wrapper
        /// stores the value in AllowMinusDebCre.
        /// </summary>
        [Display(Name = "AllowMinusDebCre", ResourceType = typeof(CompanyClientText))]
        public new bool AllowMinusDebetCredit { get { return AllowMinusDebCre; } set { AllowMinusDebCre = value; NotifyPropertyChanged("AllowMinusDebetCredit"); } }
        /// <summary>
        /// Same index-mapping pattern as PaymentCodeOption, using the AutoSettlement list.
        /// </summary>
        [AppEnum(EnumName = "AutoSettlement")]
        [Display(Name = "AutoSettlement", ResourceType = typeof(CompanyClientText))]
        public string AutoSettlement { get { return AppEnums.AutoSettlement.ToString(_AutoSettlement); } set { _AutoSettlement = AppEnums.AutoSettlement.IndexOf(value); NotifyPropertyChanged("AutoSettlement"); } }

        [Display(Name = "RestateCostPerLocation", ResourceType = typeof(CompanyClientText))]
        public bool RestateCostPerLocation { get { return _RestateCostPerLocation; } set { _RestateCostPerLocation = value; NotifyPropertyChanged("RestateCostPerLocation"); } }
        [Display(Name = "RestateCostPerWarehouse", ResourceType = typeof(CompanyClientText))]
        public bool RestateCostPerWarehouse { get { return _RestateCostPerWarehouse; } set { _RestateCostPerWarehouse = value; NotifyPropertyChanged("RestateCostPerWarehouse"); } }

        [Display(Name = "MandatoryOnAccountItem", ResourceType = typeof(CompanyClientText))]
        public bool MandatoryOnAccountItem { get { return _MandatoryOnAccountItem; } set { _MandatoryOnAccountItem = value; NotifyPropertyChanged("MandatoryOnAccountItem"); } }
        /// <summary>
        /// A 9-character limit on the Duns value.
        /// </summary>
        [StringLength(9)]
        [Display(Name = "Duns", ResourceType = typeof(CompanyClientText))]
        public string Duns { get { return _Duns; } set { _Duns = value; NotifyPropertyChanged("Duns"); } }

        [Display(Name = "ProjectBudgetMonth", ResourceType = typeof(CompanyClientText))]
        public bool ProjectBudgetMonth { get { return _ProjectBudgetMonth; } set { _ProjectBudgetMonth = value; NotifyPropertyChanged("ProjectBudgetMonth"); } }

        /// <summary>
        /// Wraps the inherited SaveRowIdForReference and raises the notification under the shorter
        /// wrapper name.
        /// </summary>
        [Display(Name = "SaveRowIdForReference", ResourceType = typeof(CompanyClientText))]
        public bool SaveRowIdForRef { get { return SaveRowIdForReference; } set { SaveRowIdForReference = value; NotifyPropertyChanged("SaveRowIdForRef"); } }

        /// <summary>
        /// The setters for Dim1 to Dim5 raise no PropertyChanged event and have no Display
        /// attribute. A change made in code will not refresh bound views on its own.
        /// </summary>
        [StringLength(15)]
        public string Dim1 { get { return _Dim1; } set { _Dim1 = value; } }
        [StringLength(15)]
        public string Dim2 { get { return _Dim2; } set { _Dim2 = value; } }
        [StringLength(15)]
        public string Dim3 { get { return _Dim3; } set { _Dim3 = value; } }
        [StringLength(15)]
        public string Dim4 { get { return _Dim4; } set { _Dim4 = value; } }
        [StringLength(15)]
        public string Dim5 { get { return _Dim5; } set { _Dim5 = value; } }

        /// <summary>
        /// Variant1 to Variant5 follow the same pattern as the dimension names: a 15-character
        /// limit and no notification.
        /// </summary>
        [StringLength(15)]
        public string Variant1 { get { return _Variant1; } set { _Variant1 = value; } }
        [StringLength(15)]
        public string Variant2 { get { return _Variant2; } set { _Variant2 = value; } }
        [StringLength(15)]
        public string Variant3 { get { return _Variant3; } set { _Variant3 = value; } }
        [StringLength(15)]
        public string Variant4 { get { return _Variant4; } set { _Variant4 = value; } }
        [StringLength(15)]
        public string Variant5 { get { return _Variant5; } set { _Variant5 = value; } }

        /// <summary>
        /// Null is ignored. The field is written and the notification raised only when the new
        /// value differs from the stored one, so setting the same name twice raises a single event.
        /// </summary>
        [AppEnum(EnumName = "StorageRegister")]
        [Display(Name = "Storage", ResourceType = typeof(DCOrderText))]
        public string OrderLineStorage { get { return AppEnums.StorageRegister.ToString((int)_OrderLineStorage); } set { if (value != null) { var v = (StorageRegister)AppEnums.StorageRegister.IndexOf(value); if (v != _OrderLineStorage) { _OrderLineStorage = v; NotifyPropertyChanged("OrderLineStorage"); } } } }
        /// <summary>
        /// The label is SetQtyToOne. PurchaseLineOne reuses the same label.
        /// </summary>
        [Display(Name = "SetQtyToOne", ResourceType = typeof(CompanyClientText))]
        public bool OrderLineOne { get { return _OrderLineOne; } set { _OrderLineOne = value; NotifyPropertyChanged("OrderLineOne"); } }
        [Display(Name = "OrderLineEditDelivered", ResourceType = typeof(CompanyClientText))]
        public bool OrderLineEditDelivered { get { return _OrderLineEditDelivered; } set { _OrderLineEditDelivered = value; NotifyPropertyChanged("OrderLineEditDelivered"); } }

        /// <summary>
        /// The index is looked up in the StorageRegisterPurchage list but cast to StorageRegister.
        /// A name's position in the purchase list becomes the stored StorageRegister value, and the
        /// getter reads it back through that same list.
        /// </summary>
        [AppEnum(EnumName = "StorageRegisterPurchage")]
        [Display(Name = "Storage", ResourceType = typeof(DCOrderText))]
        public string PurchaseLineStorage { get { return AppEnums.StorageRegisterPurchage.ToString((int)_PurchaseLineStorage); } set { if (value != null) { var v = (StorageRegister)AppEnums.StorageRegisterPurchage.IndexOf(value); if (v != _PurchaseLineStorage) { _PurchaseLineStorage = v; NotifyPropertyChanged("PurchaseLineStorage"); } } } }
        [Display(Name = "SetQtyToOne", ResourceType = typeof(CompanyClientText))]
        public bool PurchaseLineOne { get { return _PurchaseLineOne; } set { _PurchaseLineOne = value; NotifyPropertyChanged("PurchaseLineOne"); } }
        [Display(Name = "PurchaseLineEditDelivered", ResourceType = typeof(CompanyClientText))]
        public bool PurchaseLineEditDelivered { get { return _PurchaseLineEditDelivered; } set { _PurchaseLineEditDelivered = value; NotifyPropertyChanged("PurchaseLineEditDelivered"); } }

        [Display(Name = "InvoiceAccountOnInvTrans", ResourceType = typeof(CompanyClientText))]
        public bool InvoiceAccountOnInvTrans { get { return _InvoiceAccountOnInvTrans; } set { _InvoiceAccountOnInvTrans = value; NotifyPropertyChanged("InvoiceAccountOnInvTrans"); } }
        /// <summary>
        /// Checkean exposes the inherited _CheckEAN member.
        /// </summary>
        [Display(Name = "Checkean", ResourceType = typeof(CompanyClientText))]
        public bool Checkean { get { return _CheckEAN; } set { _CheckEAN = value; NotifyPropertyChanged("Checkean"); } }

        /// <summary>
        /// Read-only integer with no notification.
        /// </summary>
        [Display(Name = "BackupFrom", ResourceType = typeof(CompanyClientText))]
        public int BackupFrom { get { return _BackupFrom; } }

        [Display(Name = "OnHandScreenInOrder", ResourceType = typeof(CompanyClientText))]
        public bool OnHandScreenInOrder { get { return _OnHandScreenInOrder; } set { _OnHandScreenInOrder = value; NotifyPropertyChanged("OnHandScreenInOrder"); } }
        /// <summary>
        /// Reuses the OnHandScreenInOrder label, so the order and purchase settings show the same
        /// caption.
        /// </summary>
        [Display(Name = "OnHandScreenInOrder", ResourceType = typeof(CompanyClientText))]
        public bool OnHandScreenInPurchase { get { return _OnHandScreenInPurchase; } set { _OnHandScreenInPurchase = value; NotifyPropertyChanged("OnHandScreenInPurchase"); } }

        /// <summary>
        /// Each setter from here down to Court stores its member and raises its own name only.
        /// </summary>
        [Display(Name = "UpdateCostOnPurchase", ResourceType = typeof(CompanyClientText))]
        public bool UpdateCostOnPurchase { get { return _UpdateCostOnPurchase; } set { _UpdateCostOnPurchase = value; NotifyPropertyChanged("UpdateCostOnPurchase"); } }
        [StringLength(100)]
        [Display(Name = "Director", ResourceType = typeof(CompanyClientText))]
        public string Director { get { return _Director; } set { _Director = value; NotifyPropertyChanged("Director"); } }
        [StringLength(60)]
        [Display(Name = "Chairman", ResourceType = typeof(CompanyClientText))]
        public string Chairman { get { return _Chairman; } set { _Chairman = value; NotifyPropertyChanged("Chairman"); } }

        [StringLength(20)]
        [Display(Name = "VatNumber", ResourceType = typeof(CompanyClientText))]
        public string VatNumber { get { return _VatNumber; } set { _VatNumber = value; NotifyPropertyChanged("VatNumber"); } }
        [StringLength(20)]
        [Display(Name = "CreditorIdNumber", ResourceType = typeof(CompanyClientText))]
        public string CreditorIdNumber { get { return _CreditorIdNumber; } set { _CreditorIdNumber = value; NotifyPropertyChanged("CreditorIdNumber"); } }
        [StringLength(50)]
        [Display(Name = "WWW")]
        public string Www { get { return _Www; } set { _Www = value; NotifyPropertyChanged("Www"); } }
        [StringLength(60)]
        [DataType(DataType.EmailAddress)]
        [Display(Name = "Email", ResourceType = typeof(CompanyClientText))]
        public string Email { get { return _Email; } set { _Email = value; NotifyPropertyChanged("Email"); } }
        [StringLength(20)]
        [Display(Name = "Fax", ResourceType = typeof(CompanyClientText))]
        public string Fax { get { return _Fax; } set { _Fax = value; NotifyPropertyChanged("Fax"); } }
        [StringLength(40)]
        [Display(Name = "Court", ResourceType = typeof(CompanyClientText))]
        public string Court { get { return _Court; } set { _Court = value; NotifyPropertyChanged("Court"); } }
        /// <summary>
        /// Stored in _AllowNegativStock and labelled NegativStock.
        /// </summary>
        [Display(Name = "NegativStock", ResourceType = typeof(CompanyClientText))]
        public bool AllowNegativStock { get { return _AllowNegativStock; } set { _AllowNegativStock = value; NotifyPropertyChanged("AllowNegativStock"); } }
        [Display(Name = "CheckWarehouse", ResourceType = typeof(CompanyClientText))]
        public bool CheckWarehouse { get { return _CheckWarehouse; } set { _CheckWarehouse = value; NotifyPropertyChanged("CheckWarehouse"); } }
        [Display(Name = "BlockSendEmail", ResourceType = typeof(CompanyClientText))]
        [DataType(DataType.EmailAddress)]
        public bool BlockSendEmail { get { return _BlockSendEmail; } set { _BlockSendEmail = value; NotifyPropertyChanged("BlockSendEmail"); } }
        [Display(Name = "InvoiceUseQtyNow", ResourceType = typeof(CompanyClientText))]
        public bool InvoiceUseQtyNow { get { return _InvoiceUseQtyNow; } set { _InvoiceUseQtyNow = value; NotifyPropertyChanged("InvoiceUseQtyNow"); } }
        [Display(Name = "InvoiceUseQtyNowCre", ResourceType = typeof(CompanyClientText))]
        public bool InvoiceUseQtyNowCre { get { return _InvoiceUseQtyNowCre; } set { _InvoiceUseQtyNowCre = value; NotifyPropertyChanged("InvoiceUseQtyNowCre"); } }
        [Display(Name = "InvoiceShowEmptyLines", ResourceType = typeof(CompanyClientText))]
        public bool InvoiceShowEmptyLines { get { return _InvoiceShowEmptyLines; } set { _InvoiceShowEmptyLines = value; NotifyPropertyChanged("InvoiceShowEmptyLines"); } }
        [Display(Name = "PacknoteShowEmptyLines", ResourceType = typeof(CompanyClientText))]
        public bool PacknoteShowEmptyLines { get { return _PacknoteShowEmptyLines; } set { _PacknoteShowEmptyLines = value; NotifyPropertyChanged("PacknoteShowEmptyLines"); } }
        [Display(Name = "UseActualCostPrice", ResourceType = typeof(CompanyClientText))]
        public bool UseActualCostPrice { get { return _UseActualCostPrice; } set { _UseActualCostPrice = value; NotifyPropertyChanged("UseActualCostPrice"); } }
        [Display(Name = "UseQtyInLedger", ResourceType = typeof(CompanyClientText))]
        public bool UseQtyInLedger { get { return _UseQtyInLedger; } set { _UseQtyInLedger = value; NotifyPropertyChanged("UseQtyInLedger"); } }
        [Display(Name = "UpdateDeliveryDate", ResourceType = typeof(CompanyClientText))]
        public bool UpdateDeliveryDate { get { return _UpdateDeliveryDate; } set { _UpdateDeliveryDate = value; NotifyPropertyChanged("UpdateDeliveryDate"); } }

        [Display(Name = "AlternativeItemGroups", ResourceType = typeof(CompanyClientText))]
        public bool InvGroups { get { return _InvGroups; } set { _InvGroups = value; NotifyPropertyChanged("InvGroups"); } }
        /// <summary>
        /// The getter and setter must use base.InvLastMovement. This property hides the base
        /// member, so the bare name would call this property again and recurse without end.
        /// </summary>
        [Display(Name = "LastMovement", ResourceType = typeof(InventoryText))]
        public new bool InvLastMovement { get { return base.InvLastMovement; } 
            set { base.InvLastMovement = value; NotifyPropertyChanged("InvLastMovement"); } }

        /// <summary>
        /// GLN values are limited to 13 characters.
        /// </summary>
        [StringLength(13)]
        [Display(Name = "GLN")]
        public string GLN { get { return _GLN; } set { _GLN = value; NotifyPropertyChanged("GLN"); } }

        [StringLength(20)]
        [Display(Name = "EORI")]
        public string EORI { get { return _EORI; } set { _EORI = value; NotifyPropertyChanged("EORI"); } }

        [StringLength(20)]
        [Display(Name = "ClientId", ResourceType = typeof(CompanyClientText))]
        public string ClientId { get { return _ClientId; } set { _ClientId = value; NotifyPropertyChanged("ClientId"); } }

        /// <summary>
        /// Accountant and Accountant2 are read-only integers that this class never changes.
        /// </summary>
        [Display(Name = "Accountant", ResourceType = typeof(CompanyClientText))]
        public int Accountant { get { return _Accountant; } }
        [Display(Name = "Accountant2", ResourceType = typeof(CompanyClientText))]
        public int Accountant2 { get { return _Accountant2; } }
        /// <summary>
        /// StartupUrl allows up to 200 characters, the longest string limit in this class.
        /// </summary>
        [StringLength(200)]
        [Display(Name = "StartupUrl", ResourceType = typeof(CompanyClientText))]
        public string StartupUrl { get { return _StartupUrl; } set { _StartupUrl = value; NotifyPropertyChanged("StartupUrl"); } }

        [Display(Name = "UseVatOperation", ResourceType = typeof(CompanyClientText))]
        public bool UseVatOperation { get { return _UseVatOperation; } set { _UseVatOperation = value; NotifyPropertyChanged("UseVatOperation"); } }

        /// <summary>
        /// Reads _TransInYear under a label from SubscriptionInvoiceClientText. There is no setter.
        /// </summary>
        [Display(Name = "TransCount", ResourceType = typeof(SubscriptionInvoiceClientText))]
        public int TransCount { get { return _TransInYear; } }
        [Display(Name = "UseUnrealizedVat", ResourceType = typeof(CompanyClientText))]
        public bool UseUnrealizedVat { get { return _UseUnrealizedVat; } set { _UseUnrealizedVat = value; NotifyPropertyChanged("UseUnrealizedVat"); } }

        /// <summary>
        /// The getter widens the stored byte to an int index. The setter narrows the IndexOf result
        /// to a byte, so a position above 255 would not survive the round trip.
        /// </summary>
        [AppEnum(EnumName = "VatPeriod")]
        [Display(Name = "VatPeriod", ResourceType = typeof(CompanyClientText))]
        public string VatPeriod { get { return AppEnums.VatPeriod.ToString((int)_VatPeriod); } set { _VatPeriod = (byte)AppEnums.VatPeriod.IndexOf(value); NotifyPropertyChanged("VatPeriod"); } }
        /// <summary>
        /// Read-only view of the inherited NumberOfDimensions.
        /// </summary>
        [Display(Name = "NumberOfDimensions", ResourceType = typeof(CompanyClientText))]
        public int NDimensions { get { return NumberOfDimensions; } }

        /// <summary>
        /// SetupSizesInvGrp, AprvSalesOrders and AprvePurchaseOrders hide base members with 'new'
        /// and add notification. Access through a Company reference skips the notification.
        /// </summary>
        [Display(Name = "SetupSizes", ResourceType = typeof(CompanyClientText))]
        public new bool SetupSizesInvGrp { get { return SetupSizes; } set { SetupSizes = value; NotifyPropertyChanged("SetupSizesInvGrp"); } }

        [Display(Name = "ApproveSalesOrders", ResourceType = typeof(CompanyClientText))]
        public new bool AprvSalesOrders { get { return ApproveSalesOrders; } set { ApproveSalesOrders = value; NotifyPropertyChanged("AprvSalesOrders"); } }

        [Display(Name = "ApprovePurchaseOrders", ResourceType = typeof(CompanyClientText))]
        public new bool AprvePurchaseOrders { get { return ApprovePurchaseOrders; } set { ApprovePurchaseOrders = value; NotifyPropertyChanged("AprvePurchaseOrders"); } }

        [Display(Name = "LoadVariantsInCounting", ResourceType = typeof(CompanyClientText))]
        public bool LoadVariantsInCounting { get { return _LoadVariantsInCounting; } set { _LoadVariantsInCounting = value; NotifyPropertyChanged("LoadVariantsInCounting"); } }

        [Display(Name = "DimFromProject", ResourceType = typeof(CompanyClientText))]
        public bool DimFromProject { get { return _DimFromProject; } set { _DimFromProject = value; NotifyPropertyChanged("DimFromProject"); } }
        /// <summary>
        /// Exposed without a setter, so this class cannot change it.
        /// </summary>
        [Display(Name = "OIOUBLSendOnServer", ResourceType = typeof(CompanyClientText))]
        public bool OIOUBLSendOnServer { get { return _OIOUBLSendOnServer; } }

        [Display(Name = "ProjShowPctAcontoInvoice", ResourceType = typeof(CompanyClientText))]
        public bool ProjShowPctAcontoInvoice { get { return _ProjShowPctAcontoInvoice; } set { _ProjShowPctAcontoInvoice = value; NotifyPropertyChanged("ProjShowPctAcontoInvoice"); } }

        [Display(Name = "ProjZeroInvoice", ResourceType = typeof(CompanyClientText))]
        public bool ProjZeroInvoice { get { return _ProjZeroInvoice; } set { _ProjZeroInvoice = value; NotifyPropertyChanged("ProjZeroInvoice"); } }
        [Display(Name = "ProjPrintInvoice", ResourceType = typeof(CompanyClientText))]
        public bool ProjPrintInvoice { get { return _ProjPrintInvoice; } set { _ProjPrintInvoice = value; NotifyPropertyChanged("ProjPrintInvoice"); } }
        [Display(Name = "ProjOrderInvoice", ResourceType = typeof(CompanyClientText))]
        public bool ProjOrderInvoice { get { return _ProjOrderInvoice; } set { _ProjOrderInvoice = value; NotifyPropertyChanged("ProjOrderInvoice"); } }
 
        /// <summary>
        /// A plain flag setting with its own notification.
        /// </summary>
        [Display(Name = "AllowDocumentGuid", ResourceType = typeof(CompanyClientText))]
        public bool AllowDocumentGuid { get { return _AllowDocumentGuid; } set { _AllowDocumentGuid = value; NotifyPropertyChanged("AllowDocumentGuid"); } }

        /// <summary>
        /// The getter expands the SendApproveReminder bit mask into day names, and the setter packs
        /// names back into the mask. A mask of 5 (bits 0 and 2) reads as the names at Weekdays
        /// positions 0 and 2, joined by ';'.
        /// </summary>
        [Display(Name = "ApprovalReminders", ResourceType = typeof(CompanyClientText))]
        public string ApprovalReminders { get{ return GetWeekDays(SendApproveReminder); } set { SendApproveReminder = SetWeekDays(value); NotifyPropertyChanged("ApprovalReminders"); } }

        /// <summary>
        /// The value is held as a long, not an int.
        /// </summary>
        [Display(Name = "MobilePay", ResourceType = typeof(CompanyClientText))]
        public long MobilePay { get { return _MobilePay; } set { _MobilePay = value; NotifyPropertyChanged("MobilePay"); } }

        /// <summary>
        /// NInbox and NJournal are read-only counts with no notification.
        /// </summary>
        [Display(Name = "NInbox", ResourceType = typeof(CompanyClientText))]
        public int NInbox { get { return _NInbox; } }
        [Display(Name = "NJournal", ResourceType = typeof(CompanyClientText))]
        public int NJournal { get { return _NJournal; } }

        /// <summary>
        /// LastBankTrans reads _LastBanking. LastPosting is shown under the PostingDate label. Both
        /// are read-only, like LastOpen.
        /// </summary>
        [Display(Name = "LastBankTrans", ResourceType = typeof(CompanyClientText))]
        public DateTime LastBankTrans { get { return _LastBanking; } }
        [Display(Name = "PostingDate", ResourceType = typeof(CompanyClientText))]
        public DateTime LastPosting { get { return _LastPosting; } }
        [Display(Name = "LastOpen", ResourceType = typeof(CompanyClientText))]
        public DateTime LastOpen { get { return _LastOpen; } }

        [Display(Name = "ProjQuickInvoice", ResourceType = typeof(CompanyClientText))]
        public bool ProjQuickInvoice { get { return _ProjQuickInvoice; } set { _ProjQuickInvoice = value; NotifyPropertyChanged("ProjQuickInvoice"); } }

        [Display(Name = "ProjectPlanning", ResourceType = typeof(CompanyClientText))]
        public bool ProjectPlanning { get { return _ProjectPlanning; } set { _ProjectPlanning = value; NotifyPropertyChanged("ProjectPlanning"); } }

        [Display(Name = "UpdatePurchasePrice", ResourceType = typeof(CompanyClientText))]
        public bool UpdatePurchasePrice { get { return _UpdatePurchasePrice; } set { _UpdatePurchasePrice = value; NotifyPropertyChanged("UpdatePurchasePrice"); } }

        /// <summary>
        /// Inverts FullPackage: setting OnlyPosting to true stores FullPackage = false. Only
        /// OnlyPosting is notified, so anything bound to FullPackage through this object hears
        /// nothing.
        /// </summary>
        [Display(Name = "OnlyPosting", ResourceType = typeof(CompanyClientText))]
        public bool OnlyPosting { get { return !FullPackage; } set { FullPackage = !value; NotifyPropertyChanged("OnlyPosting"); } }

        [Display(Name = "CollectionLetter", ResourceType = typeof(ContactClientText))]
        public bool CollectionLetter { get { return _CollectionLetter; } set { _CollectionLetter = value; NotifyPropertyChanged("CollectionLetter"); } }

        /// <summary>
        /// A foreign-key code into the IndustryCode table. IndustryCodeRef below resolves it to a
        /// full record.
        /// </summary>
        [Display(Name = "IndustryCode", ResourceType = typeof(DCAccountText))]
        [ForeignKey(ForeignKeyTable = typeof(IndustryCode))]
        public string IndustryCode { get { return _IndustryCode; } set { _IndustryCode = value; NotifyPropertyChanged("IndustryCode"); } }

        [Display(Name = "ApproveOnEmail", ResourceType = typeof(EmployeeText))]
        public bool ApproveOnEmail { get { return _ApproveOnEmail; } set { _ApproveOnEmail = value; NotifyPropertyChanged("ApproveOnEmail"); } }

        /// <summary>
        /// Read-only count of invoices.
        /// </summary>
        [Display(Name = "Invoices", ResourceType = typeof(CompanyClientText))]
        public int Invoices { get { return _Invoices; }  }

        [Display(Name = "BrandGroup", ResourceType = typeof(CompanyClientText))]
        public string BrandGroup { get { return _BrandGroup; } set { _BrandGroup = value; NotifyPropertyChanged("BrandGroup"); } }
        [Display(Name = "CategoryGroup", ResourceType = typeof(CompanyClientText))]
        public string CategoryGroup { get { return _CategoryGroup; } set { _CategoryGroup = value; NotifyPropertyChanged("CategoryGroup"); } }
        /// <summary>
        /// Same guard pattern as OrderLineStorage: null is ignored, and a notification is raised
        /// only when the mapped value actually changes.
        /// </summary>
        [AppEnum(EnumName = "OIOUBLIncludeOptions")]
        [Display(Name = "OIOUBLIncludes", ResourceType = typeof(CompanyClientText))]
        public string OIOUBLIncludes { get { return AppEnums.OIOUBLIncludeOptions.ToString((int)_OIOUBLIncludeOptions); } set { if (value != null) { var v = (OIOUBLIncludeOptions)AppEnums.OIOUBLIncludeOptions.IndexOf(value); if (v != _OIOUBLIncludeOptions) { _OIOUBLIncludeOptions = v; NotifyPropertyChanged("OIOUBLIncludes"); } } } }

        /// <summary>
        /// Read-only text for the stored _BankStatus, looked up through the BankAccountStatus list.
        /// </summary>
        [Display(Name = "BankStatus", ResourceType = typeof(CompanyClientText))]
        [AppEnum(EnumName = "BankAccountStatus")]
        public string BankStatus { get { return AppEnums.BankAccountStatus.ToString(_BankStatus); } }

        /// <summary>
        /// Shares the AutoSaveCreditors label with NemhandelAutoCreateCreditor further down,
        /// although the two store different members.
        /// </summary>
        [Display(Name = "AutoSaveCreditors", ResourceType = typeof(CompanyClientText))]
        public bool PaperFlowSaveCreditors { get { return _PaperFlowSaveCreditors; } set { _PaperFlowSaveCreditors = value; NotifyPropertyChanged("PaperFlowSaveCreditors"); } }

        [Display(Name = "AutoDocumentScan", ResourceType = typeof(CompanyClientText))]
        public bool AutoScanVoucher { get { return _AutoScanVoucher; } set { _AutoScanVoucher = value; NotifyPropertyChanged("AutoScanVoucher"); } }

        [Display(Name = "DeactivateSendNemhandel", ResourceType = typeof(CompanyClientText))]
        public bool DeactivateSendNemhandel { get { return _DeactivateSendNemhandel; } set { _DeactivateSendNemhandel = value; NotifyPropertyChanged("DeactivateSendNemhandel"); } }

        [Display(Name = "AllowPurchaseVatOnSales", ResourceType = typeof(CompanyClientText))]
        public bool AllowPurchaseVatOnSales { get { return _AllowPurchaseVatOnSales; } set { _AllowPurchaseVatOnSales = value; NotifyPropertyChanged("AllowPurchaseVatOnSales"); } }

        [Display(Name = "UnivisorUpload", ResourceType = typeof(CompanyClientText))]
        public bool UnivisorUpload { get { return _UnivisorUpload; } set { _UnivisorUpload = value; NotifyPropertyChanged("UnivisorUpload"); } }

        [Display(Name = "NemhandelUpdateBankDetails", ResourceType = typeof(CompanyClientText))]
        public bool NemhandelUpdateBankDetails { get { return _NemhandelUpdateBankDetails; } set { _NemhandelUpdateBankDetails = value; NotifyPropertyChanged("NemhandelUpdateBankDetails"); } }

        [Display(Name = "ScanMatchBank", ResourceType = typeof(CompanyClientText))]
        public bool ScanMatchBank { get { return _ScanMatchBank; } set { _ScanMatchBank = value; NotifyPropertyChanged("ScanMatchBank"); } }

        [Display(Name = "AutoSaveCreditors", ResourceType = typeof(CompanyClientText))]
        public bool NemhandelAutoCreateCreditor { get { return _NemhandelAutoCreateCreditor; } set { _NemhandelAutoCreateCreditor = value; NotifyPropertyChanged("NemhandelAutoCreateCreditor"); } }

        /// <summary>
        /// No Display attribute; it only exposes the inherited SQLdb value.
        /// </summary>
        public int SQLDb { get { return SQLdb; } }

        /// <summary>
        /// Excluded from Newtonsoft JSON serialization. Each read calls ClientHelper.GetRefClient
        /// with the company id, the table type and the current code, so nothing is cached here.
        /// Changing IndustryCode raises no notification for this property.
        /// </summary>
        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public IndustryCodeClient IndustryCodeRef { get { return ClientHelper.GetRefClient<IndustryCodeClient>(CompanyId, typeof(IndustryCode), _IndustryCode); } }

        /// <summary>
        /// Walks the Weekdays list by position and treats bit i as the flag for position i. Bits
        /// beyond the list length are never checked, and set bits at null entries are skipped.
        /// Returns null when no listed name matches.
        /// </summary>
        string GetWeekDays(int weekDays)
        {
            // The first match is kept as a plain string. A builder is created only when a second
            // match appears, so a single day needs no builder.
            string result = null; StringBuilderReuse sb = null;
            var vals = AppEnums.Weekdays.Values;
            for (int i = 0; i < vals.Length; i++)
            {
                var val = vals[i];
                // Position i matches when bit (1 << i) is set. For a mask of 6, only positions 1
                // and 2 pass.
                if (val != null && (weekDays & (1 << i)) != 0)
                {
                    if (result == null)
                        result = val;
                    else
                    {
                        // The builder is seeded with the first name, so each later match only
                        // appends ';' and its own name.
                        if (sb == null)
                            sb = StringBuilderReuse.Create(result);

                        sb.Append(';').Append(val);
                    }
                }
            }
            // The builder exists only when two or more names matched. Otherwise result holds the
            // single name, or null.
            if (sb != null)
                return sb.ToStringAndRelease();

            return result;
        }

        [Display(Name = "ForwardEmail", ResourceType = typeof(CompanyClientText))]
        [StringLength(60)]
        [DataType(DataType.EmailAddress)]
        public string ForwardEmail { get { return _ForwardEmail; } set { _ForwardEmail = value; NotifyPropertyChanged("ForwardEmail"); } }

        /// <summary>
        /// The reverse of GetWeekDays. It returns 0 for null or empty input. Otherwise it splits on
        /// ';', trims each part, and sets bit x for every Weekdays position x whose name appears
        /// among the parts. Unknown parts are ignored, and order or duplicates make no difference
        /// because bits are OR-ed in.
        /// </summary>
        int SetWeekDays(string weekDaysName)
        {
            if (weekDaysName == null || weekDaysName == string.Empty)
                return 0;

            // Trimming lets input with spaces after the separators match the stored names, for
            // example the output of GetWeekDays after someone has edited it by hand.
            var days = weekDaysName.Split(new char[] { ';' });
            int i = days.Length;
            while (--i >= 0)
                days[i] = days[i].Trim();

            // Worked example: parts naming positions 1 and 3 give 2 | 8 = 10. Fed back into
            // GetWeekDays, that mask yields the same two names in list order.
            int weekDays = 0;
            var vals = AppEnums.Weekdays.Values;
            var count = vals.Length;
            if (vals != null)
            {
                int x = count;
                while (--x >= 0)
                {
                    // Membership is tested with LINQ Contains, using the comparer returned by
                    // StringNoCaseCompare.GetCompare().
                    if (days.Contains(vals[x], StringNoCaseCompare.GetCompare()))
                        weekDays |= (1 << (x + 1 - 1));
                }
            }
            return weekDays;
        }

        /// <summary>
        /// DebtorBudget and CreditorBudget have no Display attribute, unlike most settings here,
        /// but they do raise notifications.
        /// </summary>
        public bool DebtorBudget
        {
            get
            {
                return _DebtorBudget;
            }
            set
            {
                _DebtorBudget = value;
                NotifyPropertyChanged("DebtorBudget");
            }
        }

        public bool CreditorBudget
        {
            get
            {
                return _CreditorBudget;
            }
            set
            {
                _CreditorBudget = value;
                NotifyPropertyChanged("CreditorBudget");
            }
        }

        /// <summary>
        /// Shown under the ScanPaymentInfo label while stored as _ScanPaymentData.
        /// </summary>
        [Display(Name = "ScanPaymentInfo", ResourceType = typeof(CompanyClientText))]
        public bool ScanPaymentData
        {
            get { return _ScanPaymentData; }
            set { _ScanPaymentData = value; NotifyPropertyChanged("ScanPaymentData"); }
        }

        /// <summary>
        /// Every notifying setter in this class raises this event through NotifyPropertyChanged,
        /// always with a string name that must match the property's name exactly.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null check skips raising the event when nothing has subscribed. The method is
        /// public, so other code can raise a notification for any property name.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName) { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }

        /// <summary>
        /// Returns the object itself, so anything reading calculated fields sees this instance's
        /// properties.
        /// </summary>
        public object CalculatedFields { get { return this; } }
    }
}
