/*
 * Models a creditor payment format on the client side. It also provides subclasses whose
 * __CreditorSetupType returns NETS_Norge, ISO20022_DK, ISO20022_NO, ISO20022_NL, ISO20022_DE or
 * ISO20022_EE. Each property setter stores into its backing field and raises PropertyChanged.
 * Enum-valued settings are shown as strings, converted through AppEnums lists. Each subclass packs
 * its format-specific settings into a binary blob in _Data. saveFields writes that blob, with a
 * leading version number, before calling the base save. loadFields reads it back after the base
 * load, and only when the stored setup type matches __SetupType() and _Data is not null.
 */
using System;
using Torlatec.DataModel;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Bindable client type for a payment format. PaymentGrouping raises PropertyChanged only when
    /// the mapped value changes, and NoneBankDayAction stays quiet when it is unchanged. Every
    /// other setter raises the event on each assignment, even when the new value equals the old
    /// one.
    /// </summary>
    [ClientTable(LabelKey = "CreditorPaymentFormats")]
    public class CreditorPaymentFormatClient : CreditorPaymentFormat, IdKey, TorlatecBaseEntity, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Format carries the key, required and 20-character annotations. These are metadata only:
        /// the setter itself accepts any string, including null or a longer one.
        /// </summary>
        [Display(Name = "Format", ResourceType = typeof(PaymentFormatText))]
        [StringLength(20), Key, Required]
        public string Format
        {
            get { return _Format; }
            set
            {
                _Format = value;
                NotifyPropertyChanged("Format");
            }
        }
        [Display(Name = "Name", ResourceType = typeof(PaymentFormatText))]
        [StringLength(40)]
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                NotifyPropertyChanged("Name");
            }
        }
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
        /// The backing value is a byte index into the PaymentExportFormat list. The getter turns
        /// that index back into its string, and the setter stores whatever position IndexOf reports
        /// for the given string.
        /// </summary>
        [AppEnum(EnumName = "PaymentExportFormat"), Display(Name = "PaymentFormat", ResourceType = typeof(PaymentFormatText))]
        public string PaymentMethod
        {
            get { return AppEnums.PaymentExportFormat.ToString(_ExportFormat); }
            set
            {
                _ExportFormat = (byte)AppEnums.PaymentExportFormat.IndexOf(value);
                NotifyPropertyChanged("PaymentMethod");
            }
        }
        [AppEnum(EnumName = "PaymentGroupingType"), Display(Name = "PaymentGrouping", ResourceType = typeof(PaymentFormatText))]
        public string PaymentGrouping
        {
            get { return AppEnums.PaymentGroupingType.ToString((int)_PaymentGrouping); }
            set
            {
                // Assigning null is ignored, so the stored grouping stays as it was.
                if (value == null)
                    return;
                // The string is mapped to its position in the PaymentGroupingType list. The event
                // fires only if that position differs from the one already stored, so re-selecting
                // the same entry raises nothing.
                var v = (PaymentGroupingType)AppEnums.PaymentGroupingType.IndexOf(value);
                if (v != _PaymentGrouping)
                {
                    _PaymentGrouping = v;
                    NotifyPropertyChanged("PaymentGrouping");
                }
            }
        }
        [AppEnum(EnumName = "NoneBankDayAction"), Display(Name = "NoneBankDayAction", ResourceType = typeof(PaymentFormatText))]
        public string NoneBankDayAction
        {
            get { return AppEnums.NoneBankDayAction.ToString((int)_PaymentAction); }
            set
            {
                // Unlike PaymentGrouping, there is no null check before IndexOf. Nothing is raised
                // when the mapped value equals the stored one.
                var v = (NoneBankDayAction)AppEnums.NoneBankDayAction.IndexOf(value);
                if (v != _PaymentAction)
                {
                    _PaymentAction = v;
                    NotifyPropertyChanged("PaymentAction");
                }
            }
        }
        /// <summary>
        /// The ForeignKey attribute ties this to the BankStatement table. The property itself holds
        /// only the key string and does no lookup or validation.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.BankStatement))]
        [Display(Name = "BankAccount", ResourceType = typeof(PaymentFormatText))]
        public string BankAccount
        {
            get { return _BankAccount; }
            set
            {
                _BankAccount = value;
                NotifyPropertyChanged("BankAccount");
            }
        }
        /// <summary>
        /// Likewise tied to GLDailyJournal through the attribute. Its label comes from
        /// BankImportFormatClientText rather than PaymentFormatText.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDailyJournal))]
        [Display(Name = "Journal", ResourceType = typeof(BankImportFormatClientText))]
        public string Journal
        {
            get { return _Journal; }
            set
            {
                _Journal = value;
                NotifyPropertyChanged("Journal");
            }
        }
        /// <summary>
        /// Shown under the NotificationText label, not under Message.
        /// </summary>
        [Display(Name = "NotificationText", ResourceType = typeof(PaymentFormatText))]
        [StringLength(40)]
        public string Message
        {
            get { return _Message; }
            set
            {
                _Message = value;
                NotifyPropertyChanged("Message");
            }
        }
        [Display(Name = "OurMessage", ResourceType = typeof(PaymentFormatText))]
        [StringLength(40)]
        public string OurMessage
        {
            get { return _OurMessage; }
            set
            {
                _OurMessage = value;
                NotifyPropertyChanged("OurMessage");
            }
        }
        [Display(Name = "ExtendedText", ResourceType = typeof(PaymentFormatText))]
        public bool ExtendedText
        {
            get { return _ExtendedText; }
            set
            {
                _ExtendedText = value;
                NotifyPropertyChanged("ExtendedText");
            }
        }
        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(String propertyName)
        {
            // The ?. operator reads the delegate once, so with no subscribers the call does
            // nothing instead of throwing.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion
        /// <summary>
        /// Returns the instance itself, so anything reading CalculatedFields sees these same
        /// properties.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        /// <summary>
        /// JsonIgnore keeps this out of Newtonsoft JSON output. Each read calls Global.CompanyRef
        /// with the current CompanyId, and nothing is cached in this class.
        /// </summary>
        [JsonIgnore, Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }

    /// <summary>
    /// NETS_Norge settings. Seven public fields sit behind the Norwegian-named properties below and
    /// are saved in a version-1 blob.
    /// </summary>
    public class CreditorPaymentFormatClientNets : CreditorPaymentFormatClient
    {
        public string _DataSender;
        public string _AgreementId;
        public string _ContractorNumber;
        public string _ContractorAccount;
        public string _CreditAccount;
        public string _Kid;
        /// <summary>
        /// The shipment number is the only non-string field. It is written with writeNum and must
        /// be read back with readNum.
        /// </summary>
        public long _ShipmentNumber;
        [Display(Name = "DataAvsender")]
        public string DataAvsender
        {
            get { return _DataSender; }
            set
            {
                _DataSender = value;
                NotifyPropertyChanged("DataAvsender");
            }
        }
        [Display(Name = "AvtaleId")]
        public string AvtaleId
        {
            get { return _AgreementId; }
            set
            {
                _AgreementId = value;
                NotifyPropertyChanged("AvtaleId");
            }
        }
        [Display(Name = "OppdragsNummer")]
        public string OppdragsNummer
        {
            get { return _ContractorNumber; }
            set
            {
                _ContractorNumber = value;
                NotifyPropertyChanged("OppdragsNummer");
            }
        }
        [Display(Name = "OppdragsKonto")]
        public string OppdragsKonto
        {
            get { return _ContractorAccount; }
            set
            {
                _ContractorAccount = value;
                NotifyPropertyChanged("OppdragsKonto");
            }
        }
        [Display(Name = "KreditKonto")]
        public string KreditKonto
        {
            get { return _CreditAccount; }
            set
            {
                _CreditAccount = value;
                NotifyPropertyChanged("KreditKonto");
            }
        }
        [Display(Name = "Kid")]
        public string Kid
        {
            get { return _Kid; }
            set
            {
                _Kid = value;
                NotifyPropertyChanged("Kid");
            }
        }

        [Display(Name = "ForsendelsesNummer")]
        public long ForsendelsesNummer
        {
            get { return _ShipmentNumber; }
            set
            {
                _ShipmentNumber = value;
                NotifyPropertyChanged("ForsendelsesNummer");
            }
        }
        public override ExportFormatType __CreditorSetupType()
        {
            return ExportFormatType.NETS_Norge;
        }

        /// <summary>
        /// Encodes version 1, then the six strings in field order, then the shipment number, then a
        /// closing zero byte. ToByteArrayAndExit returns the bytes into _Data. The base save is
        /// called only afterwards, so _Data already holds the current settings when base.saveFields
        /// runs.
        /// </summary>
        public override void saveFields(CustomWriter wOrg, int SaveVersion)
        {
            var w = StreamingManagerReuse.Create(wOrg.CompanyId);
            StreamingManager.writeNum(1, w);
            Streaming.writeString(_DataSender, w);
            Streaming.writeString(_AgreementId, w);
            Streaming.writeString(_ContractorNumber, w);
            Streaming.writeString(_ContractorAccount, w);
            Streaming.writeString(_CreditAccount, w);
            Streaming.writeString(_Kid, w);
            StreamingManager.writeNum(_ShipmentNumber, w);
            w.writeByte0();
            _Data = w.ToByteArrayAndExit();

            base.saveFields(wOrg, SaveVersion);
        }

        public override void loadFields(CustomReader rOrg, int SavedWithVersion)
        {
            // The base load runs first, and the checks below read _SetupType and _Data as it
            // leaves them.
            base.loadFields(rOrg, SavedWithVersion);

            // If the stored setup type differs from __SetupType() or there is no blob, every
            // format-specific field keeps its current value.
            if (_SetupType != __SetupType())
                return;
            if (_Data == null)
                return;
            var r = StreamingManagerReuse.Create(_Data, rOrg.CompanyId);
            // Reads must follow the exact write order in saveFields. A blob with any version other
            // than 1 is skipped, but the reader is still released below.
            var v = r.readNum();
            if (v == 1)
            {
                _DataSender = r.readString();
                _AgreementId = r.readString();
                _ContractorNumber = r.readString();
                _ContractorAccount = r.readString();
                _CreditAccount = r.readString();
                _Kid = r.readString();
                _ShipmentNumber = StreamingManager.readNum(r);
            }
            r.Release();
        }
    }

    /// <summary>
    /// ISO20022_DK settings: a code, a dkBank value and two flags, stored as a version-1 blob.
    /// </summary>
    public class CreditorPaymentFormatClientISODK : CreditorPaymentFormatClient
    {
        public string _Code;
        public dkBank _Bank;
        public bool _TestMarked;
        public bool _BatchBooking;
        [Display(Name = "Code", ResourceType = typeof(PaymentFormatText))]
        public string Code
        {
            get { return _Code; }
            set
            {
                _Code = value;
                NotifyPropertyChanged("Code");
            }
        }
        [Display(Name = "Bank", ResourceType = typeof(PaymentFormatText))]
        public dkBank Bank
        {
            get { return _Bank; }
            set
            {
                _Bank = value;
                NotifyPropertyChanged("Bank");
            }
        }
        [Display(Name = "TestMarked", ResourceType = typeof(PaymentFormatText))]
        public bool TestMarked
        {
            get { return _TestMarked; }
            set
            {
                _TestMarked = value;
                NotifyPropertyChanged("TestMarked");
            }
        }
        [Display(Name = "BatchBooking", ResourceType = typeof(PaymentFormatText))]
        public bool BatchBooking
        {
            get { return _BatchBooking; }
            set
            {
                _BatchBooking = value;
                NotifyPropertyChanged("BatchBooking");
            }
        }


        public override ExportFormatType __CreditorSetupType()
        {
            return ExportFormatType.ISO20022_DK;
        }

        public override void saveFields(CustomWriter wOrg, int SaveVersion)
        {
            var w = StreamingManagerReuse.Create(wOrg.CompanyId);
            StreamingManager.writeNum(1, w);
            Streaming.writeString(_Code, w);
            // The bank enum is stored as one byte, and the cast keeps only its low 8 bits.
            // loadFields casts that byte straight back to dkBank.
            w.write((byte)_Bank);
            w.write(_TestMarked);
            w.write(_BatchBooking);
            // A zero byte closes the blob. loadFields stops after the last flag and never reads
            // it.
            w.writeByte0();
            _Data = w.ToByteArrayAndExit();

            base.saveFields(wOrg, SaveVersion);
        }

        public override void loadFields(CustomReader rOrg, int SavedWithVersion)
        {
            base.loadFields(rOrg, SavedWithVersion);

            // With a different setup type or no blob, the fields are left as they were.
            if (_SetupType != __SetupType())
                return;
            if (_Data == null)
                return;
            var r = StreamingManagerReuse.Create(_Data, rOrg.CompanyId);
            // Only version 1 is decoded. Other versions leave the four fields unchanged.
            var v = r.readNum();
            if (v == 1)
            {
                _Code = r.readString();
                _Bank = (dkBank)r.readByte();
                _TestMarked = r.readBoolean();
                _BatchBooking = r.readBoolean();
            }
            r.Release();
        }
    }

    /// <summary>
    /// ISO20022_NO settings. The field list and blob layout match the Danish type byte for byte,
    /// with noBank instead of dkBank, so loadFields relies on the setup-type check to tell them
    /// apart.
    /// </summary>
    public class CreditorPaymentFormatClientISONO : CreditorPaymentFormatClient
    {
        public string _Code;
        public noBank _Bank;
        public bool _TestMarked;
        public bool _BatchBooking;
        [Display(Name = "Code", ResourceType = typeof(PaymentFormatText))]
        public string Code
        {
            get { return _Code; }
            set
            {
                _Code = value;
                NotifyPropertyChanged("Code");
            }
        }
        [Display(Name = "Bank", ResourceType = typeof(PaymentFormatText))]
        public noBank Bank
        {
            get { return _Bank; }
            set
            {
                _Bank = value;
                NotifyPropertyChanged("Bank");
            }
        }
        [Display(Name = "TestMarked", ResourceType = typeof(PaymentFormatText))]
        public bool TestMarked
        {
            get { return _TestMarked; }
            set
            {
                _TestMarked = value;
                NotifyPropertyChanged("TestMarked");
            }
        }
        [Display(Name = "BatchBooking", ResourceType = typeof(PaymentFormatText))]
        public bool BatchBooking
        {
            get { return _BatchBooking; }
            set
            {
                _BatchBooking = value;
                NotifyPropertyChanged("BatchBooking");
            }
        }


        public override ExportFormatType __CreditorSetupType()
        {
            return ExportFormatType.ISO20022_NO;
        }

        public override void saveFields(CustomWriter wOrg, int SaveVersion)
        {
            var w = StreamingManagerReuse.Create(wOrg.CompanyId);
            StreamingManager.writeNum(1, w);
            Streaming.writeString(_Code, w);
            // noBank is written as a single byte and cast back from readByte on load.
            w.write((byte)_Bank);
            w.write(_TestMarked);
            w.write(_BatchBooking);
            w.writeByte0();
            _Data = w.ToByteArrayAndExit();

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
            var v = r.readNum();
            // A version-1 blob fills code, bank and both flags in write order; any other version
            // is ignored.
            if (v == 1)
            {
                _Code = r.readString();
                _Bank = (noBank)r.readByte();
                _TestMarked = r.readBoolean();
                _BatchBooking = r.readBoolean();
            }
            r.Release();
        }
    }

    /// <summary>
    /// ISO20022_NL settings. There is no test-mark flag, so the version-1 blob holds the code, the
    /// bank byte, the batch-booking flag and the closing zero.
    /// </summary>
    public class CreditorPaymentFormatClientISONL : CreditorPaymentFormatClient
    {
        public string _Code;
        public nlBank _Bank;
        public bool _BatchBooking;
        [Display(Name = "Code", ResourceType = typeof(PaymentFormatText))]
        public string Code
        {
            get { return _Code; }
            set
            {
                _Code = value;
                NotifyPropertyChanged("Code");
            }
        }
        [Display(Name = "Bank", ResourceType = typeof(PaymentFormatText))]
        public nlBank Bank
        {
            get { return _Bank; }
            set
            {
                _Bank = value;
                NotifyPropertyChanged("Bank");
            }
        }
        [Display(Name = "BatchBooking", ResourceType = typeof(PaymentFormatText))]
        public bool BatchBooking
        {
            get { return _BatchBooking; }
            set
            {
                _BatchBooking = value;
                NotifyPropertyChanged("BatchBooking");
            }
        }

        public override ExportFormatType __CreditorSetupType()
        {
            return ExportFormatType.ISO20022_NL;
        }

        public override void saveFields(CustomWriter wOrg, int SaveVersion)
        {
            var w = StreamingManagerReuse.Create(wOrg.CompanyId);
            StreamingManager.writeNum(1, w);
            Streaming.writeString(_Code, w);
            w.write((byte)_Bank);
            w.write(_BatchBooking);
            w.writeByte0();
            _Data = w.ToByteArrayAndExit();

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
            var v = r.readNum();
            // Reads the three fields only for version 1, in the same order they were written.
            if (v == 1)
            {
                _Code = r.readString();
                _Bank = (nlBank)r.readByte();
                _BatchBooking = r.readBoolean();
            }
            r.Release();
        }
    }

    /// <summary>
    /// ISO20022_DE settings. This is the one variant whose blob has grown over time: newer fields
    /// are appended at the end, and the leading version number says how many are present.
    /// </summary>
    public class CreditorPaymentFormatClientISODE : CreditorPaymentFormatClient
    {
        public string _Code;
        public deBank _Bank;
        public bool _BatchBooking;
        public bool _NewPaymentFormat;
        [Display(Name = "Code", ResourceType = typeof(PaymentFormatText))]
        public string Code
        {
            get { return _Code; }
            set
            {
                _Code = value;
                NotifyPropertyChanged("Code");
            }
        }
        [Display(Name = "Bank", ResourceType = typeof(PaymentFormatText))]
        public deBank Bank
        {
            get { return _Bank; }
            set
            {
                _Bank = value;
                NotifyPropertyChanged("Bank");
            }
        }
        [Display(Name = "BatchBooking", ResourceType = typeof(PaymentFormatText))]
        public bool BatchBooking
        {
            get { return _BatchBooking; }
            set
            {
                _BatchBooking = value;
                NotifyPropertyChanged("BatchBooking");
            }
        }
        [Display(Name = "NewPaymentFormat", ResourceType = typeof(PaymentFormatText))]
        public bool NewPaymentFormat
        {
            get { return _NewPaymentFormat; }
            set
            {
                _NewPaymentFormat = value;
                NotifyPropertyChanged("NewPaymentFormat");
            }
        }

        public override ExportFormatType __CreditorSetupType()
        {
            return ExportFormatType.ISO20022_DE;
        }

        public override void saveFields(CustomWriter wOrg, int SaveVersion)
        {
            // Saving always writes every field, so each new blob carries version 3.
            var V = 3;
            var w = StreamingManagerReuse.Create(wOrg.CompanyId);
            StreamingManager.writeNum(V, w);
            Streaming.writeString(_Code, w);
            w.write((byte)_Bank);
            w.write(_BatchBooking);
            w.write(_NewPaymentFormat);
            w.writeByte0();
            _Data = w.ToByteArrayAndExit();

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
            var v = r.readNum();
            // A version below 1 holds no usable settings, so the reader is released and the fields
            // keep their values.
            if (v < 1)
            {
                r.Release();
                return;
            }
            // Every version from 1 up holds code and bank, and each later version appends one
            // flag. For example, a version-2 blob sets Code, Bank and BatchBooking, while
            // NewPaymentFormat keeps its earlier value. A version above 3 reads all three and
            // leaves any further bytes unread.
            _Code = r.readString();
            _Bank = (deBank)r.readByte();
            if (v >= 2)
                _BatchBooking = r.readBoolean();
            if (v >= 3)
                _NewPaymentFormat = r.readBoolean();
            r.Release();
        }
    }

    /// <summary>
    /// ISO20022_EE settings. This has the smallest blob: version 1, the code, the bank byte and the
    /// closing zero.
    /// </summary>
    public class CreditorPaymentFormatClientISOEE : CreditorPaymentFormatClient
    {
        public string _Code;
        public eeBank _Bank;
        [Display(Name = "Code", ResourceType = typeof(PaymentFormatText))]
        public string Code
        {
            get { return _Code; }
            set
            {
                _Code = value;
                NotifyPropertyChanged("Code");
            }
        }
        [Display(Name = "Bank", ResourceType = typeof(PaymentFormatText))]
        public eeBank Bank
        {
            get { return _Bank; }
            set
            {
                _Bank = value;
                NotifyPropertyChanged("Bank");
            }
        }

        public override ExportFormatType __CreditorSetupType()
        {
            return ExportFormatType.ISO20022_EE;
        }

        public override void saveFields(CustomWriter wOrg, int SaveVersion)
        {
            var w = StreamingManagerReuse.Create(wOrg.CompanyId);
            StreamingManager.writeNum(1, w);
            Streaming.writeString(_Code, w);
            // eeBank is narrowed to one byte here and cast back from readByte on load.
            w.write((byte)_Bank);
            w.writeByte0();
            _Data = w.ToByteArrayAndExit();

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
            var v = r.readNum();
            // Only a version-1 blob sets code and bank. The reader is released on every path that
            // gets past the guards.
            if (v == 1)
            {
                _Code = r.readString();
                _Bank = (eeBank)r.readByte();
            }
            r.Release();
        }
    }
}
