/*
 * Holds one line of an order: item, quantities, prices, dates, accounts and dimensions, user
 * fields, and a byte of bit flags. SetMaster links the line to an order, to another line or to a
 * project, and copies numbering, date, currency and the rounding flag from it. saveFields and
 * loadFields stream the line in a compact versioned format in which a 64-bit presence mask decides
 * which values follow, so the two must keep exactly the same order. User fields are held either as
 * packed bytes or as a parsed row, and UserField converts the first into the second on demand.
 * Derived classes report their order type through __DCType, which selects the class ids used for
 * storage and for user fields.
 */
using System;
using Torlatec.Common;
using static Torlatec.Script.parser;
using Torlatec.Common.Utility;
using System.Collections;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Base for the order line types; the type-specific behaviour comes from overriding __DCType,
    /// and every id lookup below goes through it.
    /// </summary>
    public abstract class DCOrderLine : ITableFieldData, TorlatecStreamableEntity
    {
        /// <summary>
        /// Defines order number from table <see cref="DCOrder"/>
        /// <summary>
        public int _OrderNumber;
        public StorageRegister StorageMove;
        #region Fields
        /// <summary>
        /// Parsed user-field row. It is built lazily from _CustomFields by the UserField getter,
        /// and after that conversion only this representation is kept.
        /// </summary>
        TableFieldDataRow userFields;

        /// <summary>
        /// Order type reported by the base __DCType. A derived line that does not override it maps
        /// to class id 0 in both id tables.
        /// </summary>
        private const byte  _DCType = 0;
        private int         _CompanyId;
        /// <summary>
        /// Row id of the line inside its order. A non-zero value makes Equals compare lines by
        /// identity instead of by content.
        /// </summary>
        protected internal  int _RowId;
        /// <summary>
        /// Row id of the master: the order's RowId, a master line's order row id, or the project's
        /// RowId for type 5 lines.
        /// </summary>
        protected internal int _OrderRowId;
        /// <summary>
        /// If greater than zero, week number
        /// <summary>
        public byte         _Week;
        /// <summary>
        /// Date of the line
        /// <summary>
        public DateTime     _Date;        
        /// <summary>
        /// Expected delivery date of the line
        /// <summary>
        public DateTime     _ExpectedDate;
        /// <summary>
        /// Date of last line change
        /// <summary>
        public DateTime     _UpdatedAt;
        /// <summary>
        /// Delivery date of the line
        /// <summary>
        public DateTime     _DeliveryDate;
        /// <summary>
        /// Bit flags. Bit 1 is invoice, 2 is delete, 4 is subtotal, 8 is round to 100, 16 is ignore
        /// blocked, 32 and 64 report finished, and 128 is serie/batch marked. The whole byte is
        /// streamed as one value.
        /// </summary>
        public byte         _Flags;
        /// <summary>
        /// Active unit of measurement. If 0, <see cref="InvItem">item</see> unit of measurement is used
        /// <summary>
        public ItemUnit     _Unit;
        /// <summary>
        /// Reference to <see cref="InvItem">Item</see>. If null, the line has no item
        /// <summary>
        public string _Item;
        /// <summary>
        /// Line number
        /// <summary>
        public double    _LineNumber;
        /// <summary>
        /// Quantity from item
        /// <summary>
        public double       _Qty;
        /// <summary>
        /// Quantity on hand to delivery.
        /// <summary>
        public double       _QtyNow;
        /// <summary>
        /// Quantity deliverd.
        /// <summary>
        public double       _QtyDelivered;
        /// <summary>
        /// Quantity invoiced.
        /// <summary>
        public double       _QtyInvoiced;
        /// <summary>
        /// Item price in the local currency
        /// <summary>
        public double       _Price;
        /// <summary>
        /// Item cost price in the local currency
        /// <summary>
        public double       _CostPrice;
        /// <summary>
        /// Amount used for the line when no amount comes from price and quantity
        /// <summary>
        public double       _AmountEntered;
        /// <summary>
        /// Discount percent
        /// <summary>
        public double       _DiscountPct;
        /// <summary>
        /// Monetary values of discount
        /// <summary>
        public double       _Discount;
        /// <summary>
        /// Streamed only under its own mask bit, which is set only for save versions 12 and above.
        /// </summary>
        public double       _SalesPrice;
        /// <summary>
        /// Text for line.
        /// <summary>
        public string       _Text;
        public string _EAN;
        /// <summary>
        /// Serie or batchnumber used.
        /// <summary>
        public string _SerieBatch;
        /// <summary>
        /// Streamed only for save version 12 and above, and capped at 20 characters when read back.
        /// </summary>
        public string _ReferenceNumber;
        /// <summary>
        /// Streamed only for save version 12 and above, and capped at 50 characters when read back.
        /// </summary>
        public string       _PostingText;
        public string       _Note;
        /// <summary>
        /// Streamed as a fixed-point number with six decimals, and only when the currency changes
        /// from the previous line in the same stream.
        /// </summary>
        public double       _ExchangeRate;
        /// <summary>
        /// Type of VAT used
        /// <summary>
        public string       _Vat;
        public string       _Project;
        public string _PrCategory;
        public string _Employee;

        public string       _PostingAccount;
        /// <summary>
        /// Saved only when _Project is also set and the save version is 14 or above. On load it is
        /// nested inside the project block.
        /// </summary>
        public string       _Task;
        public string       _PurchaseAccount;
        public string _WorkSpace;
        public string _UnitGroup;
        public string _Variant1;
        public string _Variant2;
        public string _Variant3;
        public string _Variant4;
        public string _Variant5;        
        /// <summary>
        /// The place the goods are taken out of stock
        /// <summary>
        public string       _Warehouse;
        public string       _Location;
        public StorageRegister _Storage;
        public string       _Dim1;
        public string       _Dim2;
        public string       _Dim3;
        public string _Dim4;
        public string _Dim5;
        /// <summary>
        /// Reference to another line. It is streamed when non-zero and cleared together with
        /// _CostRefTrans by ClearRef.
        /// </summary>
        public long _OrderRefLine;
        public long _CostRefTrans;
        public Currencies _Currency;

        /// <summary>
        /// Packed user-field bytes as read from the stream. They are replaced with null once
        /// UserField parses them into userFields.
        /// </summary>
        byte[] _CustomFields;
        #endregion

        /// <summary>
        /// Check if line has master reference
        /// <summary>
        public bool MasterIsSet()
        {
            // Either id is enough to count as linked, so a line that carries only an order number
            // still counts as having a master.
            return _OrderRowId != 0 || _OrderNumber != 0;
        }

        /// <summary>
        /// Set a refference to master
        /// <summary>
        /// <param name="MasterEntity">Reference to either <see cref="DCOrder">order</see>, another order line or a project</param>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {            
            // The company is copied for every kind of master, including ones that match none of
            // the branches below.
            _CompanyId = MasterEntity.CompanyId;
            // Type 5 lines take a project as master; every other type takes an order or another
            // order line.
            if (__DCType() != 5)
            {
                DCOrder order = MasterEntity as DCOrder;
                if (order != null)
                {
                    this._OrderRowId = order.RowId;
                    // The row id is reset only when linking directly to an order. The order-line
                    // branch below keeps the existing row id.
                    _RowId = 0;
                    if (_Date == DateTime.MinValue)
                        _Date = order._DeliveryDate;
                    this._OrderNumber = order._OrderNumber;
                    _Currency = order._Currency;
                    // Currency 0 takes the company's rounding setting. Any other currency rounds
                    // only when it has no decimals: CurrencyUtil.HasDecimals false sets bit 8.
                    if (_Currency != 0)
                    {
                        if (!CurrencyUtil.HasDecimals((byte)_Currency))
                            _Flags |= 8;
                        else
                            _Flags = (byte)(_Flags & (~8));
                    }
                    else
                    {
                        var comp = Company.Get(_CompanyId);
                        if (comp != null && comp.RoundTo100)
                            _Flags |= 8;
                        else
                            _Flags = (byte)(_Flags & (~8));
                    }
                    return;
                }
                // Linking to another line copies its order ids, its currency and its rounding bit
                // as they are, instead of recomputing them from the currency or the company.
                var orderLine = MasterEntity as DCOrderLine;
                if (orderLine != null)
                {
                    this._OrderRowId = orderLine._OrderRowId;
                    this._OrderNumber = orderLine._OrderNumber;
                    if (!_Date.HasValue())
                        _Date = orderLine._Date;
                    _Currency = orderLine._Currency;
                    if ((orderLine._Flags & 8) != 0)
                        _Flags |= 8;
                    else
                        _Flags = (byte)(_Flags & (~8));
                    return;
                }
            }
            else
            {
                // For any master other than a project, only the company id is taken in this
                // branch.
                var project = MasterEntity as Torlatec.DataModel.Project;
                if (project != null)
                {
                    this._OrderRowId = project.RowId;
                    var comp = Company.Get(_CompanyId);
                    if (comp != null && comp.RoundTo100)
                        _Flags |= 8;
                    else
                        _Flags = (byte)(_Flags & (~8));
                }
            }
        }

        public long _MarkingId
        {
            // Packs both ids into one 64-bit key. For example, OrderRowId 3 and RowId 7 give 3 <<
            // 32 + 7 = 12884901895.
            get { return ((long)_OrderRowId << 32) + _RowId; }
        }

        /// <summary>
        /// To allow the user to invoice line
        /// <summary>
        public bool _DoInvoice
        {
            get { return (_Flags & 1) != 0; }
            // Each setter clears its bit and then ORs it back only when the value is true, so the
            // other flag bits stay untouched.
            set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); }
        }
        /// <summary>
        /// If it is line should be deleted on save/fragment/finalize
        /// <summary>
        public bool _DeleteLine
        {
            get { return (_Flags & 2) != 0; }
            set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); }
        }
        /// <summary>
        /// If it is a subtotal, no invoicing is done
        /// <summary>
        public bool _Subtotal
        {
            get { return (_Flags & 4) != 0; }
            set { _Flags = (byte)((_Flags & ~4) | (value ? 4 : 0)); }
        }
        /// <summary>
        /// Round monetary values to nearest 100
        /// <summary>
        public bool _RoundTo100
        {
            // There is no setter. SetMaster derives this bit from the master's currency, the
            // company, or the master line.
            get { return (_Flags & 8) != 0; }
        }
        /// <summary>
        /// Ignore blocked flag on item, use it anyway
        /// <summary>
        public bool _IgnoreBlocked
        {
            get { return (_Flags & 16) != 0; }
            set { _Flags = (byte)((_Flags & ~16) | (value ? 16 : 0)); }
        }
        /// <summary>
        /// Report the order as finished
        /// </summary>
        public bool _ReportAsFinished
        {
            get { return (_Flags & 32) != 0; }
            set { _Flags = (byte)((_Flags & ~32) | (value ? 32 : 0)); }
        }
        /// <summary>
        /// Report the order as finished as well as its sub production
        /// </summary>
        public bool _ReportAsFinishedDeep
        {
            get { return (_Flags & 64) != 0; }
            set { _Flags = (byte)((_Flags & ~64) | (value ? 64 : 0)); }
        }
        /// <summary>
        /// Bit 128 of _Flags, kept with the other flags and streamed with the same byte.
        /// </summary>
        public bool _SerieBatchMarked
        {
            get { return (_Flags & 128) != 0; }
            set { _Flags = (byte)((_Flags & ~128) | (value ? 128 : 0)); }
        }
        /// <summary>
        /// Order type of the line, returns 0 here and is overridden by derived order line classes
        /// </summary>
        public virtual byte __DCType() { return _DCType; }

        public OrderType Ordertype
        {
            // Casts the numeric type code straight to OrderType, so the enum values must match the
            // codes returned by __DCType.
            get { return (OrderType)__DCType(); }
        }

        /// <summary>
        /// When either line has a row id, equality means same row id, order row id and company.
        /// Otherwise the listed content fields are compared and base.Equals must also hold.
        /// </summary>
        public override bool Equals(System.Object obj)
        {
            var otherLine = obj as DCOrderLine;
            if (otherLine == null)
                return false;
            if (otherLine._RowId != 0 || _RowId != 0)
                return otherLine._RowId == _RowId && otherLine._OrderRowId == _OrderRowId && otherLine._CompanyId == _CompanyId;
            else
                return _LineNumber == otherLine._LineNumber && _Flags == otherLine._Flags && _Qty == otherLine._Qty && 
                    _Price == otherLine._Price && _QtyNow == otherLine._QtyNow  && _DiscountPct == otherLine._DiscountPct  && _Discount == otherLine._Discount &&
                    _CompanyId == otherLine._CompanyId &&_Item == otherLine._Item && _Warehouse == otherLine._Warehouse && _Location == otherLine._Location &&
                    _Employee == otherLine._Employee && _PrCategory == otherLine._PrCategory &&
                    _Variant1 == otherLine._Variant1 && _Variant2 == otherLine._Variant2 && _Variant3 == otherLine._Variant3 && _Variant4 == otherLine._Variant4 && _Variant5 == otherLine._Variant5 &&
                    _Text == otherLine._Text && base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Multiplies the ids, so any line whose _RowId or _CompanyId is 0 hashes to 0. For
            // example, OrderRowId 4, RowId 2 and company 10 give 5 * 2 * 10 = 100.
            return (_OrderRowId + 1) * _RowId * _CompanyId;
        }

        /// <summary>
        /// Maps the client API version to the save format version. For example, API 75 gives 13 and
        /// API 81 or later gives 15. loadFields accepts only versions 11 through 15.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion >= 81)
                return 15;
            else if (ClientAPIVersion >= 77)
                return 14;
            else if (ClientAPIVersion >= 70)
                return 13;
            else if (ClientAPIVersion >= 67)
                return 12;
            else
                return 11;
        }

        public int ClassId()
        {
            return ClassIdForSQL(__DCType());
        }

        /// <summary>
        /// Storage class id per order type. Types 4 and 8 share 206, and any code not listed,
        /// including the base type 0, gives 0.
        /// </summary>
        public static int ClassIdForSQL(byte DCType)
        {
            switch (DCType)
            {
                case 1:
                    return 74;
                case 2:
                    return 75;
                case 3:
                    return 76;
                case 4:
                case 8:
                    return 206;
                case 5:
                    return 208;
                case 6:
                    return 209;
                case 7:
                    return 382;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// User-field table id per order type. This is a different grouping from ClassIdForSQL:
        /// types 1, 3, 5 and 6 share 74, types 2 and 7 share 75, and types 4 and 8 share 206.
        /// </summary>
        public static int ClassIdUserfields(byte DCType)
        {
            switch (DCType)
            {
                case 1:
                case 3:
                    return 74;
                case 2:
                    return 75;
                case 4:
                case 8:
                    return 206;
                case 5:
                case 6:
                    return 74;
                case 7:
                    return 75;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Writes the line in the format chosen by SaveVersion. A presence mask is built first,
        /// then the ids, then values in a fixed order that loadFields reads back the same way.
        /// </summary>
        public void saveFields(Torlatec.Common.CustomWriter w, int SaveVersion)
        {
            // Presence bitmap written ahead of the data. Bits above 32 are set only for save
            // version 12 and later. mask2 is not a mask: it holds the scaled exchange rate.
            long mask = 0;
            long mask2 = 0;
            // For the numeric pairs, one bit marks a whole value and another marks a value with
            // decimals. Zero sets neither bit, so nothing is written and load yields 0.
            if (_Qty != 0)
                if (_Qty.HasDecimals())
                    mask |= 1;
                else
                    mask |= 0x80000000;
            if (_CostPrice != 0)
                if (_CostPrice.HasDecimals())
                    mask |= 0x40000000;
                else
                    mask |= 2;
            if (_Price != 0)
                if (_Price.HasDecimals())
                    mask |= 0x20000000;
                else
                    mask |= 4;
            if (_DiscountPct != 0)
                mask |= 8;
            if (_Warehouse != null && _Warehouse.Length > 0)
                mask |= 16;
            // Variants are saved only when at least one is set and the line has a non-empty item.
            if (_Variant1 != null || _Variant2 != null || _Variant3 != null || _Variant4 != null || _Variant5 != null)
                if (!String.IsNullOrEmpty(_Item))
                    mask |= 32;
            if (_QtyNow != 0)
                mask |= 64;
            if (userFields != null || _CustomFields != null)
                mask |= 128;
            if (_AmountEntered != 0)
                mask |= 256;
            if (_Project != null)
                mask |= 512;
            if (_PrCategory != null)
                mask |= 1024;
            if (_Vat != null)
                mask |= 2048;
            if (_Unit != 0)
                mask |= 4096;
            // w.i1 remembers the last currency written on this writer. Consecutive lines in the
            // same currency skip it, and the reader carries the previous value forward.
            if ((byte)_Currency != w.i1)
            {
                w.i1 = (byte) _Currency;
                // The exchange rate is stored with six decimals. For example, 7.45 becomes
                // 7450000, which loadFields divides by 1000000.
                mask2 = (long) (_ExchangeRate*1000000);
                mask |= 8192;
            }
            if (_PostingAccount != null)
                mask |= 16384;
            if (_Date.HasValue())
                mask |= 32768;
            if (_Week != 0)
                mask |= 65536;
            if (_Employee != null)
                mask |= 131072;
            if (_EAN != null)
                mask |= 262144;
            if (_SerieBatch != null)
                mask |= 524288;
            if (_Dim1 != null)
                mask |= 1048576;
            if (_Dim2 != null)
                mask |= 2097152;
            if (_Dim3 != null)
                mask |= 4194304;
            if (_Dim4 != null)
                mask |= 8388608;
            if (_Dim5 != null)
                mask |= 16777216;
            if (_Note != null)
                mask |= 33554432;
            if (_QtyDelivered != 0)
                mask |= 67108864;
            if (_ExpectedDate.HasValue())
                mask |= 134217728;
            // A whole line number such as 3.0 is written as the integer 3. Fractional numbers like
            // 2.5 take the double path further down.
            if (!_LineNumber.HasDecimals() && SaveVersion >= 10)
                mask |= 0x10000000;

            if (SaveVersion >= 12)
            {
                if (_QtyInvoiced != 0)
                    mask |= 0x100000000;
                if (_ReferenceNumber != null)
                    mask |= 0x200000000;
                if (_OrderRefLine != 0)
                    mask |= 0x400000000;
                if (_CostRefTrans != 0)
                    mask |= 0x800000000;
                if (_Discount != 0 && SaveVersion >= 14)
                    mask |= 0x1000000000;
                // The task bit depends on _Project too, because the task is written and read
                // inside the project block.
                if (_Task != null && _Project != null && SaveVersion >= 14)
                    mask |= 0x2000000000;
                if (_PurchaseAccount != null)
                    mask |= 0x4000000000;
                if (_SalesPrice != 0)
                    mask |= 0x8000000000;
                if (_WorkSpace != null)
                    mask |= 0x10000000000;
                if (_PostingText != null)
                    mask |= 0x20000000000;
                if (_UnitGroup != null)
                    mask |= 0x40000000000;
                if (_DeliveryDate.HasValue())
                    mask |= 0x80000000000;
            }

            // Fixed header: the mask, then the order row id and the row id, which are always
            // present.
            w.writeNum(mask);
            w.writeNum(_OrderRowId);
            w.writeNum(_RowId);

            // The update time exists only in version 15 streams and sits right after the ids,
            // matching the version check in loadFields.
            if (SaveVersion >= 15)
                Streaming.writeSmallDateTime(_UpdatedAt, w);

            // All flag bits travel as one byte, including the rounding bit that has no setter.
            w.writeByte(_Flags);
            if ((mask & 0x10000000) != 0)
                w.writeNum((long)_LineNumber);
            else if (SaveVersion >= 14)
                StreamingManager.writeDouble(_LineNumber, w);
            else
                w.write(_LineNumber);
            if ((mask & 1) != 0)
                w.write(_Qty);
            else if ((mask & 0x80000000) != 0)
                w.writeNum((long)_Qty);
            // Whole prices are written as they are. Prices with decimals are written multiplied by
            // 1000, so 12.345 goes out as 12345 and is read back with readMoney(r, 1000).
            if ((mask & 4) != 0)
                Streaming.writeMoney(_Price, w);
            else if ((mask & 0x20000000) != 0)
                Streaming.writeMoney(_Price * 1000, w);
            if ((mask & 2) != 0)
                Streaming.writeMoney(_CostPrice, w);
            else if ((mask & 0x40000000) != 0)
                Streaming.writeMoney(_CostPrice * 1000, w);
            // The text is written unconditionally. The optional strings that follow are written
            // only when their mask bit is set.
            w.write(_Text);
            if ((mask & 262144) != 0)
                w.writeNotNullStr(_EAN);
            if ((mask & 524288) != 0)
                w.writeNotNullStr(_SerieBatch);
            if ((mask & 33554432) != 0)
                w.writeNotNullStr(_Note);
            if ((mask & 0x200000000) != 0)
                w.writeNotNullStr(_ReferenceNumber);
            if ((mask & 0x20000000000) != 0)
                w.writeNotNullStr(_PostingText);
            if ((mask & 0x400000000) != 0)
                w.writeNum(_OrderRefLine);
            if ((mask & 0x800000000) != 0)
                w.writeNum(_CostRefTrans);
            if ((mask & 8) != 0)
                Streaming.writeMoney(_DiscountPct, w);
            if ((mask & 256) != 0)
                Streaming.writeMoney(_AmountEntered, w);
            if ((mask & 0x1000000000) != 0)
                Streaming.writeMoney(_Discount, w);
            if ((mask & 0x8000000000) != 0)
                Streaming.writeMoney(_SalesPrice, w);
            if ((mask & 32768) != 0)
                Streaming.writeSmallDate(_Date, w);
            if ((mask & 134217728) != 0)
                Streaming.writeSmallDate(_ExpectedDate, w);
            if ((mask & 0x80000000000) != 0)
                Streaming.writeSmallDate(_DeliveryDate, w);
            if ((mask & 65536) != 0)
                w.writeByte(_Week);
            if ((mask & 4096) != 0)
                w.writeByte((byte)_Unit);
            if ((mask & 64) != 0)
                w.write(_QtyNow);
            if ((mask & 67108864) != 0)
                w.write(_QtyDelivered);
            if ((mask & 0x100000000) != 0)
                w.write(_QtyInvoiced);
            // The item key is written unconditionally, even when it is null.
            w.write(_Item);
            // The warehouse and location are written together, and only when the warehouse is
            // non-empty.
            if ((mask & 16) != 0)
            {
                w.write(_Warehouse);
                w.write(_Location);
            }
            // The storage register byte is written unconditionally.
            w.writeByte((byte) _Storage);
            if ((mask & 32) != 0)
            {
                // k is the index of the last non-null variant. For example, Variant1 and Variant3
                // set gives k = 3, so Variant1, a null Variant2 and Variant3 are written.
                int k;
                if (_Variant5 != null)
                    k = 5;
                else if (_Variant4 != null)
                    k = 4;
                else if (_Variant3 != null)
                    k = 3;
                else if (_Variant2 != null)
                    k = 2;
                else if (_Variant1 != null)
                    k = 1;
                else
                    k = 0;
                // Older formats have no count byte and always carry exactly Variant1 and Variant2,
                // which loadFields mirrors by assuming k = 2.
                if (SaveVersion >= 14)
                    w.writeByte((byte)k);
                else
                    k = 2;
                if (k >= 1)
                {
                    w.write(_Variant1);
                    if (k >= 2)
                    {
                        w.write(_Variant2);
                        if (k >= 3)
                        {
                            w.write(_Variant3);
                            if (k >= 4)
                            {
                                w.write(_Variant4);
                                if (k >= 5)
                                    w.write(_Variant5);
                            }
                        }
                    }
                }
            }
            if ((mask & 512) != 0)
            {
                w.writeNotNullStr(_Project);
                if ((mask & 0x2000000000) != 0)
                    w.writeNotNullStr(_Task);
            }
            if ((mask & 0x4000000000) != 0)
                w.writeNotNullStr(_PurchaseAccount);
            if ((mask & 1024) != 0)
                w.writeNotNullStr(_PrCategory);
            if ((mask & 2048) != 0)
                w.writeNotNullStr(_Vat);
            if ((mask & 16384) != 0)
                w.writeNotNullStr(_PostingAccount);
            if ((mask & 131072) != 0)
                w.writeNotNullStr(_Employee);
            if ((mask & 1048576) != 0)
                w.writeNotNullStr(_Dim1);
            if ((mask & 2097152) != 0)
                w.writeNotNullStr(_Dim2);
            if ((mask & 4194304) != 0)
                w.writeNotNullStr(_Dim3);
            if ((mask & 8388608) != 0)
                w.writeNotNullStr(_Dim4);
            if ((mask & 16777216) != 0)
                w.writeNotNullStr(_Dim5);
            if ((mask & 0x10000000000) != 0)
                w.writeNotNullStr(_WorkSpace);
            if ((mask & 0x40000000000) != 0)
                w.writeNotNullStr(_UnitGroup);
            // The currency byte and the six-decimal rate go out only when the currency differs
            // from the previous line on this writer.
            if ((mask & 8192) != 0)
            {
                w.writeByte((byte)_Currency);
                StreamingManager.writeNum(mask2, w);
            }
            // The order number comes last, before the optional user-field block.
            w.writeNum(_OrderNumber);
            if ((mask & 128) != 0)
            {
                // A parsed row is repacked against the current field definitions for the writer's
                // company. A null pack result writes a zero byte. Without a parsed row, the raw
                // bytes are copied through.
                if (this.userFields != null)
                {
                    _CompanyId = w.CompanyId;
                    var res = this.userFields.PackFieldsInStreamingManager(UserFieldDef());
                    if (res != null)
                    {
                        w.writeBytes(res);
                        res.Release();
                    }
                    else
                        w.writeByte0();
                }
                else
                    Streaming.writeBytes(_CustomFields, w);
            }
        }

        /// <summary>
        /// Reads a line written by saveFields, in the same order. Values whose mask bit is absent
        /// are reset to defaults, so a reused instance keeps nothing from a previous load.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only formats 11 through 15 are supported. Any other version goes to
            // VersionException.Exit before anything is read.
            if (SavedWithVersion < 11 || SavedWithVersion > 15)
                VersionException.Exit(this, SavedWithVersion);

            var mask = r.readNum();
            // The company comes from the reader, not from the stream, so user-field lookups
            // afterwards use the reader's company.
            _CompanyId = r.CompanyId;
            _OrderRowId = (int)r.readNum();
            _RowId = (int)r.readNum();

            if (SavedWithVersion >= 15)
                _UpdatedAt = Streaming.readSmallDateTime(r);

            _Flags = r.readByte();
            // The whole-number bit takes priority. Otherwise the version chooses the double
            // format, matching the branch used when writing.
            if ((mask & 0x10000000) != 0)
                _LineNumber = r.readNum();
            else if (SavedWithVersion >= 14)
                _LineNumber = StreamingManager.readDouble(r);
            else
                _LineNumber = r.readDouble();
            // Each numeric pair mirrors the save side. For example, bit 0x20000000 reads the price
            // with a factor of 1000, and a missing bit gives 0.
            if ((mask & 1) != 0)
                _Qty = r.readDouble();
            else if ((mask & 0x80000000) != 0)
                _Qty = r.readNum();
            else
                _Qty = 0;
            if ((mask & 4) != 0)
                _Price = Streaming.readMoney(r);
            else if ((mask & 0x20000000) != 0)
                _Price = Streaming.readMoney(r, 1000);
            else
                _Price = 0;
            if ((mask & 2) != 0)
                _CostPrice = Streaming.readMoney(r);
            else if ((mask & 0x40000000) != 0)
                _CostPrice = Streaming.readMoney(r, 1000);
            else
                _CostPrice = 0;
            // These fields are read only when their bit is set, so they are cleared first, leaving
            // them null, zero or an empty date when absent.
            _EAN = null;
            _SerieBatch = null;
            _Note = null;
            _ReferenceNumber = null;
            _PostingText = null;
            _OrderRefLine = 0;
            _CostRefTrans = 0;
            _DiscountPct = 0;
            _AmountEntered = 0;
            _Discount = 0;
            _SalesPrice = 0;
            _Date = new DateTime();
            _ExpectedDate = new DateTime();
            _DeliveryDate = new DateTime();
            _Week = 0;
            // The text is read unconditionally and capped at 1000 characters. The other strings
            // use their own caps, such as 20 for EAN and 40 for serie/batch.
            _Text = Streaming.readStringClientOrg(r, _Text, 1000);
            if ((mask & 262144) != 0)
                _EAN = Streaming.readStringClientOrg(r, _EAN, 20);
            if ((mask & 524288) != 0)
                _SerieBatch = Streaming.readStringClientOrg(r, _SerieBatch, 40);
            if ((mask & 33554432) != 0)
                _Note = Streaming.readStringClientOrg(r, _Note, 1000);
            if ((mask & 0x200000000) != 0)
                _ReferenceNumber = Streaming.readStringClientOrg(r, _ReferenceNumber, 20);
            if ((mask & 0x20000000000) != 0)
                _PostingText = Streaming.readStringClientOrg(r, _PostingText, 50);
            if ((mask & 0x400000000) != 0)
                _OrderRefLine = r.readNum();
            if ((mask & 0x800000000) != 0)
                _CostRefTrans = r.readNum();
            if ((mask & 8) != 0)
                _DiscountPct = Streaming.readMoney16(r);
            if ((mask & 256) != 0)
                _AmountEntered = Streaming.readMoney(r);
            if ((mask & 0x1000000000) != 0)
                _Discount = Streaming.readMoney32(r);
            if ((mask & 0x8000000000) != 0)
                _SalesPrice = Streaming.readMoney32(r);
            if ((mask & 32768) != 0)
                _Date = Streaming.readSmallDate(r);
            if ((mask & 134217728) != 0)
                _ExpectedDate = Streaming.readSmallDate(r);
            if ((mask & 0x80000000000) != 0)
                _DeliveryDate = Streaming.readSmallDate(r);
            if ((mask & 65536) != 0)
                _Week = r.readByte();
            if ((mask & 4096) != 0)
                _Unit = (ItemUnit)r.readByte();
            else
                _Unit = 0;
            if ((mask & 64) != 0)
                _QtyNow = r.readDouble();
            else
                _QtyNow = 0;

            if ((mask & 67108864) != 0)
                _QtyDelivered = r.readDouble();
            else
                _QtyDelivered = 0;

            if ((mask & 0x100000000) != 0)
                _QtyInvoiced = r.readDouble();
            else
                _QtyInvoiced = 0;
            // ReadKeyStr is given the referenced entity type for each key, such as InvItem,
            // InvWarehouse or GLAccount.
            _Item = Streaming.ReadKeyStr(r, typeof(InvItem));
            if ((mask & 16) != 0)
            {
                _Warehouse = Streaming.ReadKeyStr(r, typeof(InvWarehouse));
                // The location follows in the stream only inside the warehouse block. If the
                // warehouse key comes back null, the location is cleared instead of read.
                if (_Warehouse != null)
                    _Location = r.readString(_Location);
                else
                    _Location = null;
            }
            else
                _Location = _Warehouse = null;
            _Storage = (StorageRegister)r.readByte();
            if ((mask & 32) != 0)
            {
                int k;
                // Version 14 and later streams carry the variant count. Older ones always hold two
                // variants.
                if (SavedWithVersion >= 14)
                    k = r.readByte();
                else
                    k = 2;
                if (k >= 1)
                    _Variant1 = Streaming.ReadKeyStr(r, typeof(InvVariant1));
                else
                    _Variant1 = null;
                if (k >= 2)
                    _Variant2 = Streaming.ReadKeyStr(r, typeof(InvVariant2));
                else
                    _Variant2 = null;
                if (k >= 3)
                    _Variant3 = Streaming.ReadKeyStr(r, typeof(InvVariant3));
                else
                    _Variant3 = null;
                if (k >= 4)
                    _Variant4 = Streaming.ReadKeyStr(r, typeof(InvVariant4));
                else
                    _Variant4 = null;
                if (k >= 5)
                    _Variant5 = Streaming.ReadKeyStr(r, typeof(InvVariant5));
                else
                    _Variant5 = null;
            }
            else
                _Variant1 = _Variant2 = _Variant3 = _Variant4 = _Variant5 = null;
            if ((mask & 512) != 0)
            {
                _Project = Streaming.ReadKeyStr(r, typeof(Project));
                if ((mask & 0x2000000000) != 0)
                    _Task = Streaming.readStringClientOrg(r, _Task, 20);
                else
                    _Task = null;
            }
            else
                _Project = _Task = null;
            if ((mask & 0x4000000000) != 0)
                _PurchaseAccount = Streaming.ReadKeyStr(r, typeof(Creditor));
            else
                _PurchaseAccount = null;
            if ((mask & 1024) != 0)
                _PrCategory = Streaming.ReadKeyStr(r, typeof(PrCategory));
            else
                _PrCategory = null;
            if ((mask & 2048) != 0)
                _Vat = Streaming.ReadKeyStr(r, typeof(GLVat));
            else
                _Vat = null;
            
            if ((mask & 16384) != 0)
                _PostingAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            else
                _PostingAccount = null;
            if ((mask & 131072) != 0)
                _Employee = Streaming.ReadKeyStr(r, typeof(Employee));
            else
                _Employee = null;
            if ((mask & 1048576) != 0)
                _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1));
            else
                _Dim1 = null;
            if ((mask & 2097152) != 0)
                _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2));
            else
                _Dim2 = null;
            if ((mask & 4194304) != 0)
                _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));
            else
                _Dim3 = null;
            if ((mask & 8388608) != 0)
                _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4));
            else
                _Dim4 = null;
            if ((mask & 16777216) != 0)
                _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));
            else
                _Dim5 = null;
            if ((mask & 0x10000000000) != 0)
                _WorkSpace = Streaming.ReadKeyStr(r, typeof(PrWorkSpace));
            else
                _WorkSpace = null;
            if ((mask & 0x40000000000) != 0)
                _UnitGroup = Streaming.ReadKeyStr(r, typeof(InvUnitGroup));
            else
                _UnitGroup = null;
            // With no currency bit, the line takes the currency and rate last read on this reader,
            // matching the skip on the save side.
            if ((mask & 8192) != 0)
            {
                r.i1 = r.readByte();
                r.r1 = StreamingManager.readNum(r) / 1000000d;
            }
            _Currency = (Currencies) ((byte) r.i1);
            _ExchangeRate = r.r1;
            _OrderNumber = (int) r.readNum();
            // aliasSaved comes from readBytes. The parsed row is dropped for internal readers or
            // when no alias was saved, so the new bytes are used on the next access.
            if ((mask & 128) != 0)
            {
                bool aliasSaved;
                this._CustomFields = Streaming.readBytes(this._CustomFields, r, out aliasSaved);
                if (r.InternalUse || !aliasSaved)
                    userFields = null;
            }
            else
            {
                _CustomFields = null;
                userFields = null;
            }
        }

        /// <summary>
        /// Return an user field
        /// <summary>
        /// <param name="index">position of field</param>
        public Object GetUserFieldIdx(int index)
        {
            // Returns null when the line has neither a parsed row nor packed bytes. Otherwise
            // reading through UserField parses the bytes first.
            if (userFields == null)
                return _CustomFields == null ? null : UserField[index];
            else
                return userFields[index];
        }

        /// <summary>
        /// Returns an Int64 user field
        /// <summary>
        /// <param name="index">position of field</param>
        public Int64 GetUserFieldInt64(int index)
        {
            // Uses the parsed row if present, else parses packed bytes through UserField. With
            // neither, a null row is passed to the TableFieldDataRow helper.
            return TableFieldDataRow._getInt64(userFields ?? (_CustomFields == null ? null : UserField), index);
        }

        /// <summary>
        /// Returns a DateTime user field
        /// <summary>
        /// <param name="index">position of field</param>
        public DateTime GetUserFieldDateTime(int index)
        {
            return TableFieldDataRow._getDateTime(userFields ?? (_CustomFields == null ? null : UserField), index);
        }

        /// <summary>
        /// Returns a nullable DateTime user field
        /// <summary>
        /// <param name="index">position of field</param>
        public DateTime? GetUserFieldDateTimeNull(int index)
        {
            return TableFieldDataRow._getDateTimeNull(userFields ?? (_CustomFields == null ? null : UserField), index);
        }

        /// <summary>
        /// Returns a double user field
        /// <summary>
        /// <param name="index">position of field</param>
        public double GetUserFieldDouble(int index)
        {
            return TableFieldDataRow._getDouble(userFields ?? (_CustomFields == null ? null : UserField), index);
        }

        /// <summary>
        /// Returns a Single/float user field
        /// <summary>
        /// <param name="index">position of field</param>
        public Single GetUserFieldSingle(int index)
        {
            return TableFieldDataRow._getSingle(userFields ?? (_CustomFields == null ? null : UserField), index);
        }

        /// <summary>
        /// Returns a boolean user field
        /// <summary>
        /// <param name="index">position of field</param>
        public bool GetUserFieldBoolean(int index)
        {
            return TableFieldDataRow._getBoolean(userFields ?? (_CustomFields == null ? null : UserField), index);
        }

        /// <summary>
        /// Returns an string user field
        /// <summary>
        /// <param name="index">position of field</param>
        public String GetUserFieldString(int index)
        {
            return TableFieldDataRow._getString(userFields ?? (_CustomFields == null ? null : UserField), index);
        }

        /// <summary>
        /// Returns an Int64 user field
        /// <summary>
        /// <param name="index">name of field</param>
        public Int64 GetUserFieldInt64(string Name)
        {
            // Name overloads resolve the position through GetUserFieldIndex, which depends on
            // _CompanyId and the line's user-field table id.
            return GetUserFieldInt64(GetUserFieldIndex(Name));
        }

        /// <summary>
        /// Returns a DateTime user field
        /// <summary>
        /// <param name="index">name of field</param>
        public DateTime GetUserFieldDateTime(string Name)
        {
            return GetUserFieldDateTime(GetUserFieldIndex(Name));
        }

        /// <summary>
        /// Returns a nullable DateTime user field
        /// <summary>
        /// <param name="index">name of field</param>
        public DateTime? GetUserFieldDateTimeNull(string Name)
        {
            return GetUserFieldDateTimeNull(GetUserFieldIndex(Name));
        }

        /// <summary>
        /// Returns a double user field
        /// <summary>
        /// <param name="index">name of field</param>
        public double GetUserFieldDouble(string Name)
        {
            return GetUserFieldDouble(GetUserFieldIndex(Name));
        }

        /// <summary>
        /// Returns a float user field
        /// <summary>
        /// <param name="index">name of field</param>
        public float GetUserFieldSingle(string Name)
        {
            return GetUserFieldSingle(GetUserFieldIndex(Name));
        }

        /// <summary>
        /// Returns an boolean user field
        /// <summary>
        /// <param name="index">name of field</param>
        public bool GetUserFieldBoolean(string Name)
        {
            return GetUserFieldBoolean(GetUserFieldIndex(Name));
        }

        /// <summary>
        /// Returns an string user field
        /// <summary>
        /// <param name="index">name of field</param>
        public String GetUserFieldString(string Name)
        {
            return GetUserFieldString(GetUserFieldIndex(Name));
        }

        /// <summary>
        /// Sets an integer user field
        /// <summary>
        /// <param name="name">name of field</param>
        /// <param name="value">value</param>
        public void SetUserFieldInt64(string Name, Int64 value)
        {
            // Name-based setters resolve the position the same way and then use the index
            // overloads below.
            SetUserFieldInt64(GetUserFieldIndex(Name), value);
        }

        /// <summary>
        /// Sets an DateTime user field
        /// <summary>
        /// <param name="name">name of field</param>
        /// <param name="value">value</param>
        public void SetUserFieldDateTime(string Name, DateTime value)
        {
            SetUserFieldDateTime(GetUserFieldIndex(Name), value);
        }

        /// <summary>
        /// Sets a nullable DateTime user field
        /// <summary>
        /// <param name="name">name of field</param>
        /// <param name="value">value</param>
        public void SetUserFieldDateTimeNull(string Name, DateTime? value)
        {
            SetUserFieldDateTimeNull(GetUserFieldIndex(Name), value);
        }

        /// <summary>
        /// Sets a double user field
        /// <summary>
        /// <param name="name">name of field</param>
        /// <param name="value">value</param>
        public void SetUserFieldDouble(string Name, double value)
        {
            SetUserFieldDouble(GetUserFieldIndex(Name), value);
        }

        /// <summary>
        /// Sets a float user field
        /// <summary>
        /// <param name="name">name of field</param>
        /// <param name="value">value</param>
        public void SetUserFieldSingle(string Name, float value)
        {
            SetUserFieldSingle(GetUserFieldIndex(Name), value);
        }

        /// <summary>
        /// Sets an boolean user field
        /// <summary>
        /// <param name="name">name of field</param>
        /// <param name="value">value</param>
        public void SetUserFieldBoolean(string Name, bool value)
        {
            SetUserFieldBoolean(GetUserFieldIndex(Name), value);
        }

        /// <summary>
        /// Sets an string user field
        /// <summary>
        /// <param name="name">name of field</param>
        /// <param name="value">value</param>
        public void SetUserFieldString(string Name, String value)
        {
            SetUserFieldString(GetUserFieldIndex(Name), value);
        }

        /// <summary>
        /// Sets an integer user field
        /// <summary>
        /// <param name="index">position of field</param>
        /// <param name="value">value</param>
        public void SetUserFieldInt64(int index, Int64 value)
        {
            // Without any user-field data, a zero value is skipped, so no row is created just to
            // store a default. Any other value builds the row through UserField.
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }

        /// <summary>
        /// Sets an DateTime user field
        /// <summary>
        /// <param name="index">position of field</param>
        /// <param name="value">value</param>
        public void SetUserFieldDateTime(int index, DateTime value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != DateTime.MinValue || _CustomFields != null)
                UserField.setValue(index, value);
        }

        /// <summary>
        /// Sets a nullable DateTime user field
        /// <summary>
        /// <param name="index">position of field</param>
        /// <param name="value">value</param>
        public void SetUserFieldDateTimeNull(int index, DateTime? value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value.HasValue || _CustomFields != null)
                UserField.setValue(index, value);
        }

        /// <summary>
        /// Sets a double user field
        /// <summary>
        /// <param name="index">position of field</param>
        /// <param name="value">value</param>
        public void SetUserFieldDouble(int index, double value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }

        /// <summary>
        /// Sets a float user field
        /// <summary>
        /// <param name="index">position of field</param>
        /// <param name="value">value</param>
        public void SetUserFieldSingle(int index, float value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }

        /// <summary>
        /// Sets an boolean user field
        /// <summary>
        /// <param name="index">position of field</param>
        /// <param name="value">value</param>
        public void SetUserFieldBoolean(int index, bool value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value || _CustomFields != null)
                UserField.setValue(index, value);
        }

        /// <summary>
        /// Sets an string user field
        /// <summary>
        /// <param name="index">position of field</param>
        /// <param name="value">value</param>
        public void SetUserFieldString(int index, String value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (!String.IsNullOrEmpty(value) || _CustomFields != null)
                UserField.setValue(index, value);
        }

        /// <summary>
        /// Returns defined id for user fields in this type
        /// <summary>
        public int UserFieldTableId()
        {
            // Uses the user-field grouping, not the storage class id returned by ClassId.
            return ClassIdUserfields(__DCType());
        }

        /// <summary>
        /// Returns defined fields metadata for this type
        /// <summary>
        public IEnumerable<UserDefinedField> UserFields
        {
            get { return UserFieldDef(); }
        }

        /// <summary>
        /// Returns defined fields metadata for this type
        /// <summary>
        public TableField[] UserFieldDef()
        {
            // Field definitions are looked up per company and per user-field table id, so lines of
            // type 1 and 3 share the same definitions.
            return TableFieldDataRow.GetFieldDef(_CompanyId, ClassIdUserfields(__DCType()));
        }

        /// <summary>
        /// Returns an user field index based of fieldname
        /// <summary>
        /// <param name="name">name of field</param>
        public int GetUserFieldIndex(String Name)
        {
            return TableField.GetUserFieldIndex(_CompanyId, ClassIdUserfields(__DCType()), Name);
        }

        /// <summary>
        /// Returns an user value based of fieldname
        /// <summary>
        /// <param name="name">name of field</param>
        public object GetUserField(String Name)
        {
            // Goes through UserField, so calling it parses any packed bytes into a row.
            return TableField.GetUserField(_CompanyId, ClassIdUserfields(__DCType()), this.UserField, Name);
        }

        /// <summary>
        /// Sets an user field based on fieldname
        /// <summary>
        /// <param name="name">name of field</param>
        ///<param name="value">value</param>
        public bool SetUserField(String Name, object value)
        {
            return TableField.SetUserField(_CompanyId, ClassIdUserfields(__DCType()), this.UserField, Name, value);
        }

        /// <summary>
        /// Sets a value to a position in user field row
        /// <summary>
        /// <param name="index">position in list</param>
        /// <param name="value">A value</param>
        public void SetUserFieldIdx(int index, object value)
        {
            // Writes through UserField, which creates or parses the row first if needed.
            UserField[index] = value;
        }

        /// <summary>
        /// Sets whole row of data
        /// This should only be called from framework
        /// <summary>
        /// <param name="values">An array of values</param>
        public void SetUserFields(object[] Values)
        {
            // Replaces the row wholesale and drops the packed bytes, so saveFields will pack this
            // row.
            userFields = new TableFieldDataRow(Values);
            _CustomFields = null;
        }

        /// <summary>
        /// Returning a structure of user fields data
        /// </summary>
        [JsonIgnore]
        public TableFieldDataRow UserField
        {
            // Lazy conversion: the packed bytes, possibly null, are parsed once for this company
            // and table id, then released. Every later access returns the same row.
            get
            {
                if (userFields == null)
                {
                    userFields = new TableFieldDataRow(_CustomFields, _CompanyId, ClassIdUserfields(__DCType()));
                    _CustomFields = null;
                }
                return userFields;
            }
            set { userFields = value; }
        }

        /// <summary>
        /// The amount of the line financially
        /// <summary>
        public double _Amount
        {
            get
            {
                // Net unit price times quantity, with the percentage applied after. For example,
                // price 100, discount 10 and quantity 2 give 180, and 5 percent then gives 171,
                // rounded with bit 8.
                double res = (_Price - _Discount) * _Qty;
                if (res != 0)
                    if (_DiscountPct != 0)
                        return GLVat.Round(res * (100 - _DiscountPct) / 100, ((_Flags & 8) != 0));
                    else
                        return GLVat.Round(res, ((_Flags & 8) != 0));
                // When price and quantity give 0, for example with zero quantity, the manually
                // entered amount is used instead, without rounding.
                return _AmountEntered;
            }
        }

        protected DCOrderLine()
        { _DoInvoice = true; }

        /// <summary>
        /// The value of the line in the currency of the sale without vat
        /// <summary>
        public double _SalesValue
        {
            get
            {
                // Converts using the exchange rate and rounds to two decimals. For example, an
                // amount of 171 at a rate of 7.5 gives 22.8. A rate of 0 returns the amount
                // unchanged.
                if (_ExchangeRate != 0)
                    return Math.Round(_Amount / this._ExchangeRate, 2);
                else
                    return _Amount;
            }
        }

        /// <summary>
        /// The setter takes effect only while the company is still 0. Once set, later assignments
        /// are ignored.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } } //setCompnay only called internally, and should not be overwritten once set
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        public int OrderRowId { get { return _OrderRowId; } }
        /// <summary>
        /// Sets the master id directly, without the currency, date and rounding updates that
        /// SetMaster performs.
        /// </summary>
        public void SetOrderRowId(int id) { this._OrderRowId = id; }

        public void ClearRef()
        {
            // Clears both cross-references, so they are no longer streamed because their mask bits
            // stay off.
            _OrderRefLine = _CostRefTrans = 0;
        }
        /// <summary>
        /// Installs packed user-field bytes and drops any parsed row, so the next UserField access
        /// parses these bytes.
        /// </summary>
        public void SetCustomFields(byte[] _CustomFields)
        {
            this._CustomFields = _CustomFields;
            this.userFields = null;
        }
        public bool HasCustomFields()
        {
            // Reports only packed bytes. After UserField has parsed them this returns false even
            // though user-field data exists.
            return _CustomFields != null;
        }
    }
}
