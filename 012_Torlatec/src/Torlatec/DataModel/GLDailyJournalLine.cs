/*
 * Holds one line of a general-ledger daily journal as a child of a GLDailyJournal, and converts it
 * to and from a compact, versioned binary form. saveFields builds a 64-bit presence mask with one
 * bit per optional field, writes the mask, then writes only the fields whose bits are set.
 * loadFields reads the mask first and replays the same order, resetting each absent optional field
 * to a default. Several booleans share the single _Flags byte. Offset-account lines and
 * user-defined fields are kept as packed byte arrays and unpacked on demand. User-field
 * definitions are looked up through _CompanyId with table id 5.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common;
using Torlatec.Common.Utility;
using static Torlatec.Script.parser;
#nullable enable

namespace Torlatec.DataModel
{
    [Serializable]
    public class GLDailyJournalLine : ITableFieldData, TorlatecChildEntity
    {
        /// <summary>
        /// Returned by ClassId.
        /// </summary>
        public const int CLASSID = 46;

        /// <summary>
        /// Filled by SetMaster, loadFields and saveFields directly; the public CompanyId setter
        /// only fills it while it is still 0.
        /// </summary>
        internal int _CompanyId;
        /// <summary>
        /// Unpacked user-field row. While it is null, _CustomFields holds the packed bytes, and the
        /// UserField property builds this row from them on first access.
        /// </summary>
        private TableFieldDataRow? userFields;

        /// <summary>
        /// Nonzero once a master journal is set; MasterIsSet tests exactly this.
        /// </summary>
        internal int _JournalId;
        /// <summary>
        /// 0 marks a line not yet stored; Equals and GetHashCode key on this value.
        /// </summary>
        protected internal int _RowId;
        public float _LineNumber;
        public string _Account;
        public string _OffsetAccount;
        public string _TransType;
        public string _Vat;
        public string _VatOperation;
        public string _OffsetVat;
        public string _VatOffsetOperation;
        public string _Text;
        public string _Note;
        public string _ReferenceNumber;
        public string _ProjectText;
        public DateTime _Date;
        public DateTime _DocumentDate;
        public int _Voucher;
        public int _OrderNumber;
        public string _Invoice;
        /// <summary>
        /// Bit layout used by the properties below: bit 0 OnHold, bits 1-2 SettleValue (shared with
        /// SettleIsVoucher), bit 4 ForceSettlement, bit 5 Allow0Amount, bit 6 Approved. saveFields
        /// writes the byte only when it is nonzero.
        /// </summary>
        private byte _Flags;
        /// <summary>
        /// loadFields resolves the Account key as Debtor for 1, GLAccount for 0 and Creditor for
        /// anything else; saveFields writes values above 2 as 0.
        /// </summary>
        public byte _AccountType;
        public byte _OffsetAccountType;
        public double _Debit;
        public double _Credit;
        public double _DebitCur;
        public double _CreditCur;
        public double _UsedCachDiscount;
        public double _EnteredVatAmount;
        public double _Qty;
        public byte _Currency;
        public DCPostType _DCPostType;
        public PaymentTypes _PaymentMethod;
        public string _PaymentId;
        public string _SWIFT;
        public string _PaymentFormat;
        public string _Settlements;
        public string? _Payment;
        public string? _Withholding;
        public string _Asset;
        public DateTime _DueDate;
        public FAMTransCodes _AssetPostType;
        public string _Dim1;
        public string _Dim2;
        public string _Dim3;
        public string _Dim4;
        public string _Dim5;
        public int _DocumentRef;
        public string _Split;
        public DateTime _SplitFromDate;
        public DateTime _SplitToDate;
        public string _Project;
        public string _PrCategory;
        public string _Task;
        public string _WorkSpace;
        public string _Charge;
        public string _Employee;
        public double _ChargeAmount;
        /// <summary>
        /// Serialized GLOffsetAccountLine array; null means the line has no offset accounts.
        /// </summary>
        private byte[] _OffsetAccountList;
        /// <summary>
        /// Packed user-field bytes as read from the stream; superseded by userFields once that row
        /// exists.
        /// </summary>
        private byte[] _CustomFields;
        public int _BankStatementLine;
        /// <summary>
        /// Only these four fields count. A line with just _Note and _Date set reports false.
        /// </summary>
        public bool HasValues()
        {
            return _Text != null
                || _Debit != 0d
                || _Credit != 0d
                || _Account != null;
        }
        public bool MasterIsSet()
        {
            return (_JournalId != 0);
        }
        public Type GetMaster()
        {
            return typeof(GLDailyJournal);
        }
        /// <summary>
        /// Only a GLDailyJournal master sets the journal id. A different journal also resets RowId
        /// to 0, so the line is treated as new under that journal.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            // The company id is copied from any master type, even when the master is not a
            // GLDailyJournal and the journal id stays unchanged.
            _CompanyId = MasterEntity.CompanyId;
            var master = MasterEntity as GLDailyJournal;
            if (master != null)
            {
                if (_JournalId != master.RowId)
                    _RowId = 0;
                _JournalId = master.RowId;
            }
        }
        /// <summary>
        /// Each setter clears its own bits and then ORs in the new value, so the other flags in the
        /// byte keep their state.
        /// </summary>
        public bool _OnHold { get { return (_Flags & 1) != 0; } set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } }
        /// <summary>
        /// Shares bits 1-2 with _SettleValue. The getter is true only when those bits hold 01, i.e.
        /// SettleValue 1. Setting it to false clears both bits, so SettleValue becomes 0 as well.
        /// </summary>
        public bool _SettleIsVoucher { get { return (_Flags & 6) == 2; } set { _Flags = (byte)((_Flags & ~6) | (value ? 2 : 0)); } }
        /// <summary>
        /// The value is masked to two bits and then shifted left by one. Example: 3 gives (3 &amp;
        /// 3) &lt;&lt; 1 = 6, which sets both bits. A value of 5 would be stored as 1, because its
        /// high bit is dropped.
        /// </summary>
        public SettleValueType _SettleValue { get { return (SettleValueType)((_Flags & 6) >> 1); } set { _Flags = (byte)((_Flags & ~6) | (((int)value & 3) << 1)); } }
        public bool _ForceSettlement { get { return (_Flags & 16) != 0; } set { _Flags = (byte)((_Flags & ~16) | (value ? 16 : 0)); } }
        public bool _Allow0Amount { get { return (_Flags & 32) != 0; } set { _Flags = (byte)((_Flags & ~32) | (value ? 32 : 0)); } }
        public bool _Approved { get { return (_Flags & 64) != 0; } set { _Flags = (byte)((_Flags & ~64) | (value ? 64 : 0)); } }

        /// <summary>
        /// Plain casts over the raw bytes, with no range check in either direction.
        /// </summary>
        public GLJournalAccountType _OffsetAccountTypeEnum { get { return (GLJournalAccountType)(_OffsetAccountType); } set { _OffsetAccountType = (byte)value; } }
        public GLJournalAccountType _AccountTypeEnum { get { return (GLJournalAccountType)(_AccountType); } set { _AccountType = (byte)value; } }
        public Type BaseEntityType() { return typeof(GLDailyJournalLine); }
        
        /// <summary>
        /// When either side has a RowId, only RowIds are compared. Example: RowId 0 against RowId 7
        /// is false whatever the content; 7 against 7 is true even if the amounts differ.
        /// </summary>
        public override bool Equals(object? obj)
        {
            var record = obj as GLDailyJournalLine;
            if (record == null)
                return false;

            if (record._RowId != 0 || _RowId != 0)
                return record._RowId == _RowId;

            // This branch is reached only when both lines are unsaved. Strings compare by value
            // through the string == operator.
            if (_LineNumber != record._LineNumber) return false;
            if (_Date != record._Date) return false;
            if (_Debit != record._Debit) return false;
            if (_Credit != record._Credit) return false;
            if (_Invoice != record._Invoice) return false;
            if (_Voucher != record._Voucher) return false;
            if (_DocumentRef != record._DocumentRef) return false;
            if (_Account != record._Account) return false;
            if (_OffsetAccount != record._OffsetAccount) return false;
            if (_Text != record._Text) return false;
            if (_TransType != record._TransType) return false;
            if (_Vat != record._Vat) return false;
            
            return base.Equals(obj);
        }
        
        /// <summary>
        /// Matches the RowId rule in Equals: stored lines that compare equal share a RowId. Every
        /// unsaved line hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return _RowId;
        }

        /// <summary>
        /// Maps the client API version to a stream version: 83 gives 5, 84 to 87 give 6, and 88 or
        /// more gives 7. These are exactly the versions loadFields accepts.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 84)
                return 5;
            else if (ClientAPIVersion < 88)
                return 6;
            return 7;
        }

        public int ClassId()
        {
            return CLASSID;
        }
        /// <summary>
        /// Reflects only whether bytes are stored; a serialized empty collection still counts as
        /// true.
        /// </summary>
        public bool _HasOffsetAccounts { get { return _OffsetAccountList != null; } }
        /// <summary>
        /// Deserializes a new array on every call, using the given element type, a fixed save
        /// version of 94 and the line's company id. Returns null when nothing is stored.
        /// </summary>
        public GLOffsetAccountLine[] GetOffsetAccount(Type type)
        {
            if (_OffsetAccountList == null)
                return null;
            return (GLOffsetAccountLine[])StreamingManager.ToArray(type, _OffsetAccountList, 94/*SaveVersion*/, _CompanyId);
        }
        /// <summary>
        /// Passing null clears the list. Otherwise the lines are streamed through a manager
        /// obtained from StreamingManagerReuse, and only the resulting bytes are kept, so later
        /// changes to the passed objects are not reflected.
        /// </summary>
        public void SetOffsetAccount(IEnumerable<GLOffsetAccountLine> OffsetAccounts)
        {
            if (OffsetAccounts == null)
                _OffsetAccountList = null;
            else
            {
                var manager = StreamingManagerReuse.Create(_CompanyId);
                manager.ToStream(OffsetAccounts, false);
                _OffsetAccountList = manager.ToByteArrayAndExit();
            }
        }

        /// <summary>
        /// The write order here must match the read order in loadFields exactly. The mask tells the
        /// reader which optional values follow. A few values are always written with no bit: RowId,
        /// JournalId, LineNumber, Voucher, Date, Text, Account and OffsetAccount.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // These locals shadow the fields only for this method. A type of 3 is saved as 0 and
            // therefore reloads as a GLAccount line, while the instance keeps 3.
            var _AccountType = this._AccountType;
            if (_AccountType > 2) _AccountType = 0;
            var _OffsetAccountType = this._OffsetAccountType;
            if (_OffsetAccountType > 2) _OffsetAccountType = 0;

            // Mask bits from 1L up to 17592186044416L (bit 44). Values above bit 31, such as
            // 4294967296L (bit 32) for offset accounts, need the long type.
            long what = 0;
            if (Streaming.GetValueOrDefault(_Debit) != 0) what |= 1L;
            if (Streaming.GetValueOrDefault(_Credit) != 0) what |= 2L;
            if (Streaming.GetValueOrDefault(_DebitCur) != 0) what |= 4L;
            if (Streaming.GetValueOrDefault(_CreditCur) != 0) what |= 8L;
            if (Streaming.GetValueOrDefault(_Currency) != 0) what |= 16L;
            if (_Invoice != null) what |= 32L;
            if (_AccountType != 0) what |= 64L;
            if (_OffsetAccountType != 0) what |= 128L;
            if (Streaming.GetValueOrDefault(_DocumentDate).HasValue()) what |= 256L;
            if (_Split != null) what |= 512L;
            if (_PaymentId != null) what |= 1024L;
            if (_Flags != 0) what |= 4096L;
            if (_Vat != null) what |= 8192L;
            if (_OffsetVat != null) what |= 16384L;
            // Settlement, due date, payment term, DC post type and payment method bits are set
            // only when either account type is nonzero. The same condition guards the writes at
            // 263 and the reads at 377. A pure GL-account line therefore never stores these
            // fields. Payment method is the exception: its bit is set here, but its value is
            // written outside that block.
            if (_AccountType != 0 || _OffsetAccountType != 0)
            {
                if (_Settlements != null) what |= 32768L;
                if (Streaming.GetValueOrDefault(_DueDate).HasValue()) what |= 65536L;
                if (_Payment != null) what |= 134217728L;
                if (_DCPostType != 0) what |= 268435456L;
                if (_PaymentMethod != 0) what |= 2048L;
            }
            if (_TransType != null) what |= 131072L;
            if (Streaming.GetValueOrDefault(_DocumentRef) != 0) what |= 262144L;
            // Task, WorkSpace and Employee are stored only together with a Project, so a line with
            // a Task but no Project loses the Task on save.
            if (_Project != null)
            {
                what |= 524288L;
                if (_Task != null) what |= 34359738368L;
                // Version gating: WorkSpace, PaymentFormat and SWIFT need SaveVersion 7, and Asset
                // needs 6. At a lower version the bit stays clear and the value is left out of the
                // stream.
                if (_WorkSpace != null && SaveVersion >= 7) what |= 274877906944L;
                if (_Employee != null) what |= 17592186044416L;
            }
            if (_PrCategory != null) what |= 1048576L;
            if (_Dim1 != null) what |= 2097152L;
            if (_Dim2 != null) what |= 4194304L;
            if (_Dim3 != null) what |= 8388608L;
            if (_Dim4 != null) what |= 16777216L;
            if (_Dim5 != null) what |= 33554432L;
            if (_Withholding != null) what |= 67108864L;
            if (Streaming.GetValueOrDefault(_UsedCachDiscount) != 0d) what |= 536870912L;
            if (Streaming.GetValueOrDefault(_EnteredVatAmount) != 0d) what |= 1073741824L;
            if (_Note != null) what |= 2147483648L;
            if (_OffsetAccountList != null) what |= 4294967296L;
            if (_ReferenceNumber != null) what |= 8589934592L;
            if (Streaming.GetValueOrDefault(_Qty) != 0d) what |= 17179869184L;
            if (_Asset != null && SaveVersion >= 6) what |= 68719476736L;
            if (_ProjectText != null) what |= 137438953472L;
            if (Streaming.GetValueOrDefault(_OrderNumber) != 0) what |= 35184372088832L;
            // Set when either form of user fields exists, packed or unpacked.
            if (userFields != null || _CustomFields != null) what |= 549755813888L;
            if (_BankStatementLine != 0) what |= 1099511627776L;
            if (_PaymentFormat != null && SaveVersion >= 7) what |= 2199023255552L;
            if (_SWIFT != null && SaveVersion >= 7) what |= 4398046511104L;
            if (_Charge != null) what |= 8796093022208L;

            // Example: a line with Debit 100, Text and Account set and nothing else has what = 1.
            // The stream is then 1, RowId, JournalId, LineNumber, Voucher, Date, Text, the money
            // 100, Account and OffsetAccount.
            w.writeNum(what);
            w.writeNum(_RowId);
            w.writeNum(_JournalId);
            w.write(_LineNumber);
            if ((what & 4096L) != 0) w.writeByte(_Flags);
            if ((what & 64L) != 0) w.writeByte(_AccountType);
            if ((what & 128L) != 0) w.writeByte(_OffsetAccountType);
            if ((what & 262144L) != 0) w.writeNum(Streaming.GetValueOrDefault(_DocumentRef));
            w.writeNum(Streaming.GetValueOrDefault(_Voucher));
            Streaming.writeSmallDate(_Date, w);
            w.write(_Text);
            if ((what & 2147483648L) != 0) w.writeNotNullStr(_Note);
            // From version 6 the invoice is written as a string. Before that it travels as a
            // number produced by NumberConvert.GetOnlyNumbers, which loadFields turns back with
            // ToStringNull.
            if ((what & 32L) != 0)
            {
                if (SaveVersion >= 6)
                    w.writeNotNullStr(_Invoice);
                else
                    w.writeNum(NumberConvert.GetOnlyNumbers(_Invoice));
            }
            if ((what & 256L) != 0) Streaming.writeSmallDate(Streaming.GetValueOrDefault(_DocumentDate), w);
            // Same guard as when the mask was built, so the bits inside can only be set here.
            if (_AccountType != 0 || _OffsetAccountType != 0)
            {
                if ((what & 32768L) != 0) w.writeNotNullStr(_Settlements);
                if ((what & 65536L) != 0) Streaming.writeSmallDate(Streaming.GetValueOrDefault(_DueDate), w);
                if ((what & 268435456L) != 0) w.writeByte((byte)_DCPostType);
                if ((what & 134217728L) != 0) w.writeNotNullStr(_Payment);
            }
            if ((what & 16L) != 0) w.writeByte(Streaming.GetValueOrDefault(_Currency));
            if ((what & 4L) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_DebitCur), w);
            if ((what & 8L) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_CreditCur), w);
            if ((what & 1L) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_Debit), w);
            if ((what & 2L) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_Credit), w);
            if ((what & 536870912L) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_UsedCachDiscount), w);
            if ((what & 1073741824L) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_EnteredVatAmount), w);
            if ((what & 35184372088832L) != 0) w.writeNum(Streaming.GetValueOrDefault(_OrderNumber));
            if ((what & 1024L) != 0) w.writeNotNullStr(_PaymentId);
            if ((what & 8589934592L) != 0) w.writeNotNullStr(_ReferenceNumber);
            if ((what & 17179869184L) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_Qty), w);
            if ((what & 137438953472L) != 0) w.writeNotNullStr(_ProjectText);
            if ((what & 1099511627776L) != 0) w.writeNum(Streaming.GetValueOrDefault(_BankStatementLine));
            if ((what & 4398046511104L) != 0) w.writeNotNullStr(_SWIFT);
            if ((what & 2048L) != 0) w.writeByte((byte)_PaymentMethod);
            // The split template and both of its dates go under the single 512 bit.
            if ((what & 512L) != 0)
            {
                w.writeNotNullStr(_Split);
                Streaming.writeSmallDate(_SplitFromDate, w);
                Streaming.writeSmallDate(_SplitToDate, w);
            }
            if ((what & 67108864L) != 0) w.writeNotNullStr(_Withholding);
            if ((what & 524288L) != 0)
            {
                w.writeNotNullStr(_Project);
                if ((what & 34359738368L) != 0) w.writeNotNullStr(_Task);
                if ((what & 274877906944L) != 0) w.writeNotNullStr(_WorkSpace);
            }
            if ((what & 1048576L) != 0) w.writeNotNullStr(_PrCategory);
            if ((what & 2097152L) != 0) w.writeNotNullStr(_Dim1);
            if ((what & 4194304L) != 0) w.writeNotNullStr(_Dim2);
            if ((what & 8388608L) != 0) w.writeNotNullStr(_Dim3);
            if ((what & 16777216L) != 0) w.writeNotNullStr(_Dim4);
            if ((what & 33554432L) != 0) w.writeNotNullStr(_Dim5);
            if ((what & 131072L) != 0) w.writeNotNullStr(_TransType);
            // The asset post type has no bit of its own and is written only alongside an asset.
            if ((what & 68719476736L) != 0)
            {
                w.writeNotNullStr(_Asset);
                w.writeByte((byte)_AssetPostType);
            }
            // Both account keys are always written, even when null. loadFields chooses their key
            // table from the account-type bytes read earlier.
            Streaming.writeString(_Account, w);
            Streaming.writeString(_OffsetAccount, w);
            // The VAT operation strings travel with their VAT codes. A line with _VatOperation set
            // but no _Vat loses the operation on save.
            if ((what & 8192L) != 0)
            {
                w.writeNotNullStr(_Vat);
                Streaming.writeString(_VatOperation, w);
            }
            if ((what & 16384L) != 0)
            {
                w.writeNotNullStr(_OffsetVat);
                Streaming.writeString(_VatOffsetOperation, w);
            }
            if ((what & 2199023255552L) != 0) w.writeNotNullStr(_PaymentFormat);
            // The charge amount is stored only together with a charge group.
            if ((what & 8796093022208L) != 0)
            {
                w.write(_Charge);
                Streaming.writeMoney(_ChargeAmount, w);
            }
            if ((what & 17592186044416L) != 0) w.writeNotNullStr(_Employee);
            if ((what & 549755813888L) != 0)
            {
                if (userFields != null)
                {
                    // UserFieldDef looks definitions up by _CompanyId, so the writer's company is
                    // copied in before packing.
                    _CompanyId = w.CompanyId;
                    // When packing returns a manager, its bytes are written and the manager is
                    // then released. When it returns null, writeByte0 is written in place of the
                    // data.
                    var manager = userFields.PackFieldsInStreamingManager(UserFieldDef());
                    if (manager != null)
                    {
                        w.writeBytes(manager);
                        manager.Release();
                    }
                    else
                        w.writeByte0();
                }
                else
                    Streaming.writeBytes(_CustomFields, w);
            }
            // Offset-account bytes are written last, and loadFields reads them last as well.
            if ((what & 4294967296L) != 0) Streaming.writeBytes(_OffsetAccountList, w);
        }


        /// <summary>
        /// Any stream version outside 5-7 goes to VersionException.Exit before a single byte is
        /// read.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion < 5 || SavedWithVersion > 7)
                VersionException.Exit(this, SavedWithVersion);

            // The mask comes first, because every later read depends on its bits.
            var what = r.readNum();
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            _JournalId = (int)r.readNum();
            _LineNumber = r.readSingle();
            // An absent flag byte means every flag property reads false.
            if ((what & 4096L) != 0) _Flags = r.readByte(); else _Flags = 0;
            // The account types stay in locals until the check at 377. They also choose the key
            // tables for Account and OffsetAccount at 448.
            var _AccountType = (what & 64L) != 0 ? r.readByte() : (byte)0;
            var _OffsetAccountType = (what & 128L) != 0 ? r.readByte() : (byte)0;
            if ((what & 262144L) != 0) _DocumentRef = Streaming.readNum32Null(r); else _DocumentRef = 0;
            _Voucher = Streaming.readNum32Null(r);
            _Date = Streaming.readSmallDate(r);
            // Text has no mask bit and is always read; the current value is passed in along with
            // the limit.
            _Text = Streaming.readStringClientOrg(r, _Text, 50);
            if ((what & 2147483648L) != 0) _Note = Streaming.readStringClientOrg(r, _Note, 300); else _Note = null;
            if ((what & 32L) != 0)
            {
                if (SavedWithVersion >= 6)
                    _Invoice = Streaming.readStringClientOrg(r, _Invoice, 40);
                else
                    _Invoice = NumberConvert.ToStringNull(r.readNum());
            }
            else _Invoice = null;
            // Absent dates reset to DateTime.MinValue, the same value the setters below treat as
            // unset.
            if ((what & 256L) != 0) _DocumentDate = Streaming.readSmallDateNull(r); else _DocumentDate = DateTime.MinValue;
            // Mirrors the write-side guard. The else branch clears the settlement-related fields,
            // so a line saved with both types 0 comes back without them, even if this instance had
            // values before.
            if (_AccountType != 0 || _OffsetAccountType != 0)
            {
                this._AccountType = _AccountType;
                this._OffsetAccountType = _OffsetAccountType;
                if ((what & 32768L) != 0) _Settlements = Streaming.readStringClientOrg(r, _Settlements, 8000);
                else _Settlements = null;
                if ((what & 65536L) != 0) _DueDate = Streaming.readSmallDateNull(r); else _DueDate = DateTime.MinValue;
                // When the byte is absent, the post type defaults to Other.
                if ((what & 268435456L) != 0) _DCPostType = (DCPostType)r.readByte(); else _DCPostType = DCPostType.Other;
                if ((what & 134217728L) != 0) _Payment = Streaming.ReadKeyStr(r, typeof(PaymentTerm)); else _Payment = null;
            }
            else
            {
                this._AccountType = 0;
                this._OffsetAccountType = 0;
                _Settlements = null;
                _DueDate = DateTime.MinValue;
                _DCPostType = DCPostType.Other;
                _Payment = null;
            }
            if ((what & 16L) != 0) _Currency = r.readByte(); else _Currency = 0;
            if ((what & 4L) != 0) _DebitCur = Streaming.readMoney(r); else _DebitCur = 0d;
            if ((what & 8L) != 0) _CreditCur = Streaming.readMoney(r); else _CreditCur = 0d;
            if ((what & 1L) != 0) _Debit = Streaming.readMoney(r); else _Debit = 0d;
            if ((what & 2L) != 0) _Credit = Streaming.readMoney(r); else _Credit = 0d;
            if ((what & 536870912L) != 0) _UsedCachDiscount = Streaming.readMoney32(r); else _UsedCachDiscount = 0d;
            if ((what & 1073741824L) != 0) _EnteredVatAmount = Streaming.readMoney32(r); else _EnteredVatAmount = 0d;
            if ((what & 35184372088832L) != 0) _OrderNumber = (int)r.readNum(); else _OrderNumber = 0;
            if ((what & 1024L) != 0) _PaymentId = Streaming.readStringClientOrg(r, _PaymentId, 50); else _PaymentId = null;
            if ((what & 8589934592L) != 0) _ReferenceNumber = Streaming.readStringClientOrg(r, _ReferenceNumber, 20); else _ReferenceNumber = null;
            if ((what & 17179869184L) != 0) _Qty = Streaming.readMoney32(r); else _Qty = 0d;
            if ((what & 137438953472L) != 0) _ProjectText = Streaming.readStringClientOrg(r, _ProjectText, 1000); else _ProjectText = null;
            if ((what & 1099511627776L) != 0) _BankStatementLine = (int)r.readNum(); else _BankStatementLine = 0;
            if ((what & 4398046511104L) != 0) _SWIFT = Streaming.readStringClientOrg(r, _SWIFT, 11);
            else _SWIFT = null;
            // When the bit is absent, the payment method defaults to VendorBankAccount.
            if ((what & 2048L) != 0) _PaymentMethod = (PaymentTypes)r.readByte(); else _PaymentMethod = PaymentTypes.VendorBankAccount;
            if ((what & 512L) != 0)
            {
                _Split = Streaming.ReadKeyStr(r, typeof(GLSplitTemplate));
                _SplitFromDate = Streaming.readSmallDateNull(r);
                _SplitToDate = Streaming.readSmallDateNull(r);
            }
            else
            {
                _Split = null;
                _SplitFromDate = DateTime.MinValue;
                _SplitToDate = DateTime.MinValue;
            }
            // Withholding is read as a plain string rather than through a key lookup.
            if ((what & 67108864L) != 0) _Withholding = r.readString(); else _Withholding = null;
            if ((what & 524288L) != 0)
            {
                _Project = Streaming.ReadKeyStr(r, typeof(Project));
                if ((what & 34359738368L) != 0) _Task = Streaming.readStringClientOrg(r, _Task, 20); else _Task = null;
                if ((what & 274877906944L) != 0) _WorkSpace = Streaming.ReadKeyStr(r, typeof(PrWorkSpace)); else _WorkSpace = null;
            }
            else _Project = _Task = _WorkSpace = null;
            if ((what & 1048576L) != 0) _PrCategory = Streaming.ReadKeyStr(r, typeof(PrCategory)); else _PrCategory = null;
            if ((what & 2097152L) != 0) _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1)); else _Dim1 = null;
            if ((what & 4194304L) != 0) _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2)); else _Dim2 = null;
            if ((what & 8388608L) != 0) _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3)); else _Dim3 = null;
            if ((what & 16777216L) != 0) _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4)); else _Dim4 = null;
            if ((what & 33554432L) != 0) _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5)); else _Dim5 = null;
            if ((what & 131072L) != 0) _TransType = Streaming.ReadKeyStr(r, typeof(GLTransType)); else _TransType = null;
            if ((what & 68719476736L)!= 0)
            {
                _Asset = Streaming.ReadKeyStr(r, typeof(FAM));
                _AssetPostType = (FAMTransCodes)r.readByte();
            }
            else {
                _Asset = null;
                _AssetPostType = FAMTransCodes.None;
            }
            // Key table choice: a type byte of 1 gives Debtor, 0 gives GLAccount, and 2 gives
            // Creditor.
            _Account = Streaming.ReadKeyStr(r, _AccountType == 1 ? typeof(Debtor) : _AccountType == 0 ? typeof(GLAccount) : typeof(Creditor));
            _OffsetAccount = Streaming.ReadKeyStr(r, _OffsetAccountType == 1 ? typeof(Debtor) : _OffsetAccountType == 0 ? typeof(GLAccount) : typeof(Creditor));
            if ((what & 8192L) != 0)
            {
                _Vat = Streaming.ReadKeyStr(r, typeof(GLVat));
                _VatOperation = r.readString();
            }
            else
            {
                _Vat = null;
                _VatOperation = null;
            }
            if ((what & 16384L) != 0)
            {
                _OffsetVat = Streaming.ReadKeyStr(r, typeof(GLVat));
                _VatOffsetOperation = r.readString();
            }
            else
            {
                _OffsetVat = null;
                _VatOffsetOperation = null;
            }
            if ((what & 2199023255552L) != 0) _PaymentFormat = Streaming.ReadKeyStr(r, typeof(CreditorPaymentFormat)); else _PaymentFormat = null;
            if ((what & 8796093022208L) != 0)
            {
                _Charge = Streaming.ReadKeyStr(r, typeof(GLChargeGroup));
                _ChargeAmount = Streaming.readMoney32Null(r);
            }
            else
            {
                _ChargeAmount = 0d;
                _Charge = null;
            }
            if ((what & 17592186044416L) != 0) _Employee = Streaming.ReadKeyStr(r, typeof(Employee)); else _Employee = null;
            // The packed bytes are replaced. The cached row is dropped when the reader is
            // InternalUse or raw comes back false; otherwise the existing row is kept.
            if ((what & 549755813888L) != 0)
            {
                _CustomFields = Streaming.readBytes(_CustomFields, r, out bool raw);
                if (r.InternalUse || !raw) userFields = null;
            }
            else
            {
                _CustomFields = null;
                userFields = null;
            }
            if ((what & 4294967296L) != 0) _OffsetAccountList = Streaming.readBytes(r);
            else _OffsetAccountList = null;
        }

        /// <summary>
        /// The setter fills the value only while it is unset. Example: starting from 0, setting 12
        /// gives 12, and a later set to 15 is ignored.
        /// </summary>
        public int CompanyId
        {
            get { return _CompanyId; }
            set { if (_CompanyId == 0) _CompanyId = value; }
        }

        #region UserFields 
        /// <summary>
        /// Prefers the unpacked row. Otherwise it goes through UserField, which builds a row, only
        /// when packed bytes exist. With neither, it returns null and allocates nothing.
        /// </summary>
        public object? GetUserFieldIdx(int index) {
            if (userFields == null)
                 return _CustomFields != null ? UserField[index] : null;
            else return userFields[index];
        }
        /// <summary>
        /// The typed getters use the same preference and pass either a row or null to the
        /// TableFieldDataRowBase helpers.
        /// </summary>
        public Int64 GetUserFieldInt64(int index) { return TableFieldDataRowBase._getInt64(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public DateTime GetUserFieldDateTime(int index) { return TableFieldDataRowBase._getDateTime(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public DateTime? GetUserFieldDateTimeNull(int index) { return TableFieldDataRowBase._getDateTimeNull(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public double GetUserFieldDouble(int index) { return TableFieldDataRowBase._getDouble(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public float GetUserFieldSingle(int index) { return TableFieldDataRowBase._getSingle(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public Boolean GetUserFieldBoolean(int index) { return TableFieldDataRowBase._getBoolean(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public string GetUserFieldString(int index) { return TableFieldDataRowBase._getString(userFields ?? (_CustomFields != null ? UserField : null), index); }

        /// <summary>
        /// The name overloads resolve the name to an index with GetUserFieldIndex, then call the
        /// index overloads.
        /// </summary>
        public Int64 GetUserFieldInt64(string Name) { return GetUserFieldInt64(GetUserFieldIndex(Name)); }
        public DateTime GetUserFieldDateTime(string Name) { return GetUserFieldDateTime(GetUserFieldIndex(Name)); }
        public DateTime? GetUserFieldDateTimeNull(string Name) { return GetUserFieldDateTimeNull(GetUserFieldIndex(Name)); }
        public double GetUserFieldDouble(string Name) { return GetUserFieldDouble(GetUserFieldIndex(Name)); }
        public float GetUserFieldSingle(string Name) { return GetUserFieldSingle(GetUserFieldIndex(Name)); }
        public bool GetUserFieldBoolean(string Name) { return GetUserFieldBoolean(GetUserFieldIndex(Name)); }
        public string GetUserFieldString(string Name) { return GetUserFieldString(GetUserFieldIndex(Name)); }

        // if you set value to null for string: it will remove that value
        public void SetUserFieldInt64(string Name, Int64 value) { SetUserFieldInt64(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDateTime(string Name, DateTime value) { SetUserFieldDateTime(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDateTimeNull(string Name, DateTime? value) { SetUserFieldDateTimeNull(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDouble(string Name, double value) { SetUserFieldDouble(GetUserFieldIndex(Name), value); }
        
        public void SetUserFieldSingle(string Name, float value){ SetUserFieldSingle(GetUserFieldIndex(Name), value);}
        public void SetUserFieldBoolean(string Name, bool value){ SetUserFieldBoolean(GetUserFieldIndex(Name), value);}
        public void SetUserFieldString(string Name, string value){ SetUserFieldString(GetUserFieldIndex(Name), value);}

        // if you set value to null for string: it will remove that value
        public void SetUserFieldInt64(int index, Int64 value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }
        /// <summary>
        /// DateTime.MinValue counts as the default here.
        /// </summary>
        public void SetUserFieldDateTime(int index, DateTime value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != DateTime.MinValue || _CustomFields != null)
                UserField.setValue(index, value);
        }
        /// <summary>
        /// null counts as the default here.
        /// </summary>
        public void SetUserFieldDateTimeNull(int index, DateTime? value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != null || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldDouble(int index, double value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0d || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldSingle(int index, float value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }
        /// <summary>
        /// false counts as the default here.
        /// </summary>
        public void SetUserFieldBoolean(int index, bool value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value || _CustomFields != null)
                UserField.setValue(index, value);
        }
        /// <summary>
        /// Both null and empty strings count as the default when no row exists yet.
        /// </summary>
        public void SetUserFieldString(int index, string value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (!String.IsNullOrEmpty(value) || _CustomFields != null)
                UserField.setValue(index, value);
        }

        /// <summary>
        /// The same table id 5 is passed directly by UserFieldDef, GetUserFieldIndex, GetUserField,
        /// SetUserField and the UserField getter.
        /// </summary>
        public int UserFieldTableId() {  return 5; }

        public IEnumerable<UserDefinedField> UserFields => UserFieldDef();

        public TableField[] UserFieldDef() { return TableFieldDataRow.GetFieldDef(_CompanyId, 5); }
        public int GetUserFieldIndex(string Name) { return TableField.GetUserFieldIndex(_CompanyId, 5, Name); }
        /// <summary>
        /// Unlike the typed accessors, these go through UserField and therefore create a row even
        /// when the line has no user fields.
        /// </summary>
        public object? GetUserField(string Name) { return TableField.GetUserField(_CompanyId, 5, UserField, Name); }
        public bool SetUserField(string Name, object? value) { return TableField.SetUserField(_CompanyId, 5, UserField, Name, value); }
        public void SetUserFieldIdx(int index, object? value) { UserField[index] = value; }
        /// <summary>
        /// Replaces any row with one built from the given values. _CustomFields is left as is, but
        /// saveFields and the getters prefer the row.
        /// </summary>
        public void SetUserFields(object?[] Values) { userFields = new TableFieldDataRow(Values); }
        [Newtonsoft.Json.JsonIgnore]
        public TableFieldDataRow UserField
        {
            // Lazily builds the row from the packed bytes and company id. Once built, the row
            // takes precedence over _CustomFields in the getters and in saveFields.
            get { return userFields ?? (userFields = new TableFieldDataRow(_CustomFields, _CompanyId, 5)); }
            set { userFields = value; }
        }

        #endregion

        public GLDailyJournalLine()
        {
        }
        
        /// <summary>
        /// Sets only the journal id. Unlike SetMaster, it neither resets RowId nor copies the
        /// company.
        /// </summary>
        public void SetJournalId(int id)
        {
            _JournalId = id;
        }

        /// <summary> Gets journalId </summary>
        public int JournalId { get { return _JournalId; }}
        /// <summary> Get/Set uniqueId </summary>
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        
        /// <summary> Get/Set Currency enum </summary>
        public Currencies? CurrencyEnum
        {
            // A currency byte of 0 maps to null, and the setter stores null as 0.
            get { return _Currency <= 0 ? null : (Currencies?)_Currency; }
            set { _Currency = (byte)value.GetValueOrDefault(); }
        }
        
        /// <summary>
        /// Dropping the row makes the next UserField access parse the new bytes. Any changes still
        /// held in the old row are discarded.
        /// </summary>
        public void SetCustomFields(byte[]? _CustomFields)
        {
            this._CustomFields = _CustomFields;
            this.userFields = null; 
        }

        /// <summary>
        /// Stores the bytes as given, with no parsing; GetOffsetAccount deserializes them later.
        /// </summary>
        public void SetOffsetAccountList(byte[]? _OffsetAccountList) { this._OffsetAccountList = _OffsetAccountList; }

        /// <summary>
        /// Replaces all flag bits at once, bypassing the per-flag masking done by the properties.
        /// </summary>
        public void SetFlags(byte _Flags) { this._Flags = _Flags; }
    }
}
