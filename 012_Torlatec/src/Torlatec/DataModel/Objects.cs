/*
 * Defines four streamable records: DebtorPaymentFile, DebtorPaymentMandate, EmployeeCommission and
 * PaymentTerm. Each one links to a master record through SetMaster, MasterIsSet and GetMaster.
 * Each one packs boolean options into a private _Flags bit field behind getter and setter
 * properties, and defines identity through Equals and GetHashCode. Each one writes its fields in
 * saveFields and reads them back in loadFields, so the two methods must keep the same order and
 * the same version conditions; Version maps a client API version to a save format. PaymentTerm
 * also keeps user-defined fields as raw bytes that are decoded on demand, and it computes due,
 * grace and cash-discount dates.
 */
#pragma warning disable
using System;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Child record whose master is a DebtorPaymentFormat. Identity rests on _RowId once it is
    /// nonzero.
    /// </summary>
    public class DebtorPaymentFile : Torlatec.Common.TorlatecChildEntity, Torlatec.Common.TorlatecBaseEntity, Torlatec.Common.TorlatecStreamableEntity    {
        public int _CompanyId;
        private int _RowId;
        public string _Format;
        public string _CredDirectDebitId;
        public string _Filename;
        public string _StatusInfo;
        public string _FileId;
        private byte _Flags;
        public System.DateTime _Created;
        public System.DateTime _Processed;
        public byte[] _Data;
        /// <summary>
        /// The master counts as set only when Streaming.HasValue accepts _Format.
        /// </summary>
        public bool MasterIsSet()  { return Streaming.HasValue(_Format); }
        public System.Type GetMaster() { return typeof(Torlatec.DataModel.DebtorPaymentFormat); }
        /// <summary>
        /// The company id is copied from any master. Only a DebtorPaymentFormat master also
        /// supplies _Format and resets _RowId to 0, and a zero row id sends Equals to its base
        /// fallback.
        /// </summary>
        public void SetMaster(Torlatec.Common.TorlatecBaseEntity MasterEntity) {
            _CompanyId = MasterEntity.CompanyId;
DebtorPaymentFormat master =  MasterEntity as DebtorPaymentFormat;
            if (master != null) {
            _Format = master._Format;
            _RowId = 0;
            }
        }
        /// <summary>
        /// Bit 0 of _Flags.
        /// </summary>
        public bool _IsOk {
            get { return ((_Flags & 1) != 0); }
            set { _Flags = (byte)((_Flags & ~1) | (value? 1 : 0)); }
        }
        /// <summary>
        /// Bit 1 of _Flags.
        /// </summary>
        public bool _HasError {
            get { return ((_Flags & 2) != 0); }
            set { _Flags = (byte)((_Flags & ~2) | (value? 2 : 0)); }
        }
        /// <summary>
        /// Reads bits 0 and 1 together, so it overlaps _IsOk and _HasError. Setting status 3 turns
        /// both of them on, and setting status 0 clears both. Larger enum values lose their upper
        /// bits, so 5 is stored as 1.
        /// </summary>
        public DebtorPaymentStatus _Status {
            get { return (DebtorPaymentStatus)(_Flags & 3); }
            set { _Flags = (byte)((_Flags & ~3) | ((int)value & 3)); }
        }
        /// <summary>
        /// Bit 2 of _Flags. It is independent of the status bits.
        /// </summary>
        public bool _Output {
            get { return ((_Flags & 4) != 0); }
            set { _Flags = (byte)((_Flags & ~4) | (value? 4 : 0)); }
        }
        public virtual System.Type BaseEntityType() {
            return typeof(DebtorPaymentFile);
        }
        /// <summary>
        /// If either side has a nonzero row id, only the row ids are compared. When both are zero,
        /// equality falls back to base.Equals.
        /// </summary>
        public override bool Equals(object obj) {
            DebtorPaymentFile data = obj as DebtorPaymentFile;
            if (data == null) return base.Equals(obj);
            if (data._RowId != 0 || _RowId != 0) return _RowId == data._RowId;
            return base.Equals(obj);
        }

        /// <summary>
        /// Consistent with Equals: equal row ids give equal hashes. Every record that has not been
        /// assigned a row id hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return _RowId;
        }
        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        /// <summary>
        /// With __DCType returning 1, this gives 217. A type that overrides __DCType to return 2
        /// would get 218.
        /// </summary>
        public int ClassId()
        {
            return 216 + __DCType();
        }
        /// <summary>
        /// The write order is row id, flags, the four strings, two dates, format key, then data
        /// bytes. loadFields must read in exactly this order. The company id is not written,
        /// because loadFields takes it from the reader.
        /// </summary>
        public void saveFields(Torlatec.Common.CustomWriter w, int SaveVersion) {
            Torlatec.Common.StreamingManager.writeNum(_RowId, w);
            w.write(_Flags);
            w.write(_CredDirectDebitId);
            w.write(_FileId);
            w.write(_Filename);
            w.write(_StatusInfo);
            Streaming.writeSmallDateTime(Streaming.GetValueOrDefault(_Created), w);
            Streaming.writeSmallDateTime(Streaming.GetValueOrDefault(_Processed), w);
            w.write(_Format);
            Streaming.writeBytes(_Data, w);
        }
        /// <summary>
        /// Only format version 1 is accepted; any other version goes to VersionException.Exit. The
        /// readString arguments cap the four strings at 25, 25, 250 and 1000.
        /// </summary>
        public void loadFields(Torlatec.Common.CustomReader r, int SavedWithVersion) {
            if (SavedWithVersion != 1) Torlatec.Common.VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowId = (int) r.readNum();
            _Flags = r.readByte();
            _CredDirectDebitId = r.readString(25);
            _FileId = r.readString(25);
            _Filename = r.readString(250);
            _StatusInfo = r.readString(1000);
            _Created = Streaming.readSmallDateTimeNull(r);
            _Processed = Streaming.readSmallDateTimeNull(r);
            // The format key is resolved against DebtorPaymentFormat unless __DCType returns 2, in
            // which case CreditorPaymentFormat is used.
            _Format = Streaming.ReadKeyStr(r, (__DCType() != 2)? typeof(Torlatec.DataModel.DebtorPaymentFormat): typeof(Torlatec.DataModel.CreditorPaymentFormat));
            _Data = Streaming.readBytes(r);
        }
        /// <summary>
        /// The value here is 1. Both ClassId and the key type chosen in loadFields depend on it.
        /// </summary>
        public virtual byte __DCType() {
            return 1;
        }
        /// <summary>
        /// The setter only takes effect while the company id is still 0, so the first assignment
        /// wins. SetMaster and loadFields write the field directly and bypass this rule.
        /// </summary>
        public int CompanyId {
            get {
                return _CompanyId;
            }
            set {
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
        }
    }
}

