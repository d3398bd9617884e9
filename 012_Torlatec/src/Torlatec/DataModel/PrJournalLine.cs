/*
 * Holds one line of a payroll or project journal as public fields, packs seven yes/no states into
 * the single _Flags byte, and converts the line to and from a versioned binary layout. saveFields
 * builds a 64-bit mask with one bit for each optional value that is set, writes the mask and a
 * fixed header, then writes each flagged value. loadFields reads them back in exactly the same
 * order, so the two methods must always change together. User-defined fields are kept either as
 * raw bytes in _CustomFields or as an unpacked TableFieldDataRow in userFields; reads unpack the
 * bytes on demand, and saving prefers the unpacked row. SetMaster links the line to a journal,
 * project or employee, and the sales and cost amounts are derived from price, quantity and
 * discount.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using static Torlatec.Script.parser;

namespace Torlatec.DataModel
{
    /// <summary>
    /// PrJournalLine is a payroll or project transaction
    /// </summary>
    public class PrJournalLine : ITableFieldData, TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        /// <summary>
        /// Class number returned by ClassId for the streaming layer.
        /// </summary>
        public const int CLASSID = 114;
        /// <summary>
        /// Unpacked user-field row. When it is non-null, it takes precedence over _CustomFields in
        /// every getter, every setter and in saveFields. It is built lazily by the UserField
        /// property.
        /// </summary>
        TableFieldDataRow userFields;

        /// <summary>
        /// Company of this line. Every user-field lookup passes it together with table 107. It is
        /// filled from the master, the reader or the writer.
        /// </summary>
        internal int _CompanyId;
        /// <summary>
        /// Row id of the owning journal. Zero means no journal master, which is exactly what
        /// MasterIsSet tests.
        /// </summary>
        internal int _JournalId;

        /// <summary>
        /// Unique id for the payroll or project transaction. Set when saving.
        /// </summary>
        protected internal int _RowId;
        /// <summary>
        /// Date field indicating when the payroll or project transaction line was created.
        /// </summary>
        public DateTime _Date;
        /// <summary>
        /// Line or sort number for the payroll or project transaction.
        /// </summary>
        public Single _LineNumber;
        /// <summary>
        /// Defines the status for the transaction - 1 - OnHold, 2 - Approved
        /// </summary>
        public byte _Flags;
        /// <summary>
        /// Should be set to Torlatec.Common.ItemUnit.None if the transaction has no quantity.
        /// </summary>
        public ItemUnit _Unit;
        /// <summary>
        /// The quantity for the transaction if applicable.
        /// </summary>
        public Double _Qty;
        /// <summary>
        /// The cost price for the transaction. 
        /// </summary>
        public Double _CostPrice;
        /// <summary>
        /// Purchase price - only applicable for transaction of the type purchase
        /// </summary>
        public Double _PurchasePrice;
        /// <summary>
        /// Sales price, employee cost etc.
        /// </summary>
        public Double _SalesPrice;
        /// <summary>
        /// The discount in percentage.
        /// </summary>
        public Double _DiscountPct;
        /// <summary>
        /// Voucher number for executed payroll and project transactions.
        /// </summary>
        public Int32 _Voucher;
        /// <summary>
        /// Foreign key indicating which JournalPosted record the transaction belongs to.
        /// </summary>
        public Int32 _JournalPostedId;
        /// <summary>
        /// Account description or transaction text.
        /// </summary>
        public String _Text;
        /// <summary>
        /// Reference to customer number or supplier number depending on contacts field.
        /// </summary>
        public String _ReferenceNumber;
        /// <summary>
        /// Batch number if batch tracked item
        /// </summary>
        public String _SerieBatch;
        /// <summary>
        /// EAN barcode number
        /// </summary>
        public String _EAN;
        /// <summary>
        /// Transaction type - defines transaction type: Spending, Income, Purchase
        /// </summary>
        public String _TransType;
        /// <summary>
        /// Document number or id.
        /// </summary>
        public Int32 _DocumentRef;
        /// <summary>
        /// Start time
        /// </summary>
        public Int16 _TimeFrom;
        /// <summary>
        /// End time
        /// </summary>
        public Int16 _TimeTo;
        /// <summary>
        /// Required project number which which the transaction belongs to
        /// </summary>
        public String _Project;
        /// <summary>
        /// Required payroll or transaction category number which the transaction belongs to.
        /// </summary>
        public String _PrCategory;
        /// <summary>
        /// Item number which the transaction belongs to
        /// </summary>
        public String _Item;
        /// <summary>
        /// Optional connection to a creditor in the case of project or payroll costs
        /// </summary>
        public String _CreditorAccount;
        /// <summary>
        /// The first inventory variant. All five variants are saved as one counted group under a
        /// single mask bit; see saveFields.
        /// </summary>
        public String _Variant1;
        /// <summary>
        /// The second inventory variant, equivalent color id.
        /// </summary>
        public String _Variant2;
        /// <summary>
        /// The third inventory variant, equivalent size id.
        /// </summary>
        public String _Variant3;
        /// <summary>
        /// The fourth inventory variant, equivalent style id.
        /// </summary>
        public String _Variant4;
        /// <summary>
        /// The fifth inventory variant.
        /// </summary>
        public String _Variant5;
        /// <summary>
        /// Warehouse number which the transaction belongs to
        /// </summary>
        public String _Warehouse;
        /// <summary>
        /// Location within _Warehouse. It is saved and loaded only when _Warehouse is non-empty, so
        /// a location without a warehouse does not survive a save and load.
        /// </summary>
        public String _Location;
        /// <summary>
        /// Payroll or project task category.
        /// </summary>
        public String _PayrollCategory;
        /// <summary>
        /// Employee number.
        /// </summary>
        public String _Employee;
        /// <summary>
        /// Task number.
        /// </summary>
        public String _Task;

        /// <summary>
        /// Work space key. It has its own mask bit and is read back as a PrWorkSpace key.
        /// </summary>
        public String _WorkSpace;

        /// <summary>
        /// Five dimension keys. Each has its own mask bit in saveFields and is read back as a
        /// GLDimType1 to GLDimType5 key.
        /// </summary>
        public String _Dim1;
        public String _Dim2;
        public String _Dim3;
        public String _Dim4;
        public String _Dim5;
        /// <summary>
        /// Optional nested registration line. When set, it is streamed as an embedded byte block
        /// carrying its own class number and version.
        /// </summary>
        public Torlatec.ClientTools.DataModel.EmployeeRegistrationLineClient _Mileage;

        /// <summary>
        /// Packed user-field bytes as read or assigned. The UserField property sets this to null
        /// once it has unpacked the bytes into userFields.
        /// </summary>
        private byte[] _CustomFields;

        public bool MasterIsSet()
        {
            // Becomes true only once a journal id is known. Linking to a Project or an Employee
            // through SetMaster leaves it false.
            return _JournalId != 0;
        }

        public Type GetMaster()
        {
            return typeof(PrJournal);
        }

        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            // The company is taken from any master. Only the link that matches the master's type
            // is then filled; any other master type changes the company and nothing else.
            _CompanyId = MasterEntity.CompanyId;
            var m = MasterEntity as PrJournal;
            if (m != null)
            {
                _JournalId = m.RowId;
                // Clears the row id when the line is put under a journal. From then on Equals and
                // GetHashCode no longer use the earlier id, until a new one is set.
                _RowId = 0;
            }
            else if (MasterEntity is Project)
            {
                var project = MasterEntity as Project;
                _Project = project._Number;
            }
            else if (MasterEntity is Employee)
            {
                // An Employee master also supplies its payroll category, which overwrites any
                // category already on the line.
                var employee = MasterEntity as Employee;
                _Employee = employee._Number;
                _PayrollCategory = employee._PayrollCategory;
            }
        }

        /// <summary>
        /// Each flag property reads or writes one bit of _Flags and leaves the other bits alone.
        /// For example, setting _Approved on a flag byte of 1 gives 3, and OnHold stays set.
        /// </summary>
        public bool _OnHold  { get { return (_Flags & 1) != 0; } set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } }
        public bool _Approved { get { return (_Flags & 2) != 0; } set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); } }
        public bool _IsInvoice { get { return (_Flags & 4) != 0; } set { _Flags = (byte)((_Flags & ~4) | (value ? 4 : 0)); } }
        public bool _WIPPosted { get { return (_Flags & 8) != 0; } set { _Flags = (byte)((_Flags & ~8) | (value ? 8 : 0)); } }
        /// <summary>
        /// This bit is inverted: bit 16 clear means invoiceable. A new line with _Flags of 0 is
        /// therefore invoiceable, and setting the property to false sets bit 16.
        /// </summary>
        public bool _Invoiceable { get { return (_Flags & 16) == 0; } set { _Flags = (byte)((_Flags & ~16) | (value ? 0 : 16)); } }
        public bool _IsInvoiced { get { return (_Flags & 32) != 0; } set { _Flags = (byte)((_Flags & ~32) | (value ? 32 : 0)); } }
        public bool _CalculatePrices { get { return (_Flags & 64) != 0; } set { _Flags = (byte)((_Flags & ~64) | (value ? 64 : 0)); } }

        public Type BaseEntityType()
        {
            return typeof(PrJournalLine);
        }
        public override bool Equals(object obj)
        {
            // If either side has a row id, only the ids are compared. When both are unsaved, every
            // listed field must match and object.Equals then decides. That is true only for the
            // same instance, so two distinct unsaved lines never compare equal.
            var t = obj as PrJournalLine;
            if (t != null)
            {
                if (t._RowId != 0 || _RowId != 0)
                    return t._RowId == _RowId;
                else
                if (_LineNumber == t._LineNumber && _Date == t._Date &&
                    _PurchasePrice == t._PurchasePrice && _CostPrice == t._CostPrice && _SalesPrice == t._SalesPrice
                    && _DocumentRef == t._DocumentRef &&
                    _Project == t._Project && _PrCategory == t._PrCategory && _PayrollCategory == t._PayrollCategory &&
                    _TransType == t._TransType && _Item == t._Item &&
                    _Text == t._Text)
                    return base.Equals(obj);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Every unsaved line hashes to 0. This still agrees with Equals, because lines that
            // are equal by id share that id.
            return _RowId;
        }

        public int Version(int ClientAPIVersion)
        {
            // Maps the client API version to a layout number: below 70 gives 1, 70 to 76 gives 2,
            // 77 to 79 gives 3, and 80 or above gives 4. For example, 78 gives layout 3: quantity
            // is written as a double, but user fields are left out.
            if (ClientAPIVersion < 80)
            {
                if (ClientAPIVersion < 77)
                {
                    if (ClientAPIVersion < 70)
                        return 1;
                    return 2;
                }
                return 3;
            }
            return 4;
        }

        public int ClassId()
        {
            return CLASSID;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // A value gets a presence bit only when it differs from its empty state. Values
            // without a bit are neither written here nor read by loadFields, which resets them
            // instead.
            long fields = 0;
            if (_Item != null)
                fields |= 1;
            // One bit covers all five variants; the variant count is written further down.
            if (_Variant1 != null || _Variant2 != null || _Variant3 != null || _Variant4 != null || _Variant5 != null)
                fields |= 2;
            if (_Unit != 0)
                fields |= 4096;
            // The warehouse counts only when it is non-empty. The location bit can be set only
            // inside this branch, so it always comes with a warehouse.
            if (!string.IsNullOrEmpty(_Warehouse))
            {
                fields |= 0x20000000;
                if (!string.IsNullOrEmpty(_Location))
                    fields |= 0x40000000;
            }

            if (_PayrollCategory != null)
                fields |= 32;
            if (_Employee != null)
                fields |= 64;
            if (_Text != null)
                fields |= 128;
            if (_CreditorAccount != null)
                fields |= 256;
            // Zero numbers get no bit. loadFields restores them as 0, so a zero and an absent
            // value look the same after a round trip.
            if (Streaming.GetValueOrDefault(_DiscountPct) != 0)
                fields |= 512;
            if (Streaming.GetValueOrDefault(_Qty) != 0)
                fields |= 1024;
            if (_TransType != null)
                fields |= 8192;
            if (_Dim1 != null)
                fields |= 16777216;
            if (_Dim2 != null)
                fields |= 33554432;
            if (_Dim3 != null)
                fields |= 67108864;
            if (_Dim4 != null)
                fields |= 134217728;
            if (_Dim5 != null)
                fields |= 268435456;

            if (Streaming.GetValueOrDefault(_DocumentRef) != 0)
                fields |= 65536;
            // Task needs layout 2 or later. In layout 1 the task is dropped even when it is set.
            if (_Task != null && SaveVersion >= 2)
                fields |= 131072;
            if (Streaming.GetValueOrDefault(_CostPrice) != 0)
                fields |= 262144;
            if (Streaming.GetValueOrDefault(_SalesPrice) != 0)
                fields |= 524288;
            if (Streaming.GetValueOrDefault(_Voucher) != 0)
                fields |= 1048576;
            if (Streaming.GetValueOrDefault(_PurchasePrice) != 0)
                fields |= 4194304;
            // The two times share one bit: both are written if either one has a value according to
            // Util.HasValue.
            if (Util.HasValue(Streaming.GetValueOrDefault(_TimeFrom)) || Util.HasValue(Streaming.GetValueOrDefault(_TimeTo)))
                fields |= 8388608;
            if (_ReferenceNumber != null)
                fields |= 0x80000000;
            // User fields need layout 4. Older layouts leave them out even when the line holds
            // them.
            if ((_CustomFields != null || userFields != null) && SaveVersion >= 4)
                fields |= 0x100000000;
            if (_SerieBatch != null)
                fields |= 0x200000000;
            if (_EAN != null)
                fields |= 0x400000000;
            if (_WorkSpace != null)
                fields |= 0x800000000;
            if (_Mileage != null)
                fields |= 0x1000000000;

            // The fixed header comes first and is always written: mask, row id, journal id, line
            // number, date and flags.
            w.writeNum(fields);
            w.writeNum(_RowId);
            w.writeNum(_JournalId);
            w.write(_LineNumber);
            Streaming.writeSmallDate(_Date, w);
            w.writeByte(_Flags);
            if (SaveVersion < 3)
                w.writeByte0();
            if ((fields & 65536) != 0)
                w.writeNum(Streaming.GetValueOrDefault(_DocumentRef));
            if ((fields & 262144) != 0)
                Streaming.writeMoney(Streaming.GetValueOrDefault(_CostPrice), w);
            if ((fields & 524288) != 0)
                Streaming.writeMoney(Streaming.GetValueOrDefault(_SalesPrice), w);
            if ((fields & 1048576) != 0)
                w.writeNum(Streaming.GetValueOrDefault(_Voucher));
            if ((fields & 4194304) != 0)
                Streaming.writeMoney(Streaming.GetValueOrDefault(_PurchasePrice), w);
            if ((fields & 8388608) != 0)
            {
                w.writeNum(Streaming.GetValueOrDefault(_TimeFrom));
                w.writeNum(Streaming.GetValueOrDefault(_TimeTo));
            }
            if ((fields & 128) != 0)
                w.writeNotNullStr(_Text);
            if ((fields & 0x80000000) != 0)
                w.writeNotNullStr(_ReferenceNumber);
            if ((fields & 0x200000000) != 0)
                w.writeNotNullStr(_SerieBatch);
            if ((fields & 0x400000000) != 0)
                w.writeNotNullStr(_EAN);
            // Quantity is written as money for layouts before 3 and as a double from layout 3 on,
            // matching loadFields.
            if ((fields & 1024) != 0)
            {
                if (SaveVersion < 3)
                    Streaming.writeMoney(_Qty, w);
                else
                    StreamingManager.writeDouble((double)_Qty, w);
            }
            if ((fields & 4096) != 0)
                w.writeByte((byte)_Unit);
            if ((fields & 131072) != 0)
                w.writeNotNullStr(_Task);
            if ((fields & 512) != 0)
                Streaming.writeMoney(_DiscountPct, w);
            if ((fields & 1) != 0)
                w.writeNotNullStr(_Item);
            // From layout 3 on, only as many variants as needed are written, counted up to the
            // highest nonnull one. Older layouts carry exactly two variants and no count byte.
            // With only _Variant3 set, the count is 3 and Variant1 and Variant2 are written as
            // null strings to keep positions.
            if ((fields & 2) != 0)
            {
                // varLen becomes the position of the highest non-null variant, from 5 down to 1.
                int varLen;
                if (_Variant5 != null)
                    varLen = 5;
                else
                    if (_Variant4 != null)
                    varLen = 4;
                else
                    if (_Variant3 != null)
                    varLen = 3;
                else
                    if (_Variant2 != null)
                    varLen = 2;
                else
                if (_Variant1 != null)
                    varLen = 1;
                else
                    varLen = 0;
                if (SaveVersion < 3)
                    varLen = 2;
                else
                    w.writeByte((byte)varLen);
                if (varLen >= 1)
                {
                    Streaming.writeString(_Variant1, w);
                    if (varLen >= 2)
                    {
                        Streaming.writeString(_Variant2, w);
                        if (varLen >= 3)
                        {
                            Streaming.writeString(_Variant3, w);
                            if (varLen >= 4)
                            {
                                Streaming.writeString(_Variant4, w);
                                if (varLen >= 5)
                                    Streaming.writeString(_Variant5, w);
                            }
                        }
                    }
                }
            }
            // Project and category are always written without a mask bit, and writeString is used
            // so a null value can still be stored.
            Streaming.writeString(_Project, w);
            Streaming.writeString(_PrCategory, w);
            if ((fields & 32) != 0)
                w.writeNotNullStr(_PayrollCategory);
            if ((fields & 64) != 0)
                w.writeNotNullStr(_Employee);
            if ((fields & 256) != 0)
                w.writeNotNullStr(_CreditorAccount);
            if ((fields & 8192) != 0)
                w.writeNotNullStr(_TransType);
            if ((fields & 16777216) != 0)
                w.writeNotNullStr(_Dim1);
            if ((fields & 33554432) != 0)
                w.writeNotNullStr(_Dim2);
            if ((fields & 67108864) != 0)
                w.writeNotNullStr(_Dim3);
            if ((fields & 134217728) != 0)
                w.writeNotNullStr(_Dim4);
            if ((fields & 268435456) != 0)
                w.writeNotNullStr(_Dim5);
            if ((fields & 0x20000000) != 0)
            {
                // Location is nested inside the warehouse bit, matching the nesting in loadFields.
                w.writeNotNullStr(_Warehouse);
                if ((fields & 0x40000000) != 0)
                    w.writeNotNullStr(_Location);
            }

            if ((fields & 0x800000000) != 0)
                w.writeNotNullStr(_WorkSpace);

            if ((fields & 0x1000000000) != 0)
            {
                // The nested line is written into a separate buffer for the same company: first
                // the number 376, then the version _Mileage.Version returns for 94, then its
                // fields. The buffer is then written as one byte block, which loadFields hands to
                // a reader of its own.
                var smr = StreamingManagerReuse.Create(_CompanyId);
                smr.writeNum(376);
                var ver = _Mileage.Version(94);
                smr.writeNum(ver);
                _Mileage.saveFields(smr, ver);
                StreamingManager.writeBytes(smr.ToByteArrayAndExit(0), w);
            }

            if ((fields & 0x100000000) != 0)
            {
                // The writer's company is stored first, because UserFieldDef looks up field
                // definitions by _CompanyId when the row is packed.
                this._CompanyId = w.CompanyId;
                // An unpacked row is packed with the current definitions and preferred. Its buffer
                // is released after being copied into the writer. Without a row, the raw bytes are
                // written as they are held.
                var userBytes = userFields?.PackFieldsInStreamingManager(UserFieldDef());
                if (userBytes != null)
                {
                    w.writeBytes(userBytes);
                    userBytes.Release();
                }
                else
                    Streaming.writeBytes(_CustomFields, w);
            }
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Rejects any layout newer than 4 before reading a byte. The reads must follow the
            // write order of saveFields.
            if (SavedWithVersion > 4)
                VersionException.Exit(this, SavedWithVersion);
            // Takes the company from the reader, so later user-field lookups use the same company
            // as the data.
            _CompanyId = r.CompanyId;
            var fields = r.readNum();
            _RowId = (int)r.readNum();
            _JournalId = (int)r.readNum();
            _LineNumber = r.readSingle();
            _Date = Streaming.readSmallDate(r);
            _Flags = r.readByte();
            if (SavedWithVersion < 3)
                r.Skip(1);
            // Numbers are reset before the conditional reads. An instance loaded twice would
            // otherwise keep a price or voucher from the previous record whenever its bit is
            // clear.
            _DocumentRef = 0; _CostPrice = 0; _PurchasePrice = 0; _SalesPrice = 0; _Voucher = 0; _TimeFrom = 0; _TimeTo = 0;
            if ((fields & 65536) != 0)
                _DocumentRef = (Int32)r.readNum();
            if ((fields & 262144) != 0)
                _CostPrice = Streaming.readMoney(r);
            if ((fields & 524288) != 0)
                _SalesPrice = Streaming.readMoney(r);
            if ((fields & 1048576) != 0)
                _Voucher = (Int32)r.readNum();
            if ((fields & 4194304) != 0)
                _PurchasePrice = Streaming.readMoney(r);
            if ((fields & 8388608) != 0)
            {
                _TimeFrom = Streaming.readNum16Null(r);
                _TimeTo = Streaming.readNum16Null(r);
            }
            if ((fields & 128) != 0)
                _Text = Streaming.readStringClientOrg(r, _Text, 1000);
            else
                _Text = null;
            if ((fields & 0x80000000) != 0)
                _ReferenceNumber = Streaming.readStringClientOrg(r, _ReferenceNumber, 20);
            else
                _ReferenceNumber = null;
            if ((fields & 0x200000000) != 0)
                _SerieBatch = Streaming.readStringClientOrg(r, _SerieBatch, 40);
            else
                _SerieBatch = null;
            if ((fields & 0x400000000) != 0)
                _EAN = Streaming.readStringClientOrg(r, _EAN, 20);
            else
                _EAN = null;
            if ((fields & 1024) != 0)
            {
                // Layouts below 3 store the quantity as money and later layouts as a double,
                // mirroring the write.
                if (SavedWithVersion < 3)
                    _Qty = Streaming.readMoneyNull(r);
                else
                    _Qty = Streaming.readDoubleNull(r);
            }
            else
                _Qty = 0;
            if ((fields & 4096) != 0)
                _Unit = (ItemUnit)r.readByte();
            else
                _Unit = ItemUnit.None;
            if ((fields & 131072) != 0)
                _Task = Streaming.readStringClientOrg(r, _Task, 20);
            else
                _Task = null;
            if ((fields & 512) != 0)
                _DiscountPct = Streaming.readMoney(r);
            else
                _DiscountPct = 0;
            if ((fields & 1) != 0)
                _Item = Streaming.ReadKeyStr(r, typeof(InvItem));
            else
                _Item = null;
            if ((fields & 2) != 0)
            {
                int varLen;
                // Layouts below 3 have no count byte and always hold two variants. In that case
                // Variant3 to Variant5 end up null.
                if (SavedWithVersion < 3)
                    varLen = 2;
                else
                    varLen = r.readByte();
                if (varLen >= 1)
                    _Variant1 = Streaming.ReadKeyStr(r, typeof(InvVariant1));
                else
                    _Variant1 = null;
                if (varLen >= 2)
                    _Variant2 = Streaming.ReadKeyStr(r, typeof(InvVariant2));
                else
                    _Variant2 = null;
                if (varLen >= 3)
                    _Variant3 = Streaming.ReadKeyStr(r, typeof(InvVariant3));
                else
                    _Variant3 = null;
                if (varLen >= 4)
                    _Variant4 = Streaming.ReadKeyStr(r, typeof(InvVariant4));
                else
                    _Variant4 = null;
                if (varLen >= 5)
                    _Variant5 = Streaming.ReadKeyStr(r, typeof(InvVariant5));
                else
                    _Variant5 = null;
            }
            else
                _Variant1 = _Variant2 = _Variant3 = _Variant4 = _Variant5 = null;
            // Project and category have no mask bit and are always read, matching saveFields.
            _Project = Streaming.ReadKeyStr(r, typeof(Project));
            _PrCategory = Streaming.ReadKeyStr(r, typeof(PrCategory));
            if ((fields & 32) != 0)
                _PayrollCategory = Streaming.ReadKeyStr(r, typeof(EmpPayrollCategory));
            else
                _PayrollCategory = null;
            if ((fields & 64) != 0)
                _Employee = Streaming.ReadKeyStr(r, typeof(Employee));
            else
                _Employee = null;
            if ((fields & 256) != 0)
                _CreditorAccount = Streaming.ReadKeyStr(r, typeof(Creditor));
            else
                _CreditorAccount = null;
            if ((fields & 8192) != 0)
                _TransType = Streaming.ReadKeyStr(r, typeof(GLTransType));
            else
                _TransType = null;
            if ((fields & 16777216) != 0)
                _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1));
            else
                _Dim1 = null;
            if ((fields & 33554432) != 0)
                _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2));
            else
                _Dim2 = null;
            if ((fields & 67108864) != 0)
                _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));
            else
                _Dim3 = null;
            if ((fields & 134217728) != 0)
                _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4));
            else
                _Dim4 = null;
            if ((fields & 268435456) != 0)
                _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));
            else
                _Dim5 = null;
            if ((fields & 0x20000000) != 0)
            {
                _Warehouse = Streaming.ReadKeyStr(r, typeof(InvWarehouse));
                if ((fields & 0x40000000) != 0)
                    _Location = r.readString(_Location);
                else
                    _Location = null;
            }
            else
                _Warehouse = _Location = null;
            if ((fields & 0x800000000) != 0)
                _WorkSpace = Streaming.ReadKeyStr(r, typeof(PrWorkSpace));
            else
                _WorkSpace = null;

            if ((fields & 0x1000000000) != 0)
            {
                // The nested reader gets the outer reader's client API version and company. A new
                // _Mileage is then filled from it.
                var cr = StreamingManager.readCustomReader(r);
                cr.ClientAPIVersion = r.ClientAPIVersion;
                cr._CompanyId = _CompanyId;
                _Mileage = new Torlatec.ClientTools.DataModel.EmployeeRegistrationLineClient();
                cr.ToObject(_Mileage);
            }
            else
                _Mileage = null;
            if ((fields & 0x100000000) != 0)
            {
                // Only raw bytes are kept. The unpacked row is dropped for internal readers or
                // when the bytes differ from those held (IsUserFields is false), so UserField
                // rebuilds it from the new bytes when asked.
                _CustomFields = Streaming.readBytes(_CustomFields, r, out bool IsUserFields);
                if (r.InternalUse || !IsUserFields)
                    userFields = null;
            }
            else
            {
                // Without the bit, both forms are cleared, so user fields from an earlier load do
                // not carry over.
                _CustomFields = null;
                userFields = null;
            }
        }

        /// <summary>
        /// <para>Returns user field value.</para>
        /// </summary>
        /// <param name="index">index of the user field</param>
        public object GetUserFieldIdx(int index)
        {
            // Prefers the unpacked row. Failing that, reading UserField unpacks the bytes and
            // clears _CustomFields. With neither present the result is null.
            if (userFields != null)
                return userFields[index];
            if (_CustomFields != null)
                return UserField[index];
            return null;
        }
        /// <summary>
        /// Each typed getter passes the unpacked row, or a row built from the bytes when only bytes
        /// exist, or null when the line has no user data.
        /// </summary>
        public Int64 GetUserFieldInt64(int index) { return TableFieldDataRowBase._getInt64(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public DateTime GetUserFieldDateTime(int index) { return TableFieldDataRowBase._getDateTime(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public DateTime? GetUserFieldDateTimeNull(int index) { return TableFieldDataRowBase._getDateTimeNull(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public double GetUserFieldDouble(int index) { return TableFieldDataRowBase._getDouble(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public Single GetUserFieldSingle(int index) { return TableFieldDataRowBase._getSingle(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public bool GetUserFieldBoolean(int index) { return TableFieldDataRowBase._getBoolean(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public String GetUserFieldString(int index) { return TableFieldDataRowBase._getString(userFields ?? (_CustomFields != null ? UserField : null), index); }

        /// <summary>
        /// <para>Returns user field value.</para>
        /// </summary>
        /// <param name="Name">property name of the user field</param>
        public Int64 GetUserFieldInt64(string Name) { return this.GetUserFieldInt64(GetUserFieldIndex(Name)); }
        public DateTime GetUserFieldDateTime(string Name) { return this.GetUserFieldDateTime(GetUserFieldIndex(Name)); }
        public DateTime? GetUserFieldDateTimeNull(string Name) { return this.GetUserFieldDateTimeNull(GetUserFieldIndex(Name)); }
        public double GetUserFieldDouble(string Name) { return this.GetUserFieldDouble(GetUserFieldIndex(Name)); }
        public Single GetUserFieldSingle(string Name) { return this.GetUserFieldSingle(GetUserFieldIndex(Name)); }
        public bool GetUserFieldBoolean(string Name) { return this.GetUserFieldBoolean(GetUserFieldIndex(Name)); }
        public String GetUserFieldString(string Name) { return this.GetUserFieldString(GetUserFieldIndex(Name)); }
        /// <summary>
        /// <para>Sets user field value.</para>
        /// If the field is a Enum see comment relating to GetUserFieldContent regarding enums.
        /// </summary>
        /// <param name="Name">property name of the user field</param>
        /// <param name="value">value to set</param>
        public void SetUserFieldInt64(string Name, Int64 value) { this.SetUserFieldInt64(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDateTime(string Name, DateTime value) { this.SetUserFieldDateTime(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDateTimeNull(string Name, DateTime? value) { this.SetUserFieldDateTimeNull(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDouble(string Name, double value) { this.SetUserFieldDouble(GetUserFieldIndex(Name), value); }
        public void SetUserFieldSingle(string Name, Single value) { this.SetUserFieldSingle(GetUserFieldIndex(Name), value); }
        public void SetUserFieldBoolean(string Name, bool value) { this.SetUserFieldBoolean(GetUserFieldIndex(Name), value); }
        public void SetUserFieldString(string Name, String value) { this.SetUserFieldString(GetUserFieldIndex(Name), value); }
        /// <summary>
        /// <para>Sets user field value.</para>
        /// </summary>
        /// <param name="index">index of the user field</param>
        /// <param name="value">value to set</param>
        public void SetUserFieldInt64(int index, Int64 value)
        {
            // With no row and no bytes, a default value is not stored, so no row is created. For
            // example, SetUserFieldInt64(3, 0) on a new line leaves both null, and saveFields sets
            // no user-field bit.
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
        public void SetUserFieldSingle(int index, Single value)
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
            else if (value || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldString(int index, String value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (!string.IsNullOrEmpty(value) || _CustomFields != null)
                UserField.setValue(index, value);
        }

        /// <summary>
        /// Table number 107 is used in every lookup below.
        /// </summary>
        public int UserFieldTableId() { return 107; }
        public IEnumerable<UserDefinedField> UserFields { get { return UserFieldDef(); } }
        public TableField[] UserFieldDef()
        {
            // Definitions are keyed by company and table 107, so _CompanyId must already be set
            // for this to find them.
            return TableFieldDataRow.GetFieldDef(_CompanyId, 107);
        }
        /// <summary>
        /// <para>Returns index of the user field.</para>
        /// </summary>
        /// <param name="Name">name of the user field</param>
        public int GetUserFieldIndex(string Name)
        {
            // Resolves a name to the index that the index-based getters and setters expect.
            return TableField.GetUserFieldIndex(_CompanyId, 107, Name);
        }
        /// <summary>
        /// <para>Returns value of the user field.</para>
        /// </summary>
        /// <param name="Name">name of the user field</param>
        public object GetUserField(string Name)
        {
            // Passes UserField, which unpacks the bytes or creates a row even when the line holds
            // no user data.
            return TableField.GetUserField(_CompanyId, 107, UserField, Name);
        }
        /// <summary>
        /// <para>returns false if user field name is invalid.</para>
        /// </summary>
        /// <param name="Name">name of the user field</param>
        /// <param name="value">value to set</param>
        public bool SetUserField(string Name, object value)
        {
            // Goes through UserField as well, so a row exists afterwards even when the name is
            // rejected.
            return TableField.SetUserField(_CompanyId, 107, UserField, Name, value);
        }
        public void SetUserFieldIdx(int index, object value)
        {
            // Unlike the typed setters, this always materializes the row, even for default values.
            UserField[index] = value;
        }

        public void SetUserFields(object[] Values)
        {
            // Replaces the row outright and drops the raw bytes, so saveFields packs exactly these
            // values.
            userFields = new TableFieldDataRow(Values);
            _CustomFields = null;
        }

        [Newtonsoft.Json.JsonIgnore]
        public TableFieldDataRow UserField
        {
            get
            {
                // Lazy unpack: on first access the row is built from the bytes with the company
                // and table 107, even when the bytes are null, and the bytes are then dropped.
                if (userFields == null)
                {
                    userFields = new TableFieldDataRow(_CustomFields, _CompanyId, 107);
                    _CustomFields = null;
                }
                return userFields;
            }
            // The setter leaves _CustomFields as it is; the assigned row takes precedence in reads
            // and saving anyway.
            set { userFields = value; }
        }

        /// <summary>
        /// CompanyId can only be set while it is still zero. SetMaster, loadFields and saveFields
        /// assign the field directly and bypass this rule.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }

        public double _SalesAmount
        {
            get
            {
                // With a quantity, the amount is price times quantity less the discount, then
                // rounded. Example: price 200, quantity 3, discount 10 gives 200 * 3 * 90 / 100 =
                // 540.
                if (_Qty != 0)
                    return GLVat.Round((_SalesPrice * _Qty * (100d - _DiscountPct)) / 100d);
                else
                {
                    // Without a quantity, the price itself is the amount. It is returned unrounded
                    // when there is no discount; with a discount of 10 on a price of 200 it
                    // becomes 180.
                    if (_DiscountPct == 0.0)
                        return _SalesPrice;
                    else
                        return GLVat.Round((_SalesPrice * (100d - _DiscountPct)) / 100d);
                }
            }
        }

        public double _CostAmount
        {
            get
            {
                // Example: quantity 2.5 and cost 40 give 100, rounded. With no quantity the cost
                // price is returned unrounded.
                if (_Qty != 0)
                    return GLVat.Round(_Qty * _CostPrice);
                else
                    return _CostPrice;
            }
        }

        public PrJournalLine()
        {
        }

        public void SetJournalId(int id)
        {
            // Sets only the journal id; unlike SetMaster, it leaves RowId unchanged.
            _JournalId = id;
        }
        /// <summary>
        /// <para>Id of the journal this line belongs to</para>
        /// </summary>
        public int JournalId { get { return _JournalId; } }
        /// <summary>
        /// <para>This value uniquely identifies the record in the Database</para>
        /// </summary>
        public Int32 RowId { get { return _RowId; } set { _RowId = value; } }

        public void SetCustomFields(byte[] _CustomFields)
        {
            // The parameter has the same name as the field, hence this. Clearing userFields makes
            // the next user-field access unpack these bytes.
            this._CustomFields = _CustomFields;
            this.userFields = null;
        }
        public void CopyFrom(TMJournalLine rec)
        {
            // Marks the line approved and copies only the listed fields. Quantity, prices, date
            // and text are not copied.
            this._Approved = true;
            this._TransType = rec._TransType;
            this._Project = rec._Project;
            this._PayrollCategory = rec._PayrollCategory;
            this._Task = rec._Task;
            this._WorkSpace = rec._WorkSpace;
            this._Invoiceable = rec._Invoiceable;
            this._Employee = rec._Employee;
            // Replaces the raw user-field bytes but leaves userFields as it is. A row that was
            // already unpacked still takes precedence in the getters and in saveFields.
            this._CustomFields = rec.GetUserfields();
        }
    }
}
