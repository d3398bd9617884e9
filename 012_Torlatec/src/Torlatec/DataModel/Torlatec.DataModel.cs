/*
 * Defines three records that can be written to a stream and read back: a journal line with seven
 * day values, a company address and a stored company document. Each record writes its fields to a
 * CustomWriter in saveFields and rebuilds them from a CustomReader in loadFields, in the same
 * order. The journal line picks a format number from the client API version. From format 3 on, it
 * puts a bit mask ahead of the fields to name which ones follow. A field left out is copied from
 * the previous line, which both writer and reader hold in clientParm and which every save and load
 * replaces with the current line. The journal line also keeps user-defined fields in two forms,
 * packed bytes and an unpacked TableFieldDataRow, and converts between them on demand.
 */
#pragma warning disable
using System;
using System.Linq;
using Torlatec;
using Torlatec.Common;
using UC = Torlatec.Common;
using UT = Torlatec.Common.Utility;
using System.Collections.Generic;
using Newtonsoft.Json;
using static Torlatec.Script.parser;
using System.Collections;

namespace Torlatec.DataModel
{
    /// <summary>
    /// One journal line for an employee: seven day values plus the keys, dimensions, texts and
    /// travel details that go with them. Its master record is an Employee, whose number fills
    /// _Employee.
    /// </summary>
    public class TMJournalLine : ITableFieldData, Torlatec.Common.TorlatecChildEntity, Torlatec.Common.TorlatecBaseEntity, Torlatec.Common.TorlatecStreamableEntity
    {
        /// <summary>
        /// Unpacked user-defined field values. When non-null, this takes precedence over
        /// _CustomFields in every getter and setter and on save.
        /// </summary>
        public TableFieldDataRow userFields;
        private int _CompanyId;
        /// <summary>
        /// A row id of 0 marks a line without a row id. Equals and GetHashCode both depend on this.
        /// </summary>
        protected internal int _RowId;
        public DateTime _Date;
        public float _LineNumber;
        public int _JournalPostedId;
        public String _Text;
        /// <summary>
        /// Address from where the employee goes or goes from. Used when registering travel expenses
        /// </summary>
        public String _AddressFrom;
        /// <summary>
        /// Address from where the employee goes or goes to. Used when registering travel expenses
        /// </summary>
        public String _AddressTo;
        /// <summary>
        /// Registration number for the vehicle used. Used when registering travel expenses. 
        /// </summary>
        public String _VechicleRegNo;
        public String _Employee;
        public String _TransType;
        public String _PayrollCategory;
        public String _Project;
        public String _Task;
        public String _WorkSpace;
        /// <summary>
        /// Seven day values. From format 3 on, each is streamed only when non-zero, and one that is
        /// left out loads as 0.
        /// </summary>
        public Double _Day1;
        public Double _Day2;
        public Double _Day3;
        public Double _Day4;
        public Double _Day5;
        public Double _Day6;
        public Double _Day7;
        /// <summary>
        /// Packed bits: 0-1 hold _RegistrationType, 0x10 is set when the line is not invoiceable,
        /// and 0x20 holds _CopyLine. The whole byte is streamed at once, so all three travel
        /// together.
        /// </summary>
        byte _Flags = 0;
        public String _Dim1;
        public String _Dim2;
        public String _Dim3;
        public String _Dim4;
        public String _Dim5;
        public Int16 _TimeFrom;
        public Int16 _TimeTo;
        /// <summary>
        /// Packed form of the user-defined fields. The UserField getter unpacks it into userFields
        /// and then clears it, so after that call only the unpacked row is set.
        /// </summary>
        internal Byte[] _CustomFields;
        public Torlatec.ClientTools.DataModel.EmployeeRegistrationLineClient _Mileage;
        #region ===MasterIsSet==
        /// <summary returns=true if Master properties are specified>
        /// Check if Master properties has been set. This is used to determine if a paprent validation is needed. This method can be used if statics or grid has set the parent key.
        /// </summary>
        /// <returns>If true Master properties are used when inserting data. If false then master properties are ignored</returns>
        public bool MasterIsSet()
        {
            // Only the employee key counts, so a line with just a project set reports no master.
            return Streaming.HasValue(_Employee);
        }
        /// <summary>
        /// Always reports Employee, although SetMaster also accepts a Project.
        /// </summary>
        public Type GetMaster()
        {
            return typeof(Torlatec.DataModel.Employee);
        }
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            // The company id is copied from any master, before the type checks.
            _CompanyId = MasterEntity.CompanyId;
            var employee = MasterEntity as Torlatec.DataModel.Employee;
            if (employee != null)
            {
                _Employee = employee._Number;
                _RowId = 0; // this is needed if visual studio cache doing add, then _RowId = 0 should be set. 
                return;
            }
            var project = MasterEntity as Torlatec.DataModel.Project;
            if (project != null)
            {
                // A Project master fills only _Project and leaves _Employee and _RowId as they
                // are.
                _Project = project._Number;
            }
        }
        #endregion
        /// <summary>
        /// Registration type
        /// </summary>
        public Torlatec.DataModel.RegistrationType _RegistrationType
        {
            // Example: _Flags 0x13 reads as registration type 3, and the same byte also marks the
            // line as not invoiceable.
            get { return (Torlatec.DataModel.RegistrationType)(byte)(_Flags & 0x3); }
            // Only the low two bits of the value are kept, so a value of 5 would be stored as 1.
            // Other flag bits are preserved.
            set { _Flags = (byte)((_Flags & ~0x3) | ((byte)value & 0x3)); }
        }
        /// <summary>
        /// Specifies if the line is invoiceable. Can be changed when registering hours. It is a part of registration codes set-up. 
        /// </summary>
        public Boolean _Invoiceable
        {
            // The bit is inverted: 0x10 set means not invoiceable, so a new line with _Flags 0
            // counts as invoiceable.
            set { _Flags = (byte)((_Flags & ~0x10) | (value != false ? 0 : 0x10)); }
            get { return (_Flags & 0x10) == 0; }
        }
        public Boolean _CopyLine
        {
            get { return (_Flags & 0x20) != 0; }
            set { _Flags = (byte)((_Flags & ~0x20) | (value != false ? 0x20 : 0)); }
        }
        public Type BaseEntityType()
        {
            return typeof(TMJournalLine);
        }
        public override bool Equals(object obj)
        {
            var record = obj as TMJournalLine;
            if (record != null)
            {
                // When either side has a row id, only row ids are compared. Two lines without row
                // ids must match on line number, date, employee, project, payroll category,
                // transaction type and text, and then defer to base.Equals.
                if (record._RowId != 0 || _RowId != 0)
                    return record._RowId == _RowId;
                else if(_LineNumber==record._LineNumber && _Date==record._Date && 
                    _Employee==record._Employee && _Project==record._Project && _PayrollCategory==record._PayrollCategory 
                    && _TransType==record._TransType && _Text==record._Text)
                    return base.Equals(obj);
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Agrees with Equals: lines with equal row ids hash the same, and every line without a
            // row id hashes to 0.
            return _RowId;
        }

        public int Version(int ClientAPIVersion)
        {
            // Example: client API 80 gives format 1, 85 gives 2, 90 gives 3, and 92 or higher
            // gives 4. saveFields and loadFields branch on this number.
            if (ClientAPIVersion < 81)
                return 1;
            else if (ClientAPIVersion < 88)
                return 2;
            else if (ClientAPIVersion < 92)
                return 3;
            else
                return 4;
        }
        public int ClassId()
        {
            return 229;
        }
        #region ===Reading & Writing===
        /// <summary>
        /// Writes the fields in a fixed order. From format 3 on, a leading mask says which optional
        /// fields are present, and a field that equals the previous line's value is left out.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // The line written before this one on the same writer, if any. Fields equal to it are
            // left out of the stream.
            var old = w.clientParm as TMJournalLine;
            // Mask bits: 0 date, 1 project, 2 payroll category, 3 workspace, 4 employee, 5
            // transaction type, 6 task, 8 and 9 the two addresses, 10 vehicle, 12-18 days, 19
            // mileage, 20 user fields, 21 times, 24-28 dimensions.
            int Indicator = 0;
            // Bits 12 to 18 mark the non-zero day values. The format 1 and 2 branch below replaces
            // the whole mask.
            if (Streaming.GetValueOrDefault(_Day1) != 0d)
                Indicator |= 1 << 0xC;
            if (Streaming.GetValueOrDefault(_Day2) != 0d)
                Indicator |= 1 << 0xD;
            if (Streaming.GetValueOrDefault(_Day3) != 0d)
                Indicator |= 1 << 0xE;
            if (Streaming.GetValueOrDefault(_Day4) != 0d)
                Indicator |= 1 << 0xF;
            if (Streaming.GetValueOrDefault(_Day5) != 0d)
                Indicator |= 1 << 0x10;
            if (Streaming.GetValueOrDefault(_Day6) != 0d)
                Indicator |= 1 << 0x11;
            if (Streaming.GetValueOrDefault(_Day7) != 0d)
                Indicator |= 1 << 0x12;

            // Delta case: each key or text bit is set only when the field differs from the
            // previous line, and the loader copies unset fields from its own previous line.
            // Example: a second line with the same date and employee leaves bits 0 and 4 clear, so
            // neither is written again.
            if (old != null)
            {
                // This line becomes the reference for the next line written on this writer.
                w.clientParm = this;
                if (_Date != old._Date)
                    Indicator |= 1;
                // A project change also sets the task bit 0x40, so the task is sent again along
                // with the new project.
                if (_Project != old._Project)
                    Indicator |= 2 | 0x40;
                if (_PayrollCategory != old._PayrollCategory)
                    Indicator |= 4;
                if (_WorkSpace != old._WorkSpace)
                    Indicator |= 8;
                if (_Employee != old._Employee)
                    Indicator |= 0x10;
                if (_TransType != old._TransType)
                    Indicator |= 0x20;
                if (_Task != old._Task)
                    Indicator |= 0x40;
                if (_Task != old._Task)
                    Indicator |= 0x40;
                if (_AddressFrom != old._AddressFrom)
                    Indicator |= 0x100;
                if (_AddressTo != old._AddressTo)
                    Indicator |= 0x200;
                if (_VechicleRegNo != old._VechicleRegNo)
                    Indicator |= 0x400;
                if (SaveVersion >= 4)
                {
                    // Unlike the keys, the mileage, user-field and time bits are set from the
                    // current values alone, with no comparison.
                    if (_Mileage != null)
                        Indicator |= (1 << 0x13);
                    if (_Dim1 != old._Dim1)
                        Indicator |= 1 << 0x18;
                    if (_Dim2 != old._Dim2)
                        Indicator |= 1 << 0x19;
                    if (_Dim3 != old._Dim3)
                        Indicator |= 1 << 0x1A;
                    if (_Dim4 != old._Dim4)
                        Indicator |= 1 << 0x1B;
                    if (_Dim5 != old._Dim5)
                        Indicator |= 1 << 0x1C;
                    if (_CustomFields != null || userFields != null)
                        Indicator |= 1 << 0x14;
                    if (Streaming.GetValueOrDefault(_TimeFrom) != 0 || Streaming.GetValueOrDefault(_TimeTo) != 0)
                        Indicator |= 1 << 0x15;
                }
                w.writeNum(Indicator);
            }
            else if (SaveVersion >= 3)
            {
                w.clientParm = this; // used to only write the properties that has changed
                Indicator |= 1 | (1 << 4); //always send date & employee
                // No previous line: date and employee are always sent, and every other non-null
                // key is flagged. The task is flagged only together with a project, so a task
                // without a project is not written.
                if (_Project != null)
                {
                    if (_Task == null) Indicator |= 2;
                    else Indicator |= 2 | 0x40;
                }

                if (_PayrollCategory != null)
                    Indicator |= 4;
                if (_WorkSpace != null)
                    Indicator |= 8;
                if (_TransType != null)
                    Indicator |= 32;
                if (_AddressFrom != null)
                    Indicator |= 0x100;
                if (_AddressTo != null)
                    Indicator |= 0x200;
                if (_VechicleRegNo != null)
                    Indicator |= 0x400;
                if (SaveVersion >= 4)
                {
                    if (_Mileage != null)
                        Indicator |= (1 << 0x13);
                    if (_Dim1 != null)
                        Indicator |= 1 << 0x18;
                    if (_Dim2 != null)
                        Indicator |= 1 << 0x19;
                    if (_Dim3 != null)
                        Indicator |= 1 << 0x1A;
                    if (_Dim4 != null)
                        Indicator |= 1 << 0x1B;
                    if (_Dim5 != null)
                        Indicator |= 1 << 0x1C;
                    if (_CustomFields != null || userFields != null)
                        Indicator |= 1 << 0x14;
                    if (Streaming.GetValueOrDefault(_TimeFrom) != 0 || Streaming.GetValueOrDefault(_TimeTo) != 0)
                        Indicator |= 1 << 0x15;
                }
                w.writeNum(Indicator);
            }
            else
                Indicator = (1 << 0xC) | (1 << 0xD) | (1 << 0xE) | (1 << 0xF) | (1 << 0x10) | (1 << 0x11) | (1 << 0x12) | (1 << 4) | (1 << 2) | (1 << 5) | (1 << 6) | (1 << 8) | (1 << 9) | (1 << 0xA) | (1 << 0) | (1 << 1);
            // Formats 1 and 2 write no mask and use the fixed mask chosen above instead. It covers
            // all days and keys except the workspace (bit 3) and must equal the mask in
            // loadFields. Row id, flags, line number, text and journal posted id are written in
            // every format.
            w.writeNum(_RowId);
            // From here on, the write order is the stream layout. loadFields reads in exactly this
            // order, so any reordering must be made in both methods.
            if ((Indicator & (1 << 0)) != 0) Streaming.writeSmallDate(_Date, w);
            w.write(_Flags);
            w.write(_LineNumber);
            w.write(_Text);
            if ((Indicator & (1 << 0xC)) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_Day1), w);
            if ((Indicator & (1 << 0xD)) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_Day2), w);
            if ((Indicator & (1 << 0xE)) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_Day3), w);
            if ((Indicator & (1 << 0xF)) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_Day4), w);
            if ((Indicator & (1 << 0x10)) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_Day5), w);
            if ((Indicator & (1 << 0x11)) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_Day6), w);
            if ((Indicator & (1 << 0x12)) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_Day7), w);
            // Both times are written together when either one is non-zero.
            if ((Indicator & (1 << 0x15)) != 0)
            {
                w.writeNum(Streaming.GetValueOrDefault(_TimeFrom));
                w.writeNum(Streaming.GetValueOrDefault(_TimeTo));
            }

            if ((Indicator & (1 << 0x13)) != 0)
            {
                // Mileage is written into a separate buffer, prefixed by a fixed number and its
                // own version, and then emitted as one byte block. loadFields reads it back with
                // readCustomReader.
                var sm = StreamingManagerReuse.Create(_CompanyId);
                sm.writeNum(376L);
                // The nested record takes its format from a fixed API level, not from SaveVersion.
                int mileageVersion = _Mileage.Version(94);
                sm.writeNum(mileageVersion);
                _Mileage.saveFields(sm, mileageVersion);
                StreamingManager.writeBytes(sm.ToByteArrayAndExit((byte)0), (Unistream)w);
            }
            // Keys follow in the order employee, payroll category, workspace, project, transaction
            // type, which is not the bit order.
            if ((Indicator & (1 << 4)) != 0)
                w.write(_Employee);
            if ((Indicator & (1 << 2)) != 0)
                w.write(_PayrollCategory);
            if ((Indicator & (1 << 3)) != 0)
                w.write(_WorkSpace);

            if ((Indicator & (1 << 1)) != 0)
                w.write(_Project);
            if ((Indicator & (1 << 5)) != 0)
                w.write(_TransType);

            if ((Indicator & (1 << 0x18)) != 0)
                Streaming.writeString(_Dim1, w);
            if ((Indicator & (1 << 0x19)) != 0)
                Streaming.writeString(_Dim2, w);
            if ((Indicator & (1 << 0x1A)) != 0)
                Streaming.writeString(_Dim3, w);
            if ((Indicator & (1 << 0x1B)) != 0)
                Streaming.writeString(_Dim4, w);
            if ((Indicator & (1 << 0x1C)) != 0)
                Streaming.writeString(_Dim5, w);

            // Written unconditionally, between the dimensions and the task.
            w.writeNum(_JournalPostedId);
            if ((Indicator & (1 << 6)) != 0)
                w.write(_Task);
            if ((Indicator & (1 << 8)) != 0)
                w.write(_AddressFrom);
            if ((Indicator & (1 << 9)) != 0)
                w.write(_AddressTo);
            if ((Indicator & (1 << 10)) != 0)
                w.write(_VechicleRegNo);
            if ((Indicator & (1 << 0x14)) != 0)
            {
                // UserFieldDef reads _CompanyId, so the company id is taken from the writer before
                // packing.
                _CompanyId = w.CompanyId;
                // The unpacked row wins. Only when there is no row, or packing returns null, are
                // the raw bytes written instead.
                var ms = userFields?.PackFieldsInStreamingManager(UserFieldDef());
                if (ms != null)
                {
                    w.writeBytes(ms);
                    ms.Release();
                }
                else
                    Streaming.writeBytes(_CustomFields, w);

            }
        }
        /// <summary>
        /// Reads fields in the order saveFields writes them. SavedWithVersion decides whether the
        /// mask is read from the stream (format 3 and up) or taken from the fixed format 1 and 2
        /// mask.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            TMJournalLine old;
            int Indicator;
            if (SavedWithVersion >= 3)
            {
                // Only formats 1 to 4 are accepted. Any other value exits through
                // VersionException.
                if (SavedWithVersion > 4) VersionException.Exit(this, SavedWithVersion);

                old = r.clientParm as TMJournalLine;
                // With no previous line, omitted fields keep this instance's current values.
                if (old == null) old = this;

                // Makes this line the reference for the next line read, mirroring saveFields.
                r.clientParm = this;
                Indicator = (int)r.readNum();
            }
            else
            {
                if (SavedWithVersion < 1) VersionException.Exit(this, SavedWithVersion);
                old = this;
                Indicator = (1 << 0xC) | (1 << 0xD) | (1 << 0xE) | (1 << 0xF) | (1 << 0x10) | (1 << 0x11) | (1 << 0x12) | (1 << 4) | (1 << 2) | (1 << 5) | (1 << 6) | (1 << 8) | (1 << 9) | (1 << 0xA) | (1 << 0) | (1 << 1);
            }

            // Set before the mileage block, whose reader is given this company id.
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            if ((Indicator & (1 << 0)) != 0) _Date = Streaming.readSmallDate(r);
            else _Date = old._Date;
            _Flags = r.readByte();
            _LineNumber = r.readSingle();
            // Text is read unconditionally, because it is always written.
            _Text = Streaming.readStringClientOrg(r, _Text, 1000);
            // An omitted day value was zero when written, so it is reset to 0 rather than copied
            // from the previous line.
            if ((Indicator & (1 << 0xC)) != 0) _Day1 = Streaming.readMoney32Null(r);
            else _Day1 = 0;
            if ((Indicator & (1 << 0xD)) != 0) _Day2 = Streaming.readMoney32Null(r);
            else _Day2 = 0;
            if ((Indicator & (1 << 0xE)) != 0) _Day3 = Streaming.readMoney32Null(r);
            else _Day3 = 0;
            if ((Indicator & (1 << 0xF)) != 0) _Day4 = Streaming.readMoney32Null(r);
            else _Day4 = 0;
            if ((Indicator & (1 << 0x10)) != 0) _Day5 = Streaming.readMoney32Null(r);
            else _Day5 = 0;
            if ((Indicator & (1 << 0x11)) != 0) _Day6 = Streaming.readMoney32Null(r);
            else _Day6 = 0;
            if ((Indicator & (1 << 0x12)) != 0) _Day7 = Streaming.readMoney32Null(r);
            else _Day7 = 0;
            if ((Indicator & (1 << 0x15)) != 0)
            {
                _TimeFrom = Streaming.readNum16Null(r);
                _TimeTo = Streaming.readNum16Null(r);
            }
            else _TimeFrom = _TimeTo = 0;
            if ((Indicator & (1 << 0x13)) != 0)
            {
                // Mileage arrives as a nested byte block written by saveFields. It is read back
                // with the outer reader's API version and company id.
                var mr = StreamingManager.readCustomReader(r);
                mr.ClientAPIVersion = r.ClientAPIVersion;
                mr._CompanyId = _CompanyId;
                _Mileage = new Torlatec.ClientTools.DataModel.EmployeeRegistrationLineClient();
                mr.ToObject(_Mileage);
            }
            else
                _Mileage = null;
            // Each omitted key is copied from the previous line. Note that the workspace is looked
            // up as a Project key.
            if ((Indicator & (1 << 4)) != 0)
                _Employee = Streaming.ReadKeyStr(r, typeof(Employee));
            else _Employee = old._Employee;
            if ((Indicator & (1 << 2)) != 0)
                _PayrollCategory = Streaming.ReadKeyStr(r, typeof(EmpPayrollCategory));
            else _PayrollCategory = old._PayrollCategory;
            if ((Indicator & (1 << 3)) != 0)
                _WorkSpace = Streaming.ReadKeyStr(r, typeof(Project));
            else _WorkSpace = old._WorkSpace;
            if ((Indicator & (1 << 1)) != 0)
                _Project = Streaming.ReadKeyStr(r, typeof(Project));
            else _Project = old._Project;
            if ((Indicator & (1 << 5)) != 0)
                _TransType = Streaming.ReadKeyStr(r, typeof(GLTransType));
            else _TransType = old._TransType;
            if ((Indicator & (1 << 0x18)) != 0)
                _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1));
            else _Dim1 = old._Dim1;
            if ((Indicator & (1 << 0x19)) != 0)
                _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2));
            else _Dim2 = old._Dim2;
            if ((Indicator & (1 << 0x1A)) != 0)
                _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));
            else _Dim3 = old._Dim3;
            if ((Indicator & (1 << 0x1B)) != 0)
                _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4));
            else _Dim4 = old._Dim4;
            if ((Indicator & (1 << 0x1C)) != 0)
                _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));
            else _Dim5 = old._Dim5;

            // The journal posted id is always present, between the dimensions and the task, as in
            // saveFields.
            _JournalPostedId = (int)r.readNum();
            if ((Indicator & (1 << 6)) != 0)
                _Task = r.readString(_Task);
            else _Task = old._Task;
            if ((Indicator & (1 << 8)) != 0)
                _AddressFrom = Streaming.readStringClientOrg(r, _AddressFrom, 200);
            else _AddressFrom = old._AddressFrom;
            if ((Indicator & (1 << 9)) != 0)
                _AddressTo = Streaming.readStringClientOrg(r, _AddressTo, 200);
            else _AddressTo = old._AddressTo;
            if ((Indicator & (1 << 10)) != 0)
                _VechicleRegNo = Streaming.readStringClientOrg(r, _VechicleRegNo, 20);
            else _VechicleRegNo = old._VechicleRegNo;
            if ((Indicator & (1 << 0x14)) != 0)
            {
                bool storeBytes;
                _CustomFields = Streaming.readBytes(_CustomFields, r, out storeBytes);
                // The unpacked row is kept only when the reader is not for internal use and
                // readBytes reports storeBytes. Otherwise it is dropped, so later reads unpack the
                // new bytes.
                if (r.InternalUse || !storeBytes)
                    userFields = null;
            }
            else
            {
                // No user-field block means no user fields, so both forms are cleared.
                _CustomFields = null;
                userFields = null;
            }
        }
        /// <summary>
        /// When an unpacked row exists, packs it into _CustomFields and keeps userFields too.
        /// Returns the packed bytes, which may be null.
        /// </summary>
        internal byte[] GetUserfields()
        {
            if (userFields != null)
            {
                var ms = userFields.PackFieldsInStreamingManager(UserFieldDef());
                if (ms != null)
                {
                    _CustomFields = ms.ToArray();
                    ms.Release();
                }
            }
            return _CustomFields;
        }
        #endregion
        #region ===getUserField===
        /// <summary>
        /// Going through UserField unpacks _CustomFields on first use. With neither form present,
        /// the result is null.
        /// </summary>
        public object GetUserFieldIdx(int index)
        {
            if (userFields == null)
            {
                if (_CustomFields != null)
                    return UserField[index];
                return null;
            }
            return userFields[index];
        }
        public Int64 GetUserFieldInt64(int index)
        {
            // Passes a null row when neither form is set. Otherwise UserField unpacks the bytes
            // first.
            return TableFieldDataRowBase._getInt64(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public DateTime GetUserFieldDateTime(int index)
        {
            return TableFieldDataRowBase._getDateTime(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public DateTime? GetUserFieldDateTimeNull(int index)
        {
            return TableFieldDataRowBase._getDateTimeNull(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public Double GetUserFieldDouble(int index)
        {
            return TableFieldDataRowBase._getDouble(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public float GetUserFieldSingle(int index)
        {
            return TableFieldDataRowBase._getSingle(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public bool GetUserFieldBoolean(int index)
        {
            return TableFieldDataRowBase._getBoolean(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public string GetUserFieldString(int index)
        {
            return TableFieldDataRowBase._getString(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public Int64 GetUserFieldInt64(string Name)
        {
            // Name lookups resolve through GetUserFieldIndex for table 107 in this line's company.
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
        public Double GetUserFieldDouble(string Name)
        {
            return GetUserFieldDouble(GetUserFieldIndex(Name));
        }
        public float GetUserFieldSingle(string Name)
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
        #endregion

        #region ==========setUserField==========
        public void SetUserFieldInt64(string Name, Int64 value)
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
        public void SetUserFieldSingle(string Name, float value)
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
        /// With no unpacked row and no packed bytes, a default value (0 here) is dropped instead of
        /// creating a row. Any other value goes through UserField, which builds the row.
        /// </summary>
        public void SetUserFieldInt64(int index, Int64 value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldDateTime(int index, DateTime value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != DateTime.MinValue || _CustomFields != null)
                UserField.setValue(index, value);
        }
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
            else if (value != 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldSingle(int index, float value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldBoolean(int index, bool value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != false || _CustomFields != null)
                UserField.setValue(index, value);
        }
        /// <summary>
        /// Null and empty strings both count as the default here.
        /// </summary>
        public void SetUserFieldString(int index, string value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (!String.IsNullOrEmpty(value) || _CustomFields != null)
                UserField.setValue(index, value);
        }
        /// <summary>
        /// 107 is the user-field table id passed to every lookup below, so all of them must agree.
        /// </summary>
        public int UserFieldTableId()
        {
            return 107;
        }
        public IEnumerable<UserDefinedField> UserFields { get { return UserFieldDef(); } }
        public TableField[] UserFieldDef()
        {
            return TableFieldDataRow.GetFieldDef(_CompanyId, 107);
        }
        public int GetUserFieldIndex(string Name)
        {
            return TableField.GetUserFieldIndex(_CompanyId, 107, Name);
        }

        /// <summary>
        /// Goes through UserField, so calling it unpacks the stored bytes.
        /// </summary>
        public object GetUserField(string Name)
        {
            return TableField.GetUserField(_CompanyId, 107, UserField, Name);
        }

        public bool SetUserField(string Name, Object value) { return TableField.SetUserField(_CompanyId, 107, UserField, Name, value); }
        public void SetUserFieldIdx(int index, object value) { UserField[index] = value; }
        /// <summary>
        /// The new row replaces both forms, and any packed bytes are discarded.
        /// </summary>
        public void SetUserFields(object[] Values)
        {
            userFields = new TableFieldDataRow(Values);
            _CustomFields = null;
        }
        [JsonIgnore]
        public TableFieldDataRow UserField
        {
            get
            {
                // Builds the row once from _CustomFields for this company and table 107, then
                // clears the bytes so the row is the only copy.
                if (userFields == null)
                {
                    userFields = new TableFieldDataRow(_CustomFields, _CompanyId, 107);
                    _CustomFields = null;
                }
                return userFields;
            }
            set
            {
                userFields = value;
            }
        }
        #endregion

        public int CompanyId
        {
            // A company id can be set only while it is 0; once it is non-zero, further sets are
            // ignored. loadFields and SetMaster assign the field directly and bypass this check.
            set { if (_CompanyId == 0) _CompanyId = value; }
            get { return _CompanyId; }
        }
        public int RowId
        {
            set { _RowId = value; }
            get { return _RowId; }
        }



        public void SetFlags(byte _Flags) { this._Flags = _Flags; }
        /// <summary>
        /// Replaces the packed user fields and drops the unpacked row, so the new bytes are read
        /// next time.
        /// </summary>
        public void SetCustomFields(byte[] _CustomFields) { this._CustomFields = _CustomFields; userFields = null; }
    }

    /// <summary>
    /// A company address, keyed by _Number for lookups and by a 16-bit row number for equality,
    /// hashing and the cache.
    /// </summary>
    public class CompanyAddress : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IToolTip
    {
        public const int CLASSID = 294;

        int _CompanyId;
        Int16 _RowNo;
        public string _Number;
        byte _Flags = 0;
        public string _Name;
        public string _Address1;
        public string _Address2;
        public string _Address3;
        public string _ZipCode;
        public string _City;
        public string _ContactPerson;
        public string _Phone;
        public string _ContactEmail;
        public string _GLN;
        public Torlatec.Common.CountryCode _Country;

        public int RowId
        {
            get { return _RowNo; }
            // The setter narrows the value to Int16, so row ids must stay within that range.
            set { _RowNo = (System.Int16)value; }
        }
        public string KeyStr
        {
            get { return _Number; }
            set { _Number = value; }
        }
        public string KeyName { get { return _Name; } }
        /// <summary>
        /// Names the property shown next to the key.
        /// </summary>
        public string PropertyOfKeyStr { get { return "Name"; } }

        public Boolean _Default
        {
            get { return (_Flags & 0x1) != 0; }
            // Bit 0x1 of _Flags marks the default address. Other bits are preserved.
            set { _Flags = (byte)((_Flags & ~0x1) | ((value != false) ? 0x1 : 0)); }
        }
        public DateTime UpdatedAt { get; set; }
        /// <summary>
        /// Addresses always report no notes or documents, and assigned values are ignored.
        /// </summary>
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }

        public Type BaseEntityType()
        {
            return typeof(Torlatec.DataModel.CompanyAddress);
        }
        public override bool Equals(object obj)
        {
            var record = obj as CompanyAddress;
            // Two addresses are equal when their row numbers match. Any other object defers to
            // base.Equals.
            return record == null ? base.Equals(obj) : _RowNo == record._RowNo;
        }

        public override int GetHashCode()
        {
            return _RowNo;
        }

        /// <summary>
        /// Only format 1 exists, and loadFields rejects any other.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId()
        {
            return CLASSID;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // Order: row number, country byte, number, name, three address lines, zip code, city,
            // contact person, phone, e-mail, GLN, flags. loadFields must read in the same order.
            StreamingManager.writeShortId(_RowNo, w);
            w.write((Byte)_Country);
            w.write(_Number);
            w.write(_Name);
            w.write(_Address1);
            w.write(_Address2);
            w.write(_Address3);
            w.write(_ZipCode);
            w.write(_City);
            w.write(_ContactPerson);
            w.write(_Phone);
            w.write(_ContactEmail);
            w.write(_GLN);
            w.write(_Flags);
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1) VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _RowNo = StreamingManager.readShortId(r);
            _Country = (Torlatec.Common.CountryCode)r.readByte();

            // A cached record with the same company and row number, or else this instance,
            // supplies the existing value passed to each string read. The row number must
            // therefore be read before this lookup.
            var old = ((Torlatec.DataModel.CompanyAddress)Company.GetRecordFromCache(_CompanyId, typeof(Torlatec.DataModel.CompanyAddress), (int)_RowNo)) ?? this;
            _Number = Streaming.readString(r, old._Number, 20);
            _Name = Streaming.readString(r, old._Name, 60);
            _Address1 = Streaming.readString(r, old._Address1, 60);
            _Address2 = Streaming.readString(r, old._Address2, 60);
            _Address3 = Streaming.readString(r, old._Address3, 60);
            _ZipCode = Streaming.readString(r, old._ZipCode, 12);
            _City = Streaming.readString(r, old._City, 30);
            _ContactPerson = Streaming.readString(r, old._ContactPerson, 50);
            _Phone = Streaming.readString(r, old._Phone, 30);
            _ContactEmail = Streaming.readString(r, old._ContactEmail, 200);
            _GLN = Streaming.readString(r, old._GLN, 13);
            _Flags = r.readByte();
        }

        public int CompanyId
        {
            set { if (_CompanyId == 0) _CompanyId = value; }
            get { return _CompanyId; }
        }

        public void SetFlags(byte Flags)
        {
            _Flags = Flags;
        }

        public string ToolTip()
        {
            // Number and name share the first line. Each later part gets its own line, and zip
            // code and city share one line, joined by a space, when either of them is set.
            var sb = UT.StringBuilderReuse.Create().Append(_Number).Append(' ').Append(_Name);
            if (_Address1 != null) sb.Append('\n').Append(_Address1);
            if (_Address2 != null) sb.Append('\n').Append(_Address2);
            if (_Address3 != null) sb.Append('\n').Append(_Address3);
            if (_ZipCode != null || _City != null)
            {
                sb.Append('\n').Append(_ZipCode).Append(' ').Append(_City);
            }
            if (_ContactPerson != null) sb.Append('\n').Append(_ContactPerson);
            if (_Phone != null) sb.Append('\n').Append(_Phone);
            if (_ContactEmail != null) sb.Append('\n').Append(_ContactEmail);

            return sb.ToStringAndRelease();
        }
    }

    /// <summary>
    /// A file stored for a company under a use code (_UseFor), with its file extension and raw
    /// bytes.
    /// </summary>
    public class CompanyDocument : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        int _CompanyId;
        byte _UseFor;
        public FileextensionsTypes _Fileextension;
        public byte[] _Data;

        public Type BaseEntityType()
        {
            return typeof(Torlatec.DataModel.CompanyDocument);
        }
        public override bool Equals(object obj)
        {
            var record = obj as CompanyDocument;
            // Equality compares only the use byte.
            return record == null ? base.Equals(obj) : _UseFor == record._UseFor;
        }

        public override int GetHashCode()
        {
            // Adding 1 keeps use 0 from always hashing to 0. Example: use 2 in company 10 hashes
            // to 30.
            return (Int32)(_UseFor + 1) * _CompanyId;
        }

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId()
        {
            return 32;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // Order: use byte, extension byte, data bytes. loadFields reads in the same order.
            w.write(_UseFor);
            w.write((Byte)_Fileextension);
            StreamingManager.writeBytes(_Data, (Unistream)w);
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1) VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _UseFor = r.readByte();
            _Fileextension = (Torlatec.Common.FileextensionsTypes)r.readByte();
            _Data = Streaming.readBytes(r);
        }
        public int CompanyId
        {
            set { if (_CompanyId == 0) _CompanyId = value; }
            get { return _CompanyId; }
        }

        /// <summary>
        /// Exposes the use byte as CompanyDocumentUse. The setter stores the enum value as a byte.
        /// </summary>
        public Torlatec.DataModel.CompanyDocumentUse UseFor { get { return (Torlatec.DataModel.CompanyDocumentUse)_UseFor; } set { _UseFor = (byte)value; } }
    }

}