namespace Torlatec.DataModel
{
    /// <summary>
    /// Child record of a Debtor. Its identity and KeyStr are the debtor account in _DCAccount, and
    /// the row id is carried separately.
    /// </summary>
    public class DebtorPaymentMandate : Torlatec.Common.TorlatecChildEntity, Torlatec.Common.TorlatecBaseEntity, Torlatec.Common.TorlatecStreamableEntity, Torlatec.Common.IdKey, Torlatec.Common.IRowId    {
        private int _CompanyId;
        private int _RowId;
        private byte _Flags;
        public const int CLASSID = 220;
        public string PropertyOfKeyStr { get { return "Account"; } }
        public System.DateTime UpdatedAt { get; set; }
        /// <summary>
        /// HasNotes and HasDocs always report false, and their setters discard the value.
        /// </summary>
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }
        public string _DCAccount;
        public string _AgreementId;
        public string _StatusInfo;
        public string _AltMandateId;
        public MandateStatus _Status;
        public System.DateTime _CancellationDate;
        public System.DateTime _ActivationDate;
        public bool MasterIsSet()  { return Streaming.HasValue(_DCAccount); }
        public System.Type GetMaster() { return typeof(Torlatec.DataModel.Debtor); }
        /// <summary>
        /// Only a Debtor master supplies the account. Any master supplies the company id.
        /// </summary>
        public void SetMaster(Torlatec.Common.TorlatecBaseEntity MasterEntity) {
            _CompanyId = MasterEntity.CompanyId;
Debtor master =  MasterEntity as Debtor;
            if (master != null) {
            _DCAccount = master._Account;
            }
        }
        /// <summary>
        /// Uses bits 0 and 1 of _Flags. These bits are only persisted from save format 3 onward.
        /// </summary>
        public DirectDebitScheme _Scheme {
            get { return (DirectDebitScheme)(_Flags & 3); }
            set { _Flags = (byte)((_Flags & ~3) | ((int)value & 3)); }
        }
        public System.Type BaseEntityType() {
            return typeof(DebtorPaymentMandate);
        }
        /// <summary>
        /// If either side has an account, only the accounts are compared, regardless of row id. Two
        /// mandates for the same debtor therefore compare equal.
        /// </summary>
        public override bool Equals(object obj) {
            DebtorPaymentMandate data = obj as DebtorPaymentMandate;
            if (data == null) return base.Equals(obj);
            if (Streaming.HasValue(data._DCAccount) || Streaming.HasValue(_DCAccount)) return _DCAccount == data._DCAccount;
            return base.Equals(obj);
        }

