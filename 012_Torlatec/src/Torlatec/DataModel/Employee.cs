/*
 * Holds an employee record that writes itself to and reads itself from a compact, versioned binary
 * stream, carries user-defined fields, and loads related payroll prices, time-journal lines and
 * projects on demand. saveFields and loadFields must stay mirror images: a presence mask picks the
 * optional fields, and both methods visit them in one fixed order that is not bit order. Version
 * picks the format a given client API level understands, and formats before 12 use a fixed mask
 * instead of a written one. User fields are kept either as raw bytes or as a parsed row, and the
 * parsed row wins once it exists. The three Load methods share one pattern: they cache results and
 * hand concurrent callers the same in-flight task.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common.Utility;
using Torlatec.Common;
using Torlatec.ClientTools;
using Torlatec.DataModel;
using static Torlatec.Script.parser;
using Torlatec.ClientTools.DataModel;
using System.Threading.Tasks;
using ZenmeTor.System;
using System.ComponentModel.DataAnnotations;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Equality and hashing rest on _RowNo, and CLASSID identifies the class both in the stream and
    /// in the user-field definition table.
    /// </summary>
    public class Employee : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, ITableFieldData, IdKeyName
    {
        /// <summary>
        /// Newest stream format. saveFields writes an explicit presence mask only from this version
        /// on, and loadFields rejects anything newer.
        /// </summary>
        private const int VERSION = 12;
        public const int CLASSID = 95;
        /// <summary>
        /// Parsed form of the user fields. When non-null it takes precedence over the raw
        /// _CustomFields bytes for reads, writes and saving.
        /// </summary>
        TableFieldDataRow userFields;
        int _CompanyId;
        short _RowNo;

        public string _Number;
        public string _Name;
        /// <summary>
        /// Packed boolean flags, streamed as a single byte; the _Invoice, _Confirmation, _Offer,
        /// _ApproveOnEmail and _Blocked properties below read and write its bits.
        /// </summary>
        private byte _Flags;
        public string _Address1;
        public string _Address2;
        public string _City;
        public string _ZipCode;
        public string _Email;
        public string _PrivateEmail;
        public string _Mobil;
        public string _PrivateMobil;
        public string _PersonalId;
        public string _PayId;
        public string _VechicleRegNo;
        public DateTime _Hired;
        public DateTime _Terminated;
        public DateTime _TMCloseDate;
        public DateTime _TMApproveDate;
        public ContactTitle _Title;
        public double _CostPrice;
        public double _SalesPrice;
        public int _Uid;
        public int _MNENo;
        public string _UserName;
        public string _UserLogidId;
        public string _Dim1;
        public string _Dim2;
        public string _Dim3;
        public string _Dim4;
        public string _Dim5;
        public string _Group;
        public string _PayrollCategory;
        public string _Approver;
        public string _Approver2;
        public string _Warehouse;
        /// <summary>
        /// Raw packed user-field bytes as read from the stream. The UserField property parses them
        /// lazily into userFields.
        /// </summary>
        private byte[] _CustomFields = null;

        /// <summary>
        /// Binds the record to the master's company and resets _RowNo to 0, so Equals falls back to
        /// reference identity until a row number is assigned.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            _RowNo = 0;
        }

        /// <summary>
        /// _RowNo is a short, so RowId values are narrowed by the cast in the setter.
        /// </summary>
        public int RowId { get { return _RowNo; } set { _RowNo = (short)value; } }

        public string KeyStr { get { return _Number; } set { _Number = value; } }

        public string KeyName { get { return _Name; } }

        public string PropertyOfKeyStr { get { return "Number"; } }

        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// this is not going to be saved to DB
        /// </summary>
        public object Attachment { get; set; }
        
        /// <summary>
        /// Bit 1 backs HasNotes and bit 2 backs HasDocs. The byte is streamed only when it is
        /// non-zero, under mask bit 26.
        /// </summary>
        private byte AttachmentFlags;
        public bool HasNotes
        {
            get { return (AttachmentFlags & 1) != 0; }
            // Clears bit 1 and then ORs in the new value, so the other bits are kept; for example,
            // flags 3 set to false gives 3 & ~1 = 2.
            set { AttachmentFlags = (byte)((AttachmentFlags & ~1) | (value ? 1 : 0)); }
        }

        public bool HasDocs
        {
            get { return (AttachmentFlags & 2) != 0; }
            set { AttachmentFlags = (byte)((AttachmentFlags & ~2) | (value ? 2 : 0)); }
        }

        /// <summary>
        /// These properties share one read-modify-write pattern on _Flags using the values 1, 2, 4,
        /// 16 and 32. For example, with _Flags = 5, setting _Offer to false gives 5 &amp; ~4 = 1.
        /// </summary>
        public bool _Invoice
        {
            get { return (_Flags & 1) != 0; }
            set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); }
        }
        public bool _Confirmation
        {
            get { return (_Flags & 2) != 0; }
            set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); }
        }
        public bool _Offer
        {
            get { return (_Flags & 4) != 0; }
            set { _Flags = (byte)((_Flags & ~4) | (value ? 4 : 0)); }
        }
        public bool _ApproveOnEmail
        {
            get { return (_Flags & 16) != 0; }
            set { _Flags = (byte)((_Flags & ~16) | (value ? 16 : 0)); }
        }
        public bool _Blocked
        {
            get { return (_Flags & 32) != 0; }
            set { _Flags = (byte)((_Flags & ~32) | (value ? 32 : 0)); }
        }

        /// <summary>
        /// Two employees are equal by row number when either has a non-zero _RowNo. When both are
        /// 0, only the same instance is equal. A null or non-Employee argument gives false, because
        /// ReferenceEquals(this, null) is false.
        /// </summary>
        public override bool Equals(object obj)
        {
            Employee oth = obj as Employee;

            if (oth != null)
            {
                if (oth._RowNo != 0 || _RowNo != 0)
                    return _RowNo == oth._RowNo;
            }

            return Object.ReferenceEquals(this, oth);
        }

        /// <summary>
        /// Matches Equals: records equal by row number share that number as hash. All unsaved
        /// records hash to 0 but compare by reference.
        /// </summary>
        public override int GetHashCode()
        {
            return _RowNo;
        }

        /// <summary>
        /// Maps a client API level to the stream version it understands. For example, 70 fails the
        /// &lt; 68 and &lt; 69 tests and passes &lt; 79, so it gets 8; 88 or above gets VERSION
        /// (12).
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            return ClientAPIVersion < 68 ? 6 : ClientAPIVersion < 69 ? 7 : ClientAPIVersion < 79 ? 8 : ClientAPIVersion < 84 ? 9 : ClientAPIVersion < 87 ? 10 : ClientAPIVersion < 88 ? 11 : VERSION;
        }
        public int ClassId() { return CLASSID; }
        /// <summary>
        /// Writes the row number, number, name and flags, then each optional field whose mask bit
        /// is set, then the title byte and the user fields. loadFields reads in exactly this order,
        /// so any change here must be mirrored there.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            int Mask;
            // From version 12 the mask is built from the data, so null strings, zero amounts and
            // dates without a value take no space, and the mask is written first so the reader
            // knows what follows.
            if (SaveVersion >= 12)
            {
                Mask = 0;
                if (_Address1 != null)  Mask |= 1;
                if (_Address2 != null)  Mask |= 2;
                if (_City != null)  Mask |= 4;
                if (_ZipCode != null)  Mask |= 8;
                if (_Mobil != null)  Mask |= 16;
                if (_Email != null)  Mask |= 32;
                if (_PersonalId != null)  Mask |= 64;
                // Bit 7 covers three values that are written together: _Uid before the title byte
                // and the two user strings after it. Any one of the three being present causes all
                // three to be written.
                if (_UserLogidId != null || _UserName != null || Streaming.GetValueOrDefault(_Uid) != 0)  Mask |= 128;
                if (_PayrollCategory != null)  Mask |= 256;
                if (_Approver != null)  Mask |= 512;
                if (_Approver2 != null)  Mask |= 1024;
                // Dates set bits 11 and 14 to 16 only when Util.HasValue accepts the value, and
                // the money fields set bits 12 and 13 only when non-zero.
                if (Util.HasValue(Streaming.GetValueOrDefault(_Hired)))   Mask |= 2048;
                if (Streaming.GetValueOrDefault(_CostPrice) != 0)  Mask |= 4096;
                if (Streaming.GetValueOrDefault(_SalesPrice) != 0)  Mask |= 8192;
                if (Util.HasValue(Streaming.GetValueOrDefault(_TMCloseDate)))   Mask |= 16384;
                if (Util.HasValue(Streaming.GetValueOrDefault(_TMApproveDate)))   Mask |= 32768;
                if (Util.HasValue(Streaming.GetValueOrDefault(_Terminated)))   Mask |= 65536;
                if (_PayId != null)  Mask |= 131072;
                if (_Group != null)  Mask |= 262144;
                if (_Warehouse != null)  Mask |= 524288;
                if (_VechicleRegNo != null)  Mask |= 1048576;
                if (_Dim1 != null)  Mask |= 2097152;
                if (_Dim2 != null)  Mask |= 4194304;
                if (_Dim3 != null)  Mask |= 8388608;
                if (_Dim4 != null)  Mask |= 16777216;
                if (_Dim5 != null)  Mask |= 33554432;
                if (AttachmentFlags != 0)  Mask |= 67108864;
                if (_PrivateMobil != null)  Mask |= 134217728;
                if (_PrivateEmail != null)  Mask |= 268435456;
                if (Streaming.GetValueOrDefault(_MNENo) != 0)  Mask |= 536870912;
                w.writeNum(Mask);
            }
            else
            {
                // Formats before 12 have no stored mask, so both sides derive the same one from
                // the version. The fixed value has bits 0 to 18 and 21 to 28 set, so vehicle reg
                // no (20), warehouse (19) and MNENo (29) are never written there. Each check below
                // clears the bits of fields that a format lacks.
                Mask = 535298047;
                if (SaveVersion < 7) Mask -= 12288;
                if (SaveVersion < 8) Mask -= 256;
                if (SaveVersion < 9) Mask -= 49152;
                if (SaveVersion < 10) Mask -= 1536;
                // Example: version 9 skips the first three subtractions and applies only the last
                // two, which clear the approver bits 9 and 10 (1536) and the private mobile and
                // email bits 27 and 28 (402653184).
                if (SaveVersion < 11) Mask -= 402653184;
            }

            // Fields with no mask bit are always written, in every version.
            StreamingManager.writeShortId(_RowNo, w);
            w.write(_Number);
            w.write(_Name);
            w.write(_Flags);
            if ((Mask & (1 << 0)) != 0) w.write(_Address1);
            if ((Mask & (1 << 1)) != 0) w.write(_Address2);
            if ((Mask & (1 << 2)) != 0) w.write(_City);
            if ((Mask & (1 << 3)) != 0) w.write(_ZipCode);
            if ((Mask & (1 << 4)) != 0) w.write(_Mobil);
            if ((Mask & (1 << 5)) != 0) w.write(_Email);
            if ((Mask & (1 << 6)) != 0) w.write(_PersonalId);
            if ((Mask & (1 << 27)) != 0) w.write(_PrivateMobil);
            if ((Mask & (1 << 28)) != 0) w.write(_PrivateEmail);
            // Fields are emitted in a fixed historical order, not in bit order. The reader relies
            // on this exact sequence.
            if ((Mask & (1 << 20)) != 0) w.writeNotNullStr(_VechicleRegNo);
            if ((Mask & (1 << 12)) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_CostPrice), w); 
            if ((Mask & (1 << 13)) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_SalesPrice), w); 
            if ((Mask & (1 << 14)) != 0) Streaming.writeSmallDate(Streaming.GetValueOrDefault(_TMCloseDate), w);
            if ((Mask & (1 << 15)) != 0) Streaming.writeSmallDate(Streaming.GetValueOrDefault(_TMApproveDate), w);
            if ((Mask & (1 << 17)) != 0) w.write(_PayId);
            if ((Mask & (1 << 11)) != 0) Streaming.writeSmallDate(Streaming.GetValueOrDefault(_Hired), w);
            if ((Mask & (1 << 16)) != 0) Streaming.writeSmallDate(Streaming.GetValueOrDefault(_Terminated), w);
            if ((Mask & (1 << 29)) != 0) w.writeNum(Streaming.GetValueOrDefault(_MNENo));
            if ((Mask&(1 << 7)) != 0) w.writeNum(Streaming.GetValueOrDefault(_Uid)); 
            // The title byte is always present and sits between _Uid and the user-name pair, which
            // share bit 7.
            w.write((byte)_Title); 
            if ((Mask&(1 << 7)) != 0)
            {
                w.write(_UserName);
                w.write(_UserLogidId);
            }
            if ((Mask & (1 << 26)) != 0) w.write(AttachmentFlags);
            if ((Mask & (1 << 21)) != 0) w.write(_Dim1);
            if ((Mask & (1 << 22)) != 0) w.write(_Dim2);
            if ((Mask & (1 << 23)) != 0) w.write(_Dim3);
            if ((Mask & (1 << 24)) != 0) w.write(_Dim4);
            if ((Mask & (1 << 25)) != 0) w.write(_Dim5);
            if ((Mask & (1 << 18)) != 0) w.write(_Group);
            if ((Mask&(1 << 8)) != 0) w.write(_PayrollCategory); 
            if ((Mask&(1 << 9)) != 0) w.write(_Approver); 
            if ((Mask&(1 << 10)) != 0) w.write(_Approver2);
            if ((Mask & (1 << 19)) != 0) w.write(_Warehouse);

            // Takes the company from the writer once the fields are written.
            _CompanyId = w.CompanyId;

            // A parsed row is re-packed so that edits made through it are saved. If packing yields
            // nothing, one zero byte marks empty user fields. Without a parsed row, the untouched
            // raw bytes are written back.
            if (userFields != null)
            {
                var bw = userFields.PackFieldsInStreamingManager(UserFieldDef());
                if (bw != null)
                {
                    w.writeBytes((Unistream)bw);
                    // The packed buffer is released right after its bytes have been copied into
                    // the stream.
                    bw.Release();
                }
                else
                    w.writeByte0(); // no user fields
            }
            else
                Streaming.writeBytes(_CustomFields, w);
        }
        /// <summary>
        /// Reads a record written by saveFields for the given version, restoring every field.
        /// Fields whose mask bit is clear are reset rather than left with earlier values, so an
        /// instance can be reloaded in place.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only versions 6 to VERSION are readable; VersionException.Exit handles any other
            // value.
            if (SavedWithVersion < 6 || SavedWithVersion > VERSION)
                VersionException.Exit(this, SavedWithVersion);

            int Mask;
            // Version 12 and later store the mask; older versions rebuild the same fixed mask that
            // saveFields uses for that version.
            if (SavedWithVersion >= 12)
                Mask = (int)r.readNum();
            else
            {
                Mask = 535298047;
                if (SavedWithVersion < 7) Mask -= 12288;
                if (SavedWithVersion < 8) Mask -= 256;
                if (SavedWithVersion < 9) Mask -= 49152;
                if (SavedWithVersion < 10) Mask -= 1536;
                if (SavedWithVersion < 11) Mask -= 402653184;
            }

            _CompanyId = r.CompanyId;
            _RowNo = StreamingManager.readShortId(r);
            // Looks up an already cached Employee with the same company and row number, falling
            // back to this instance. Its current values are passed to the read helpers as the
            // existing value of each field.
            var t = (Employee)Company.GetRecordFromCache(_CompanyId, typeof(Employee), _RowNo) ?? this;

            // Numbers and dates are only assigned below when their bit is set, so they are cleared
            // first. Without this, a reloaded instance would keep stale prices or dates that the
            // new data omits.
            _CostPrice = 0;
            _SalesPrice = 0;
            _TMCloseDate = DateTime.MinValue;
            _TMApproveDate = DateTime.MinValue;
            _Hired = DateTime.MinValue;
            _Terminated = DateTime.MinValue;
            _MNENo = 0;
            _Uid = 0;
            _Number = Streaming.readString(r, t._Number, 20);
            _Name = Streaming.readString(r, t._Name, 40);
            _Flags = r.readByte();
            // Optional strings are set to null when their bit is clear. The reads follow
            // saveFields' order exactly.
            _Address1 = ((Mask & (1 << 0)) != 0) ? Streaming.readString(r, t._Address1, 40) : null;
            _Address2 = ((Mask & (1 << 1)) != 0) ? Streaming.readString(r, t._Address2, 40) : null;
            _City = ((Mask & (1 << 2)) != 0) ? Streaming.readString(r, t._City, 30) : null;
            _ZipCode = ((Mask & (1 << 3)) != 0) ? Streaming.readString(r, t._ZipCode, 12) : null;
            _Mobil = ((Mask & (1 << 4)) != 0) ? Streaming.readString(r, t._Mobil, 20) : null;
            _Email = ((Mask & (1 << 5)) != 0) ? Streaming.readString(r, t._Email, 60) : null;
            _PersonalId = ((Mask & (1 << 6)) != 0) ? Streaming.readString(r, t._PersonalId, 15) : null;
            _PrivateMobil = ((Mask & (1 << 27)) != 0) ? Streaming.readString(r, t._PrivateMobil, 20) : null;
            _PrivateEmail = ((Mask & (1 << 28)) != 0) ? Streaming.readString(r, t._PrivateEmail, 60) : null; 
            _VechicleRegNo = ((Mask & (1 << 20)) != 0) ? Streaming.readString(r, t._VechicleRegNo, 20) : null;
            if ((Mask&(1 << 12)) != 0) _CostPrice = Streaming.readMoney32Null(r);
            if ((Mask&(1 << 13)) != 0) _SalesPrice = Streaming.readMoney32Null(r);
            if ((Mask&(1 << 14)) != 0) _TMCloseDate = Streaming.readSmallDateNull(r);
            if ((Mask&(1 << 15)) != 0) _TMApproveDate = Streaming.readSmallDateNull(r);
            _PayId = ((Mask & (1 << 17)) != 0) ? Streaming.readString(r, t._PayId, 20) : null;
            if ((Mask&(1 << 11)) != 0) _Hired = Streaming.readSmallDateNull(r);
            if ((Mask&(1 << 16)) != 0) _Terminated = Streaming.readSmallDateNull(r);
            if ((Mask&(1 << 29)) != 0) _MNENo = (int)r.readNum();
            // _Uid is read before the title byte, and the user-name pair after it, mirroring the
            // split write under bit 7.
            if ((Mask&(1 << 7)) != 0) _Uid = Streaming.readNum32Null(r);
            _Title = (ContactTitle)r.readByte();
            if ((Mask&(1 << 7)) != 0)
            {
                _UserName = r.readString(t._UserName); 
                _UserLogidId = r.readString(t._UserLogidId);
            }
            else
            {
                // With bit 7 clear, all three user-link values are cleared together, including
                // _Uid, which was already zeroed above.
                _UserName = null;
                _UserLogidId = null;
                _Uid = 0;
            }

            AttachmentFlags = (Mask & (1 << 26)) != 0 ? r.readByte() : (byte)0;

            // Dimension, group, payroll category, approver and warehouse values are read as key
            // strings tied to the type each one refers to, rather than with plain readString.
            _Dim1 = ((Mask & (1 << 21)) != 0) ? Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.GLDimType1)) : null;
            _Dim2 = ((Mask & (1 << 22)) != 0) ? Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.GLDimType2)) : null;
            _Dim3 = ((Mask & (1 << 23)) != 0) ? Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.GLDimType3)) : null;
            _Dim4 = ((Mask & (1 << 24)) != 0) ? Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.GLDimType4)) : null;
            _Dim5 = ((Mask & (1 << 25)) != 0) ? Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.GLDimType5)) : null;
            _Group = ((Mask & (1 << 18)) != 0) ? Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.EmployeeGroup)) : null;
            _PayrollCategory = ((Mask & (1 << 8)) != 0) ? Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.EmpPayrollCategory)) : null;
            _Approver = ((Mask & (1 << 9)) != 0) ? Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.Employee)) : null;
            _Approver2 = ((Mask & (1 << 10)) != 0) ? Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.Employee)) : null;
            _Warehouse = ((Mask & (1 << 19)) != 0) ? Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.InvWarehouse)) : null;

            bool ReUse;
            // When readBytes reports that the cached record's bytes were reused, that record's
            // parsed row is kept, unless the reader is in internal use. Otherwise the row is
            // dropped so UserField re-parses the new bytes.
            _CustomFields = Streaming.readBytes(t._CustomFields, r, out ReUse);
            userFields = (ReUse && !r.InternalUse) ? t.userFields : null;
        }
        public object GetUserFieldIdx(int index)
        {
            // Prefers the parsed row. If only raw bytes exist, UserField parses and caches them.
            // With neither, the result is null.
            return (userFields != null) ? userFields[index] : ((_CustomFields != null) ? UserField[index] : null);
        }
        /// <summary>
        /// The typed getters pass the parsed row, a freshly parsed row, or null to the
        /// TableFieldDataRow helpers, which handle the null case themselves.
        /// </summary>
        public Int64 GetUserFieldInt64(int index) { return TableFieldDataRow._getInt64(userFields ?? ((_CustomFields == null) ? null : UserField), index); }
        public DateTime GetUserFieldDateTime(int index) { return TableFieldDataRow._getDateTime(userFields ?? ((_CustomFields == null) ? null : UserField), index); }
        public DateTime? GetUserFieldDateTimeNull(int index) { return TableFieldDataRow._getDateTimeNull(userFields ?? ((_CustomFields == null) ? null : UserField), index); }
        public double GetUserFieldDouble(int index) { return TableFieldDataRow._getDouble(userFields ?? ((_CustomFields == null) ? null : UserField), index); }
        public float GetUserFieldSingle(int index) { return TableFieldDataRow._getSingle(userFields ?? ((_CustomFields == null) ? null : UserField), index); }
        public bool GetUserFieldBoolean(int index) { return TableFieldDataRow._getBoolean(userFields ?? ((_CustomFields == null) ? null : UserField), index); }
        public string GetUserFieldString(int index) { return TableFieldDataRow._getString(userFields ?? ((_CustomFields == null) ? null : UserField), index); }
        /// <summary>
        /// Name-based overloads resolve the index from this company's definitions for CLASSID, then
        /// delegate to the index overloads.
        /// </summary>
        public Int64 GetUserFieldInt64(string Name) { return GetUserFieldInt64(GetUserFieldIndex(Name)); }
        public DateTime GetUserFieldDateTime(string Name) { return GetUserFieldDateTime(GetUserFieldIndex(Name)); }
        public DateTime? GetUserFieldDateTimeNull(string Name) { return GetUserFieldDateTimeNull(GetUserFieldIndex(Name)); }
        public double GetUserFieldDouble(string Name) { return GetUserFieldDouble(GetUserFieldIndex(Name)); }
        public float GetUserFieldSingle(string Name) { return GetUserFieldSingle(GetUserFieldIndex(Name)); }
        public bool GetUserFieldBoolean(string Name) { return GetUserFieldBoolean(GetUserFieldIndex(Name)); }
        public string GetUserFieldString(string Name) { return GetUserFieldString(GetUserFieldIndex(Name)); }
        public void SetUserFieldInt64(string Name, Int64 value) { SetUserFieldInt64(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDateTime(string Name, DateTime value) { SetUserFieldDateTime(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDateTimeNull(string Name, DateTime? value) { SetUserFieldDateTimeNull(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDouble(string Name, double value) { SetUserFieldDouble(GetUserFieldIndex(Name), value); }
        public void SetUserFieldSingle(string Name, float value) { SetUserFieldSingle(GetUserFieldIndex(Name), value); }
        public void SetUserFieldBoolean(string Name, bool value) { SetUserFieldBoolean(GetUserFieldIndex(Name), value); }
        public void SetUserFieldString(string Name, string value) { SetUserFieldString(GetUserFieldIndex(Name), value); }
        /// <summary>
        /// Typed setters write to an existing parsed row. With no row and no raw bytes, a default
        /// value (0, MinValue, null, false or an empty string) is ignored, so no row is created
        /// just to store a default.
        /// </summary>
        public void SetUserFieldInt64(int index, Int64 value) { if (userFields != null) userFields.setValue(index, value); else if ((value != 0) || (_CustomFields != null))  UserField.setValue(index, value); }
        public void SetUserFieldDateTime(int index, DateTime value) { if (userFields != null) userFields.setValue(index, value); else if ((value != DateTime.MinValue) || (_CustomFields != null))  UserField.setValue(index, value); }
        public void SetUserFieldDateTimeNull(int index, DateTime? value) { if (userFields != null) userFields.setValue(index, value); else if ((value != null) || (_CustomFields != null))  UserField.setValue(index, value); }
        public void SetUserFieldDouble(int index, double value) { if (userFields != null) userFields.setValue(index, value); else if ((value != 0) || (_CustomFields != null))  UserField.setValue(index, value); }
        public void SetUserFieldSingle(int index, float value) { if (userFields != null) userFields.setValue(index, value); else if ((value != 0) || (_CustomFields != null))  UserField.setValue(index, value); }
        public void SetUserFieldBoolean(int index, bool value) { if (userFields != null) userFields.setValue(index, value); else if ((value == true) || (_CustomFields != null))  UserField.setValue(index, value); }
        public void SetUserFieldString(int index, string value) { if (userFields != null) userFields.setValue(index, value); else if ((!String.IsNullOrEmpty(value)) || (_CustomFields != null))  UserField.setValue(index, value); }

        public int UserFieldTableId() { return CLASSID; }
        [Newtonsoft.Json.JsonIgnore]
        public IEnumerable<UserDefinedField> UserFields { get { return UserFieldDef(); } }

        /// <summary>
        /// Definitions depend on _CompanyId, so the company has to be set before user fields are
        /// used.
        /// </summary>
        public TableField[] UserFieldDef() { return TableFieldDataRow.GetFieldDef(_CompanyId, CLASSID); }

        public int GetUserFieldIndex(string Name)
        {
            return TableField.GetUserFieldIndex(_CompanyId, CLASSID, Name);
        }

        public object GetUserField(string Name)
        {
            return TableField.GetUserField(_CompanyId, CLASSID, UserField, Name);
        }

        public bool SetUserField(string Name, object value)
        {
            return TableField.SetUserField(_CompanyId, CLASSID, UserField, Name, value);
        }

        /// <summary>
        /// Goes through UserField, so it parses or creates the row if needed.
        /// </summary>
        public void SetUserFieldIdx(int index, object value)
        {
            UserField[index] = value;
        }

        /// <summary>
        /// Replaces any parsed row with one built from the given values. The raw bytes are left in
        /// place, but saveFields uses the new row.
        /// </summary>
        public void SetUserFields(object[] Values)
        {
            userFields = new TableFieldDataRow(Values);
        }

        [Newtonsoft.Json.JsonIgnore]
        public TableFieldDataRow UserField
        {
            // Lazily parses _CustomFields for this company and class on first access and caches
            // the result. An empty row is built when no bytes exist.
            get
            {
                return userFields ?? (userFields = new TableFieldDataRow(_CustomFields, _CompanyId, CLASSID));
            }
            set
            {
                userFields = value;
            }
        }

        public System.Type BaseEntityType() { return typeof(Employee); }
        public Employee()
        {
        }

        public int CompanyId
        {
            get
            {
                return _CompanyId;
            }
            set
            {
                // Only the first non-zero assignment takes effect; later sets are ignored while
                // _CompanyId is non-zero.
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
        }
        
        public void SetFlags(byte Flags)
        {
            _Flags = Flags;
        }

        /// <summary>
        /// Clears the parsed row so the next UserField access parses the new bytes, instead of
        /// returning stale values.
        /// </summary>
        public void SetCustomFields(byte[] _CustomFields)
        {
            this._CustomFields = _CustomFields;
            this.userFields = null;
        }

        IEnumerable<EmpPayrollCategoryEmployeeClient> _EmpPrices;
        public IEnumerable<EmpPayrollCategoryEmployeeClient> EmpPrices { get { return _EmpPrices; } set { _EmpPrices = value; } }

        TaskCompletionSource<IEnumerable<EmpPayrollCategoryEmployeeClient>> tcs;
        /// <summary>
        /// True only while a query started by LoadPrices is still running.
        /// </summary>
        public bool IsLoading() { return (tcs != null); }
        /// <summary>
        /// Three cases: a query already in flight returns its shared task; cached _EmpPrices return
        /// an already completed task without touching tcs; otherwise a query starts and tcs records
        /// it. Setting EmpPrices to null forces the next call to query again.
        /// </summary>
        public Task<IEnumerable<EmpPayrollCategoryEmployeeClient>> LoadPrices(QueryAPI qapi)
        {
            var t = tcs;
            if (t != null)
                return t.Task;
            t = new TaskCompletionSource<IEnumerable<EmpPayrollCategoryEmployeeClient>>();
            if (_EmpPrices != null)
                t.TrySetResult(_EmpPrices);
            else
            {
                tcs = t;
                qapi.Query<EmpPayrollCategoryEmployeeClient>(this).ContinueWith(r =>
                {
                    // On fault or cancellation, tcs is cleared so a later call can retry, and the
                    // outcome is passed on, using the inner exceptions rather than the
                    // AggregateException.
                    if (r.IsFaulted || r.IsCanceled)
                    {
                        tcs = null;
                        if (r.IsFaulted)
                            t.TrySetException(r.Exception.InnerExceptions);
                        else
                            t.TrySetCanceled();
                        return;
                    }
                    var r1 = r.Result;
                    // The result is cached before tcs is cleared and the task completed, so later
                    // calls see the cached list instead of starting a new query.
                    _EmpPrices = r1;
                    tcs = null;
                    t.TrySetResult(r1);
                });
            }
            return t.Task;
        }

        IEnumerable<TMJournalLineClient> _TMTransactions;
        public IEnumerable<TMJournalLineClient> TMTransactions { get { return _TMTransactions; } set { _TMTransactions = value; } }

        TaskCompletionSource<IEnumerable<TMJournalLineClient>> tts;
        public bool IsLoadingTrans() { return (tts != null); }
        /// <summary>
        /// Uses the same in-flight and cache pattern as LoadPrices, with tts as the in-flight
        /// marker and _TMTransactions as the cache.
        /// </summary>
        public Task<IEnumerable<TMJournalLineClient>> LoadTMTrans(QueryAPI qapi)
        {
            var t = tts;
            if (t != null)
                return t.Task;
            t = new TaskCompletionSource<IEnumerable<TMJournalLineClient>>();
            if (_TMTransactions != null)
                t.TrySetResult(_TMTransactions);
            else
            {
                tts = t;
                // Filters journal lines to dates from _TMApproveDate onward: the date is formatted
                // with the current culture's short-date pattern followed by "..", which makes an
                // open-ended range.
                var PropVal = new PropValuePair[] { PropValuePair.GenereteWhereElements("Date", typeof(DateTime), string.Format("{0:d}..", _TMApproveDate)) };
                qapi.Query<TMJournalLineClient>(this, PropVal).ContinueWith(r =>
                {
                    if (r.IsFaulted || r.IsCanceled)
                    {
                        tts = null;
                        if (r.IsFaulted)
                            t.TrySetException(r.Exception.InnerExceptions);
                        else
                            t.TrySetCanceled();
                        return;
                    }
                    var r1 = r.Result;
                    _TMTransactions = r1;
                    tts = null;
                    t.TrySetResult(r1);
                });
            }
            return t.Task;
        }

        IEnumerable<ProjectClient> _EmpProjects;
        public IEnumerable<ProjectClient> EmpProjects { get { return _EmpProjects; } set { _EmpProjects = value; } }

        TaskCompletionSource<IEnumerable<ProjectClient>> tcep;
        public bool IsLoadingProjEmpProjects() { return (tcep != null); }
        /// <summary>
        /// Uses the same pattern as LoadPrices. However, when the company does not have MyProjects
        /// set, it returns a completed task with a null result before checking the cache or any
        /// in-flight query.
        /// </summary>
        public Task<IEnumerable<ProjectClient>> LoadEmpProjects(QueryAPI qapi)
        {
            if (!Company.Get(CompanyId).MyProjects)
                return Task.FromResult((IEnumerable<ProjectClient>)null);
            var t = tcep;
            if (t != null)
                return t.Task;
            t = new TaskCompletionSource<IEnumerable<ProjectClient>>();
            if (_EmpProjects != null)
                t.TrySetResult(_EmpProjects);
            else
            {
                tcep = t;
                qapi.Query<ProjectClient>(this).ContinueWith(r =>
                {
                    // Clears tcep so a failed or cancelled load can be retried, then passes the
                    // outcome to the waiting callers.
                    if (r.IsFaulted || r.IsCanceled)
                    {
                        tcep = null;
                        if (r.IsFaulted)
                            t.TrySetException(r.Exception.InnerExceptions);
                        else
                            t.TrySetCanceled();
                        return;
                    }
                    var r1 = r.Result;
                    _EmpProjects = r1;
                    // The projects are cached and the in-flight marker cleared before completion,
                    // matching the other two loaders.
                    tcep = null;
                    t.TrySetResult(r1);
                });
            }
            return t.Task;
        }
    }
}
