/*
 * Holds one project transaction row and turns it into a compact binary stream and back. saveFields
 * and loadFields are a matched pair. Each handles a bit mask that says which fields follow, and
 * then the fields themselves in one fixed order. For many fields a clear bit means the value is
 * copied from the previous row kept in the writer's or reader's clientParm, so consecutive rows
 * are delta-encoded, and each call leaves clientParm pointing at the current row. User-defined
 * fields are held either as raw packed bytes or as an unpacked TableFieldDataRow; the typed
 * accessors unpack lazily, and saving packs the unpacked row again.
 */
using System;
using Torlatec.DataModel;
using Torlatec.Common;
using Torlatec.Common.Utility;
using System.Collections.Generic;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Equality and hashing use _LineNumber, and CompanyId keeps the first nonzero value it is
    /// given.
    /// </summary>
    public class ProjectTrans : ITableFieldData, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        /// <summary>
        /// Returned by ClassId and UserFieldTableId, and used together with CompanyId as the key
        /// for looking up user-field definitions.
        /// </summary>
        public const int CLASSID = 107;
        /// <summary>
        /// Unpacked user-field row; whenever it is non-null, the getters, setters and saveFields
        /// use it instead of the raw _CustomFields bytes.
        /// </summary>
        TableFieldDataRow userFields = null;

        /// <summary>
        /// Set directly by SetMaster, saveFields and loadFields; the public CompanyId setter only
        /// writes it while it is still zero.
        /// </summary>
        internal int _CompanyId;
        public DateTime _Date;
#region enums / flags

        const int bufferLen = 0;
        /// <summary>
        /// Bits of ProjectTransFlags packed into one byte; the flag properties below read and write
        /// single bits, and the stream stores the whole byte under mask bit 32768.
        /// </summary>
        public byte _Flags;
        /// <summary>
        /// The setter clears the Invoiced bit and then ORs it back only when value is true, so the
        /// other bits are left as they were.
        /// </summary>
        public bool _Invoiced { get { return (_Flags & ((byte)ProjectTransFlags.Invoiced)) != 0; } set { _Flags = (byte)((_Flags & ~((byte)ProjectTransFlags.Invoiced)) | ((value == true) ? (byte)ProjectTransFlags.Invoiced : 0)); } }
        // Invoiceable is saved as an inverted bitflag (NotInvoiceable), so the getter returns true when the flag is not set
        public bool _Invoiceable { get { return (_Flags & ((byte)ProjectTransFlags.NotInvoiceable)) == 0; } set { _Flags = (byte)((_Flags & ~((byte)ProjectTransFlags.NotInvoiceable)) | ((value == true) ? 0 : (byte)ProjectTransFlags.NotInvoiceable)); } }
        /// <summary>
        /// Read-only; true only when neither the Invoiced bit nor the NotInvoiceable bit is set, so
        /// the row is invoiceable and not yet invoiced.
        /// </summary>
        public bool _canInvoice { get { return (_Flags & ((byte)(ProjectTransFlags.Invoiced | ProjectTransFlags.NotInvoiceable))) == 0; } }
        public bool _WIPPosted { get { return (_Flags & ((byte)ProjectTransFlags.WIPPosted)) != 0; } set { _Flags = (byte)((_Flags & ~((byte)ProjectTransFlags.WIPPosted)) | (value == true ? (byte)ProjectTransFlags.WIPPosted : 0)); } }
