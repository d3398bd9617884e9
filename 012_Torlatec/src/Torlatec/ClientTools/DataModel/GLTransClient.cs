/*
 * A read-only client view of one posted ledger transaction, built on the inherited GLTrans fields.
 * Amount fields are stored as whole cents, and each property divides them by 100. Debit and credit
 * columns are split by sign, with the correction flag swapping the side. Account, debtor,
 * creditor, asset, project, VAT, number-series and dimension codes are turned into names or client
 * records through ClientHelper lookups keyed by _CompanyId. Text builds a display line from the
 * stored text, the counter-account name, the invoice number and the transaction type.
 * AmountConverted relies on the shared static Rates, and JournalPostedRef loads a per-company
 * cache the first time it is used.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Insert, update and delete are all switched off here. Every property is getter-only except
    /// one flag near the end, so a grid bound to this type cannot change any transaction.
    /// </summary>
    [ClientTable(LabelKey = "LedgerTransactions", CanDelete = false, CanUpdate = false, CanInsert = false)]
    public class GLTransClient : GLTrans
    {
        /// <summary>
        /// These hold cent values, exposed as Total, VoucherTotal and TotalCur after dividing by
        /// 100. This class only reads them, so whatever fills them must store cents: 12345 shows as
        /// 123.45.
        /// </summary>
        public long _Total, _VoucherTotal, _TotalCur;

        /// <summary>
        /// Date is one of five properties marked Key, together with Account, Voucher, VoucherLine
        /// and JournalPostedId.
        /// </summary>
        [Display(Name = "Date", ResourceType = typeof(GLDailyJournalText))]
        [Key]
        public DateTime Date
        {
            get { return _Date; }
        }

        [Display(Name = "DocumentDate", ResourceType = typeof(GLDailyJournalText))]
        public DateTime DocumentDate
        {
            get { return _DocumentDate; }
        }

        /// <summary>
        /// The account code is a foreign key into GLAccount. Name, AccountType and Master all
        /// resolve this same code.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "Account", ResourceType = typeof(GLDailyJournalText))]
        [Key]
        public string Account
        {
            get { return _Account; }
        }

        [Display(Name = "Name", ResourceType = typeof(GLTableText))]
        [JsonIgnore]
        public string Name { get { return ClientHelper.GetName(_CompanyId, typeof(GLAccount), _Account); } }

        [JsonIgnore]
        [AppEnum(EnumName = "GLAccountTypes")]
        [Display(Name = "AccountType", ResourceType = typeof(GLTableText))]
        public string AccountType
        {
            get
            {
                // The referenced row may be a GLAccount, whose byte field is read directly. For
                // any other row type, the "AccountType" property is read through ClientHelper and
                // converted to a byte before the enum lookup. Returns null when the account is not
                // found.
                var find = ClientHelper.GetRef(_CompanyId, typeof(GLAccount), _Account);
                return find != null ? AppEnums.GLAccountTypes.ToString(find is GLAccount ? (find as GLAccount)._AccountType : Convert.ToByte(ClientHelper.GetProperty(find, "AccountType"))) : null;
            }
        }

        [Display(Name = "Voucher", ResourceType = typeof(GLDailyJournalText))]
        [Key]
        public int Voucher
        {
            get { return _Voucher; }
        }

        [JsonIgnore]
        [Display(Name = "VoucherPrefix", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        public string VoucherX
        {
            get
            {
                // If the number series has a prefix, the result is the prefix followed by the
                // voucher number as NumberConvert renders it. With no series or no prefix, only
                // the number is shown.
                var find = ClientHelper.GetRef(_CompanyId, typeof(NumberSerie), _NumberSerie) as NumberSerie;
                if (find != null && find._Prefix != null)
                    return find._Prefix + NumberConvert.ToString(Voucher);
                else
                    return NumberConvert.ToString(_Voucher);
            }
        }

        [Display(Name = "VoucherLine", ResourceType = typeof(GLDailyJournalText))]
        [Key]
        public int VoucherLine
        {
            get { return _VoucherLine; }
        }

        [Display(Name = "Invoice", ResourceType = typeof(GLDailyJournalText))]
        public int Invoice
        {
            get { return _Invoice; }
        }

        [Display(Name = "JournalPostedId", ResourceType = typeof(GLDailyJournalText))]
        [Key]
        public int JournalPostedId
        {
            get { return _JournalPostedId; }
        }

        [Display(Name = "Amount", ResourceType = typeof(GLDailyJournalText))]
        public double Amount
        {
            // Converts cents to currency units: -12550 gives -125.5.
            get { return _AmountCent / 100d; }
        }

        [Display(Name = "Debit", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        [JsonIgnore]
        public double Debit
        {
            // Zero always gives 0. A normal posting shows here only when positive: 5000 gives 50.
            // With the correction flag the side flips, so -5000 shows as -50 on the debit side,
            // keeping its minus sign.
            get { return (_AmountCent <= 0 && !_Correction) || (_AmountCent >= 0 && _Correction) ? 0d : _AmountCent / 100d; }
        }

        [Display(Name = "Credit", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        [JsonIgnore]
        public double Credit
        {
            // This is the mirror of Debit. Without correction, -5000 shows as 50 here. With
            // correction, +5000 shows as -50 here and 0 in Debit.
            get { return (_AmountCent >= 0 && !_Correction) || (_AmountCent <= 0 && _Correction) ? 0d : -_AmountCent / 100d; }
        }

        /// <summary>
        /// A single static instance is shared by every GLTransClient. AmountConverted returns 0
        /// while it is null, so it must be assigned before converted amounts mean anything.
        /// </summary>
        public static CurrencyUtil Rates;
        [Display(Name = "Text", ResourceType = typeof(GLDailyJournalText))]
        public string Text
        {
            get
            {
                string hdrText;

                // Stored text takes priority. The counter-account, primo and year-transfer texts
                // below are used only when _Text is null.
                if (_Text != null)
                    hdrText = _Text;
                else
                {
                    if (_DCAccount != null)
                    {
                        switch (_DCType)
                        {
                            // A found debtor name gives "name, Invoice: 12" using localized
                            // labels, or just the name when _Invoice is 0. An unknown debtor falls
                            // back to the localized "Debtor: code" form with the same invoice
                            // suffix.
                            case GLTransRefType.Debtor:
                                var name = ClientHelper.GetName(_CompanyId, typeof(Debtor), _DCAccount);
                                if (name != null)
                                    hdrText = _Invoice != 0 ? StringBuilderReuse.Create(name).Append(',').Append(' ').Append(Localization.lookup("Invoice")).Append(':').Append(' ').Append(_Invoice).ToStringAndRelease() : name;
                                else
                                    hdrText = _Invoice != 0 ? StringBuilderReuse.Create(Localization.lookup("Debtor")).Append(':').Append(' ').Append(_DCAccount).Append(',').Append(' ').Append(Localization.lookup("Invoice")).Append(':').Append(' ').Append(_Invoice).ToStringAndRelease() : Localization.lookup("Debtor")+": "+_DCAccount;
                                break;
                            // This follows the same pattern as the debtor case, with creditor
                            // names and the localized "Creditor" label.
                            case GLTransRefType.Creditor:
                                var name1 = ClientHelper.GetName(_CompanyId, typeof(Creditor), _DCAccount);
                                if (name1 != null)
                                    hdrText = _Invoice != 0 ? StringBuilderReuse.Create(name1).Append(',').Append(' ').Append(Localization.lookup("Invoice")).Append(':').Append(' ').Append(_Invoice).ToStringAndRelease() : name1;
                                else
                                    hdrText = _Invoice != 0 ? StringBuilderReuse.Create(Localization.lookup("Creditor")).Append(':').Append(' ').Append(_DCAccount).Append(',').Append(' ').Append(Localization.lookup("Invoice")).Append(':').Append(' ').Append(_Invoice).ToStringAndRelease() : Localization.lookup("Creditor") + ": " + _DCAccount;
                                break;
                            // For an asset, the text is the asset key and name joined by a comma,
                            // with no invoice suffix. An unknown asset leaves the text null so
                            // that the fallbacks below apply.
                            case GLTransRefType.Asset:
                                var nameIdk = ClientHelper.GetRef(_CompanyId, typeof(FAM), _DCAccount);
                                hdrText = nameIdk != null ? nameIdk.KeyStr+", "+nameIdk.KeyName : null;
                                break;
                            // Account and any other reference type are looked up as a GL account.
                            // When no name is found, the text is null rather than showing the raw
                            // code.
                            default:
                                var name2 = ClientHelper.GetName(_CompanyId, typeof(GLAccount), _DCAccount);
                                if (name2 != null)
                                    hdrText = _Invoice != 0 ? StringBuilderReuse.Create(name2).Append(',').Append(' ').Append(Localization.lookup("Invoice")).Append(':').Append(' ').Append(_Invoice).ToStringAndRelease() : name2;
                                else
                                    hdrText = null;
                                break;
                        }
                    }
                    else if (_PrimoTrans)
                        hdrText = Localization.lookup("Primo");
                    else if (_YearTransfer)
                        hdrText = Localization.lookup("YearTransfer");
                    else
                        hdrText = null;
                }

                // A transaction type is added to whatever text was found. Stored text is followed
                // by the type: "Rent" and "Fee" give "Rent Fee". Derived text comes after it:
                // "Fee, X, Invoice: 12". With no text, the type stands alone.
                if (_TransType != null)
                {
                    if (hdrText != null)
                        return _Text != null ? hdrText+" "+_TransType : _TransType + ", " + hdrText;
                    else
                        return _TransType;
                }
                // When nothing else produced text, the localized origin is shown, except for
                // adjustments, which show the account name instead.
                return hdrText ?? (_Origin != LedgerPostingType.Adjustment ? Origin : Name);
            }
        }

        [AppEnum(EnumName = "LedgerPostingTypes")]
        [Display(Name = "Origin", ResourceType = typeof(GLDailyJournalText))]
        public string Origin
        {
            // The numeric posting origin is used as an index into the LedgerPostingTypes enum
            // names.
            get { return AppEnums.LedgerPostingTypes.ToString((int)_Origin); }
        }

        [JsonIgnore]
        [Display(Name = "Correction", ResourceType = typeof(GLDailyJournalText))]
        public bool Correction
        {
            get { return _Correction; }
        }

        [JsonIgnore]
        public bool PrimoTrans
        {
            get { return _PrimoTrans; }
        }

        [JsonIgnore]
        [Display(Name = "Allocated", ResourceType = typeof(GLDailyJournalText))]
        public bool Allocated
        {
            get { return _Allocated; }
        }

        [JsonIgnore]
        [Display(Name = "Modified", ResourceType = typeof(GLDailyJournalText))]
        public bool Modified
        {
            get { return _Modified; }
        }

        [JsonIgnore]
        [Display(Name = "Canceled", ResourceType = typeof(GLDailyJournalText))]
        public bool Canceled
        {
            get { return _Canceled; }
        }

        [JsonIgnore]
        [Display(Name = "Accrued", ResourceType = typeof(GLDailyJournalText))]
        public bool Accrued
        {
            get { return _Accrued; }
        }

        [JsonIgnore]
        [Display(Name = "Void", ResourceType = typeof(GLDailyJournalText))]
        public bool Void
        {
            get { return _Void; }
        }

        [JsonIgnore]
        [Display(Name = "PostCalculated", ResourceType = typeof(GLDailyJournalText))]
        public bool PostCalculated
        {
            get { return _PostCalculated; }
        }

        [JsonIgnore]
        [Display(Name = "Reconciled", ResourceType = typeof(GLDailyJournalText))]
        public bool Reconciled
        {
            get { return _Reconciled; }
        }

        [ForeignKey(ForeignKeyTable = typeof(NumberSerie))]
        [Display(Name = "Serie", ResourceType = typeof(NumberSerieText))]
        public string NumberSerie
        {
            get { return _NumberSerie; }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "Vat", ResourceType = typeof(GLDailyJournalText))]
        public string Vat
        {
            get { return _Vat; }
        }

        [JsonIgnore]
        [ForeignKey(ForeignKeyTable = typeof(GLVatType))]
        [Display(Name = "VatOperation", ResourceType = typeof(GLDailyJournalText ))]
        public string VatOperation
        {
            get { return _VatOperation; }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLTransType))]
        [Display(Name = "TransType", ResourceType = typeof(GLDailyJournalText))]
        public string TransType
        {
            get { return _TransType; }
        }

        [AppEnum(EnumName = "Currencies")]
        [Display(Name = "Currency", ResourceType = typeof(GLDailyJournalText))]
        public string Currency
        {
            get
            {
                // Currency 0 means no foreign currency, so null is returned instead of an enum
                // name.
                return _Currency == (byte)0 ? null : AppEnums.Currencies.ToString(_Currency);
            }
        }
        [Display(Name = "AmountCur", ResourceType = typeof(GLDailyJournalText))]
        public double AmountCur
        {
            get
            {
                return _AmountCurCent / 100d;
            }
        }

        [Display(Name = "DebitCur", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        [JsonIgnore]
        public double DebitCur
        {
            // This applies the same sign and correction rule as Debit, but to the currency amount.
            get { return (_AmountCurCent <= 0 && !_Correction) || (_AmountCurCent >= 0 && _Correction) ? 0d : _AmountCurCent / 100d; }
        }

        [Display(Name = "CreditCur", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        [JsonIgnore]
        public double CreditCur
        {
            // This applies the same sign and correction rule as Credit, but to the currency
            // amount.
            get { return (_AmountCurCent >= 0 && !_Correction) || (_AmountCurCent <= 0 && _Correction) ? 0d : -_AmountCurCent/100d; }
        }

        [Display(Name = "VatAmount", ResourceType = typeof(GLDailyJournalText))]
        public double AmountVat
        {
            get
            {
                return _AmountVatCent / 100d;
            }
        }

        [Display(Name = "AmountBase", ResourceType = typeof(GLDailyJournalText))]
        public double AmountBase
        {
            get
            {
                return _AmountBaseCent / 100d;
            }
        }

        [Display(Name = "HasVoucher", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        public bool HasVoucher
        {
            // Any nonzero document reference counts as an attached voucher. This is the same test
            // WebUrl uses first.
            get { return _DocumentRef != 0; }
        }

        [Display(Name = "DocumentRef", ResourceType = typeof(GLDailyJournalLineText))]
        public int DocumentRef
        {
            get { return _DocumentRef; }
        }

        [AppEnum(EnumName = "GLTransRefType")]
        [Display(Name = "AccountType", ResourceType = typeof(GLDailyJournalText))]
        public string DCType
        {
            get
            {
                // Null when there is no counter account, so the enum's default value is never
                // shown for lines without one.
                return _DCAccount == null ? null : AppEnums.GLTransRefType.ToString((int)_DCType);
            }
        }

        [Display(Name = "DCAccount", ResourceType = typeof(GLDailyJournalText))]
        public string DCAccount
        {
            get { return _DCAccount; }
        }

        [Display(Name = "ReferenceName", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        [JsonIgnore]
        public string DCName
        {
            get
            {
                if (_DCAccount == null)
                    return null;
                // Account, Debtor and Creditor map to their own tables. Every other reference type
                // is looked up as a fixed asset (FAM).
                return ClientHelper.GetName(_CompanyId, _DCType == GLTransRefType.Account ? typeof(GLAccount) : _DCType == GLTransRefType.Debtor ? typeof(Debtor) : _DCType == GLTransRefType.Creditor ? typeof(Creditor) : typeof(FAM), _DCAccount);
            }
        }

        [JsonIgnore]
        public IdKey _DCKey
        {
            get
            {
                if (_DCAccount == null)
                    return null;
                // Uses the same type mapping as DCName, but returns the key record instead of its
                // name. WebUrl reads its RowId.
                return ClientHelper.GetRef(_CompanyId, _DCType == GLTransRefType.Account ? typeof(GLAccount) : _DCType == GLTransRefType.Debtor ? typeof(Debtor) : _DCType == GLTransRefType.Creditor ? typeof(Creditor) : typeof(FAM), _DCAccount);
            }
        }

        [Display(Name = "CompanyRegNo", ResourceType = typeof(DCAccountText))]
        [NoSQL]
        [JsonIgnore]
        public string LegalIdent
        {
            get
            {
                if (_DCAccount != null)
                {
                    // Here every type other than Account and Debtor is looked up as a Creditor.
                    // The record is then read as a GLAccount for accounts and as a DCAccount
                    // otherwise. A cast that does not match yields null through the ?. operator.
                    var obj = ClientHelper.GetRef(_CompanyId, _DCType == GLTransRefType.Account ? typeof(GLAccount) : _DCType == GLTransRefType.Debtor ? typeof(Debtor) : typeof(Creditor), _DCAccount);
                    if (obj != null)
                        return _DCType == GLTransRefType.Account ? (obj as GLAccount)?._LegalIdent : (obj as DCAccount)?._LegalIdent;
                }
                return null;
            }
        }

        [JsonIgnore]
        [Display(Name = "VatEntered", ResourceType = typeof(GLSplitAccountText))]
        public bool VatEntered
        {
            get { return _VatEntered; }
        }

        [JsonIgnore]
        [Display(Name = "Simulated", ResourceType = typeof(GLDailyJournalText))]
        public bool Simulated
        {
            // A negative journal-posted id marks a simulated posting, so no separate flag is
            // stored.
            get { return _JournalPostedId < 0; }
        }

        [Display(Name = "ReferenceNumber", ResourceType = typeof(DCOrderText))]
        public string ReferenceNumber
        {
            get { return _ReferenceNumber; }
        }

        [Display(Name = "Qty", ResourceType = typeof(ProjectTransClientText))]
        public double Qty
        {
            get { return _Qty; }
        }

        [ForeignKey(ForeignKeyTable = typeof(Project))]
        [Display(Name = "Project", ResourceType = typeof(ProjectTransClientText))]
        public string Project
        {
            get { return _Project; }
        }

        [Display(Name = "ProjectName", ResourceType = typeof(ProjectTransClientText))]
        [NoSQL]
        [JsonIgnore]
        public string ProjectName
        {
            get
            {
                // Calls the lookup even when _Project is null.
                return ClientHelper.GetName(_CompanyId, typeof(Project), _Project);
            }
        }

        [JsonIgnore]
        public bool HasNote
        {
            get
            {
                return _HasNote;
            }
        }

        [Display(Name = "Total", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        [JsonIgnore]
        public double Total
        {
            get { return _Total / 100d; }
        }

        [Display(Name = "VoucherTotal", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        [JsonIgnore]
        public double VoucherTotal
        {
            get { return _VoucherTotal / 100d; }
        }

        [Display(Name = "TotalCur", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        [JsonIgnore]
        public double TotalCur
        {
            get { return _TotalCur / 100d; }
        }

        [Display(Name = "Converted", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        [JsonIgnore]
        public double AmountConverted
        {
            // Multiplies by the rate for the transaction date and rounds to 2 decimals: a rate of
            // 7.45 on 10000 cents gives 745.
            get { return Rates != null ? Math.Round(Rates.Exchange(_Date) * (double)_AmountCent / 100d,2) : 0d; }
        }
        [JsonIgnore]
        public byte State { get { return _Reconciled || _PrimoTrans ? (byte)3 : _Void ? (byte)4 : (byte)1; } }

        /// <summary>
        /// Caches the last photo created by Image, so repeated reads do not build a new one.
        /// </summary>
        VoucherPhoto _img;
        [JsonIgnore]
        [Display(Name = "PrCategory", ResourceType = typeof(ProjectTransClientText))]
        [ForeignKey(ForeignKeyTable = typeof(PrCategory))]
        public string PrCategory { get { return _PrCategory; } }
        [Display(Name = "CategoryName", ResourceType = typeof(PrCategoryText))]
        [NoSQL]
        [JsonIgnore]
        public string CategoryName { get { return ClientHelper.GetName(_CompanyId, typeof(PrCategory), _PrCategory); } }

        [Display(Name = "Image", ResourceType = typeof(InventoryText))]
        [NoSQL]
        [JsonIgnore]
        public VoucherPhoto Image
        {
            get
            {
                // The cached photo is reused only while its DocumentRef still matches. When the
                // reference has changed, a new photo replaces the cached one.
                if (_img != null && _img.DocumentRef == _DocumentRef)
                    return _img;
                else
                    return _img = new VoucherPhoto(this, false);
            }
        }

        [JsonIgnore]
        public string WebUrl
        {
            get
            {
                // An attached document comes first: it produces a link built from the document's
                // GUID, even when the line is also a debtor invoice.
                if (_DocumentRef != 0)
                {
                    var guid = GetDocumentGuid();
                    return "https://web.ledgerdocs.example/document/ViewVoucher?" + guid.ToString();
                }
                else if (_Invoice != 0 && _DCType == GLTransRefType.Debtor)
                {
                    var numberSeries = (NumberSerie)ClientHelper.GetRef(_CompanyId, typeof(NumberSerie), _NumberSerie);
                    if (numberSeries != null && !numberSeries._IsInvoice)
                        return string.Empty;

                    var dckey = _DCKey;
                    // Without the debtor record there is no RowId for the GUID, so an empty string
                    // is returned.
                    if (dckey == null)
                        return string.Empty;

                    // The GUID combines the debtor row id, company, packed posting date, invoice
                    // number and journal id. All five must match the posted invoice.
                    var guid = DCTrans.GetGuid(dckey.RowId, _CompanyId, SmallDate.Pack(_Date), _Invoice, _JournalPostedId);
                    return "https://web.ledgerdocs.example/document/invoice?" + guid.ToString();
                }
                // Returns an empty string, not null, when neither case applies.
                return string.Empty;
            }
        }

        /// <summary>
        /// This is the only settable property. It is held on the instance alone and is excluded
        /// from JSON.
        /// </summary>
        [JsonIgnore]
        public bool DatevMarked
        { get; set; }

        /// <summary>
        /// The Reporting properties below return full client records instead of codes. Each is
        /// resolved fresh on every read through ClientHelper.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public PrCategoryClient PrCategoryRef { get { return ClientHelper.GetRefClient<PrCategoryClient>(_CompanyId, typeof(PrCategory), _PrCategory); } }
        [JsonIgnore]
        [Reporting]
        public GLAccountClient Master { get { return ClientHelper.GetRefClient<GLAccountClient>(_CompanyId, typeof(GLAccount), _Account); } }
        /// <summary>
        /// Returns a record only when the counter account is a GL account and its code is set;
        /// otherwise null. RefCreditor and RefDebtor apply the same rule to their own types.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public GLAccountClient RefOffsetAccount { get { return _DCType == GLTransRefType.Account && _DCAccount != null ? ClientHelper.GetRefClient<GLAccountClient>(_CompanyId, typeof(GLAccount), _DCAccount) : null; } }
        [JsonIgnore]
        [Reporting]
        public CreditorClient RefCreditor { get { return _DCType == GLTransRefType.Creditor && _DCAccount != null ? ClientHelper.GetRefClient<CreditorClient>(_CompanyId, typeof(Creditor), _DCAccount) : null; } }
        [JsonIgnore]
        [Reporting]
        public DebtorClient RefDebtor { get { return _DCType == GLTransRefType.Debtor && _DCAccount != null ? ClientHelper.GetRefClient<DebtorClient>(_CompanyId, typeof(Debtor), _DCAccount) : null; } }
        [JsonIgnore]
        [Reporting]
        public GLVatClient VatCode { get { return ClientHelper.GetRefClient<GLVatClient>(_CompanyId, typeof(GLVat), _Vat); } }
        [JsonIgnore]
        [Reporting]
        public NumberSerieClient RefNumberSerie { get { return ClientHelper.GetRefClient<NumberSerieClient>(_CompanyId, typeof(NumberSerie), _NumberSerie); } }
        [JsonIgnore]
        [Reporting]
        public ProjectClient ProjectRef { get { return ClientHelper.GetRefClient<ProjectClient>(_CompanyId, typeof(Project), _Project); } }
        /// <summary>
        /// Checks only the reference type, not whether _DCAccount is set, before the lookup.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public FamClient AssetRef { get { return _DCType == GLTransRefType.Asset ? ClientHelper.GetRefClient<FamClient>(_CompanyId, typeof(FAM), _DCAccount) : null; } }
        [JsonIgnore]
        [Reporting]
        public GLDailyJournalPostedClient JournalPostedRef
        {
            get
            {
                // A journal id of 0 means the line has no posted journal, so the result is null.
                if (_JournalPostedId != 0)
                {
                    var comp = Torlatec.DataModel.Company.Get(_CompanyId);
                    if (comp != null)
                    {
                        // The cache hangs off the company and is loaded in full the first time it
                        // is needed. With no global session the method returns null and leaves the
                        // cache unset, so a later call tries again.
                        if (comp.GLPosted == null)
                        {
                            if (ZenmeTor.Service.Session.GlobalSession == null)
                                return null;

                            comp.GLPosted = new IRowIdCache<GLDailyJournalPostedClient>();
                            comp.GLPosted.Load(new ZenmeTor.System.QueryAPI(ZenmeTor.Service.Session.GlobalSession, comp));
                        }
                        // Lookup by row id in the company cache. Negative ids from simulated lines
                        // are passed through unchanged.
                        return comp.GLPosted.Get(_JournalPostedId);
                    }
                }
                return null;
            }
        }
        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef
        { get { return Global.CompanyRef(_CompanyId); } }

        [JsonIgnore]
        public object CalculatedFields
        { get { return this; } }


        /// <summary>
        /// Dimensions 1 to 5 each refer to their own dimension table. The matching RefDimension
        /// properties below resolve them to client records.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLDimType1))]
        public string Dimension1
        {
            get { return _Dimension1; }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType2))]
        public string Dimension2
        {
            get { return _Dimension2; }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType3))]
        public string Dimension3
        {
            get { return _Dimension3; }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType4))]
        public string Dimension4
        {
            get { return _Dimension4; }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType5))]
        public string Dimension5
        {
            get { return _Dimension5; }
        }

        [JsonIgnore]
        [Reporting]
        public GLDimType1Client RefDimension1 { get { return ClientHelper.GetRefClient<GLDimType1Client>(_CompanyId, typeof(GLDimType1), _Dimension1); } }

        [JsonIgnore]
        [Reporting]
        public GLDimType2Client RefDimension2 { get { return ClientHelper.GetRefClient<GLDimType2Client>(_CompanyId, typeof(GLDimType2), _Dimension2); } }

        [JsonIgnore]
        [Reporting]
        public GLDimType3Client RefDimension3 { get { return ClientHelper.GetRefClient<GLDimType3Client>(_CompanyId, typeof(GLDimType3), _Dimension3); } }

        [JsonIgnore]
        [Reporting]
        public GLDimType4Client RefDimension4 { get { return ClientHelper.GetRefClient<GLDimType4Client>(_CompanyId, typeof(GLDimType4), _Dimension4); } }

        [JsonIgnore]
        [Reporting]
        public GLDimType5Client RefDimension5 { get { return ClientHelper.GetRefClient<GLDimType5Client>(_CompanyId, typeof(GLDimType5), _Dimension5); } }
    }
    /// <summary>
    /// Derives with no added members, so it behaves exactly like GLTransClient under a separate
    /// type.
    /// </summary>
    public class GLTransClientTotal : GLTransClient 
    { 
    }
}
