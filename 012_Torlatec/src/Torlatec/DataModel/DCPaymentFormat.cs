/*
 * Payment-format setup rows for a company, keyed by a byte row number and a format code, with four
 * booleans and two small enums packed into one flag byte. __DCType (1 for debtor, any other value
 * for creditor) selects the class id and the type used for cache lookups. Version maps the client
 * API level to a stream version from 2 to 5. saveFields and loadFields write and read
 * version-gated fields in matching order. During loading, a cached record with the same row
 * number, or this object if there is none, supplies the values passed to the string and byte
 * readers.
 */
using Torlatec.Common;
using System;
namespace Torlatec.DataModel
{
    public abstract class DCPaymentFormat
    {
        private const byte _DCType = 0;  // Don't change - constant
        protected internal byte _SetupType;
        public Int32 _CompanyId;
        private byte _RowNo;
        public String _Format;
        public String _Name;
        public String _Message;
        public String _CredDirectDebitId;
        public String _OurMessage;
        public byte _ExportFormat;
        public byte _Flags;
        public String _BankAccount;
        public String _Journal;
        protected internal byte[] _Data;
    
        /// <summary>
        /// The setter truncates to a byte, so setting 300 stores 44.
        /// </summary>
        public int RowId { get { return _RowNo; } set { _RowNo = (byte)value; } }
        public string KeyStr { get { return _Format; } set { _Format = value; } }
        public string KeyName { get { return _Name; } }
        public string PropertyOfKeyStr { get { return "Format"; } }
        public DateTime UpdatedAt { get; set; }
        /// <summary>
        /// HasNotes and HasDocs always read false, and any value assigned to them is discarded.
        /// </summary>
        public bool HasNotes { get => false; set => _ = value;  }
        public bool HasDocs { get => false; set => _ = value; }
        public object Attachment { get; set; }

        /// <summary>
        /// Flag layout: bit 0 is default, bit 1 auto posting, bit 2 the inverted extended-text
        /// flag, bit 3 mandate from debtor account, bits 4–5 grouping and bits 6–7 the non-bank-day
        /// action; each setter clears its own bits and then ORs in the new value.
        /// </summary>
        public bool _Default { get { return ((_Flags & 1) != 0); } set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } }
        public bool _AutoPosting { get { return ((_Flags & 2) != 0); } set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); } }
        // Here we use the opposite in DB (as default from before was to have Extended Text)
        public bool _ExtendedText { get { return ((_Flags & 4) == 0); } set { _Flags = (byte)((_Flags & ~4) | (value ? 0 : 4)); } }
        public bool _UseDebtorAccAsMandate { get { return (_Flags & 8) != 0; } set { _Flags = (byte)((_Flags & ~8) | (value ? 8 : 0)); } }

        /// <summary>
        /// The grouping field holds two bits, so only values 0 to 3 fit; for example, flags 53 give
        /// (53 &amp; 48) &gt;&gt; 4 = 3.
        /// </summary>
        public PaymentGroupingType _PaymentGrouping { get { return (PaymentGroupingType)((_Flags & 48) >> 4); } set { _Flags = (byte)((_Flags & ~48) | ((int)value << 4)); } }
        public NoneBankDayAction _PaymentAction { get { return (NoneBankDayAction)((_Flags & 192) >> 6); } set { _Flags = (byte)((_Flags & ~192) | ((int)value << 6)); } }

        public int CompanyId
        {
            get { return _CompanyId; }
            set
            {
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
        }

        public virtual byte __DCType()
        {
            return _DCType;
        }

        public virtual byte __SetupType()
        {
            return _SetupType;
        }

        public override bool Equals(object obj)
        {
            var other = obj as DCPaymentFormat;
            if (other != null)
                if (other._RowNo != 0 || _RowNo != 0)
                    return _RowNo == other._RowNo;
            return (this == other);
        }
        public override int GetHashCode()
        {
            return _RowNo;
        }

        public int Version(int ClientAPIVersion)
        {
            // Examples: API 67 gives 2, API 68 to 72 give 3, API 73 gives 4, and API 74 or higher
            // gives 5.
            return ClientAPIVersion < 73 ? (ClientAPIVersion < 68 ? 2 : 3) : (ClientAPIVersion < 74 ? 4 : 5);
        }

        public int ClassId()
        {
            // Type 1 gives 158 and any other type gives 159.
            return __DCType() == 1 ? 158 : 159;
        }
    
        public virtual void saveFields(CustomWriter w, int SaveVersion)
        {
           w.write(_RowNo);
           Streaming.writeString(_Format, w);
           Streaming.writeString(_Name, w);
           // Message is written from version 3 on, OurMessage from version 5 on, and
           // CredDirectDebitId from version 4 on.
           if (SaveVersion >= 3)
             Streaming.writeString(_Message, w);
           if (SaveVersion >= 5)
             Streaming.writeString(_OurMessage, w);
           w.write(_Flags);
           w.write(_ExportFormat);
           w.write(__SetupType());
           Streaming.writeString(_BankAccount, w);
           Streaming.writeString(_Journal, w);
           if (SaveVersion >= 4)
           {
             // Version 4 puts an empty string before CredDirectDebitId, and loadFields skips that
             // string only for version 4.
             if (SaveVersion == 4)
               Streaming.writeString("", w);
             Streaming.writeString(_CredDirectDebitId, w);
           }
           Streaming.writeBytes(_Data, w);
        }
    
        public virtual void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Versions above 5 are rejected, but there is no check against versions that are too
            // low.
            if (SavedWithVersion > 5)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;  
            _RowNo = r.readByte();
            // Looks up the cached row with the same company, derived type and row number, and
            // falls back to this object when the lookup returns null.
            var cmp = (DCPaymentFormat)Company.GetRecordFromCache(_CompanyId, __DCType() == 1 ? typeof(DebtorPaymentFormat) : typeof(CreditorPaymentFormat), _RowNo) ?? this;
            _Format = Streaming.readString(r, cmp._Format, 20);
            _Name = Streaming.readString(r, cmp._Name, 40);
            if (SavedWithVersion >= 3)
                _Message = Streaming.readString(r, cmp._Message, 40);
            if (SavedWithVersion >= 5)
                _OurMessage = Streaming.readString(r, cmp._OurMessage, 40);
            _Flags = r.readByte();
            _ExportFormat = r.readByte();
            _SetupType = r.readByte();
            _BankAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _Journal = Streaming.ReadKeyStr(r, typeof(GLDailyJournal));
            if (SavedWithVersion >= 4)
            {
                if (SavedWithVersion == 4)
                    r.SkipString();
                _CredDirectDebitId = Streaming.readString(r, cmp._CredDirectDebitId, 25);
            }
            // Internal readers read the bytes directly; other readers also pass the cached
            // record's _Data to readBytes.
            if (r.InternalUse)
                _Data = Streaming.readBytes(r);
            else
                _Data = Streaming.readBytes(cmp._Data, r);
        }
    }
}
