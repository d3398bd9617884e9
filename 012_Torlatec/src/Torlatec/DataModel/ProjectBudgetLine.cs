/*
 * Represents one project budget line and streams it in a versioned, delta-coded binary layout,
 * keeping user-defined fields either as packed bytes or as an unpacked row. saveFields and
 * loadFields share the previous line through the writer's and reader's clientParm. From format 4 a
 * bit mask says which key fields differ from that line, and only those are written. The reader
 * copies every unmarked key from its own previous line, so both sides must process lines in the
 * same order and agree on each mask bit and version threshold. User fields start as _CustomFields
 * bytes and are unpacked into userFields the first time UserField is used.
 */
using System;
using System.Collections.Generic;
using ZenmeTor.DebtorCreditor;
using Torlatec.Common;
using Torlatec.Common.Utility;
using static Torlatec.Script.parser;

namespace Torlatec.DataModel
{
    public class ProjectBudgetLine : ITableFieldData, TorlatecChildEntity
    {
        public const int CLASSID = 118;
        /// <summary>
        /// Unpacked user-field row. When set, it takes precedence over _CustomFields in every
        /// getter and in saveFields.
        /// </summary>
        TableFieldDataRow userFields;
        int _CompanyId;
        protected internal int _BudgetId;
        protected internal int _RowId;
        public string _Project;
        public string _PrCategory;
        public string _WorkSpace;
        public string _Warehouse;
        public string _Location;
        public double _Qty;
        public double _Completed;
        public double _CostPrice;
        public double _SalesPrice;
        public double _QtyPurchased;
        public double _QtyTaken;
        public string _Text;
        public string _ReferenceNumber;
        public string _Comment;
        public byte _Revision;
        public float _LineNumber;
        public string _Task;
        public int _FromTime;
        public int _ToTime;
        public DateTime _Date;
        public ItemUnit _Unit; // Unit of the quantity
        /// <summary>
        /// Bit 1 is _AnchorBudget, 2 _Header, 4 _Disable and 8 _Current; the byte is streamed whole
        /// from format 4.
        /// </summary>
        public byte _Flags;
        /// <summary>
        /// _OrderNumber, _MasterId and _Id are streamed only from format 9, and only when non-zero
        /// or, for _MasterId, when it differs from the previous line.
        /// </summary>
        public int _OrderNumber;
        public int _MasterId;
        public int _Id;
        public string _Dim1, _Dim2, _Dim3, _Dim4, _Dim5;
        public string _CreditorAccount;
        public string _Employee;
        public string _Item;
        public string _PayrollCategory;
        public string _Variant1;
        public string _Variant2;
        public string _Variant3;
        public string _Variant4;
        public string _Variant5;
        /// <summary>
        /// Packed user-field bytes as read from the stream. UserField clears them once it unpacks
        /// them into userFields.
        /// </summary>
        byte[] _CustomFields;
  
        #region Get Master/Child information

        /// <summary>
        /// A line counts as attached only when it has both a budget row id and a project number.
        /// </summary>
        public bool MasterIsSet()
        {
            return _BudgetId != 0 && Util.HasValue(_Project);
        }

        public Type GetMaster()
        {
            return typeof(ProjectBudget);
        }

        /// <summary>
        /// The company id is always copied. A ProjectBudget master also supplies budget row id,
        /// revision and project; an Employee only the employee number; a ProjectBudgetCategorySum
        /// only the project. Any other type changes nothing else.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            var m = MasterEntity as ProjectBudget;
            if (m != null)
            {
                _BudgetId = m.RowId;
                _Revision = m._Revision;
                _Project = m._Project;
                return;
            }
            var emp = MasterEntity as Employee;
            if (emp != null)
            {
                _Employee = emp._Number;
                return;
            }
            var sum = MasterEntity as ProjectBudgetCategorySum;
            if (sum != null)
            {
                _Project = sum._Project;
                return;
            }
        }
        #endregion
        #region Get/Set Properties