#endregion
        #region fields
        /// <summary>
        /// Written unconditionally right after the mask, and used as the row identity in Equals and
        /// GetHashCode.
        /// </summary>
        public int _LineNumber;
        public int _DocumentRef;
        public double _CostPrice;
        public double _SalesPrice;
        public int _Voucher;
        public int _JournalPostedId;
        public double _PurchasePrice;
        public int _InvLineNumber;
        public int _PrJournalPostedId;
        /// <summary>
        /// The only 64-bit key field; it is written with writeNum and read back with readNum64Null.
        /// </summary>
        public Int64 _Invoice;
        public string _Text;
        public string _ReferenceNumber;
        public int _SendToOrder;
        public int _InvoicedOn;
        public string _NumberSerie;
        public string _TransType;
        public byte _Unit;
        public double _Qty;
        public string _Task;
        public double _DiscountPct;
        public Int16 _TimeFrom, _TimeTo;
        public int _MileageRef;
        public string _Project, _Item;
        public string _CreditorAccount;
        public string _Variant1, _Variant2, _Variant3, _Variant4, _Variant5;
        public string _PrCategory;
        public string _PayrollCategory;
        public string _Employee;
        public string _WorkSpace;
        public string _Dim1, _Dim2, _Dim3, _Dim4, _Dim5;
        /// <summary>
        /// Raw packed user-field bytes, used until UserField unpacks them into userFields.
        /// </summary>
        byte[] _CustomFields;

        #endregion
        /// <summary>
        /// A null master leaves the company unchanged; a non-null master overrides even an existing
        /// nonzero company, because it bypasses the CompanyId setter.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity) { if (MasterEntity!=null) _CompanyId = MasterEntity.CompanyId; }

        public Type BaseEntityType() { return typeof(ProjectTrans); }

        /// <summary>
        /// Maps a client API version to a stream format version: below 65 gives 2, 65–69 gives 3,
        /// 70–76 gives 4, 77–79 gives 5, 80–86 gives 6, and 87 or more gives 7. For example, 75 is
        /// not below 70 but is below 77, so it gives 4. These are the SaveVersion values saveFields
        /// branches on, and loadFields accepts only 2 through 7.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            return (ClientAPIVersion < 87) ? ((ClientAPIVersion < 80) ? ((ClientAPIVersion < 77) ? ((ClientAPIVersion < 70) ? ((ClientAPIVersion < 65) ? 2 : 3) : 4) : 5) : 6) : 7;
        }
        public int ClassId() { return CLASSID; }
        public override bool Equals(object obj)
        {
            var row = obj as ProjectTrans;
            if (row != null && (row._LineNumber != 0 || this._LineNumber != 0)) return this._LineNumber == row._LineNumber;
            return (object)this == row;
        }
        /// <summary>
        /// Agrees with Equals: rows that are equal share a line number, and every row with line
        /// number zero hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return _LineNumber;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            Int64 doHave;
            // The previous row written to this stream is the reference for the delta. Storing this
            // row back in clientParm makes the next saveFields call compare against it, just as
            // loadFields does on the reader side.
            var old = w.clientParm as ProjectTrans;
            w.clientParm = this;

            // When there is a previous row, a bit is set only for a field that differs from that
            // row, because loadFields copies the previous value for each clear bit.
            if (old != null)
            {
                doHave = 0;
                if (_Item != old._Item) doHave |= 1;
                if (_Variant1 != old._Variant1 || _Variant2 != old._Variant2 || _Variant3 != old._Variant3 || _Variant4 != old._Variant4 || _Variant5 != old._Variant5) doHave |= 2;
                if (_Project != old._Project) doHave |= 4;
                if (_Date != old._Date) doHave |= 8;
                if (_PrCategory != old._PrCategory) doHave |= 16;
                if (_PayrollCategory != old._PayrollCategory) doHave |= 32;
                if (_Employee != old._Employee) doHave |= 64;
                if (_Text != old._Text) doHave |= 128;
                if (_CreditorAccount != old._CreditorAccount) doHave |= 256;
                if (_DiscountPct != old._DiscountPct) doHave |= 512;
                if (_Qty != old._Qty) doHave |= 1024;
                if (_Unit != old._Unit) doHave |= 4096;
                if (_TransType != old._TransType) doHave |= 8192;
                if (_NumberSerie != old._NumberSerie) doHave |= 16384;
                if (_Flags != old._Flags) doHave |= 32768;
                if (_Dim1 != old._Dim1) doHave |= 16777216;
                if (_Dim2 != old._Dim2) doHave |= 33554432;
                if (_Dim3 != old._Dim3) doHave |= 67108864;
                if (_Dim4 != old._Dim4) doHave |= 134217728;
                if (_Dim5 != old._Dim5) doHave |= 268435456;
                if (_SendToOrder != old._SendToOrder) doHave |= 549755813888;
                if (_InvoicedOn != old._InvoicedOn) doHave |= 1099511627776;
                // From format 7 these fields are also delta-encoded, since loadFields copies them
                // from the previous row when their bit is clear in a version 7 stream.
                if (SaveVersion >= 7)
                {
                    if (_Task != old._Task) doHave |= 131072;
                    if (_Voucher != old._Voucher) doHave |= 1048576;
                    if (_JournalPostedId != old._JournalPostedId) doHave |= 2097152;
                    if (_PrJournalPostedId != old._PrJournalPostedId) doHave |= 536870912;
                    if (_Invoice != old._Invoice) doHave |= 1073741824;
                    if (_WorkSpace != old._WorkSpace) doHave |= 2199023255552;
                }
                else
                {
                    // Before format 7 the reader resets these fields to zero or null when their
                    // bit is clear, so any nonzero value must be sent on every row whatever the
                    // previous row held. _Task needs format 4 and _WorkSpace needs format 3.
                    if (_Task != null && SaveVersion >= 4) doHave |= 131072;
                    if (_Voucher != 0) doHave |= 1048576;
                    if (_JournalPostedId != 0) doHave |= 2097152;
                    if (_PrJournalPostedId != 0) doHave |= 536870912;
                    if (_Invoice != 0) doHave |= 1073741824;
                    if (_WorkSpace != old._WorkSpace && SaveVersion >= 3) doHave |= 2199023255552;
                }
            }
            else
            {
                // First row in the stream. 0x1F00F7FF sets bits 1 through 1024, bits 4096 through
                // 32768, and bits 16777216 through 268435456, leaving out 2048. That covers Item
                // through Qty, Unit, TransType, NumberSerie, Flags and Dim1–Dim5, so all of these
                // are written in full.
                doHave = 0x1F00F7FF;
                if (Torlatec.Common.Utility.Util.HasValue(_SendToOrder)) doHave |= 549755813888;
                if (Torlatec.Common.Utility.Util.HasValue(_InvoicedOn)) doHave |= 1099511627776;
                if (_Task != null && SaveVersion >= 4) doHave |= 131072;
                if (_Voucher != 0) doHave |= 1048576;
                if (_JournalPostedId != 0) doHave |= 2097152;
                if (_PrJournalPostedId != 0) doHave |= 536870912;
                if (_Invoice != 0) doHave |= 1073741824;
                // With no previous row, the WorkSpace key is sent whenever it is non-null.
                if (_WorkSpace != null) doHave |= 2199023255552;
            }
            // These values are not compared with the previous row. loadFields zeroes them before
            // reading, so a clear bit means zero and every nonzero value must be written.
            if (_DocumentRef != 0) doHave |= 65536;
            if (_CostPrice != 0) doHave |= 262144;
            if (_SalesPrice != 0) doHave |= 524288;
            if (_PurchasePrice != 0) doHave |= 4194304;
            if (_InvLineNumber != 0) doHave |= 8388608;
            if (SaveVersion >= 3)
            {
                // The time span is sent when either end is nonzero; otherwise the reader leaves
                // both at zero. A null reference number leaves its bit clear, and the reader then
                // sets it to null.
                if (_TimeFrom != 0 || _TimeTo != 0) doHave |= 137438953472;
                if (_ReferenceNumber != null) doHave |= 274877906944;
                // Custom fields are flagged only when writing format 6 or later, and only if raw
                // bytes or an unpacked row exists.
                if (_CustomFields != null || userFields != null) { if (SaveVersion >= 6) doHave |= 1099511627776; }
                if (_MileageRef != 0) doHave |= 4398046511104;
            }

            // From format 3 the mask is written as a variable-length number. Older formats use a
            // fixed 32-bit value, and loadFields reads it the same way for each version.
            if (SaveVersion >= 3)
                w.writeNum(doHave);
            else
                w.write((uint)doHave);
            w.writeNum(_LineNumber);
            // From here the fields follow in one fixed order that loadFields mirrors step by step.
            // A write added or moved without the matching read shifts every later field in the
            // stream.
            if ((doHave & 65536) != 0)
                w.writeNum(_DocumentRef);
            if ((doHave & 262144) != 0)
                Streaming.writeMoney(_CostPrice, w);
            if ((doHave & 524288) != 0)
                Streaming.writeMoney(_SalesPrice, w);
            if ((doHave & 1048576) != 0)
                w.writeNum(_Voucher);
            if ((doHave & 2097152) != 0)
                w.writeNum(_JournalPostedId);
            if ((doHave & 4194304) != 0)
                Streaming.writeMoney(_PurchasePrice, w);
            if ((doHave & 8388608) != 0)
                w.writeNum(_InvLineNumber);
            if ((doHave & 536870912) != 0)
                w.writeNum(_PrJournalPostedId);
            if ((doHave & 1073741824) != 0)
                w.writeNum(_Invoice);
            if ((doHave & 8) != 0)
                Streaming.writeSmallDate(_Date, w);
            if ((doHave & 128) != 0)
                w.write(_Text);
            if ((doHave & 274877906944) != 0)
                w.writeNotNullStr(_ReferenceNumber);
            if ((doHave & 549755813888) != 0)
                w.writeNum(_SendToOrder);
            if ((doHave & 1099511627776) != 0)
                w.writeNum(_InvoicedOn);
            // From format 5 the quantity is stored as a double. Older formats store it with the
            // money encoding, and loadFields switches on the same version.
            if ((doHave & 1024) != 0)
            {
                if (SaveVersion >= 5)
                    StreamingManager.writeDouble(_Qty, w);
                else
                    Streaming.writeMoney(_Qty, w);
            }
            if ((doHave & 32768) != 0)
                w.writeByte(_Flags);
            if ((doHave & 4096) != 0)
                w.writeByte(_Unit);
            if ((doHave & 131072) != 0)
                Streaming.writeString(_Task, w);
            if ((doHave & 512) != 0)
                Streaming.writeMoney(_DiscountPct, w);
            // TimeFrom and TimeTo share one bit and are always written as a pair, in that order.
            if ((doHave & 137438953472) != 0) { w.writeNum(_TimeFrom); w.writeNum(_TimeTo); }
            if ((doHave & 4398046511104) != 0) w.writeNum(_MileageRef);
            // The key fields below are written as strings; loadFields reads each one back with
            // ReadKeyStr for its entity type.
            if ((doHave & 1) != 0)
                Streaming.writeString(_Item, w);
            if ((doHave & 2) != 0)
            {
                // From version 5, only the variants up to the last non-null one are written. For
                // example, if only Variant1 and Variant3 are set, the count is 3 and Variant2 is
                // written as null. Older formats always write two without a count.
                var cnt = (SaveVersion < 5) ? 2 : (_Variant5 != null) ? 5 : (_Variant4 != null) ? 4 : (_Variant3 != null) ? 3 : (_Variant2 != null) ? 2 : (_Variant1 != null) ? 1 : 0;
                // The count byte exists only from format 5. Older readers assume exactly two
                // variants.
                if (SaveVersion >= 5)
                    w.writeByte((byte)cnt);
                if (cnt >= 1)
                {
                    Streaming.writeString(_Variant1, w);
                    if (cnt >= 2)
                    {
                        Streaming.writeString(_Variant2, w);
                        if (cnt >= 3)
                        {
                            Streaming.writeString(_Variant3, w);
                            if (cnt >= 4)
                            {
                                Streaming.writeString(_Variant4, w);
                                if (cnt >= 5)
                                    Streaming.writeString(_Variant5, w);
                            }
                        }
                    }
                }
            }
            if ((doHave & 4) != 0)
                Streaming.writeString(_Project, w);
            if ((doHave & 16) != 0)
                Streaming.writeString(_PrCategory, w);
            if ((doHave & 32) != 0)
                Streaming.writeString(_PayrollCategory, w);
            if ((doHave & 64) != 0)
                Streaming.writeString(_Employee, w);
            if ((doHave & 256) != 0)
                Streaming.writeString(_CreditorAccount, w);
            if ((doHave & 8192) != 0)
                Streaming.writeString(_TransType, w);
            if ((doHave & 16384) != 0)
                Streaming.writeString(_NumberSerie, w);
            if ((doHave & 16777216) != 0)
                Streaming.writeString(_Dim1, w);
            if ((doHave & 33554432) != 0)
                Streaming.writeString(_Dim2, w);
            if ((doHave & 67108864) != 0)
                Streaming.writeString(_Dim3, w);
            if ((doHave & 134217728) != 0)
                Streaming.writeString(_Dim4, w);
            if ((doHave & 268435456) != 0)
                Streaming.writeString(_Dim5, w);
            if ((doHave & 2199023255552) != 0) w.write(_WorkSpace);
            // The company is taken from the writer before UserFieldDef runs, so the field
            // definitions used for packing belong to that company.
            _CompanyId = w.CompanyId;
            // An unpacked row takes precedence: it is packed with the current definitions,
            // written, and its buffer released. If no unpacked row exists, the ?. yields null and
            // the raw bytes are written as stored.
            var cust = ((doHave & 1099511627776) != 0) ? userFields?.PackFieldsInStreamingManager(this.UserFieldDef()) : null;
            if (cust != null)
            {
                w.writeBytes(cust); cust.Release();
            }
            else if ((doHave & 1099511627776) != 0)
                Streaming.writeBytes(_CustomFields, w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only formats 2 to 7 are understood; any other version goes to VersionException.Exit
            // before anything is read.
            if (SavedWithVersion < 2 || SavedWithVersion > 7)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            var old = r.clientParm as ProjectTrans;
            // With no previous row, old is this instance, so each clear bit keeps the value the
            // instance already holds.
            if (old == null) old = this;
            r.clientParm = this;

            Int64 doHave;
            if (SavedWithVersion >= 3)
                doHave = r.readNum();
            else
                doHave = r.readUInt32();
            _LineNumber = (int)r.readNum();
            // These fields are zeroed first because saveFields sends them only when nonzero. For
            // them a clear bit means zero, not "same as the previous row".
            _DocumentRef = 0;
            _CostPrice = 0;
            _SalesPrice = 0;
            _PurchasePrice = 0;
            _InvLineNumber = 0;

            _SendToOrder = 0;
            _InvoicedOn = 0;
            _TimeFrom = 0;
            _TimeTo = 0;
            if ((doHave & 65536) != 0)
                _DocumentRef = Streaming.readNum32Null(r);
            if ((doHave & 262144) != 0)
                _CostPrice = (double)Streaming.readMoneyNull(r);
            if ((doHave & 524288) != 0)
                _SalesPrice = (double)Streaming.readMoneyNull(r);
            // In format 7 a clear bit means the value is unchanged from the previous row. In older
            // formats it means zero, matching the two branches in saveFields. The same rule
            // applies to the journal ids, the invoice and the task below.
            if ((doHave & 1048576) != 0)
                _Voucher = Streaming.readNum32Null(r);
            else if (SavedWithVersion >= 7)
                _Voucher = old._Voucher;
            else
                _Voucher = 0;
            if ((doHave & 2097152) != 0)
                _JournalPostedId = Streaming.readNum32Null(r);
            else if (SavedWithVersion >= 7)
                _JournalPostedId = old._JournalPostedId;
            else
                _JournalPostedId = 0;
            if ((doHave & 4194304) != 0)
                _PurchasePrice = (double)Streaming.readMoneyNull(r);
            if ((doHave & 8388608) != 0)
                _InvLineNumber = Streaming.readNum32Null(r);
            if ((doHave & 536870912) != 0)
                _PrJournalPostedId = Streaming.readNum32Null(r);
            else if (SavedWithVersion >= 7)
                _PrJournalPostedId = old._PrJournalPostedId;
            else
                _PrJournalPostedId = 0;
            if ((doHave & 1073741824) != 0)
                _Invoice = Streaming.readNum64Null(r);
            else if (SavedWithVersion >= 7)
                _Invoice = old._Invoice;
            else
                _Invoice = 0;
            // For Date and the fields like it, a clear bit copies the previous row's value; this
            // is the delta-decoding side of saveFields.
            if ((doHave & 8) != 0)
                _Date = Streaming.readSmallDate(r);
            else
                _Date = old._Date;
            if ((doHave & 128) != 0)
                _Text = Streaming.readStringClientOrg(r, _Text, 1000);
            else
                _Text = old._Text;
            // A clear bit yields null rather than the previous value, because the writer sets this
            // bit whenever the reference is non-null.
            if ((doHave & 274877906944) != 0)
                _ReferenceNumber = Streaming.readStringClientOrg(r, old._ReferenceNumber, 20);
            else
                _ReferenceNumber = null;
            if ((doHave & 549755813888) != 0)
                _SendToOrder = Streaming.readNum32Null(r);
            else
                _SendToOrder = old._SendToOrder;
            if ((doHave & 1099511627776) != 0)
                _InvoicedOn = Streaming.readNum32Null(r);
            else
                _InvoicedOn = old._InvoicedOn;
            if ((doHave & 1024) != 0)
            {
                if (SavedWithVersion >= 5)
                    _Qty = (double)Streaming.readDoubleNull(r);
                else
                    _Qty = (double)Streaming.readMoneyNull(r);
            }
            else
                _Qty = old._Qty;
            if ((doHave & 32768) != 0)
                _Flags = r.readByte();
            else
                _Flags = old._Flags;
            // Bit 2048 marks one obsolete byte that is skipped so the following fields stay
            // aligned; saveFields never sets this bit.
            if ((doHave & 2048) != 0)
                r.Skip(1); // obsolete
            if ((doHave & 4096) != 0)
                _Unit = Streaming.readByteNull(r);
            else
                _Unit = old._Unit;
            if ((doHave & 131072) != 0)
                _Task = r.readString();
            else if (SavedWithVersion >= 7)
                _Task = old._Task;
            else
                _Task = null;
            if ((doHave & 512) != 0)
                _DiscountPct = (double)Streaming.readMoney16Null(r);
            else
                _DiscountPct = old._DiscountPct;
            // Bits 0x80000000 through 0x1000000000 each carry a number that is read and not
            // stored, so the reader moves past it. saveFields never sets these bits.
            if ((doHave & 0x80000000) != 0)
                r.readNum();
            if ((doHave & 0x100000000) != 0)
                r.readNum();
            if ((doHave & 0x200000000) != 0)
                r.readNum();
            if ((doHave & 0x400000000) != 0)
                r.readNum();
            if ((doHave & 0x800000000) != 0)
                r.readNum();
            if ((doHave & 0x1000000000) != 0)
                r.readNum();
            // Both time values are read under one bit, in the same order the writer uses.
            if ((doHave & 137438953472) != 0) { _TimeFrom = Streaming.readNum16Null(r); _TimeTo = Streaming.readNum16Null(r); }
            if ((doHave & 4398046511104) != 0) _MileageRef = (int)r.readNum();
            // Each key is read with the entity type it refers to. A clear bit keeps the previous
            // row's key.
            if ((doHave & 1) != 0)
                _Item = Streaming.ReadKeyStr(r, typeof(InvItem));
            else
                _Item = old._Item;
            if ((doHave & 2) != 0)
            {
                // The count comes from a byte from format 5 onward and is otherwise fixed at 2,
                // mirroring the writer.
                int cnt = (SavedWithVersion >= 5) ? r.readByte() : 2;
                if (cnt >= 1)
                {
                    _Variant1 = Streaming.ReadKeyStr(r, typeof(InvVariant1));
                    if (cnt >= 2)
                    {
                        _Variant2 = Streaming.ReadKeyStr(r, typeof(InvVariant2));
                        if (cnt >= 3)
                        {
                            _Variant3 = Streaming.ReadKeyStr(r, typeof(InvVariant3));
                            if (cnt >= 4)
                            {
                                _Variant4 = Streaming.ReadKeyStr(r, typeof(InvVariant4));
                                if (cnt >= 5)
                                    _Variant5 = Streaming.ReadKeyStr(r, typeof(InvVariant5));
                            }
                        }
                    }
                }
            }
            else if (old != null)
            {
                _Variant1 = old._Variant1;
                _Variant2 = old._Variant2;
                _Variant3 = old._Variant3;
                _Variant4 = old._Variant4;
                _Variant5 = old._Variant5;
            }
            else
                _Variant1 = _Variant2 = _Variant3 = _Variant4 = _Variant5 = null;
            if ((doHave & 4) != 0)
                _Project = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.Project));
            else
                _Project = old._Project;
            if ((doHave & 16) != 0)
                _PrCategory = Streaming.ReadKeyStr(r, typeof(PrCategory));
            else
                _PrCategory = old._PrCategory;
            if ((doHave & 32) != 0)
                _PayrollCategory = Streaming.ReadKeyStr(r, typeof(EmpPayrollCategory));
            else
                _PayrollCategory = old._PayrollCategory;
            if ((doHave & 64) != 0)
                _Employee = Streaming.ReadKeyStr(r, typeof(Employee));
            else
                _Employee = old._Employee;
            if ((doHave & 256) != 0)
                _CreditorAccount = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.Creditor));
            else
                _CreditorAccount = old._CreditorAccount;
            if ((doHave & 8192) != 0)
                _TransType = Streaming.ReadKeyStr(r, typeof(GLTransType));
            else
                _TransType = old._TransType;
            if ((doHave & 16384) != 0)
                _NumberSerie = Streaming.ReadKeyStr(r, typeof(NumberSerie));
            else
                _NumberSerie = old._NumberSerie;
            if ((doHave & 16777216) != 0)
                _Dim1 = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.GLDimType1));
            else
                _Dim1 = old._Dim1;
            if ((doHave & 33554432) != 0)
                _Dim2 = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.GLDimType2));
            else
                _Dim2 = old._Dim2;
            if ((doHave & 67108864) != 0)
                _Dim3 = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.GLDimType3));
            else
                _Dim3 = old._Dim3;
            if ((doHave & 134217728) != 0)
                _Dim4 = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.GLDimType4));
            else
                _Dim4 = old._Dim4;
            if ((doHave & 268435456) != 0)
                _Dim5 = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.GLDimType5));
            else
                _Dim5 = old._Dim5;
            if ((doHave & 2199023255552) != 0)
                _WorkSpace = Streaming.ReadKeyStr(r, typeof(PrWorkSpace));
            else
                _WorkSpace = old._WorkSpace;
            if ((doHave & 1099511627776) != 0)
            {
                bool expensiveForCopy;
                // readBytes is given the current buffer and reports through expensiveForCopy. The
                // unpacked row is dropped only when the reader is for internal use or the copy was
                // not marked expensive; otherwise the existing userFields stays in place next to
                // the new bytes.
                _CustomFields = Streaming.readBytes(_CustomFields, r, out expensiveForCopy);
                if (r.InternalUse || !expensiveForCopy)
                    userFields = null;
            }
            else
            {
                // With the custom-field bit clear, both forms are cleared, so the row ends up with
                // no user-field data.
                _CustomFields = null;
                userFields = null;
            }
        }
        /// <summary>
        /// Uses the unpacked row if there is one. If only raw bytes exist, reading UserField first
        /// unpacks them and clears the bytes. With neither, it returns null.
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
        /// <summary>
        /// Each typed getter passes the unpacked row, or the row unpacked from the raw bytes
        /// through UserField, or null when neither exists, to the matching TableFieldDataRowBase
        /// helper.
        /// </summary>
        public Int64 GetUserFieldInt64(int index) { return TableFieldDataRowBase._getInt64(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public DateTime GetUserFieldDateTime(int index) { return TableFieldDataRowBase._getDateTime(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public DateTime? GetUserFieldDateTimeNull(int index) { return TableFieldDataRowBase._getDateTimeNull(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public double GetUserFieldDouble(int index) { return TableFieldDataRowBase._getDouble(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public float GetUserFieldSingle(int index) { return TableFieldDataRowBase._getSingle(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public bool GetUserFieldBoolean(int index) { return TableFieldDataRowBase._getBoolean(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public string GetUserFieldString(int index) { return TableFieldDataRowBase._getString(userFields ?? (_CustomFields == null ? null : UserField), index); }
        /// <summary>
        /// The name-based overloads look up the index from CompanyId, CLASSID and the name, then
        /// call the index-based overloads.
        /// </summary>
        public Int64 GetUserFieldInt64(string Name) { return GetUserFieldInt64(this.GetUserFieldIndex(Name)); }
        public DateTime GetUserFieldDateTime(string Name) { return GetUserFieldDateTime(this.GetUserFieldIndex(Name)); }
        public DateTime? GetUserFieldDateTimeNull(string Name) { return GetUserFieldDateTimeNull(this.GetUserFieldIndex(Name)); }
        public double GetUserFieldDouble(string Name) { return GetUserFieldDouble(this.GetUserFieldIndex(Name)); }
        public float GetUserFieldSingle(string Name) { return GetUserFieldSingle(this.GetUserFieldIndex(Name)); }
        public bool GetUserFieldBoolean(string Name) { return GetUserFieldBoolean(this.GetUserFieldIndex(Name)); }
        public string GetUserFieldString(string Name) { return GetUserFieldString(this.GetUserFieldIndex(Name)); }
        public void SetUserFieldInt64(string Name, Int64 value) { SetUserFieldInt64(this.GetUserFieldIndex(Name), value); }
        public void SetUserFieldDateTime(string Name, DateTime value) { SetUserFieldDateTime(this.GetUserFieldIndex(Name), value); }
        public void SetUserFieldDateTimeNull(string Name, DateTime? value) { SetUserFieldDateTimeNull(this.GetUserFieldIndex(Name), value); }
        public void SetUserFieldDouble(string Name, double value) { SetUserFieldDouble(this.GetUserFieldIndex(Name), value); }
        public void SetUserFieldSingle(string Name, float value) { SetUserFieldSingle(this.GetUserFieldIndex(Name), value); }
        public void SetUserFieldBoolean(string Name, bool value) { SetUserFieldBoolean(this.GetUserFieldIndex(Name), value); }
        public void SetUserFieldString(string Name, string value) { SetUserFieldString(this.GetUserFieldIndex(Name), value); }
        /// <summary>
        /// When no user-field data exists yet, a default value (0, MinValue, null, false, or an
        /// empty string) is ignored, so rows without custom data stay without a row. Any other
        /// value makes UserField create or unpack the row before the value is stored.
        /// </summary>
        public void SetUserFieldInt64(int index, Int64 value) { if (userFields != null) userFields.setValue(index, value); else if (value != 0 || _CustomFields != null) UserField.setValue(index, value); }
        public void SetUserFieldDateTime(int index, DateTime value) { if (userFields != null) userFields.setValue(index, value); else if (value != System.DateTime.MinValue || _CustomFields != null) UserField.setValue(index, value); }
        public void SetUserFieldDateTimeNull(int index, DateTime? value) { if (userFields != null) userFields.setValue(index, value); else if (value != null  || _CustomFields != null) UserField.setValue(index, value); }
        public void SetUserFieldDouble(int index, double value) { if (userFields != null) userFields.setValue(index, value); else if (value != 0d || _CustomFields != null) UserField.setValue(index, value); }
        public void SetUserFieldSingle(int index, float value) { if (userFields != null) userFields.setValue(index, value); else if (value != 0f || _CustomFields != null) UserField.setValue(index, value); }
        public void SetUserFieldBoolean(int index, bool value) { if (userFields != null) userFields.setValue(index, value); else if(value || _CustomFields != null) UserField.setValue(index, value); }
        public void SetUserFieldString(int index, string value) { if (userFields != null) userFields.setValue(index, value); else if (!String.IsNullOrEmpty(value) || _CustomFields != null) UserField.setValue(index, value); }
        public int UserFieldTableId() { return CLASSID; }
        public IEnumerable<Torlatec.Script.parser.UserDefinedField> UserFields { get => UserFieldDef(); }
        /// <summary>
        /// Definitions are looked up by CompanyId and CLASSID, so they depend on the company being
        /// set first.
        /// </summary>
        public TableField[] UserFieldDef()
        {
            return TableFieldDataRow.GetFieldDef(CompanyId, CLASSID);
        }
        public int GetUserFieldIndex(string Name) { return TableField.GetUserFieldIndex(CompanyId, CLASSID, Name); }
        public object GetUserField(string Name) { return TableField.GetUserField(CompanyId, CLASSID, this.UserField, Name); }
        public bool SetUserField(string Name, object value) { return TableField.SetUserField(CompanyId, CLASSID, this.UserField, Name, value); }
        /// <summary>
        /// Always goes through UserField, so it creates the row even when the value is a default,
        /// unlike the typed setters.
        /// </summary>
        public void SetUserFieldIdx(int index, object value) { this.UserField[index] = value; }
        public void SetUserFields(object[] Values) 
        {
            // Replaces the user data with a new row built from Values and drops the raw bytes, so
            // saveFields packs this row.
            userFields = new TableFieldDataRow(Values);
            _CustomFields = null; 
        }
        [Newtonsoft.Json.JsonIgnore]
        public TableFieldDataRow UserField { get { if (userFields == null) { userFields = new TableFieldDataRow(_CustomFields, CompanyId, CLASSID); _CustomFields = null; }  return userFields; } set { userFields = value; } }
        #region calculated fields
        public Double _SalesAmount
        {
            get 
            {
                // A zero quantity makes the price act as the amount. For example, price 200 with
                // discount 10 gives Round(200 * 90 / 100) = 180, and with no discount it returns
                // 200 unrounded. Price 200, quantity 3 and discount 10 give Round(200 * 3 * 90 /
                // 100) = 540.
                if (_Qty == 0)
                {
                    if (_DiscountPct == 0)
                        return _SalesPrice;
                    return GLVat.Round(_SalesPrice * (100 - _DiscountPct) / 100);
                }
                return GLVat.Round(_SalesPrice * _Qty * (100 - _DiscountPct) / 100);
            }
        }
        /// <summary>
        /// A zero quantity returns the cost price itself. Otherwise, for example, quantity 2.5 at
        /// cost 40 gives Round(100) = 100.
        /// </summary>
        public Double _CostAmount { get { return (_Qty == 0) ? _CostPrice : (GLVat.Round(_Qty * _CostPrice)); } }
        public Double _PurchaseAmount 
        {
            get 
            {
                // Without a purchase price the cost amount is used instead. Otherwise the amount
                // is computed like _CostAmount but with the purchase price.
                if (_PurchasePrice == 0)
                    return _CostAmount;
                return (_Qty == 0) ? _PurchasePrice : GLVat.Round(_Qty * _PurchasePrice);
            }
        }
        #endregion

        /// <summary>
        /// Only the first nonzero assignment takes effect; later sets are ignored while _CompanyId
        /// is nonzero.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        /// <summary>
        /// Installing raw bytes drops any unpacked row, so the bytes become the source for the
        /// getters and for saveFields.
        /// </summary>
        public void SetCustomFields(byte[] _CustomFields) { this._CustomFields = _CustomFields; this.userFields = null; }
        /// <summary>
        /// Checks only the raw bytes, so once UserField has unpacked them into a row it returns
        /// false.
        /// </summary>
        public bool HasCustomFields() { return this._CustomFields != null; }
    }
}
