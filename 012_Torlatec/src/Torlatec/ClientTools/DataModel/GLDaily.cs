/*
 * Presents three kinds of stored ledger records to client screens and reports: deleted transaction
 * lines, batches of exported transactions, and VAT settlements. Each class wraps its base record
 * and exposes the base's backing fields through attributed properties that carry localized column
 * labels. GLTransDeletedClient also builds display values by looking up related accounts, debtors,
 * creditors, assets and projects through ClientHelper, keyed by the record's company id. It also
 * fills a per-company cache of posted journals on first use. The export and VAT classes raise
 * PropertyChanged from their setters, and a nested comparer orders export batches newest first.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using Torlatec.DataModel;
using Torlatec.Common;
using Torlatec.Common.Utility;
using ZenmeTor.System;
using Newtonsoft.Json;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Read-only view of one deleted transaction line. The ClientTable attribute sets all three of
    /// its insert, update and delete flags to false, and every property has only a getter. Many
    /// properties do no more than return a base field, while the rest compute their value on each
    /// read, often through a ClientHelper lookup.
    /// </summary>
    [ClientTable(LabelKey = "DeletedTransactions", CanDelete = false, CanUpdate = false, CanInsert = false)]
    public class GLTransDeletedClient : Torlatec.DataModel.GLTransDeleted
    {
        /// <summary>
        /// ToLocalTime converts from UTC unless the stored value's Kind is already Local. An
        /// Unspecified kind is treated as UTC, so every read shifts the value by the machine's
        /// current offset.
        /// </summary>
        [Display(Name = "Deleted", ResourceType = typeof(GLDailyJournalText))]
        [Key]
        public DateTime Time
        {
            get
            {
                return _Time.ToLocalTime();
            }
        }

        [Display(Name = "Date", ResourceType = typeof(GLDailyJournalText))]
        [Key]
        public DateTime Date
        {
            get { return _Date; }
        }

        [Display(Name = "Account", ResourceType = typeof(GLDailyJournalText))]
        [ForeignKey(ForeignKeyTable = typeof(GLAccount)), Key]
        public string Account
        {
            get { return _Account; }
        }

        [Display(Name = "Name", ResourceType = typeof(GLTableText))]
        [JsonIgnore]
        public string Name
        {
            // Resolves the account's display name on every read, using the company id and the
            // account number. Text falls back to this value when it has nothing else to show.
            get { return ClientHelper.GetName(_CompanyId, typeof(GLAccount), _Account); }
        }

        [Display(Name = "AccountType", ResourceType = typeof(GLTableText))]
        [AppEnum(EnumName = "GLAccountTypes")]
        [JsonIgnore]
        public string AccountType
        {
            get
            {
                // Null when the account cannot be resolved. When the reference is a GLAccount, the
                // raw account-type byte is read directly. Any other reference type has its
                // AccountType property read by name and converted to a byte before the enum text
                // lookup.
                var acc = ClientHelper.GetRef(_CompanyId, typeof(GLAccount), _Account);
                if (acc != null)
                {
                    var enInt = acc is GLAccount acc1 ? acc1._AccountType : Convert.ToByte(ClientHelper.GetProperty(acc, "AccountType"));
                    return AppEnums.GLAccountTypes.ToString(enInt);
                }
                return null;
            }
        }

        [Display(Name = "Voucher", ResourceType = typeof(GLDailyJournalText)), Key]
        public int Voucher
        {
            get
            {
                return _Voucher;
            }
        }
        [Display(Name = "VoucherLine", ResourceType = typeof(GLDailyJournalText)), Key]
        public int VoucherLine
        {
            get
            {
                return _VoucherLine;
            }
        }
        [Display(Name = "Invoice", ResourceType = typeof(GLDailyJournalText))]
        public int Invoice
        {
            get
            {
                return _Invoice;
            }
        }

        [Display(Name = "JournalPostedId", ResourceType = typeof(GLDailyJournalText)), Key]
        public int JournalPostedId
        {
            get { return _JournalPostedId; }
        }

        [Display(Name = "Amount", ResourceType = typeof(GLDailyJournalText))]
        public double Amount
        {
            get { return _Amount; }
        }

        /// <summary>
        /// Splits the signed amount into two non-negative columns. For example, 250 gives Debit 250
        /// and Credit 0, while -80 gives Debit 0 and Credit 80. Zero gives 0 in both.
        /// </summary>
        [Display(Name = "Debit", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        [JsonIgnore]
        public double Debit
        {
            get { return _Amount > 0d ? _Amount : 0d; }
        }

        [Display(Name = "Credit", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        [JsonIgnore]
        public double Credit
        {
            get { return _Amount < 0d ? -_Amount : 0d; }
        }

        /// <summary>
        /// Builds a description in two stages. First a base text is chosen: the stored text if
        /// there is one, otherwise a name derived from the offset account. That base is then
        /// combined with the transaction type.
        /// </summary>
        [Display(Name = "Text", ResourceType = typeof(GLDailyJournalText))]
        public string Text
        {
            get
            {
                string DCName;
                // A stored text always wins, and no offset-account lookup is done. This also
                // affects the join format used at the end of the getter.
                if (_Text != null) DCName = _Text;
                else
                {
                    if (_DCAccount != null)
                    {
                        switch (_DCType)
                        {
                            // When the debtor has no resolvable name, the localized "Debtor" label
                            // and the raw account number are used instead. The invoice number is
                            // appended whenever it is non-zero. For example, an unknown debtor
                            // 5001 with invoice 1042 gives "Debtor: 5001, Invoice: 1042" (labels
                            // localized).
                            case GLTransRefType.Debtor:
                                var acc = ClientHelper.GetName(_CompanyId, typeof(Debtor), _DCAccount);
                                if (acc == null)
                                {
                                    if (_Invoice != 0)
                                        DCName = StringBuilderReuse.Create(Torlatec.ClientTools.Localization.lookup("Debtor")).Append(':').Append(' ').Append(_DCAccount).Append(',').Append(' ').Append(Torlatec.ClientTools.Localization.lookup("Invoice")).Append(':').Append(' ').Append(_Invoice).ToStringAndRelease();
                                    else
                                        DCName = Torlatec.ClientTools.Localization.lookup("Debtor") + ": " + _DCAccount;
                                }
                                else
                                    if (_Invoice != 0)
                                    DCName = StringBuilderReuse.Create(acc).Append(',').Append(' ').Append(Torlatec.ClientTools.Localization.lookup("Invoice")).Append(':').Append(' ').Append(_Invoice).ToStringAndRelease();
                                else
                                    DCName = acc;
                                break;
                            // Mirrors the debtor case, using the Creditor table and the Creditor
                            // label.
                            case GLTransRefType.Creditor:
                                var acc1 = ClientHelper.GetName(_CompanyId, typeof(Creditor), _DCAccount);
                                if (acc1 == null)
                                {
                                    if (_Invoice != 0)
                                        DCName = StringBuilderReuse.Create(Torlatec.ClientTools.Localization.lookup("Creditor")).Append(':').Append(' ').Append(_DCAccount).Append(',').Append(' ').Append(Torlatec.ClientTools.Localization.lookup("Invoice")).Append(':').Append(' ').Append(_Invoice).ToStringAndRelease();
                                    else
                                        DCName = Torlatec.ClientTools.Localization.lookup("Creditor") + ": " + _DCAccount;
                                }
                                else
                                    if (_Invoice != 0)
                                    DCName = StringBuilderReuse.Create(acc1).Append(',').Append(' ').Append(Torlatec.ClientTools.Localization.lookup("Invoice")).Append(':').Append(' ').Append(_Invoice).ToStringAndRelease();
                                else
                                    DCName = acc1;
                                break;
                            // Assets never get an invoice suffix. The text is the referenced
                            // record's key followed by its key name, or null when the asset is not
                            // found.
                            case GLTransRefType.Asset:
                                var rec = ClientHelper.GetRef(_CompanyId, typeof(FAM), _DCAccount);
                                if (rec == null)
                                    DCName = null;
                                else
                                    DCName = rec.KeyStr + ", " + rec.KeyName;
                                break;
                            // Any reference type other than Debtor, Creditor and Asset is looked
                            // up as a GL account. An unresolvable account yields null, with no
                            // fallback label.
                            default:
                                var gl = ClientHelper.GetName(_CompanyId, typeof(GLAccount), _DCAccount);
                                if (gl == null)
                                    DCName = null;
                                else
                                {
                                    if (_Invoice != 0)
                                        DCName = StringBuilderReuse.Create(gl).Append(',').Append(' ').Append(Torlatec.ClientTools.Localization.lookup("Invoice")).Append(':').Append(' ').Append(_Invoice).ToStringAndRelease();
                                    else
                                        DCName = gl;
                                }
                                break;
                        }
                    }
                    else
                        DCName = null;
                }

                // Combines the base text with the transaction type. With no type, the base text is
                // returned, or the account Name when the base is null. With a type but no base,
                // only the type is returned. For example, stored text "Paid" with type "Fee" gives
                // "Paid Fee". A derived name "Acme, Invoice: 7" with type "Payment" gives
                // "Payment, Acme, Invoice: 7".
                if (_TransType == null)
                    return DCName ?? Name;

                if (DCName == null)
                    return _TransType;

                if (_Text != null)
                    return DCName + ' ' + _TransType;

                return _TransType + ", " + DCName;
            }
        }

        [Display(Name = "Origin", ResourceType = typeof(GLDailyJournalText))]
        [AppEnum(EnumName = "LedgerPostingTypes")]
        public string Origin
        {
            get
            {
                // The stored origin value is cast to int to index the LedgerPostingTypes enum
                // text.
                return AppEnums.LedgerPostingTypes.ToString((int)_Origin);
            }
        }

        [Display(Name = "Vat", ResourceType = typeof(GLDailyJournalText))]
        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        public string Vat
        {
            get { return _Vat; }
        }

        [Display(Name = "TransType", ResourceType = typeof(GLDailyJournalText))]
        [ForeignKey(ForeignKeyTable = typeof(GLTransType))]
        public string TransType
        {
            get { return _TransType; }
        }
        [Display(Name = "Currency", ResourceType = typeof
            (GLDailyJournalText))]
        [AppEnum(EnumName = "Currencies")]
        public string Currency
        {
            get
            {
                // A currency code of 0 is shown as empty (null) rather than as an enum name.
                if (_Currency == 0)
                    return null;

                return AppEnums.Currencies.ToString((int)_Currency);
            }
        }
        [Display(Name = "AmountCur", ResourceType = typeof(GLDailyJournalText))]
        public double AmountCur
        {
            get { return _AmountCur; }
        }

        [Display(Name = "DebitCur", ResourceType = typeof(GLDailyJournalText))]
        [JsonIgnore]
        [NoSQL]
        public double DebitCur
        {
            // Same sign split as Debit and Credit, applied to the currency amount.
            get { return _AmountCur > 0d ? _AmountCur : 0d; }
        }

        [Display(Name = "CreditCur", ResourceType = typeof(GLDailyJournalText))]
        [JsonIgnore]
        [NoSQL]
        public double CreditCur
        {
            get { return _AmountCur < 0d ? -_AmountCur : 0d; }
        }

        [Display(Name = "VatAmount", ResourceType = typeof(GLDailyJournalText))]
        public double AmountVat
        {
            get { return _AmountVat; }
        }

        [Display(Name = "AmountBase", ResourceType = typeof(GLDailyJournalText))]
        public double AmountBase
        {
            get { return _AmountBase; }
        }

        [Display(Name = "HasVoucher", ResourceType = typeof(GLDailyJournalText))]
        [JsonIgnore]
        [NoSQL]
        public bool HasVoucher
        {
            // True when a document is attached. It is also true for a debtor line that has both a
            // non-zero invoice number and a debtor account, even without a document.
            get { return (_DocumentRef != 0 || (_Invoice != 0 && _DCType == GLTransRefType.Debtor && _DCAccount != null)); }
        }

        [Display(Name = "DocumentRef", ResourceType = typeof(GLDailyJournalLineText))]
        public int DocumentRef
        {
            get
            {
                return _DocumentRef;
            }
        }

        [Display(Name = "AccountType", ResourceType = typeof(GLDailyJournalText)), AppEnum(EnumName = "GLTransRefType")]
        public string DCType
        {
            get
            {
                // Without an offset account the type is shown as null, whatever value _DCType
                // holds.
                if (_DCAccount == null)
                    return null;
                return AppEnums.GLTransRefType.ToString((int)_DCType);
            }
        }

        [Display(Name = "DCAccount", ResourceType = typeof(GLDailyJournalText))]
        public string DCAccount
        {
            get { return _DCAccount; }
        }

        [Display(Name = "ReferenceName", ResourceType = typeof(GLDailyJournalText))]
        [JsonIgnore]
        [NoSQL]
        public string DCName
        {
            get
            {
                if (_DCAccount == null)
                    return null;

                // Maps the reference type to a table: GLAccount, Debtor and Creditor map to their
                // own tables, and every other value is treated as an asset (FAM). Note that Text's
                // default branch treats unknown types as GL accounts instead.
                var type = _DCType == GLTransRefType.GLAccount ? typeof(GLAccount) :
                    (_DCType == GLTransRefType.Debtor ? typeof(Debtor) :
                    (_DCType == GLTransRefType.Creditor ? typeof(Creditor) : typeof(FAM)));

                return ClientHelper.GetName(_CompanyId, type, _DCAccount);
            }
        }

        [Display(Name = "CompanyRegNo", ResourceType = typeof(DCAccountText))]
        [JsonIgnore]
        [NoSQL]
        public string LegalIdent
        {
            get
            {
                if (_DCAccount != null)
                {
                    // Types other than GLAccount and Debtor are looked up in the Creditor table.
                    // The fetched record is cast with "as", so a record of an unexpected type
                    // yields null instead of throwing.
                    var type = _DCType == GLTransRefType.GLAccount ? typeof(GLAccount) :
                    (_DCType == GLTransRefType.Debtor ? typeof(Debtor) : typeof(Creditor));

                    var parent = ClientHelper.GetRef(_CompanyId, type, _DCAccount);
                    if (parent != null)
                    {
                        if (_DCType == GLTransRefType.GLAccount)
                            return (parent as GLAccount)?._LegalIdent;
                        else
                            return (parent as DCAccount)?._LegalIdent;
                    }
                }
                return null;
            }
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

        [Display(Name = "Project", ResourceType = typeof(ProjectTransClientText)), ForeignKey(ForeignKeyTable = typeof(Project))]
        public string Project
        {
            get { return _Project; }
        }

        [Display(Name = "ProjectName", ResourceType = typeof(ProjectTransClientText))]
        [JsonIgnore]
        [NoSQL]
        public string ProjectName
        {
            get
            {
                // Resolves the project name on every read, using the company id and the stored
                // project key.
                return ClientHelper.GetName(_CompanyId, typeof(Project), _Project);
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType1))]
        public string Dimension1
        {
            get { return _Dim1; }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType2))]
        public string Dimension2
        {
            get { return _Dim2; }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType3))]
        public string Dimension3
        {
            get { return _Dim3; }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType4))]
        public string Dimension4
        {
            get { return _Dim4; }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType5))]
        public string Dimension5
        {
            get { return _Dim5; }
        }

        /// <summary>
        /// Uses the same document-reference test as HasVoucher, but without the debtor-invoice
        /// case.
        /// </summary>
        [JsonIgnore]
        public bool HasNote
        {
            get { return (_DocumentRef != 0); }
        }

        [JsonIgnore]
        [Reporting]
        public GLAccountClient Master
        {
            // The following Ref properties return client objects for reporting. Master always
            // resolves the line's own GL account.
            get { return ClientHelper.GetRefClient<GLAccountClient>(_CompanyId, typeof(GLAccount), _Account); }
        }

        [JsonIgnore]
        [Reporting]
        public GLAccountClient RefOffsetAccount
        {
            get
            {
                // Each offset reference resolves only when the line's reference type matches and
                // an account number is present. Otherwise it returns null, so at most one of these
                // properties is non-null for a given line.
                if (_DCType == GLTransRefType.GLAccount && _DCAccount != null)
                    return ClientHelper.GetRefClient<GLAccountClient>(_CompanyId, typeof(GLAccount), _DCAccount);
                return null;
            }
        }

        [JsonIgnore]
        [Reporting]
        public CreditorClient RefCreditor
        {
            get
            {
                if (_DCType == GLTransRefType.Creditor && _DCAccount != null)
                    return ClientHelper.GetRefClient<CreditorClient>(_CompanyId, typeof(Creditor), _DCAccount);
                return null;
            }
        }

        [JsonIgnore]
        [Reporting]
        public DebtorClient RefDebtor
        {
            get
            {
                if (_DCType == GLTransRefType.Debtor && _DCAccount != null)
                    return ClientHelper.GetRefClient<DebtorClient>(_CompanyId, typeof(Debtor), _DCAccount);
                return null;
            }
        }

        [JsonIgnore]
        [Reporting]
        public GLVatClient VatCode
        {
            get { return ClientHelper.GetRefClient<GLVatClient>(_CompanyId, typeof(GLVat), _Vat); }
        }

        [JsonIgnore]
        [Reporting]
        public ProjectClient ProjectRef
        {
            get { return ClientHelper.GetRefClient<ProjectClient>(_CompanyId, typeof(Project), _Project); }
        }

        [JsonIgnore]
        [Reporting]
        public FamClient AssetRef
        {
            get
            {
                // Unlike the other Ref properties, this one checks only the reference type before
                // the lookup.
                if (_DCType == GLTransRefType.Asset)
                    return ClientHelper.GetRefClient<FamClient>(_CompanyId, typeof(FAM), _DCAccount);
                return null;
            }
        }

        [JsonIgnore]
        [Reporting]
        public GLDailyJournalPostedClient JournalPostedRef
        {
            get 
            {
                // An id of 0 means no posted journal and returns null. The cached journals are
                // held on the Company object, so all lines of one company share a single load.
                if (_JournalPostedId != 0)
                {
                    var company = Company.Get(_CompanyId);
                    if (company != null)
                    {
                        if (company.GLPosted == null)
                        {
                            // Without a global session the cache is left unset and null is
                            // returned. A later read will therefore try again to create and load
                            // it.
                            if (ZenmeTor.Service.Session.GlobalSession == null)
                                return null;
                            // The cache is assigned before it is loaded. Get is then called on it
                            // directly, with no check that the load filled it.
                            company.GLPosted = new IRowIdCache<GLDailyJournalPostedClient>();
                            company.GLPosted.Load(new QueryAPI(ZenmeTor.Service.Session.GlobalSession, company));
                        }
                        return company.GLPosted.Get(_JournalPostedId);
                    }
                }
                return null;
            }
        }

        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef
        {
            get { return Global.CompanyRef(_CompanyId); }
        }
        [JsonIgnore]
        public object CalculatedFields { get { return this; } }
    }

    /// <summary>
    /// Supplies the resource strings that the Display attributes on the export and VAT classes
    /// refer to by name. Each getter performs a fresh localization lookup on every read.
    /// </summary>
    public class GLTransExportedClientText
    {
        static public string FromDate { get { return Localization.lookup("FromDate"); } }
        static public string ToDate { get { return Localization.lookup("ToDate"); } }
        static public string Lines { get { return Localization.lookup("Lines"); } }
        /// <summary>
        /// Inserts the localized "JournalPostedId" label into the "FromOBJ" template.
        /// MaxJournalPostedId below does the same with "ToOBJ".
        /// </summary>
        static public string MinJournalPostedId { get { return string.Format(Localization.lookup("FromOBJ"), Localization.lookup("JournalPostedId")); } }
        static public string MaxJournalPostedId { get { return string.Format(Localization.lookup("ToOBJ"), Localization.lookup("JournalPostedId")); } }
        static public string ExportedBy { get { return Localization.lookup("ExportedBy"); } }
        /// <summary>
        /// Uses the same localization key as ExportedBy, so the numeric id column and the user-name
        /// column show the same heading.
        /// </summary>
        static public string ExportedByUser { get { return Localization.lookup("ExportedBy"); } }
        static public string Exported { get { return Localization.lookup("Exported"); } }
        static public string Comment { get { return Localization.lookup("Comment"); } }
        static public string UploadedAt { get { return Localization.lookup("UploadedAt"); } }
        static public string Created { get { return Localization.lookup("Created"); } }
        static public string ValidTo { get { return Localization.lookup("ValidTo"); } }
        static public string SuppVersion { get { return Localization.lookup("Version"); } }
    }

    /// <summary>
    /// Editable view of one export batch. Each setter writes the base field and then raises
    /// PropertyChanged with the property's name, so bound views refresh.
    /// </summary>
    public class GLTransExportedClient: GLTransExported, INotifyPropertyChanged
    {
        [Display(Name = "FromDate", ResourceType = typeof(GLTransExportedClientText))]
        public DateTime FromDate
        {
            get { return _FromDate; }
            set { _FromDate = value; NotifyPropertyChanged("FromDate"); }
        }

        [Display(Name = "ToDate", ResourceType = typeof(GLTransExportedClientText)), Key]
        public DateTime ToDate
        {
            get { return _ToDate; }
            set { _ToDate = value; NotifyPropertyChanged("ToDate"); }
        }

        [Display(Name = "Lines", ResourceType = typeof(GLTransExportedClientText))]
        public int Lines
        {
            get { return _Lines; }
            set { _Lines = value; NotifyPropertyChanged("Lines"); }
        }

        [Display(Name = "MaxJournalPostedId", ResourceType = typeof(GLTransExportedClientText))]
        public int MaxJournalPostedId
        {
            get { return _MaxJournalPostedId; }
            set { _MaxJournalPostedId = value; NotifyPropertyChanged("MaxJournalPostedId"); }
        }
        [Display(Name = "MinJournalPostedId", ResourceType = typeof(GLTransExportedClientText))]
        public int MinJournalPostedId
        {
            get { return _MinJournalPostedId; }
            set { _MinJournalPostedId = value; NotifyPropertyChanged("MinJournalPostedId"); }
        }

        [Display(Name = "ExportedBy", ResourceType = typeof(GLTransExportedClientText))]
        public int ExportedBy
        {
            get { return _ExportedBy; }
        }

        [Display(Name = "ExportedBy", ResourceType = typeof(GLTransExportedClientText))]
        public string ExportedByUser
        {
            get { return _ExportedByUser; }
        }

        [Display(Name = "SuppVersion", ResourceType = typeof(GLTransExportedClientText)), Key]
        public int SuppVersion
        {
            get { return _SuppVersion; }
            // The setter narrows the value to a byte. In the default unchecked context, values
            // outside 0..255 wrap around: for example, 300 is stored as 44.
            set { _SuppVersion = (byte)value; NotifyPropertyChanged("SuppVersion"); }
        }

        [Display(Name = "Exported", ResourceType = typeof(GLTransExportedClientText))]
        public DateTime Exported
        {
            get { return _Exported; }
            set { _Exported = value; NotifyPropertyChanged("Exported"); }
        }

        [Display(Name = "Comment", ResourceType = typeof(GLTransExportedClientText))]
        public string Comment
        {
            get { return _Comment; }
            set { _Comment = value; NotifyPropertyChanged("Comment"); }
        }

        /// <summary>
        /// This Display attribute has no ResourceType, so its Name string is used as the label as
        /// it stands, not as a localization key. The same applies to the next two properties.
        /// </summary>
        [Display(Name = "SendToDatevEXTF")]
        public string SendToDatevEXTF
        {
            get { return _SendToDatevEXTF; }
            set { _SendToDatevEXTF = value; NotifyPropertyChanged("SendToDatevEXTF"); }
        }

        [Display(Name = "SendToDatevDOC")]
        public string SendToDatevDOC
        {
            get { return _SendToDatevDOC; }
            set { _SendToDatevDOC = value; NotifyPropertyChanged("SendToDatevDOC"); }
        }

        [Display(Name = "Belegbilderservice")]
        public string DatevService
        {
            get 
            {
                // Translates the numeric service setting into a label. Code 3 joins the labels of
                // codes 1 and 2 with " & ", and any code outside 0..3 yields null.
                switch (_DatevService)
                {
                    case 0: return Localization.lookup("None");
                    case 1: return Localization.lookup("PostedTransactions");
                    case 2: return Localization.lookup("Vouchers");
                    case 3: return Localization.lookup("PostedTransactions") + " & " + Localization.lookup("Vouchers");
                }
                return null;
            }
        }

        /// <summary>
        /// Orders export batches by ToDate descending, then by SuppVersion descending. Because y is
        /// compared against x, later dates sort first. For equal dates with versions 2 (x) and 5
        /// (y), the result is 5 - 2 = 3, so x sorts after y. The byte versions keep the difference
        /// within -255..255.
        /// </summary>
        public class Sort : System.Collections.IComparer
        {
            public int Compare(object x, object y)
            {
                var xd = x as Torlatec.DataModel.GLTransExported;
                var yd = y as Torlatec.DataModel.GLTransExported;

                var diff = DateTime.Compare(yd._ToDate, xd._ToDate);
                if (diff != 0)
                    return diff;

                return yd._SuppVersion - xd._SuppVersion;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event only when at least one handler is attached. The property name passed in
        /// must match the property's own name for bindings to react.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Read-only listing of VAT settlements. The ClientTable attribute sets all three of its edit
    /// flags to false, but several properties still have setters that update the base field and
    /// raise PropertyChanged.
    /// </summary>
    [ClientTable(LabelKey = "VATsettlements", CanDelete = false, CanInsert = false, CanUpdate = false)]
    public class GLVatReportedClient : GLVatReported, INotifyPropertyChanged
    {
        [Display(Name = "FromDate", ResourceType = typeof(GLTransExportedClientText))]
        public DateTime FromDate
        {
            get { return _FromDate; }
            set { _FromDate = value; NotifyPropertyChanged("FromDate"); }
        }

        [Display(Name = "ToDate", ResourceType = typeof(GLTransExportedClientText)), Key]
        public DateTime ToDate
        {
            get { return _ToDate; }
            set { _ToDate = value; NotifyPropertyChanged("ToDate"); }
        }

        [Display(Name = "MaxJournalPostedId", ResourceType = typeof(GLTransExportedClientText))]
        public int MaxJournalPostedId
        {
            get { return _MaxJournalPostedId; }
            set { _MaxJournalPostedId = value; NotifyPropertyChanged("MaxJournalPostedId"); }
        }

        [Display(Name = "JournalPostedId", ResourceType = typeof(GLDailyJournalText))]
        public int JournalPostedId
        {
            get { return _JournalPostedId; }
            set { _JournalPostedId = value; NotifyPropertyChanged("JournalPostedId"); }
        }

        /// <summary>
        /// CreatedBy and CreatedByUser share one label: the first returns the numeric id and the
        /// second returns the stored user name.
        /// </summary>
        [Display(Name = "CreatedBy", ResourceType = typeof(UserClientText))]
        public int CreatedBy
        {
            get { return _CreatedBy; }
        }

        [Display(Name = "CreatedBy", ResourceType = typeof(UserClientText))]
        public string CreatedByUser
        {
            get { return _CreatedByUser; }
        }

        [Display(Name = "Comment", ResourceType = typeof(GLTransExportedClientText))]
        public string Comment
        {
            get { return _Comment; }
            set { _Comment = value; NotifyPropertyChanged("Comment"); }
        }

        [Display(Name = "UploadedAt", ResourceType = typeof(GLTransExportedClientText))]
        public DateTime UploadedAt
        {
            get { return _UploadedAt; }
        }

        [Display(Name = "Created", ResourceType = typeof(GLTransExportedClientText))]
        public DateTime Created
        {
            get { return _Created; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Uses the same null-checked raise as the export class. The property name passed in must
        /// match the property's own name for bindings to react.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
