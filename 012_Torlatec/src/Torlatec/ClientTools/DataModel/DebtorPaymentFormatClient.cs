 /*
  * Holds the client-side settings for several payment formats. There are ISO 20022 creditor
  * variants for SE, UK, LT and CH, and debtor formats for Iceland, Nets and SEPA, plus the
  * bindable debtor base class. Each subclass exposes its extra settings as properties whose
  * setters raise PropertyChanged, and packs those settings into a byte blob in _Data. saveFields
  * builds the blob and then calls base.saveFields. loadFields calls base.loadFields first and then
  * unpacks _Data. Every blob starts with a version number, lists its fields in a fixed order and
  * ends with a zero byte. Loading reads a newer field only when the stored version is high enough,
  * so blobs written by an older layout leave later fields at their current values.
  */
 using System;
 using Torlatec.Common;
 using Torlatec.DataModel;
 using System.ComponentModel.DataAnnotations;
 using Torlatec.ClientTools.DataModel;

#nullable enable
namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Swedish ISO 20022 creditor setup. Its blob is at version 2 and holds Code, then Bank as one
    /// byte, then BatchBooking, then TestMarked; loadFields must read them in that same order.
    /// </summary>
    public class CreditorPaymentFormatClientISOSE : CreditorPaymentFormatClient
    {
        /// <summary>
        /// The backing fields are public. Assigning one directly, as loadFields does, skips the
        /// PropertyChanged notification that the matching property setter raises.
        /// </summary>
        public string? _Code;
        [Display(Name = "Code", ResourceType=typeof(PaymentFormatText))]
        public string? Code { get { return _Code; } set { _Code = value; NotifyPropertyChanged("Code"); } }

        /// <summary>
        /// Saved as a single byte, so only the low byte of the seBank value survives a save/load
        /// round trip.
        /// </summary>
        public seBank _Bank;
        [Display(Name = "Bank", ResourceType = typeof(PaymentFormatText))]
        public seBank Bank { get { return _Bank; } set { _Bank = value; NotifyPropertyChanged("Bank"); } }

        public bool _TestMarked;
        [Display(Name = "TestMarked", ResourceType = typeof(PaymentFormatText))]
        public bool TestMarked { get { return _TestMarked; } set { _TestMarked = value; NotifyPropertyChanged("TestMarked"); } }

        public bool _BatchBooking;
        [Display(Name = "BatchBooking", ResourceType = typeof(PaymentFormatText))]
        public bool BatchBooking { get { return _BatchBooking; } set { _BatchBooking = value; NotifyPropertyChanged("BatchBooking"); } }

        /// <summary>
        /// Returns the creditor format type this subclass represents.
        /// </summary>
        public override ExportFormatType __CreditorSetupType() { return ExportFormatType.ISO20022_SE; }

        /// <summary>
        /// The settings are packed into _Data before base.saveFields is called. Anything the base
        /// writes from _Data therefore reflects the current property values.
        /// </summary>
        public override void saveFields(CustomWriter wOrg, int SaveVersion)
        {
            var w = StreamingManagerReuse.Create(wOrg.CompanyId);
            // Version 2 added BatchBooking and TestMarked after Code and Bank. When appending a
            // field, raise this number and add a matching version guard in loadFields.
            StreamingManager.writeNum(2, w);
            Streaming.writeString(_Code, w);
            w.write((byte)_Bank);
            w.write(_BatchBooking);
            w.write(_TestMarked);

            // Trailing zero byte closes the blob; loadFields stops reading before it.
            w.writeByte0();
            // The writer's contents become the new _Data, and w is not used after this call.
            _Data = w.ToByteArrayAndExit(0);

            base.saveFields(wOrg, SaveVersion);
        }
        public override void loadFields(CustomReader rOrg, int SavedWithVersion)
        {
            // base.loadFields runs first because the checks below read _SetupType and _Data, which
            // must hold the loaded values.
            base.loadFields(rOrg, SavedWithVersion);
            // A blob stored under another setup type has a different field layout, so it is not
            // parsed here.
            if (_SetupType != __SetupType())
                return;
            if (_Data == null)
                return;

            // The reader comes from the reuse pool, so every exit path after this line calls
            // Release.
            var r = StreamingManagerReuse.Create(_Data, rOrg.CompanyId);
            var version = r.readNum();
            // A version below 1 marks a blob with no usable fields; the reader is released and all
            // settings keep their values.
            if (version < 1)
            {
                r.Release();
                return;
            }
            _Code = r.readString();
            _Bank = (seBank)r.readByte();
            // Version 1 blobs end after Bank, so BatchBooking and TestMarked keep their current
            // values (false on a new object).
            if (version >= 2)
            {
                _BatchBooking = r.readBoolean();
                _TestMarked = r.readBoolean();
            }
            r.Release();
        }

    }


    /// <summary>
    /// UK ISO 20022 creditor setup whose blob, at version 1, holds Bank as a byte and then
    /// BatchBooking.
    /// </summary>
    public class CreditorPaymentFormatClientISOUK : CreditorPaymentFormatClient
    {
        public ukBank _Bank;
        [Display(Name = "Bank", ResourceType = typeof(PaymentFormatText))]
        public ukBank Bank { get { return _Bank; } set { _Bank = value; NotifyPropertyChanged("Bank"); } }

        public bool _BatchBooking;
        [Display(Name = "BatchBooking", ResourceType = typeof(PaymentFormatText))]
        public bool BatchBooking { get { return _BatchBooking; } set { _BatchBooking = value; NotifyPropertyChanged("BatchBooking"); } }

        public override ExportFormatType __CreditorSetupType() { return ExportFormatType.ISO20022_UK; }

        public override void saveFields(CustomWriter wOrg, int SaveVersion)
        {
            var w = StreamingManagerReuse.Create(wOrg.CompanyId);
            // Blob version 1: Bank byte, BatchBooking flag, terminator.
            StreamingManager.writeNum(1, w);
            w.write((byte)_Bank);
            w.write(_BatchBooking);
            w.writeByte0();

            _Data = w.ToByteArrayAndExit(0);

            base.saveFields(wOrg, SaveVersion);
        }

        public override void loadFields(CustomReader rOrg, int SavedWithVersion)
        {
            base.loadFields(rOrg, SavedWithVersion);
            if (_SetupType != __SetupType())
                return;
            if (_Data == null)
                return;

            var r = StreamingManagerReuse.Create(_Data, rOrg.CompanyId);
            // Only version exactly 1 is parsed; a blob of any other version leaves Bank and
            // BatchBooking untouched. Raising the saved version therefore also requires changing
            // this test.
            if (r.readNum() == 1)
            {
                _Bank = (ukBank)r.readByte();
                _BatchBooking = r.readBoolean();
            }
            r.Release();
        }

    }

    /// <summary>
    /// Lithuanian ISO 20022 creditor setup whose blob, at version 1, holds only the Bank byte.
    /// </summary>
    public class CreditorPaymentFormatClientISOLT : CreditorPaymentFormatClient
    {
        public ltBank _Bank;
        [Display(Name = "Bank", ResourceType = typeof(PaymentFormatText))]
        public ltBank Bank { get { return _Bank; } set { _Bank = value; NotifyPropertyChanged("Bank"); } }

        public override ExportFormatType __CreditorSetupType() { return ExportFormatType.ISO20022_LT; }


        public override void saveFields(CustomWriter wOrg, int SaveVersion)
        {
            var w = StreamingManagerReuse.Create(wOrg.CompanyId);
            // Blob version 1: Bank byte followed by the terminator.
            StreamingManager.writeNum(1, w);
            w.write((byte)_Bank);
            w.writeByte0();

            _Data = w.ToByteArrayAndExit(0);

            base.saveFields(wOrg, SaveVersion);
        }

        public override void loadFields(CustomReader rOrg, int SavedWithVersion)
        {
            base.loadFields(rOrg, SavedWithVersion);
            if (_SetupType != __SetupType())
                return;
            if (_Data == null)
                return;
            
            var r = StreamingManagerReuse.Create(_Data, rOrg.CompanyId);
            // The version is read through StreamingManager.readNum here, where the SE and UK
            // loaders call r.readNum directly.
            var version = StreamingManager.readNum(r);
            // Only version 1 is parsed; for any other version Bank stays as it was, but the reader
            // is still released below.
            if (version == 1)
                _Bank = (ltBank)r.readByte();
            r.Release();
        }

    }

    /// <summary>
    /// Swiss ISO 20022 creditor setup whose blob, at version 1, holds Bank and then BatchBooking.
    /// </summary>
    public class CreditorPaymentFormatClientISOCH : CreditorPaymentFormatClient
    {
        public chBank _Bank;
        [Display(Name = "Bank", ResourceType = typeof(PaymentFormatText))]
        public chBank Bank { get { return _Bank; } set { _Bank = value; NotifyPropertyChanged("Bank"); } }

        public bool _BatchBooking;
        [Display(Name = "BatchBooking", ResourceType = typeof(PaymentFormatText))]
        public bool BatchBooking { get { return _BatchBooking; } set { _BatchBooking = value; NotifyPropertyChanged("BatchBooking"); } }

        public override ExportFormatType __CreditorSetupType() { return ExportFormatType.ISO20022_CH; }

        public override void saveFields(CustomWriter wOrg, int SaveVersion)
        {
            var w = StreamingManagerReuse.Create(wOrg.CompanyId);
            // Blob version 1: Bank byte, BatchBooking flag, terminator.
            StreamingManager.writeNum(1, w);
            w.write((byte)_Bank);
            w.write(_BatchBooking);
            w.writeByte0();
            _Data = w.ToByteArrayAndExit(0);

            base.saveFields(wOrg, SaveVersion);
        }
        public override void loadFields(CustomReader rOrg, int SavedWithVersion)
        {
            base.loadFields(rOrg, SavedWithVersion);
            if (_SetupType != __SetupType())
                return;
            if (_Data == null)
                return;

            var r = StreamingManagerReuse.Create(_Data, rOrg.CompanyId);
            var version = StreamingManager.readNum(r);
            // Unlike the UK loader, any version of 1 or more is parsed with the version 1 layout,
            // so appended fields would simply be left unread.
            if (version < 1)
            {
                r.Release();
                return;
            }
            _Bank = (chBank)r.readByte();
            _BatchBooking = r.readBoolean();
            r.Release();
        }

    }

    /// <summary>
    /// Icelandic debtor setup storing a bank, three GL account references, clearing-bank and
    /// identification strings, and three 64-bit numbers. MinAmount was added in blob version 2.
    /// </summary>
    public class DebtorPaymentFormatClientIceland : DebtorPaymentFormatClient
    {
        public string? _RecievedDefaultInterestAccount;
        /// <summary>
        /// ForeignKey ties the value to the GLAccount table; the same holds for CapitalAccount and
        /// ClaimFeeAccount.
        /// </summary>
        [Display(Name = "RecievedDefaultInterestAccount", ResourceType = typeof(PaymentFormatText))]
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        public string? RecievedDefaultInterestAccount { get { return _RecievedDefaultInterestAccount; } set { _RecievedDefaultInterestAccount = value; NotifyPropertyChanged("RecievedDefaultInterestAccount"); } }

        public string? _CapitalAccount;
        [Display(Name = "CapitalAccount", ResourceType = typeof(PaymentFormatText))]
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        public string? CapitalAccount { get { return _CapitalAccount; } set { _CapitalAccount = value; NotifyPropertyChanged("CapitalAccount"); } }

        public string? _ClaimFeeAccount;
        [Display(Name = "ClaimFeeAccount", ResourceType = typeof(PaymentFormatText))]
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        public string? ClaimFeeAccount { get { return _ClaimFeeAccount; } set { _ClaimFeeAccount = value; NotifyPropertyChanged("ClaimFeeAccount"); } }

        public string? _ClearingBank;
        [Display(Name = "ClearingBank", ResourceType = typeof(PaymentFormatText))]
        public string? ClearingBank { get { return _ClearingBank; } set { _ClearingBank = value; NotifyPropertyChanged("ClearingBank"); } }

        public string? _IdentificationMark;
        [Display(Name = "IdentificationMark", ResourceType = typeof(PaymentFormatText))]
        public string? IdentificationMark { get { return _IdentificationMark; } set { _IdentificationMark = value; NotifyPropertyChanged("IdentificationMark"); } }

        public Int64 _FinalDueDateDays;
        [Display(Name = "FinalDueDateDays", ResourceType = typeof(PaymentFormatText))]
        public Int64 FinalDueDateDays { get { return _FinalDueDateDays; } set { _FinalDueDateDays = value; NotifyPropertyChanged("FinalDueDateDays"); } }

        public Int64 _CancelClaimInterval;
        [Display(Name = "CancelClaimInterval", ResourceType = typeof(PaymentFormatText))]
        public Int64 CancelClaimInterval { get { return _CancelClaimInterval; } set { _CancelClaimInterval = value; NotifyPropertyChanged("CancelClaimInterval"); } }

        public Int64 _MinAmount;
        [Display(Name = "MinAmount", ResourceType = typeof(PaymentFormatText))]
        public Int64 MinAmount { get { return _MinAmount; } set { _MinAmount = value; NotifyPropertyChanged("MinAmount"); } }

        public IcelandBank _Bank;
        [Display(Name = "Bank", ResourceType = typeof(PaymentFormatText))]
        public IcelandBank Bank { get { return _Bank; } set { _Bank = value; NotifyPropertyChanged("Bank"); } }

        /// <summary>
        /// Returns the debtor format type this subclass represents.
        /// </summary>
        public override DebtorPaymFormatType __DebtorSetupType() { return DebtorPaymFormatType.Iceland; }

        public override void saveFields(CustomWriter wOrg, int SaveVersion)
        {
            var w = StreamingManagerReuse.Create(wOrg.CompanyId);
            // Blob version 2 order: Bank byte, five strings, FinalDueDateDays,
            // CancelClaimInterval, MinAmount, terminator. loadFields mirrors this order exactly.
            StreamingManager.writeNum(2, w);
            w.write((byte)_Bank);
            Streaming.writeString(_RecievedDefaultInterestAccount, w);
            Streaming.writeString(_CapitalAccount, w);
            Streaming.writeString(_ClaimFeeAccount, w);
            Streaming.writeString(_ClearingBank, w);
            Streaming.writeString(_IdentificationMark, w);
            // The Int64 settings are written through StreamingManager.writeNum and read back with
            // StreamingManager.readNum.
            StreamingManager.writeNum(_FinalDueDateDays,w);
            StreamingManager.writeNum(_CancelClaimInterval,w);
            StreamingManager.writeNum(_MinAmount, w);
            w.writeByte0();

            _Data = w.ToByteArrayAndExit(0);

            base.saveFields(wOrg, SaveVersion);
        }

        public override void loadFields(CustomReader rOrg, int SavedWithVersion)
        {
            base.loadFields(rOrg, SavedWithVersion);
            if (_SetupType != __SetupType())
                return;
            if (_Data == null)
                return;

            var r = StreamingManagerReuse.Create(_Data, rOrg.CompanyId);
            var version = r.readNum();
            // A version below 1 releases the reader and leaves every Iceland setting unchanged.
            if (version < 1)
            {
                r.Release();
                return;
            }
            // Bank is read first because saveFields wrote it before the account strings.
            _Bank = (IcelandBank)r.readByte();
            _RecievedDefaultInterestAccount = r.readString();
            _CapitalAccount = r.readString();
            _ClaimFeeAccount = r.readString();
            _ClearingBank = r.readString();
            _IdentificationMark = r.readString();
            _FinalDueDateDays = StreamingManager.readNum(r);
            _CancelClaimInterval = StreamingManager.readNum(r);
            // MinAmount exists only from version 2; version 1 blobs end after CancelClaimInterval,
            // and MinAmount keeps its current value.
            if (version >= 2)
                _MinAmount = StreamingManager.readNum(r);
            r.Release();
        }

    }

    /// <summary>
    /// Bindable client wrapper around DebtorPaymentFormat. Each property reads and writes an
    /// underscore field of the base type and raises PropertyChanged by name. The country- and
    /// network-specific subclasses above and below add their own fields on top of these.
    /// </summary>
    [ClientTable(LabelKey = "DebtorPaymentFormats")]
    public class DebtorPaymentFormatClient : DebtorPaymentFormat, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Format is the key of the record, is required, and is limited to 20 characters.
        /// </summary>
        [Display(Name = "Format", ResourceType = typeof(PaymentFormatText))]
        [StringLength(20), Key, Required]
        public string? Format { get { return _Format; } set { _Format = value; NotifyPropertyChanged("Format"); } }

        [StringLength(40)]
        [Display(Name = "Name", ResourceType = typeof(PaymentFormatText))]
        public string? Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }

        /// <summary>
        /// IsDefault is backed by the base field _Default.
        /// </summary>
        [Display(Name = "IsDefault", ResourceType = typeof(DCGroupText))]
        public bool IsDefault { get { return _Default; } set { _Default = value; NotifyPropertyChanged("IsDefault"); } }
        /// <summary>
        /// Shows the stored _ExportFormat byte as its AppEnums.DebtorPaymFormatType name. The
        /// setter stores the position of the given name in that enum list, cast to byte.
        /// </summary>
        [Display(Name = "PaymentFormat", ResourceType = typeof(PaymentFormatText))]
        [AppEnum(EnumName = "DebtorPaymFormatType")]
        public string? PaymentMethod { get { return AppEnums.DebtorPaymFormatType.ToString(_ExportFormat); } set { _ExportFormat = (byte)AppEnums.DebtorPaymFormatType.IndexOf(value); NotifyPropertyChanged("PaymentMethod"); } }
        /// <summary>
        /// BankAccount refers to a BankStatement record, and Journal refers to a GLDailyJournal.
        /// </summary>
        [Display(Name = "BankAccount", ResourceType = typeof(PaymentFormatText))]
        [ForeignKey(ForeignKeyTable = typeof(BankStatement))]
        public string? BankAccount { get { return _BankAccount; } set { _BankAccount = value; NotifyPropertyChanged("BankAccount"); } }

        [Display(Name = "Journal", ResourceType = typeof(BankImportFormatClientText))]
        [ForeignKey(ForeignKeyTable = typeof(GLDailyJournal))]
        public string? Journal { get { return _Journal; } set { _Journal = value; NotifyPropertyChanged("Journal"); } }

        [Display(Name = "Message", ResourceType = typeof(PaymentFormatText)), StringLength(40)]
        public string? Message { get { return _Message; } set { _Message = value; NotifyPropertyChanged("Message"); } }

        /// <summary>
        /// DirectDebitId is backed by _CredDirectDebitId and limited to 25 characters.
        /// </summary>
        [Display(Name = "DirectDebitId", ResourceType = typeof(PaymentFormatText)), StringLength(25)]
        public string? DirectDebitId { get { return _CredDirectDebitId; } set { _CredDirectDebitId = value; NotifyPropertyChanged("DirectDebitId"); } }

        [Display(Name = "AutoPosting", ResourceType = typeof(PaymentFormatText))]
        public bool AutoPosting { get { return _AutoPosting; } set { _AutoPosting = value; NotifyPropertyChanged("AutoPosting"); } }

        [Display(Name = "UseDebtorAccAsMandate", ResourceType = typeof(PaymentFormatText))]
        public bool UseDebtorAccAsMandate { get { return _UseDebtorAccAsMandate; } set { _UseDebtorAccAsMandate = value; NotifyPropertyChanged("UseDebtorAccAsMandate"); } }

        /// <summary>
        /// Converts between the stored _PaymentAction and its AppEnums name. A notification is
        /// raised only when the parsed value differs from the current one, and that notification is
        /// named "PaymentAction".
        /// </summary>
        [Display(Name = "NoneBankDayAction", ResourceType = typeof(PaymentFormatText))]
        [AppEnum(EnumName = "NoneBankDayAction")]
        public string? NoneBankDayAction { get { return AppEnums.NoneBankDayAction.ToString((int)_PaymentAction); } set { NoneBankDayAction nPaymentAction = (NoneBankDayAction)AppEnums.NoneBankDayAction.IndexOf(value); if (nPaymentAction != _PaymentAction) { _PaymentAction = nPaymentAction; NotifyPropertyChanged("PaymentAction"); } } }

        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// The null-conditional invoke makes this a no-op when nothing is subscribed to
        /// PropertyChanged.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the instance itself, so anything bound to CalculatedFields sees the same object.
        /// </summary>
        public object? CalculatedFields{ get { return this; } }
        [Newtonsoft.Json.JsonIgnore, Reporting]
        public CompanyClient? CompanyRef { get { return Global.CompanyRef(CompanyId); } }

        public enum Banks
        {
            Arion,
            Landsbanki,
            Íslandbanki,
            Sparisjóðir,
        };
    }

    /// <summary>
    /// Nets debtor setup. Its blob has grown to version 6, with each version appending fields after
    /// the ones before it.
    /// </summary>
    public class DebtorPaymentFormatClientNets : DebtorPaymentFormatClient
    {
        public bool _ExpandDeadline;
        [Display(Name = "ExtendedDeliveryDeadline", ResourceType = typeof(PaymentFormatText))]
        public bool ExpandDeadline { get { return _ExpandDeadline; } set { _ExpandDeadline = value; NotifyPropertyChanged("ExpandDeadline"); } }

        public string? _InvoiceTextTemplate;
        [Display(Name = "InvoiceTextTemplate", ResourceType = typeof(PaymentFormatText))]
        public string? InvoiceTextTemplate { get { return _InvoiceTextTemplate; } set { _InvoiceTextTemplate = value; NotifyPropertyChanged("InvoiceTextTemplate"); } }

        public string? _InvoiceTextTemplateNoLines;
        [Display(Name = "InvoiceTextTemplateNoLines", ResourceType = typeof(PaymentFormatText))]
        public string? InvoiceTextTemplateNoLines { get { return _InvoiceTextTemplateNoLines; } set { _InvoiceTextTemplateNoLines = value; NotifyPropertyChanged("InvoiceTextTemplateNoLines"); } }

        public NetsBSType _Type;
        [Display(Name = "Type", ResourceType = typeof(PaymentFormatText))]
        public NetsBSType Type { get { return _Type; } set { _Type = value; NotifyPropertyChanged("Type"); } }

        public string? _DebtorGroup;
        [Display(Name = "Debtorgroup", ResourceType = typeof(PaymentFormatText))]
        public string? DebtorGroup { get { return _DebtorGroup; } set { _DebtorGroup = value; NotifyPropertyChanged("DebtorGroup"); } }

        public bool _CreatePaymentId;
        [Display(Name = "CreatePaymentId", ResourceType = typeof(PaymentFormatText))]
        public bool CreatePaymentId { get { return _CreatePaymentId; } set { _CreatePaymentId = value; NotifyPropertyChanged("CreatePaymentId"); } }

        public bool _BlockDisbursement;
        [Display(Name = "BlockDisbursement", ResourceType = typeof(PaymentFormatText))]
        public bool BlockDisbursement { get { return _BlockDisbursement; } set { _BlockDisbursement = value; NotifyPropertyChanged("BlockDisbursement"); } }

        /// <summary>
        /// Stored as a raw byte and shown through CollectionPrinciple as its AppEnums name.
        /// </summary>
        public byte _CollectionPrinciple;
        [Display(Name = "CollectionPrinciple", ResourceType = typeof(PaymentFormatText))]
        [AppEnum(EnumName = "CollectionPrinciple")]
        public string? CollectionPrinciple { get { return AppEnums.CollectionPrinciple.ToString(_CollectionPrinciple); } set { if (value == null) return; _CollectionPrinciple = (byte)AppEnums.CollectionPrinciple.IndexOf(value); NotifyPropertyChanged("CollectionPrinciple"); } }

        public bool _AllowEmptyInvoiceNo;
        [Display(Name = "AllowEmptyInvoiceNo", ResourceType = typeof(PaymentFormatText))]
        public bool AllowEmptyInvoiceNo { get { return _AllowEmptyInvoiceNo; } set { _AllowEmptyInvoiceNo = value; NotifyPropertyChanged("AllowEmptyInvoiceNo"); } }

        /// <summary>
        /// Returns the debtor format type this subclass represents.
        /// </summary>
        public override DebtorPaymFormatType __DebtorSetupType() { return DebtorPaymFormatType.NetsBS; }

        public override void saveFields(CustomWriter wOrg, int SaveVersion)
        {
            var w = StreamingManagerReuse.Create(wOrg.CompanyId);
            // Blob version 6 order: ExpandDeadline, InvoiceTextTemplate, Type byte, DebtorGroup,
            // CreatePaymentId, InvoiceTextTemplateNoLines, BlockDisbursement, CollectionPrinciple,
            // AllowEmptyInvoiceNo. Fields added later must go after AllowEmptyInvoiceNo.
            StreamingManager.writeNum(6, w);
            w.write(_ExpandDeadline);
            Streaming.writeString(_InvoiceTextTemplate, w);
            w.write((byte)_Type);
            Streaming.writeString(_DebtorGroup, w);
            w.write(_CreatePaymentId);
            Streaming.writeString(_InvoiceTextTemplateNoLines, w);
            w.write(_BlockDisbursement);
            w.write(_CollectionPrinciple);
            w.write(_AllowEmptyInvoiceNo);

            w.writeByte0();
            _Data = w.ToByteArrayAndExit(0);

            base.saveFields(wOrg, SaveVersion);
        }


        public override void loadFields(CustomReader rOrg, int SavedWithVersion)
        {
            base.loadFields(rOrg, SavedWithVersion);
            if (_SetupType != __SetupType())
                return;
            if (_Data == null)
                return;

            var r = StreamingManagerReuse.Create(_Data, rOrg.CompanyId);
            var version = r.readNum();
            // A version below 1 releases the reader and leaves every Nets setting unchanged.
            if (version < 1)
            {
                r.Release();
                return;
            }
            // These first three fields exist in every version from 1 on and are read
            // unconditionally.
            _ExpandDeadline = r.readBoolean();
            _InvoiceTextTemplate = r.readString();
            _Type = (NetsBSType)r.readByte();
            // Each guard matches the version that appended its field. For example, a version 3
            // blob fills DebtorGroup and CreatePaymentId and then stops, leaving the later fields
            // as they were.
            if (version >= 2)
                _DebtorGroup = r.readString();
            if (version >= 3)
                _CreatePaymentId = r.readBoolean();
            if (version >= 4)
                _InvoiceTextTemplateNoLines = r.readString();
            // Version 5 appended two fields at once, so both sit under a single guard.
            if (version >= 5)
            {
                _BlockDisbursement = r.readBoolean();
                _CollectionPrinciple = r.readByte();
            }
            if (version >= 6)
                _AllowEmptyInvoiceNo = r.readBoolean();
            r.Release();
        }
    }

    /// <summary>
    /// SEPA debtor setup whose blob, at version 2, holds Bank, TestMarked, BatchBooking, the cutoff
    /// time and days, and NewPaymentFormat.
    /// </summary>
    public class DebtorPaymentFormatClientSEPA : DebtorPaymentFormatClient
    {
        public SEPABank _Bank;
        [Display(Name = "Bank", ResourceType = typeof(PaymentFormatText))]
        public SEPABank Bank { get { return _Bank; } set { _Bank = value; NotifyPropertyChanged("Bank"); } }

        public bool _TestMarked;
        [Display(Name = "TestMarked", ResourceType = typeof(PaymentFormatText))]
        public bool TestMarked { get { return _TestMarked; } set { _TestMarked = value; NotifyPropertyChanged("TestMarked"); } }

        public bool _BatchBooking;
        [Display(Name = "BatchBooking", ResourceType = typeof(PaymentFormatText))]
        public bool BatchBooking { get { return _BatchBooking; } set { _BatchBooking = value; NotifyPropertyChanged("BatchBooking"); } }

        /// <summary>
        /// Stored and saved as a 64-bit number.
        /// </summary>
        public Int64 _CutoffDays;
        [Display(Name = "CutoffDays", ResourceType = typeof(PaymentFormatText))]
        public Int64 CutoffDays { get { return _CutoffDays; } set { _CutoffDays = value; NotifyPropertyChanged("CutoffDays"); } }

        /// <summary>
        /// Holds the cutoff as minutes since midnight; 0 is treated as unset.
        /// </summary>
        public Int64 _CutoffTime;
        [Display(Name = "CutoffTime", ResourceType = typeof(PaymentFormatText))]
        public DateTime CutoffTime { get { var dt = DateTime.Now.Date; if (_CutoffTime == 0) _CutoffTime = 12 * 60; return dt.AddMinutes(_CutoffTime); } set { _CutoffTime = (short)(value.Hour * 60 + value.Minute); NotifyPropertyChanged("CutoffTime"); } }

        public bool _NewPaymentFormat;
        [Display(Name = "NewPaymentFormatSDD", ResourceType = typeof(PaymentFormatText))]
        public bool NewPaymentFormat  { get { return _NewPaymentFormat; } set { _NewPaymentFormat = value; NotifyPropertyChanged("NewPaymentFormat"); } }

        /// <summary>
        /// Returns the debtor format type this subclass represents.
        /// </summary>
        public override DebtorPaymFormatType __DebtorSetupType() { return DebtorPaymFormatType.SEPA; }

        public override void saveFields(CustomWriter wOrg, int SaveVersion)
        {
            var w = StreamingManagerReuse.Create(wOrg.CompanyId);
            // Unlike the other subclasses, this writer uses its own writeNum methods; loadFields
            // pairs them with r.readNum.
            w.writeNum(2);
            w.write((byte)_Bank);
            w.write(_TestMarked);
            w.write(_BatchBooking);
            // CutoffTime is written before CutoffDays, and loadFields reads them in that order.
            // Because reading the CutoffTime getter changes 0 into 720, a save after such a read
            // stores 720 rather than 0.
            w.writeNum(_CutoffTime);
            w.writeNum(_CutoffDays);
            w.write(_NewPaymentFormat);
            w.writeByte0();
            _Data = w.ToByteArrayAndExit(0);

            base.saveFields(wOrg, SaveVersion);
        }


        public override void loadFields(CustomReader rOrg, int SavedWithVersion)
        {
            base.loadFields(rOrg, SavedWithVersion);
            if (_SetupType != __SetupType())
                return;
            if (_Data == null)
                return;

            var r = StreamingManagerReuse.Create(_Data, rOrg.CompanyId);
            var version = r.readNum();
            // Version 1 and above carries the five original fields. A version below 1 skips both
            // blocks, but the reader is still released at the end.
            if (version >= 1)
            {
                _Bank = (SEPABank)r.readByte();
                _TestMarked = r.readBoolean();
                _BatchBooking = r.readBoolean();
                _CutoffTime = r.readNum();
                _CutoffDays = r.readNum();
            }
            // NewPaymentFormat was appended in version 2; for version 1 blobs it keeps its current
            // value.
            if (version >= 2)
            {
                _NewPaymentFormat = r.readBoolean();
            }
            r.Release();
        }
    }
}