        /// <summary>
        /// Each flag clears its own bit with the complement mask and ORs it back in when true; for
        /// example _Disable true on _Flags 1 gives 5.
        /// </summary>
        public bool _AnchorBudget { get { return (_Flags & 1) != 0; } set { _Flags = (byte)((_Flags & 0xfe) | (value ? 1 : 0)); } }
        public bool _Header { get { return (_Flags & 2) != 0; } set { _Flags = (byte)((_Flags & 0xfd) | (value ? 2 : 0)); } }
        public bool _Disable { get { return (_Flags & 4) != 0; } set { _Flags = (byte)((_Flags & 0xfb) | (value ? 4 : 0)); } }
        public bool _Current { get { return (_Flags & 8) != 0; } set { _Flags = (byte)((_Flags & 0xf7) | (value ? 8 : 0)); } }
        #endregion
        #region standard overrides and methods
        public Type BaseEntityType()
        {
            return typeof(ProjectBudgetLine);
        }

        /// <summary>
        /// If either line has a row id, lines match on row id, budget and project, so row 5 against
        /// row 0 fails. Two unsaved lines (both row id 0) instead compare line number, budget,
        /// revision, date, prices, quantity, item, project, category and text.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as ProjectBudgetLine;
            if (other == null)
                return false;

            if (other._RowId != 0 || this._RowId != 0)
                return (_RowId == other._RowId && _BudgetId == other._BudgetId && _Project == other._Project);