        /// <summary>
        /// The hash is derived from the account alone, which matches Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return Torlatec.Common.Utility.Util.GetHashCode(_DCAccount);
        }
        /// <summary>
        /// API versions below 77 give format 1, versions 77 through 81 give format 2, and 82 or
        /// higher give format 3. For example, API 80 gets format 2, which omits _Flags and
        /// _AltMandateId. Formats 1 and 2 produce the same layout here.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 77) return 1;
            if (ClientAPIVersion < 82) return 2;
            return 3;
        }
        public int ClassId()
        {
            return CLASSID;
        }
        /// <summary>
        /// Writes row id, agreement id, status info, activation date, cancellation date, account
        /// and status byte. Format 3 and later append the flags byte and the alternative mandate
        /// id.
        /// </summary>
        public void saveFields(Torlatec.Common.CustomWriter w, int SaveVersion) {
            Torlatec.Common.StreamingManager.writeNum(_RowId, w);
            Streaming.writeString(_AgreementId, w);
            Streaming.writeString(_StatusInfo, w);
            Streaming.writeSmallDate(Streaming.GetValueOrDefault(_ActivationDate), w);
            Streaming.writeSmallDate(Streaming.GetValueOrDefault(_CancellationDate), w);
            Streaming.writeString(_DCAccount, w);
            w.write((byte)_Status);
            if (SaveVersion >= 3) {
                w.write(_Flags);
                w.write(_AltMandateId);
            }
        }
        /// <summary>
        /// Formats up to 3 are accepted. For formats 1 and 2, _Flags and _AltMandateId are not read
        /// and keep their previous values; on a new object they stay 0 and null, so _Scheme reads
        /// as 0.
        /// </summary>
        public void loadFields(Torlatec.Common.CustomReader r, int SavedWithVersion) {
            if (SavedWithVersion > 3) Torlatec.Common.VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            // The row id is the first value in the stream, so it has to be read first even though
            // it is only assigned to _RowId further down.
            var _KeyId = (int) r.readNum();
            _AgreementId = r.readString(20);
            _StatusInfo = r.readString(1000);
            _ActivationDate = Streaming.readSmallDateNull(r);
            _CancellationDate = Streaming.readSmallDateNull(r);
            _RowId = _KeyId;
            // The account key is resolved against Debtor.
            _DCAccount = Streaming.ReadKeyStr(r, typeof(Debtor));
            _Status = (Torlatec.DataModel.MandateStatus) r.readByte();
            if (SavedWithVersion >= 3) {
                _Flags = r.readByte();
                _AltMandateId = r.readString(35);
            }
        }
        public string KeyStr {
            get{return _DCAccount;}
            set{_DCAccount = value;}
        }
        /// <summary>
        /// KeyName returns the account as well, not a separate name.
        /// </summary>
        public string KeyName {
            get {return _DCAccount; }
        }
        public int CompanyId {
            get {
                return _CompanyId;
            }
            set {
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
        }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
    }
}

namespace Torlatec.DataModel
{
    /// <summary>
    /// Commission entry that refers to an item, item group, debtor group, account and employee by
    /// key strings. Its identity is _RowId.
    /// </summary>
    public class EmployeeCommission : Torlatec.Common.TorlatecChildEntity, Torlatec.Common.TorlatecBaseEntity, Torlatec.Common.TorlatecStreamableEntity    {
        public int _CompanyId;
        protected internal int _RowId;
        public string _Item;
        public string _ItemGroup;
        public string _DebGroup;
        public string _Account;
        public string _Employee;
        public System.DateTime _FromDate;
        public System.DateTime _ToDate;
        public double _Rate;
        public double _FixedPrice;
        private byte _Flags;
        /// <summary>
        /// Only null counts as unset here, so an empty employee string still counts as set.
        /// </summary>
        public bool MasterIsSet()  { return _Employee != null; }
        public System.Type GetMaster() { return typeof(Torlatec.DataModel.Employee); }
        /// <summary>
        /// Masters are tried in order: InvTrans, Employee, InvItem, Debtor. The first match copies
        /// its fields and returns. An InvTrans sets employee, item and account together. Any other
        /// master type sets only the company id.
        /// </summary>
        public void SetMaster(Torlatec.Common.TorlatecBaseEntity MasterEntity) {
            _CompanyId = MasterEntity.CompanyId;
InvTrans tr =  MasterEntity as InvTrans;
            if (tr != null) {
            _Employee = tr._Employee;
            _Item = tr._Item;
            _Account = tr._DCAccount;
            return;
            }
Employee empm =  MasterEntity as Employee;
            if (empm != null) {
            _Employee = empm._Number;
            return;
            }
InvItem item =  MasterEntity as InvItem;
            if (item != null) {
            _Item = item._Item;
            return;
            }
Debtor deb =  MasterEntity as Debtor;
            if (deb != null) {
            _Account = deb._Account;
            return;
            }
        }
        /// <summary>
        /// Bit 0 of _Flags.
        /// </summary>
        public bool _Disabled {
            get { return ((_Flags & 1) != 0); }
            set { _Flags = (byte)((_Flags & ~1) | (value? 1 : 0)); }
        }
        /// <summary>
        /// Bit 1 of _Flags.
        /// </summary>
        public bool _PerLine {
            get { return ((_Flags & 2) != 0); }
            set { _Flags = (byte)((_Flags & ~2) | (value? 2 : 0)); }
        }
        /// <summary>
        /// Bit 2 of _Flags.
        /// </summary>
        public bool _IsRevenue {
            get { return ((_Flags & 4) != 0); }
            set { _Flags = (byte)((_Flags & ~4) | (value? 4 : 0)); }
        }
        /// <summary>
        /// Bit 3 of _Flags.
        /// </summary>
        public bool _KeepLooking {
            get { return ((_Flags & 8) != 0); }
            set { _Flags = (byte)((_Flags & ~8) | (value? 8 : 0)); }
        }
        public System.Type BaseEntityType() {
            return typeof(EmployeeCommission);
        }
        /// <summary>
        /// Compares row ids when either side has one. When both are zero, it falls back to
        /// base.Equals.
        /// </summary>
        public override bool Equals(object obj) {
            EmployeeCommission data = obj as EmployeeCommission;
            if (data == null) return base.Equals(obj);
            if (data._RowId != 0 || _RowId != 0) return _RowId == data._RowId;
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return _RowId;
        }
        /// <summary>
        /// Only one format exists, and loadFields rejects every other version.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId()
        {
            return 169;
        }
        /// <summary>
        /// Writes row id, rate, fixed price, from date, to date and flags, then five key strings in
        /// a fixed order that loadFields mirrors.
        /// </summary>
        public void saveFields(Torlatec.Common.CustomWriter w, int SaveVersion) {
            w.writeNum(_RowId);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_Rate), w);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_FixedPrice), w);
            Streaming.writeSmallDate(Streaming.GetValueOrDefault(_FromDate), w);
            Streaming.writeSmallDate(Streaming.GetValueOrDefault(_ToDate), w);
            w.writeByte(_Flags);
            Streaming.writeString(_Item, w);
            Streaming.writeString(_ItemGroup, w);
            Streaming.writeString(_DebGroup, w);
            Streaming.writeString(_Account, w);
            Streaming.writeString(_Employee, w);
        }
        public void loadFields(Torlatec.Common.CustomReader r, int SavedWithVersion) {
            if (SavedWithVersion != 1) Torlatec.Common.VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowId = (int) r.readNum();
            _Rate = Streaming.readMoney16Null(r);
            _FixedPrice = Streaming.readMoney32Null(r);
            _FromDate = Streaming.readSmallDateNull(r);
            _ToDate = Streaming.readSmallDateNull(r);
            _Flags = r.readByte();
            // Each key string is resolved against its own entity type, so the read order must
            // match the write order exactly.
            _Item = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.InvItem));
            _ItemGroup = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.InvGroup));
            _DebGroup = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.DebtorGroup));
            _Account = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.Debtor));
            _Employee = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.Employee));
        }
        public int CompanyId {
            get {
                return _CompanyId;
            }
            set {
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
        }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
    }
}