            return (_LineNumber == other._LineNumber && _BudgetId == other._BudgetId && _Revision == other._Revision &&
                _Date == other._Date && _SalesPrice == other._SalesPrice && _CostPrice == other._CostPrice && _Qty == other._Qty &&
                _Item == other._Item && _Project == other._Project && _PrCategory == other._PrCategory && _Text == other._Text);
        }

        /// <summary>
        /// Because the row id is a factor, every line with row id 0 hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return _RowId * Util.GetHashCode(_BudgetId) * Util.GetHashCode(_Project);
        }

        #endregion
        /// <summary>
        /// 90 and above gives format 9, 88 gives 8, 77 gives 7, 71 gives 6, 70 gives 5, 67 gives 4,
        /// 65 gives 3, and anything lower gives 2.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion >= 90)
                return 9;
            if (ClientAPIVersion >= 88)
                return 8;
            else if (ClientAPIVersion >= 77)
                return 7;
            else if (ClientAPIVersion >= 71)
                return 6;
            else if (ClientAPIVersion >= 70)
                return 5;
            else if (ClientAPIVersion >= 67)
                return 4;
            else if (ClientAPIVersion >= 65)
                return 3;
            return 2;
        }

        public int ClassId()
        {
            return CLASSID;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            int mask;

            // From format 4 a mask is written first. Older formats use the fixed mask 12, so
            // project and category are the only optional keys streamed.
            if (SaveVersion >= 4)
            {
                // clientParm holds the line written last. It is swapped for this line before the
                // comparison, so the next call compares against this one.
                var c = w.clientParm as ProjectBudgetLine;
                w.clientParm = this;
                if (c != null)
                {
                    // Delta case: a key bit is set only if the value differs from the previous
                    // line. For example, the same item and project with a new category gives 8
                    // among these bits. Task, payroll, workspace and master id also need a high
                    // enough format.
                    mask = 0;
                    if (_Item != c._Item) mask |= 1;
                    if (_Variant1 != c._Variant1 || _Variant2 != c._Variant2 || _Variant3 != c._Variant3 || _Variant4 != c._Variant4 || _Variant5 != c._Variant5) mask |= 2;
                    if (_Project != c._Project) mask |= 4;
                    if (_PrCategory != c._PrCategory) mask |= 8;
                    if (_CreditorAccount != c._CreditorAccount) mask |= 16;
                    if (_Employee != c._Employee) mask |= 32;
                    if (_Task != c._Task && SaveVersion >= 5) mask |= 512;
                    if (_PayrollCategory != c._PayrollCategory && SaveVersion >= 6) mask |= 256;
                    if (_Dim1 != c._Dim1) mask |= 1024;
                    if (_Dim2 != c._Dim2) mask |= 2048;
                    if (_Dim3 != c._Dim3) mask |= 4096;
                    if (_Dim4 != c._Dim4) mask |= 8192;
                    if (_Dim5 != c._Dim5) mask |= 16384;
                    if (_Date != c._Date) mask |= 64;
                    if (_WorkSpace != c._WorkSpace && SaveVersion >= 8) mask |= 65536;
                    if (_MasterId != c._MasterId && SaveVersion >= 9) mask |= 16777216;
                }
                else
                {
                    // With no previous line, every key field up to format 6 is marked. The task
                    // bit is removed for formats below 5 and the payroll bit below 6; subtraction
                    // works here because both bits are set in the constant. Format 5, for example,
                    // loses only 256.
                    mask = 64 | 32 | 16 | 8 | 4 | 2 | 1 | (1024 | 2048 | 4096 | 8192 | 16384) | 512 | 256;
                    if (SaveVersion < 5) mask -= 512;
                    if (SaveVersion < 6) mask -= 256;
                    // Workspace and master id are sent only when present. When their bits are
                    // clear, the reader keeps the value it already has.
                    if (_WorkSpace != null && SaveVersion >= 8) mask |= 65536;
                    if (_MasterId != 0 && SaveVersion >= 9) mask |= 16777216;
                }
                // These bits ignore the previous line and are set whenever the value is present
                // and the format has room for it.
                if (_ReferenceNumber != null && SaveVersion >= 7) mask |= 128;
                if (_Comment != null && SaveVersion >= 8) mask |= 131072;
                if ((_CustomFields != null || userFields != null) && SaveVersion >= 8) mask |= 262144;
                if (_OrderNumber != 0 && SaveVersion >= 9) mask |= 524288;
                if (_QtyPurchased != 0 && SaveVersion >= 9) mask |= 1048576;
                if (_QtyTaken != 0 && SaveVersion >= 9) mask |= 2097152;
                if (_Id != 0 && SaveVersion >= 9) mask |= 33554432;
                // The warehouse bit is tested on content alone. A location is written only under
                // it, so a location without a warehouse is not streamed.
                if (!string.IsNullOrEmpty(_Warehouse))
                {
                    mask |= 4194304;
                    if (!string.IsNullOrEmpty(_Location))
                        mask |= 8388608;
                }
                // The mask comes before the row and budget ids, so the reader knows the layout
                // before reading the optional fields.
                w.writeNum(mask);
            }
            else
                mask = 12;

            w.writeNum(_RowId);
            w.writeNum(_BudgetId);

            // Optional keys follow in a fixed order: project, category, item, variants, creditor,
            // employee, dimensions 1 to 5, task, payroll, workspace, then warehouse and location.
            // loadFields reads them in exactly this order.
            if ((mask & 4) != 0) w.write(_Project);
            if ((mask & 8) != 0) w.write(_PrCategory);
            if ((mask & 1) != 0) w.write(_Item);
            if ((mask & 2) != 0)
            {
                // From format 7, counts the variants up to the highest non-null one, so trailing
                // nulls are not written; older formats always write two without a count. For
                // example, only _Variant2 set gives 2: a null Variant1, then Variant2.
                int variants;
                if (SaveVersion < 7) variants = 2;
                else if (_Variant5 != null) variants = 5;
                else if (_Variant4 != null) variants = 4;
                else if (_Variant3 != null) variants = 3;
                else if (_Variant2 != null) variants = 2;
                else if (_Variant1 != null) variants = 1;
                else variants = 0;
                if (SaveVersion >= 7) w.write((byte)variants);
                if (variants >= 1)
                {
                    w.write(_Variant1);
                    if (variants >= 2)
                    {
                        w.write(_Variant2);
                        if (variants >= 3)
                        {
                            w.write(_Variant3);
                            if (variants >= 4)
                            {
                                w.write(_Variant4);
                                if (variants >= 5)
                                    w.write(_Variant5);
                            }
                        }
                    }
                }
            }

            if ((mask & 16) != 0) w.write(_CreditorAccount);
            if ((mask & 32) != 0) w.write(_Employee);
            if ((mask & 1024) != 0) w.write(_Dim1);
            if ((mask & 2048) != 0) w.write(_Dim2);
            if ((mask & 4096) != 0) w.write(_Dim3);
            if ((mask & 8192) != 0) w.write(_Dim4);
            if ((mask & 16384) != 0) w.write(_Dim5);
            if ((mask & 512) != 0) w.write(_Task);
            if ((mask & 256) != 0) w.write(_PayrollCategory);
            if ((mask & 65536) != 0) w.write(_WorkSpace);
            if ((mask & 4194304) != 0)
            {
                w.writeNotNullStr(_Warehouse);
                if ((mask & 8388608) != 0)
                    w.writeNotNullStr(_Location);
            }

            // Revision, line number and text are written in every format.
            w.write(_Revision);
            w.write(_LineNumber);
            w.write(_Text);

            // Formats below 6 put a zero byte before and after the quantity, and formats 3 and 4
            // put another after completed. loadFields skips each of them with readNum at the same
            // position.
            if (SaveVersion < 6) w.writeByte0();
            // Quantity is written as a double from format 7 and as money before that; loadFields
            // switches at the same version.
            if (SaveVersion >= 7)
                StreamingManager.writeDouble(Streaming.GetValueOrDefault(_Qty), w);
            else
                Streaming.writeMoney(Streaming.GetValueOrDefault(_Qty), w);
            if (SaveVersion < 6) w.writeByte0();
            Streaming.writeMoney(Streaming.GetValueOrDefault(_Completed), w);
            if (SaveVersion >= 3 && SaveVersion < 5) w.writeByte0();

            // Prices, times, flags, unit and the masked tail exist only from format 4.
            if (SaveVersion >= 4)
            {
                Streaming.writeMoney(Streaming.GetValueOrDefault(_CostPrice), w);
                Streaming.writeMoney(Streaming.GetValueOrDefault(_SalesPrice), w);
                if (SaveVersion < 6) w.writeByte0();
                w.writeNum(Streaming.GetValueOrDefault(_FromTime));
                w.writeNum(Streaming.GetValueOrDefault(_ToTime));
                w.write(_Flags);
                w.writeByte((byte)_Unit);
                // The date is delta-coded like the keys and written only when it differs from the
                // previous line, or always when there is no previous line.
                if ((mask & 64) != 0) Streaming.writeSmallDate(_Date, w);
                if ((mask & 128) != 0) w.writeNotNullStr(_ReferenceNumber);
                if ((mask & 131072) != 0) w.writeNotNullStr(_Comment);
                if ((mask & 524288) != 0) w.writeNum(Streaming.GetValueOrDefault(_OrderNumber));
                if ((mask & 1048576) != 0) StreamingManager.writeDouble(Streaming.GetValueOrDefault(_QtyPurchased), w);
                if ((mask & 2097152) != 0) StreamingManager.writeDouble(Streaming.GetValueOrDefault(_QtyTaken), w);
                if ((mask & 16777216) != 0) w.writeNum(Streaming.GetValueOrDefault(_MasterId));
                if ((mask & 33554432) != 0) w.writeNum(Streaming.GetValueOrDefault(_Id));
                // If there is an unpacked row, it is packed with the current field definitions and
                // its buffer is released after writing. Otherwise the raw bytes are copied through
                // unchanged.
                if ((mask & 262144) != 0)
                {
                    _CompanyId = w.CompanyId; // force that this is set as it is needed to encode Userfields properly
                    var so = userFields?.PackFieldsInStreamingManager(UserFieldDef());
                    if (so != null)
                    {
                        w.writeBytes(so);
                        so.Release();
                    }
                    else
                        Streaming.writeBytes(_CustomFields, w);
                }
            }
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Formats above 9 are refused before anything is read.
            if (SavedWithVersion > 9) VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;

            // Uses the previous line from clientParm, or this instance when there is none. With no
            // previous line, a clear bit therefore keeps this object's own value. clientParm then
            // points at this line for the next call.
            var c = r.clientParm as ProjectBudgetLine ?? this;
            r.clientParm = this;

            int mask;
            // Mirrors the writer: the mask comes first from format 4, otherwise the fixed 12
            // stands for project and category.
            if (SavedWithVersion >= 4)
                mask = (int)r.readNum();
            else
                mask = 12;

            _RowId = (int)r.readNum();
            _BudgetId = (int)r.readNum();

            // Each key is either read from the stream or copied from c, matching the writer's test
            // for a changed value.
            if ((mask & 4) != 0) _Project = Streaming.ReadKeyStr(r, typeof(Project)); else _Project = c._Project;
            if ((mask & 8) != 0) _PrCategory = Streaming.ReadKeyStr(r, typeof(PrCategory)); else _PrCategory = c._PrCategory;
            if ((mask & 1) != 0) _Item = Streaming.ReadKeyStr(r, typeof(InvItem)); else _Item = c._Item;
            if ((mask & 2) != 0)
            {
                int variants;
                // Before format 7, exactly two variants are present with no count. Variants past
                // the count become null; for example, a count of 2 reads Variant1 and Variant2 and
                // clears 3 to 5.
                if (SavedWithVersion >= 7)
                    variants = r.readByte();
                else
                    variants = 2;
                if (variants >= 1)
                    _Variant1 = Streaming.ReadKeyStr(r, typeof(InvVariant1));
                else
                    _Variant1 = null;

                if (variants >= 2)
                    _Variant2 = Streaming.ReadKeyStr(r, typeof(InvVariant2));
                else
                    _Variant2 = null;

                if (variants >= 3)
                    _Variant3 = Streaming.ReadKeyStr(r, typeof(InvVariant3));
                else
                    _Variant3 = null;

                if (variants >= 4)
                    _Variant4 = Streaming.ReadKeyStr(r, typeof(InvVariant4));
                else
                    _Variant4 = null;

                if (variants >= 5)
                    _Variant5 = Streaming.ReadKeyStr(r, typeof(InvVariant5));
                else
                    _Variant5 = null;
            }
            else if (c != null)
            {
                _Variant1 = c._Variant1;
                _Variant2 = c._Variant2;
                _Variant3 = c._Variant3;
                _Variant4 = c._Variant4;
                _Variant5 = c._Variant5;
            }
            else
                _Variant1 = _Variant2 = _Variant3 = _Variant4 = _Variant5 = null;

            if ((mask & 16) != 0) _CreditorAccount = Streaming.ReadKeyStr(r, typeof(Creditor)); else _CreditorAccount = c._CreditorAccount;
            if ((mask & 32) != 0) _Employee = Streaming.ReadKeyStr(r, typeof(Employee)); else _Employee = c._Employee;
            if ((mask & 1024) != 0) _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1)); else _Dim1 = c._Dim1;
            if ((mask & 2048) != 0) _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2)); else _Dim2 = c._Dim2;
            if ((mask & 4096) != 0) _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3)); else _Dim3 = c._Dim3;
            if ((mask & 8192) != 0) _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4)); else _Dim4 = c._Dim4;
            if ((mask & 16384) != 0) _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5)); else _Dim5 = c._Dim5;
            if ((mask & 512) != 0) _Task = r.readString(); else _Task = c._Task;
            if ((mask & 256) != 0) _PayrollCategory = Streaming.ReadKeyStr(r, typeof(EmpPayrollCategory)); else _PayrollCategory = c._PayrollCategory;
            if ((mask & 65536) != 0) _WorkSpace = Streaming.ReadKeyStr(r, typeof(PrWorkSpace)); else _WorkSpace = c?._WorkSpace;
            // A clear warehouse bit clears both warehouse and location instead of copying them
            // from the previous line.
            if ((mask & 4194304) != 0)
            {
                _Warehouse = Streaming.ReadKeyStr(r, typeof(InvWarehouse));
                if ((mask & 8388608) != 0)
                    _Location = r.readString(_Location);
                else
                    _Location = null;
            }
            else
                _Warehouse = _Location = null;

            _Revision = r.readByte();
            _LineNumber = r.readSingle();
            _Text = Streaming.readStringClientOrg(r, _Text, 1000);

            // Skips the zero padding written before the quantity by formats below 6; the matching
            // skip after the quantity follows.
            if (SavedWithVersion < 6) r.readNum();
            if (SavedWithVersion >= 7)
                _Qty = Streaming.readDoubleNull(r);
            else
                _Qty = Streaming.readMoneyNull(r);
            if (SavedWithVersion < 6) r.readNum();

            // Written with writeMoney and read as money. The two sides must stay matched.
            _Completed = Streaming.readMoneyNull(r);
            // Skips the extra byte that formats 3 and 4 put after completed.
            if (SavedWithVersion >= 3 && SavedWithVersion < 5) r.readNum();

            if (SavedWithVersion >= 4)
            {
                _CostPrice = Streaming.readMoneyNull(r);
                _SalesPrice = Streaming.readMoneyNull(r);
                if (SavedWithVersion < 6) r.readNum();
                _FromTime = Streaming.readNum16Null(r);
                _ToTime = Streaming.readNum16Null(r);
                _Flags = r.readByte();
                _Unit = (ItemUnit)r.readByte();
                // The date falls back to the previous line when its bit is clear.
                if ((mask & 64) != 0) _Date = Streaming.readSmallDate(r); else if (c != null) _Date = c._Date; else _Date = DateTime.MinValue;
                // The reference number and comment are cleared when their bits are absent. Order
                // number, purchased and taken quantities and id keep their earlier values.
                if ((mask & 128) != 0) _ReferenceNumber = Streaming.readStringClientOrg(r, _ReferenceNumber, 20); else _ReferenceNumber = null;
                if ((mask & 131072) != 0) _Comment = Streaming.readStringClientOrg(r, _Comment, 2000); else _Comment = null;
                if ((mask & 524288) != 0) _OrderNumber = (int)r.readNum();
                if ((mask & 1048576) != 0) _QtyPurchased = Streaming.readDoubleNull(r);
                if ((mask & 2097152) != 0) _QtyTaken = Streaming.readDoubleNull(r);
                if ((mask & 16777216) != 0) _MasterId = Streaming.readNum32Null(r); else if (c != null) _MasterId = c._MasterId; else _MasterId = 0;
                if ((mask & 33554432) != 0) _Id = (int)r.readNum();
                // Raw user-field bytes are always stored. When the reader is for internal use or
                // readBytes reports _is_so as false, the unpacked row is dropped, so the next
                // access rebuilds it from these bytes. Otherwise userFields is left as it was.
                if ((mask & 262144) != 0)
                {
                    _CustomFields = Streaming.readBytes(_CustomFields, r, out var _is_so);
                    if (r.InternalUse || !_is_so)
                    {
                        userFields = null;
                        return;
                    }
                }
                else
                {
                    _CustomFields = null;
                    userFields = null;
                }
            }
        }

        /// <summary>
        /// Prefers the unpacked row. If only bytes exist, UserField unpacks them first. With
        /// neither, the result is null.
        /// </summary>
        public object GetUserFieldIdx(int idx)
        {
            return userFields != null ? userFields[idx] : (_CustomFields != null ? UserField[idx] : null);
        }

        public long GetUserFieldInt64(int index)
        {
            // Each typed getter passes the unpacked row, or the row UserField builds from stored
            // bytes, or null when the line has no user fields at all. The typed read itself is
            // done by TableFieldDataRowBase.
            return TableFieldDataRowBase._getInt64(userFields ?? (_CustomFields != null ? UserField : null), index);
        }

        public DateTime GetUserFieldDateTime(int index)
        {
            return TableFieldDataRowBase._getDateTime(userFields ?? (_CustomFields != null ? UserField : null), index);
        }

        public DateTime? GetUserFieldDateTimeNull(int index)
        {
            return TableFieldDataRowBase._getDateTimeNull(userFields ?? (_CustomFields != null ? UserField : null), index);
        }

        public double GetUserFieldDouble(int index)
        {
            return TableFieldDataRowBase._getDouble(userFields ?? (_CustomFields != null ? UserField : null), index);
        }

        public Single GetUserFieldSingle(int index)
        {
            return TableFieldDataRowBase._getSingle(userFields ?? (_CustomFields != null ? UserField : null), index);
        }

        public bool GetUserFieldBoolean(int index)
        {
            return TableFieldDataRowBase._getBoolean(userFields ?? (_CustomFields != null ? UserField : null), index);
        }

        public string GetUserFieldString(int index)
        {
            return TableFieldDataRowBase._getString(userFields ?? (_CustomFields != null ? UserField : null), index);
        }

        /// <summary>
        /// The name overloads look up the index by _CompanyId and CLASSID, then defer to the index
        /// versions.
        /// </summary>
        public long GetUserFieldInt64(string Name)
        {
            return GetUserFieldInt64(GetUserFieldIndex(Name));
        }

        public DateTime GetUserFieldDateTime(string Name)
        {
            return GetUserFieldDateTime(GetUserFieldIndex(Name));
        }

        public DateTime? GetUserFieldDateTimeNull(string Name)
        {
            return GetUserFieldDateTimeNull(GetUserFieldIndex(Name));
        }

        public double GetUserFieldDouble(string Name)
        {
            return GetUserFieldDouble(GetUserFieldIndex(Name));
        }

        public Single GetUserFieldSingle(string Name)
        {
            return GetUserFieldSingle(GetUserFieldIndex(Name));
        }

        public bool GetUserFieldBoolean(string Name)
        {
            return GetUserFieldBoolean(GetUserFieldIndex(Name));
        }

        public string GetUserFieldString(string Name)
        {
            return GetUserFieldString(GetUserFieldIndex(Name));
        }

        public void SetUserFieldInt64(string Name, long value)
        {
            SetUserFieldInt64(GetUserFieldIndex(Name), value);
        }

        public void SetUserFieldDateTime(string Name, DateTime value)
        {
            SetUserFieldDateTime(GetUserFieldIndex(Name), value);
        }

        public void SetUserFieldDateTimeNull(string Name, DateTime? value)
        {
            SetUserFieldDateTimeNull(GetUserFieldIndex(Name), value);
        }

        public void SetUserFieldDouble(string Name, double value)
        {
            SetUserFieldDouble(GetUserFieldIndex(Name), value);
        }

        public void SetUserFieldSingle(string Name, Single value)
        {
            SetUserFieldSingle(GetUserFieldIndex(Name), value);
        }

        public void SetUserFieldBoolean(string Name, bool value)
        {
            SetUserFieldBoolean(GetUserFieldIndex(Name), value);
        }

        public void SetUserFieldString(string Name, string value)
        {
            SetUserFieldString(GetUserFieldIndex(Name), value);
        }

        /// <summary>
        /// Writes into the unpacked row if there is one. Otherwise a default value on a line with
        /// no stored bytes is skipped, so setting 0 on a line without user fields does not create
        /// an empty row. Any other value unpacks or creates the row through UserField.
        /// </summary>
        public void SetUserFieldInt64(int index, long value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if ((value != 0) || (_CustomFields != null))
                UserField.setValue(index, value);
        }

        public void SetUserFieldDateTime(int index, DateTime value)
        {
            // Here DateTime.MinValue counts as the default that is skipped.
            if (userFields != null)
                userFields.setValue(index, value);
            else if ((value != DateTime.MinValue) || (_CustomFields != null))
                UserField.setValue(index, value);
        }

        public void SetUserFieldDateTimeNull(int index, DateTime? value)
        {
            // Here null counts as the default.
            if (userFields != null)
                userFields.setValue(index, value);
            else if ((value != null) || (_CustomFields != null))
                UserField.setValue(index, value);
        }

        public void SetUserFieldDouble(int index, double value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if ((value != 0) || (_CustomFields != null))
                UserField.setValue(index, value);
        }

        public void SetUserFieldSingle(int index, Single value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if ((value != 0) || (_CustomFields != null))
                UserField.setValue(index, value);
        }

        public void SetUserFieldBoolean(int index, bool value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if ((value != false) || (_CustomFields != null))
                UserField.setValue(index, value);
        }

        /// <summary>
        /// Null and empty strings both count as the default here.
        /// </summary>
        public void SetUserFieldString(int index, string value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (!string.IsNullOrEmpty(value) || (_CustomFields != null))
                UserField.setValue(index, value);
        }

        public int UserFieldTableId()
        {
            return CLASSID;
        }

        public IEnumerable<UserDefinedField> UserFields { get { return UserFieldDef(); } }

        /// <summary>
        /// Field definitions depend on the company and CLASSID, so _CompanyId must be set before
        /// the definitions mean anything. saveFields sets it from the writer for this reason.
        /// </summary>
        public TableField[] UserFieldDef()
        {
            return TableFieldDataRow.GetFieldDef(_CompanyId, CLASSID);
        }

        public int GetUserFieldIndex(string Name)
        {
            return TableField.GetUserFieldIndex(_CompanyId, CLASSID, Name);
        }

        public object GetUserField(string Name)
        {
            // Goes through UserField, so reading by name unpacks any stored bytes.
            return TableField.GetUserField(_CompanyId, CLASSID, UserField, Name);
        }

        public bool SetUserField(string Name, object value)
        {
            return TableField.SetUserField(_CompanyId, CLASSID, UserField, Name, value);
        }

        public void SetUserFieldIdx(int index, object value)
        {
            // Also goes through UserField, which unpacks bytes or creates a row before the value
            // is stored.
            UserField[index] = value;
        }

        /// <summary>
        /// Replaces all user fields with a row built from the given values and drops any packed
        /// bytes, so saveFields packs the new row.
        /// </summary>
        public void SetUserFields(Object[] Values)
        {
            userFields = new TableFieldDataRow(Values);
            _CustomFields = null;
        }

        [Newtonsoft.Json.JsonIgnore]
        public TableFieldDataRow UserField
        {
            // The first access builds the row from _CustomFields, which may be null, and then
            // drops the bytes. From then on, saveFields packs the row instead of copying bytes.
            get
            {
                if (userFields == null)
                {
                    userFields = new TableFieldDataRow(_CustomFields, _CompanyId, CLASSID);
                    _CustomFields = null;
                }
                return userFields;
            }
            set
            {
                userFields = value;
            }
        }

        #region Get/Set Properties
        /// <summary>
        /// The company id can be set only while it is 0; later assignments are ignored.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        /// <summary>
        /// BudgetId has only a getter, so outside SetMaster and loadFields the budget id is changed
        /// through this method.
        /// </summary>
        public void SetBudgetId(int id) { _BudgetId = id;  }
        public int BudgetId { get { return _BudgetId; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        /// <summary>
        /// New bytes discard any unpacked row, so the next access unpacks these bytes.
        /// </summary>
        public void SetCustomFields(byte[] _CustomFields)
        { 
            this._CustomFields = _CustomFields;
            userFields = null; 
        }

        /// <summary>
        /// Public wrapper over bit 8 of _Flags.
        /// </summary>
        public bool Current { get { return _Current; } set { _Current = value; } }

        #endregion
    }
}