namespace Torlatec.DataModel
{
    /// <summary>
    /// Row-numbered record keyed by _Payment. It carries user-defined fields and computes dates
    /// from its term settings.
    /// </summary>
    public class PaymentTerm : ITableFieldData, Torlatec.Common.TorlatecBaseEntity, Torlatec.Common.TorlatecStreamableEntity, Torlatec.Common.IdKey, Torlatec.Common.IRowId, Torlatec.Common.IdKeyName    {
        /// <summary>
        /// Decoded user-field row. When it is non-null it takes precedence over the raw
        /// _CustomFields bytes.
        /// </summary>
        private TableFieldDataRow userFields;
        private int _CompanyId;
        private byte _RowNo;
        public string _Payment;
        public string _Name;
        public PaymentMethodTypes _PaymentMethod;
        public int _Days;
        public short _Flags;
        public byte _GraceDays;
        public double _FirstPartPct;
        public double _RemainingPartPct;
        public int _DaysInterval;
        public double _Pct1;
        public double _Pct2;
        public string _Account;
        public string _OffsetAccount;
        public string _DebtorAccount;
        public byte _CashDiscountDays;
        public double _CashDiscountPct;
        /// <summary>
        /// Each getter reads from the decoded row if one exists. Otherwise, if raw bytes exist, it
        /// decodes them through UserField, which caches the result; if neither exists, it passes
        /// null to the helper.
        /// </summary>
        public long GetUserFieldInt64(int index) { return Torlatec.Common.TableFieldDataRowBase._getInt64(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public System.DateTime GetUserFieldDateTime(int index) { return Torlatec.Common.TableFieldDataRowBase._getDateTime(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public System.Nullable<System.DateTime> GetUserFieldDateTimeNull(int index) { return Torlatec.Common.TableFieldDataRowBase._getDateTimeNull(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public double GetUserFieldDouble(int index) { return Torlatec.Common.TableFieldDataRowBase._getDouble(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public float GetUserFieldSingle(int index) { return Torlatec.Common.TableFieldDataRowBase._getSingle(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public bool GetUserFieldBoolean(int index) { return Torlatec.Common.TableFieldDataRowBase._getBoolean(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public string GetUserFieldString(int index) { return Torlatec.Common.TableFieldDataRowBase._getString(userFields ?? (_CustomFields == null ? null : UserField), index); }
        /// <summary>
        /// The name overloads resolve an index for this company and CLASSID, then delegate to the
        /// index overloads.
        /// </summary>
        public long GetUserFieldInt64(string Name) { return GetUserFieldInt64(GetUserFieldIndex(Name)); }
        public System.DateTime GetUserFieldDateTime(string Name) { return GetUserFieldDateTime(GetUserFieldIndex(Name)); }
        public System.Nullable<System.DateTime> GetUserFieldDateTimeNull(string Name) { return GetUserFieldDateTimeNull(GetUserFieldIndex(Name)); }
        public double GetUserFieldDouble(string Name) { return GetUserFieldDouble(GetUserFieldIndex(Name)); }
        public float GetUserFieldSingle(string Name) { return GetUserFieldSingle(GetUserFieldIndex(Name)); }
        public bool GetUserFieldBoolean(string Name) { return GetUserFieldBoolean(GetUserFieldIndex(Name)); }
        public string GetUserFieldString(string Name) { return GetUserFieldString(GetUserFieldIndex(Name)); }
        public void SetUserFieldInt64(string Name, long value) { SetUserFieldInt64(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDateTime(string Name, System.DateTime value) { SetUserFieldDateTime(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDateTimeNull(string Name, System.Nullable<System.DateTime> value) { SetUserFieldDateTimeNull(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDouble(string Name, double value) { SetUserFieldDouble(GetUserFieldIndex(Name), value); }
        public void SetUserFieldSingle(string Name, float value) { SetUserFieldSingle(GetUserFieldIndex(Name), value); }
        public void SetUserFieldBoolean(string Name, bool value) { SetUserFieldBoolean(GetUserFieldIndex(Name), value); }
        public void SetUserFieldString(string Name, string value) { SetUserFieldString(GetUserFieldIndex(Name), value); }
        /// <summary>
        /// A decoded row is written directly. With no row, one is only created when the value is
        /// not the type's default or raw bytes already exist. For example, SetUserFieldInt64(i, 0)
        /// on a term with no user data changes nothing.
        /// </summary>
        public void SetUserFieldInt64(int index, long value) {
            if (userFields != null) userFields.setValue(index, value);
            else if (value != 0 || _CustomFields != null) UserField.setValue(index, value);
        }
        public void SetUserFieldDateTime(int index, System.DateTime value) {
            if (userFields != null) userFields.setValue(index, value);
            else if (value != DateTime.MinValue || _CustomFields != null) UserField.setValue(index, value);
        }
        public void SetUserFieldDateTimeNull(int index, System.Nullable<System.DateTime> value) {
            if (userFields != null) userFields.setValue(index, value);
            else if (value.HasValue || _CustomFields != null) UserField.setValue(index, value);
        }
        public void SetUserFieldDouble(int index, double value) {
            if (userFields != null) userFields.setValue(index, value);
            else if (value != 0d || _CustomFields != null) UserField.setValue(index, value);
        }
        public void SetUserFieldSingle(int index, float value) {
            if (userFields != null) userFields.setValue(index, value);
            else if (value != 0f || _CustomFields != null) UserField.setValue(index, value);
        }
        public void SetUserFieldBoolean(int index, bool value) {
            if (userFields != null) userFields.setValue(index, value);
            else if (value || _CustomFields != null) UserField.setValue(index, value);
        }
        public void SetUserFieldString(int index, string value) {
            if (userFields != null) userFields.setValue(index, value);
            else if (!string.IsNullOrEmpty(value) || _CustomFields != null) UserField.setValue(index, value);
        }
        public int UserFieldTableId() { return CLASSID; }
        public System.Collections.Generic.IEnumerable<Torlatec.Script.parser.UserDefinedField> UserFields { get { return UserFieldDef(); } }
        /// <summary>
        /// The field definitions depend on _CompanyId, so they are only correct once the company id
        /// is set.
        /// </summary>
        public TableField[] UserFieldDef() { return TableFieldDataRow.GetFieldDef(_CompanyId, CLASSID); }
        public int GetUserFieldIndex(string Name) { return TableField.GetUserFieldIndex(_CompanyId, CLASSID, Name); }
        public object GetUserField(string Name) { return TableField.GetUserField(_CompanyId, CLASSID, UserField, Name); }
        public bool SetUserField(string Name, object value) { return TableField.SetUserField(_CompanyId, CLASSID, UserField, Name, value); }
        /// <summary>
        /// Unlike SetUserFieldIdx, this never creates a row when there is neither a decoded row nor
        /// raw bytes; it returns null instead.
        /// </summary>
        public object GetUserFieldIdx(int index) { if (userFields == null) return _CustomFields == null ? null : UserField[index]; return userFields[index]; }
        public void SetUserFieldIdx(int index, object value) { UserField[index] = value; }
        /// <summary>
        /// Replaces the decoded row and leaves _CustomFields unchanged. saveFields then writes the
        /// packed row instead of the old bytes.
        /// </summary>
        public void SetUserFields(object[] Values) { userFields = new TableFieldDataRow(Values); }
        [Newtonsoft.Json.JsonIgnoreAttribute]
        public TableFieldDataRow UserField {
            get {
                if (userFields == null)
                    userFields = new TableFieldDataRow(_CustomFields, _CompanyId, CLASSID);
                return userFields;
            }
            set {
                userFields = value;
            }
        }
        /// <summary>
        /// Clearing the cache forces the next access to UserField to decode the new bytes, not
        /// return stale values.
        /// </summary>
        public void SetCustomFields(byte[] _CustomFields) {
            this._CustomFields = _CustomFields;
            userFields = null;
        }
        private byte[] _CustomFields;
        public const int CLASSID = 62;
        /// <summary>
        /// A null master is ignored. Otherwise the company id is taken from the master and the row
        /// number is reset to 0.
        /// </summary>
        public void SetMaster(Torlatec.Common.TorlatecBaseEntity MasterEntity) {
            if (MasterEntity != null) {
                _CompanyId = MasterEntity.CompanyId;
                _RowNo = 0;
            }
        }
        /// <summary>
        /// The row number is a byte. In an unchecked context, setting 300 stores 44.
        /// </summary>
        public int RowId { get { return _RowNo; } set { _RowNo = (byte)value; } }
        public string KeyStr { get {return _Payment;} set {_Payment = value;} }
        public string KeyName { get { return _Name; } }
        public string PropertyOfKeyStr { get { return "Payment"; } }
        public System.DateTime UpdatedAt { get; set; }
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }
        /// <summary>
        /// Bit 0 of _Flags.
        /// </summary>
        public bool _PartialPayment {
            get { return ((_Flags & 1) != 0); }
            set { _Flags = (short)((_Flags & ~1) | (value? 1 : 0)); }
        }
        /// <summary>
        /// Bit 1 of _Flags.
        /// </summary>
        public bool _Default {
            get { return ((_Flags & 2) != 0); }
            set { _Flags = (short)((_Flags & ~2) | (value? 2 : 0)); }
        }
        /// <summary>
        /// Bit 2 of _Flags.
        /// </summary>
        public bool _CashdiscountOfNet {
            get { return ((_Flags & 4) != 0); }
            set { _Flags = (short)((_Flags & ~4) | (value? 4 : 0)); }
        }
        /// <summary>
        /// Bit 3 of _Flags. GetDueDate uses it to move the result to month end.
        /// </summary>
        public bool _EndOfMonth {
            get { return ((_Flags & 8) != 0); }
            set { _Flags = (short)((_Flags & ~8) | (value? 8 : 0)); }
        }
        /// <summary>
        /// Bit 4 of _Flags.
        /// </summary>
        public bool _PostOnDC {
            get { return ((_Flags & 16) != 0); }
            set { _Flags = (short)((_Flags & ~16) | (value? 16 : 0)); }
        }
        /// <summary>
        /// Bit 5 of _Flags.
        /// </summary>
        public bool _ReverseVatOnCachdiscount {
            get { return ((_Flags & 32) != 0); }
            set { _Flags = (short)((_Flags & ~32) | (value? 32 : 0)); }
        }
        /// <summary>
        /// Inverted bit: true when bit 6 is clear. A zeroed _Flags therefore means weekend dates
        /// move to Monday; setting false sets the bit.
        /// </summary>
        public bool _Weekend2Monday {
            get { return ((_Flags & 64) == 0); }
            set { _Flags = (short)((_Flags & ~64) | ((value? 0 : 1) <<6)); }
        }
        /// <summary>
        /// Bit 7 of _Flags. It still fits in the single byte that formats before 4 write.
        /// </summary>
        public bool _EndOfMonthCashDiscount {
            get { return ((_Flags & 128) != 0); }
            set { _Flags = (short)((_Flags & ~128) | (value? 128 : 0)); }
        }
        /// <summary>
        /// Bit 8 of _Flags. It only survives saving in format 4 and later, because earlier formats
        /// cast _Flags to a byte and drop this bit.
        /// </summary>
        public bool _EndOfMonthGrace {
            get { return ((_Flags & 256) != 0); }
            set { _Flags = (short)((_Flags & ~256) | (value? 256 : 0)); }
        }
        public System.Type BaseEntityType() {
            return typeof(PaymentTerm);
        }
        /// <summary>
        /// Compares row numbers when either is nonzero. When both are zero, it falls back to
        /// base.Equals.
        /// </summary>
        public override bool Equals(object obj) {
            PaymentTerm data = obj as PaymentTerm;
            if (data == null) return base.Equals(obj);
            if (data._RowNo != 0 || _RowNo != 0) return _RowNo == data._RowNo;
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return _RowNo;
        }
        /// <summary>
        /// API versions below 77 give format 1, 77 through 91 give 2, exactly 92 gives 3, and 93 or
        /// higher gives 4. Format 2 adds user fields, 3 adds grace days, and 4 widens the flags
        /// beyond a byte.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 77) return 1;
            if (ClientAPIVersion < 92) return 2;
            if (ClientAPIVersion < 93) return 3;
            return 4;
        }
        public int ClassId()
        {
            return CLASSID;
        }
        public void saveFields(Torlatec.Common.CustomWriter w, int SaveVersion) {
            w.writeByte(_RowNo);
            w.write(_Payment);
            w.write(_Name);
            // The payment method is written as a single byte, so enum values above 255 would not
            // round-trip.
            w.writeByte((byte) _PaymentMethod);
            if (SaveVersion >= 4)
                Torlatec.Common.StreamingManager.writeShortId(_Flags, w);
            else
                w.writeByte((byte)_Flags);
            w.writeNum(Streaming.GetValueOrDefault(_Days));
            w.writeNum(Streaming.GetValueOrDefault(_DaysInterval));
            if (SaveVersion >= 3) {
                w.writeByte(Streaming.GetValueOrDefault(_GraceDays));
            }
            w.write(_Account);
            w.write(_OffsetAccount);
            w.write(_DebtorAccount);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_Pct1), w);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_Pct2), w);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_FirstPartPct), w);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_RemainingPartPct), w);
            // Cash-discount days go through writeMaxVal with 250 as the bound. loadFields reads
            // them back with readByteNull.
            Streaming.writeMaxVal(Streaming.GetValueOrDefault(_CashDiscountDays), (byte)250, w);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_CashDiscountPct), w);
            // Taken from the writer before packing, because UserFieldDef looks up the field
            // definitions by _CompanyId.
            _CompanyId = w.CompanyId;
            // A decoded row is packed against the current definitions. A null result writes a
            // single zero byte, and a non-null buffer is released after it is written. Without a
            // decoded row, the raw bytes are written unchanged. Format 1 writes no user fields.
            if (SaveVersion >= 2 && userFields != null) {
                var packed = userFields.PackFieldsInStreamingManager(UserFieldDef());
                if (packed != null) {
                   w.writeBytes(packed);
                   packed.Release();
                }
                else
                   w.writeByte0();
            }
            else if (SaveVersion >= 2)
                Streaming.writeBytes(_CustomFields, w);
        }
        public void loadFields(Torlatec.Common.CustomReader r, int SavedWithVersion) {
            if (SavedWithVersion > 4) Torlatec.Common.VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowNo = r.readByte();
            // Uses the cached record with the same company and row number, or this record if none
            // is cached. Its values are passed as the baseline to readString and readBytes.
            var header = (Torlatec.DataModel.PaymentTerm)Company.GetRecordFromCache(_CompanyId, typeof(Torlatec.DataModel.PaymentTerm), _RowNo) ?? this;
            _Payment = Streaming.readString(r, header._Payment, 20);
            _Name = Streaming.readString(r, header._Name, 100);
            _PaymentMethod = (Torlatec.DataModel.PaymentMethodTypes) r.readByte();
            // The width of the flags must match saveFields: a short id in format 4, a single byte
            // before that.
            if (SavedWithVersion >= 4)
                _Flags = Torlatec.Common.StreamingManager.readShortId(r);
            else
                _Flags = r.readByte();
            _Days = Streaming.readNum32Null(r);
            _DaysInterval = Streaming.readNum32Null(r);
            // Grace days exist only from format 3. Older data leaves _GraceDays unchanged.
            if (SavedWithVersion >= 3) {
                _GraceDays = Streaming.readByteNull(r);
            }
            _Account = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.GLAccount));
            _OffsetAccount = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.GLAccount));
            _DebtorAccount = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.Debtor));
            _Pct1 = Streaming.readMoney32Null(r);
            _Pct2 = Streaming.readMoney32Null(r);
            _FirstPartPct = Streaming.readMoney32Null(r);
            _RemainingPartPct = Streaming.readMoney32Null(r);
            _CashDiscountDays = Streaming.readByteNull(r);
            _CashDiscountPct = Streaming.readMoney32Null(r);
            if (SavedWithVersion >= 2) {
                // If the bytes contain fields the reader reports as unknown and the read is not
                // for internal use, the cached record's decoded row is reused. Otherwise the cache
                // is cleared so UserField decodes the new bytes.
                _CustomFields = Streaming.readBytes(header._CustomFields, r, out var unknownFields);
                if (unknownFields && !r.InternalUse)
                    userFields = header.userFields;
                else
                    userFields = null;
            }
        }
        public int CompanyId {
            get {
                return _CompanyId;
            }
            set {
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
        }
/// <summary>
/// Adds the grace days, then moves a Saturday forward 2 days and a Sunday forward 1 day when
/// _Weekend2Monday is on. For example, a Thursday due date with 2 grace days lands on Saturday and
/// becomes Monday. _EndOfMonthGrace is not consulted here.
/// </summary>
public System.DateTime GetGraceDate(System.DateTime DueDate)
{
    DueDate = DueDate.AddDays(_GraceDays);
    if (_Weekend2Monday)
    {
        var day = DueDate.DayOfWeek;
        if (day == DayOfWeek.Saturday)
            return DueDate.AddDays(2);
        if (day == DayOfWeek.Sunday)
            return DueDate.AddDays(1);
    }
    return DueDate;
}
        /// <summary>
        /// In month-end mode, the date first jumps to the last day of its month and then the days
        /// are added. For example, the 10th of a 31-day month with 5 days gives 31 - 10 + 5 = 26
        /// added, landing on the 5th of the next month. No weekend shift is applied here.
        /// </summary>
        public System.DateTime CachDiscountDate(System.DateTime Date)
        {
            if (_EndOfMonthCashDiscount)
                return Date.AddDays(DateTime.DaysInMonth(Date.Year, Date.Month) - Date.Day + _CashDiscountDays);
            return Date.AddDays((int)_CashDiscountDays);
        }
/// <summary>
/// The base date depends on _PaymentMethod. NetDays adds _Days. EndWeek moves to the coming Sunday
/// (DayOfWeek Sunday is 0, so a Sunday stays put) and then adds _Days. EndMonth moves to the last
/// day of the month and then adds _Days. Any other method leaves the date unchanged before the
/// month-end and weekend rules run.
/// </summary>
public System.DateTime GetDueDate(System.DateTime Date)
{
    switch (_PaymentMethod)
    {
        case PaymentMethodTypes.NetDays:
            Date = Date.AddDays(_Days);
            break;
        case PaymentMethodTypes.EndWeek:
            // A Wednesday (3) gives 4 days to Sunday; with _Days of 10, the total added is 14.
            var days = 7 - (int)Date.DayOfWeek;
            if (days == 7)
                days = 0;
            Date = Date.AddDays(_Days + days);
            break;
        case PaymentMethodTypes.EndMonth:
            // The 15th of a 28-day month with _Days of 10 adds 28 - 15 + 10 = 23 days, landing on
            // the 10th of the next month.
            Date = Date.AddDays(DateTime.DaysInMonth(Date.Year, Date.Month) - Date.Day + _Days);
            break;
    }
    // Runs after the method rule, so the example above would move on to the last day of that next
    // month.
    if (_EndOfMonth)
        Date = Date.AddDays(DateTime.DaysInMonth(Date.Year, Date.Month) - Date.Day);
    // The weekend shift comes last, so it can carry a month-end result into the following month.
    if (_Weekend2Monday)
    {
        var day = Date.DayOfWeek;
        if (day == DayOfWeek.Saturday)
            return Date.AddDays(2);
        if (day == DayOfWeek.Sunday)
            return Date.AddDays(1);
    }
    return Date;
}
    }
}
