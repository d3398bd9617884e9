/*
 * Streams one delivery-note line to and from a compact binary form: a bit mask first, then only
 * the fields whose bits are set. saveFields and loadFields keep the same field order and run in
 * step. Each leaves the line it handled in the writer's or reader's clientParm, and the next line
 * is encoded as changes from that one, so lines must be read in the order they were written.
 * Version chooses the stream format, and some fields exist only from certain versions.
 */
using Torlatec.Common;
using System.Linq;
using System;
using System.Collections.Generic;
using Torlatec.Common.Utility;
namespace Torlatec.DataModel
{
    public class DCDeliveryNoteLine
    {
        /// <summary>
        /// Filled only by loadFields, from the numbers that follow the serial/batch objects;
        /// saveFields takes those numbers from InvoiceSerieBatchLst instead.
        /// </summary>
        public List<string> _SerieBatchNumbers;
        public string _UserItemNumber;

        /// <summary>
        /// Taken from the reader on every load; otherwise it can be set once through CompanyId.
        /// </summary>
        protected int _CompanyId;
        public string _Item;
        public DateTime _Date;
        public int _LineNumber;
        /// <summary>
        /// Bit flags: bits 8, 16, 32 and 64 back the four properties below, and saveFields streams
        /// the value as a single byte.
        /// </summary>
        public short _Flags;
        public double _Qty;
        public double _Price;
        public double _AmountEntered;
        public double _DiscountPct, _Discount;
        public byte _Week;
        public DateTime _DateOnOrder;
        public ItemUnit _Unit;
        /// <summary>
        /// Each flag property clears its own bit and then sets it from value, leaving the other
        /// bits as they were; e.g. _Flags 0 with _PartOfBOM = true becomes 8.
        /// </summary>
        public bool _PartOfBOM { get { return (_Flags & 8) != 0; } set { _Flags = (byte)((_Flags & ~8) | (value ? 8 : 0)); } }
        public bool _HasParts { get { return (_Flags & 16) != 0; } set { _Flags = (byte)((_Flags & ~16) | (value ? 16 : 0)); } }
        public bool _HasSeriaBatch { get { return (_Flags & 32) != 0; } set { _Flags = (byte)((_Flags & ~32) | (value ? 32 : 0)); } }
        public bool _Subtotal { get { return (_Flags & 64) != 0; } set { _Flags = (byte)((_Flags & ~64) | (value ? 64 : 0)); } }
        public byte _Currency;
        public int _OrderNumber, _DeliveryNoteNumber;
        public int _InvoiceRowId;
        public string _Text, _Variant1, _Variant2, _Variant3, _Variant4, _Variant5, _Warehouse, _Location, _Employee;
        public string _DCAccount;
        public string _UnitGroup, _Dim1, _Dim2, _Dim3, _Dim4, _Dim5;
        public DateTime _ExpectedDate;
        public double _Remaining;
        public string _Note;
        public string _ReferenceNumber;
        /// <summary>
        /// An opaque byte block, streamed whole whenever it is non-null.
        /// </summary>
        protected byte[] _CustomFields;
        public InvSerieBatch[] InvoiceSerieBatchLst;

        /// <summary>
        /// Set to null by loadFields, so anything held here is dropped each time the line is
        /// reloaded.
        /// </summary>
        protected TableFieldDataRow userFields;

        /// <summary>
        /// Maps the client API version to the stream format version; e.g. client 88 gives 3 and
        /// client 76 gives 1. loadFields rejects any saved version above 5.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            return
                ClientAPIVersion >= 94 ? 5 :
                ClientAPIVersion >= 90 ? 4 :
                ClientAPIVersion >= 87 ? 3 : ClientAPIVersion >= 77 ? 2 : 1;
        }
        /// <summary>
        /// Debtor and creditor lines share class id 215; __DCType is what tells them apart.
        /// </summary>
        public int ClassId() { return 215; }

        public virtual byte __DCType() { return 0; }

        /// <summary>
        /// If either line has a nonzero line number, two lines are equal when line number, date and
        /// invoice row id all match. When both line numbers are zero, or obj is not a line, the
        /// comparison is by reference.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as DCDeliveryNoteLine;
            if (other != null)
            {
                if (_LineNumber != 0 || other._LineNumber != 0)
                    return _LineNumber == other._LineNumber && _Date == other._Date && _InvoiceRowId == other._InvoiceRowId;
            }
            return base.Equals(obj); // Reference equals
        }

        public override int GetHashCode()
        {
            return _LineNumber * _InvoiceRowId;
        }

        /// <summary>
        /// Writes the mask and then the fields it selects. When clientParm holds the previously
        /// written line, the key fields get a bit only if they changed. Otherwise a broad default
        /// mask is used. Fields outside that compared set are flagged whenever they hold a
        /// non-default value.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            long Mask;
            var other = w.clientParm as DCDeliveryNoteLine;
            if (other != null)
            {
                // Delta mode: a clear bit tells loadFields to copy the value from its own previous
                // line.
                Mask = 0;
                if (_Item != other._Item) Mask |= 1;
                if (_Flags != other._Flags) Mask |= 4;
                if (_Date != other._Date) Mask |= 8;
                if (_OrderNumber != other._OrderNumber) Mask |= 16;
                if (_DeliveryNoteNumber != other._DeliveryNoteNumber) Mask |= 32;
                if (_InvoiceRowId != other._InvoiceRowId) Mask |= 64;
                if (!StreamingManager.equal(_Text, other._Text)) Mask |= 128;
                if (_DiscountPct != other._DiscountPct) Mask |= 0x400;
                if (_Currency != other._Currency) Mask |= 0x800;
                if (_Unit != other._Unit) Mask |= 0x200000L;
                // The variant bit is set on every delta save, so variants are always written when
                // there is a previous line.
                Mask |= 0x4000;
                // Warehouse and location share one bit and always travel together.
                if (_Warehouse != other._Warehouse || _Location != other._Location) Mask |= 0x8000;
                if (_Dim1 != other._Dim1) Mask |= 0x400000L;
                if (_Dim2 != other._Dim2) Mask |= 0x800000L;
                if (_Dim3 != other._Dim3) Mask |= 0x1000000L;
                if (_Dim4 != other._Dim4) Mask |= 0x2000000L;
                if (_Dim5 != other._Dim5) Mask |= 0x4000000L;
                if (_Employee != other._Employee) Mask |= 0x8000000L;
                // _DCAccount exists in the stream only from version 4, so at older versions a
                // change to it is not recorded.
                if (_DCAccount != other._DCAccount && SaveVersion >= 4) Mask |= 0x100000000000L;
            }
            else
            {
                // With no previous line, the default mask selects item, flags, date, order,
                // delivery note, invoice row, text, discount percent, currency, variants,
                // warehouse, unit, the five dimensions and employee, so the first line carries all
                // of them.
                Mask = 0xfe1ccffL;
                if (_Employee != null) Mask |= 0x8000000L;
                if (Util.HasValue(_DCAccount) && SaveVersion >= 4) Mask |= 0x100000000000L;
            }
            // Quantity uses one of two bits. When HasDecimals reports none, as for 3.0, bit 0x100
            // is set and the value goes out as an integer. A value like 2.5 sets 0x200 and goes
            // out as a double. Zero sets neither bit, and loadFields reads that back as 0.
            if (_Qty != 0d)
            {
                if (!StreamingManager.HasDecimals(_Qty))
                    Mask |= 0x100L;
                else
                    Mask |= 0x200;
            }
            // These fields are not compared with the previous line. loadFields clears them before
            // reading, so each one is written whenever it holds a value.
            if (Util.HasValue(Streaming.GetValueOrDefault(_DateOnOrder))) Mask |= 0x20000;
            if (Streaming.GetValueOrDefault(_Week) != 0) Mask |= 0x40000;
            if (Streaming.GetValueOrDefault(_AmountEntered) != 0d) Mask |= 0x80000;
            if (_Note != null) Mask |= 0x10000000L;
            if (Util.HasValue(Streaming.GetValueOrDefault(_ExpectedDate))) Mask |= 0x80000000L;
            if (InvoiceSerieBatchLst != null) Mask |= 0x20000000L;
            if (_CustomFields != null) Mask |= 0x0000000100000000L;
            if (Streaming.GetValueOrDefault(_Remaining) != 0d)
                Mask |= 0x0000002000000000L;
            if (_UserItemNumber != null)
                Mask |= 0x10000000000L;
            if (_ReferenceNumber != null)
                Mask |= 0x20000000000L;
            if (Streaming.GetValueOrDefault(_Discount) != 0d) Mask |= 0x80000000000L;
            // The unit group is written only from version 5.
            if (_UnitGroup != null && SaveVersion >= 5) Mask |= 0x200000000000L;

            // The mask goes first because loadFields needs it to know which fields follow.
            w.writeNum(Mask);
            if ((Mask & 0x100L) != 0)
                w.writeNum((long)_Qty);
            else if ((Mask & 0x200) != 0)
                w.write(_Qty);
            if ((Mask & 0x04) != 0) w.write((byte)_Flags);
            if ((Mask & 0x20000) != 0) Streaming.writeSmallDate(Streaming.GetValueOrDefault(_DateOnOrder), w);
            if ((Mask & 0x40000) != 0) w.write(_Week);
            // Price, currency, discount percent, amount entered and discount are in the stream
            // only from version 3.
            if (SaveVersion >= 3)
            {
                // Price has no mask bit and is written at every version from 3, scaled by 100;
                // e.g. 12.34 goes out as 1234 and loadFields divides it by 100.
                StreamingManager.writeDouble(_Price * 100, w);

                if ((Mask & 0x800) != 0) w.writeByte(Streaming.GetValueOrDefault(_Currency));
                if ((Mask & 0x400) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_DiscountPct), w);
                if ((Mask & 0x00080000) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_AmountEntered), w);
                if ((Mask & 0x80000000000L) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_Discount), w);
            }

            if ((Mask & 1) != 0) w.write(_Item);
            // An empty or null warehouse becomes a single zero byte, with no location after it.
            if ((Mask & 0x00008000) != 0)
            {
                if (!string.IsNullOrEmpty(_Warehouse))
                {
                    // if no warehouse then no location either
                    w.write(_Warehouse);
                    w.write(_Location);
                }
                else
                    w.writeByte0();
            }
            if ((Mask & 0x4000) != 0)
            {
                // cnt is the position of the last non-null variant, so a null earlier variant is
                // still written when a later one is set; e.g. with only _Variant3 set, cnt is 3
                // and variants 1 to 3 are written.
                int cnt =
                    _Variant5 != null ? 5 :
                    _Variant4 != null ? 4 :
                    _Variant3 != null ? 3 :
                    _Variant2 != null ? 2 :
                    _Variant1 != null ? 1 : 0;
                // Version 1 has no count byte and always carries two variants, as loadFields
                // reads it.
                if (SaveVersion >= 2)
                    w.write((byte)cnt);
                else
                    cnt = 2;
                if (cnt >= 1)
                {
                    w.write(_Variant1);
                    if (cnt >= 2)
                    {
                        w.write(_Variant2);
                        if (cnt >= 3)
                        {
                            w.write(_Variant3);
                            if (cnt >= 4)
                            {
                                w.write(_Variant4);
                                if (cnt >= 5)
                                    w.write(_Variant5);
                            }
                        }
                    }
                }
            }
            if ((Mask & 0x8000000) != 0) w.write(_Employee);
            if ((Mask & 0x400000) != 0) w.write(_Dim1);
            if ((Mask & 0x800000) != 0) w.write(_Dim2);
            if ((Mask & 0x1000000) != 0) w.write(_Dim3);
            if ((Mask & 0x2000000) != 0) w.write(_Dim4);
            if ((Mask & 0x4000000) != 0) w.write(_Dim5);

            // The unit group comes before the unit code, in the same order loadFields reads them.
            if ((Mask & 0x200000000000L) != 0) w.write(_UnitGroup);
            if ((Mask & 0x200000) != 0) w.write((byte)_Unit);
            if ((Mask & 0x100000000000L) != 0) w.write(_DCAccount);

            if ((Mask & 8) != 0) Streaming.writeSmallDate(_Date, w);
            if ((Mask & 0x10) != 0) w.writeNum(_OrderNumber);
            if ((Mask & 0x20) != 0) w.writeNum(_DeliveryNoteNumber);
            if ((Mask & 0x40) != 0) w.writeNum(_InvoiceRowId);
            if ((Mask & 0x80) != 0) w.write(_Text);
            if ((Mask & 0x10000000) != 0) w.writeNotNullStr(_Note);
            if ((Mask & 0x20000000) != 0)
            {
                // The batch objects are streamed first, followed by their count and numbers, and
                // loadFields reads them in that order at every version.
                w.ToStream(InvoiceSerieBatchLst, false);
                StreamingManager.writeNum(InvoiceSerieBatchLst.Count(), w);
                foreach (var x in InvoiceSerieBatchLst)
                    w.write(x._Number);
            }
            if ((Mask & 0x80000000) != 0) Streaming.writeSmallDate(_ExpectedDate, w);
            if ((Mask & 0x0000000100000000) != 0) Streaming.writeBytes(this._CustomFields, w);
            // The line number has no mask bit and is written on every save, after the custom
            // fields.
            w.writeNum(_LineNumber);
            if ((Mask & 0x0000002000000000) != 0) w.write(_Remaining);
            if ((Mask & 0x10000000000) != 0) w.writeNotNullStr(_UserItemNumber);
            if ((Mask & 0x20000000000) != 0) w.writeNotNullStr(_ReferenceNumber);
            // Makes this line the base for the next line's delta.
            w.clientParm = this;
        }

        /// <summary>
        /// Reads in exactly the order saveFields writes. A delta field with no bit falls back to
        /// the previous line in clientParm, or to this object's own values for the first line. The
        /// other fields are reset first and filled only when their bit is set.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 5)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            // With no previous line, other is this object, so an absent bit keeps the field's
            // current value.
            var other = (r.clientParm as DCDeliveryNoteLine) ?? this;
            long Mask = r.readNum();
            // These non-delta fields are reset because an absent bit means the writer had nothing
            // to send for them.
            _ExpectedDate = DateTime.MinValue;
            _DateOnOrder = DateTime.MinValue;
            _Week = 0;
            _Discount = 0d;
            _Note = null;
            _Remaining = 0d;
            _UserItemNumber = null;
            _ReferenceNumber = null;
            _CustomFields = null;
            _SerieBatchNumbers = null;
            this.InvoiceSerieBatchLst = null;

            if ((Mask & 0x100L) != 0)
                _Qty = r.readNum();
            else if ((Mask & 0x200) != 0)
                _Qty = r.readDouble();
            else
                _Qty = 0;
            if ((Mask & 0x04) != 0)
                _Flags = r.readByte();
            else
                _Flags = other._Flags;
            if ((Mask & 0x00020000) != 0)
                _DateOnOrder = Streaming.readSmallDateNull(r);
            if ((Mask & 0x00040000) != 0)
                _Week = Streaming.readByteNull(r);
            if (SavedWithVersion >= 3)
            {
                // Read at every version from 3 with no mask check, matching the unconditional
                // write.
                _Price = StreamingManager.readDouble(r) / 100d;
                if ((Mask & 0x0800) != 0)
                    _Currency = Streaming.readByteNull(r);
                else
                    _Currency = other._Currency;

                if ((Mask & 0x0400) != 0)
                    _DiscountPct = Streaming.readMoney16Null(r);
                else
                    _DiscountPct = other._DiscountPct;

                if ((Mask & 0x00080000) != 0)
                    _AmountEntered = Streaming.readMoneyNull(r);

                if ((Mask & 0x80000000000L) != 0)
                    _Discount = Streaming.readMoney32Null(r);
            }

            if ((Mask & 1) != 0)
                _Item = Streaming.ReadKeyStr(r, typeof(InvItem));
            else
                _Item = other._Item;

            if ((Mask & 0x00008000) != 0)
            {
                _Warehouse = Streaming.ReadKeyStr(r, typeof(InvWarehouse));
                // A location is read only after a warehouse key, matching the lone zero byte
                // written for an empty warehouse.
                if (_Warehouse != null)
                    _Location = r.readString(_Location);
                else
                    _Location = null;
            }
            else
            {
                _Warehouse = other._Warehouse;
                _Location = other._Location;
            }
            if ((Mask & 0x4000) != 0)
            {
                // All variants are cleared first, so the slots above the streamed count stay null.
                _Variant1 = _Variant2 = _Variant3 = _Variant4 = _Variant5 = null;
                int cnt;
                if (SavedWithVersion >= 2)
                    cnt = r.readByte();
                else
                    cnt = 2;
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
            else if (other != null)
            {
                _Variant1 = other._Variant1;
                _Variant2 = other._Variant2;
                _Variant3 = other._Variant3;
                _Variant4 = other._Variant4;
                _Variant5 = other._Variant5;
            }
            else
                _Variant1 = _Variant2 = _Variant3 = _Variant4 = _Variant5 = null;

            if ((Mask & 0x8000000) != 0)
                _Employee = Streaming.ReadKeyStr(r, typeof(Employee));
            else
                _Employee = other._Employee;

            if ((Mask & 0x400000) != 0)
                _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1));
            else
                _Dim1 = other._Dim1;

            if ((Mask & 0x800000) != 0)
                _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2));
            else
                _Dim2 = other._Dim2;

            if ((Mask & 0x1000000) != 0)
                _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));
            else
                _Dim3 = other._Dim3;

            if ((Mask & 0x2000000) != 0)
                _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4));
            else
                _Dim4 = other._Dim4;

            if ((Mask & 0x4000000) != 0)
                _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));
            else
                _Dim5 = other._Dim5;

            // Unlike the delta fields, an absent unit-group bit clears the value instead of
            // copying it from the previous line.
            if ((Mask & 0x200000000000L) != 0)
                _UnitGroup = Streaming.ReadKeyStr(r, typeof(InvUnitGroup));
            else
                _UnitGroup = null;

            if ((Mask & 0x200000) != 0)
                _Unit = (ItemUnit)r.readByte();
            else
                _Unit = other._Unit;
            // A __DCType of 2 reads the account as a Creditor key; any other value reads it as a
            // Debtor key.
            if ((Mask & 0x100000000000L) != 0)
                _DCAccount = Streaming.ReadKeyStr(r, __DCType() == 2 ? typeof(Creditor) : typeof(Debtor));
            else
                _DCAccount = other._DCAccount;

            userFields = null;
            if ((Mask & 8) != 0)
                _Date = Streaming.readSmallDate(r);
            else
                _Date = other._Date;
            if ((Mask & 0x10) != 0)
                _OrderNumber = (int)r.readNum();
            else
                _OrderNumber = other._OrderNumber;
            if ((Mask & 0x20) != 0)
                _DeliveryNoteNumber = (int)r.readNum();
            else
                _DeliveryNoteNumber = other._DeliveryNoteNumber;
            if ((Mask & 0x40) != 0)
                _InvoiceRowId = (int)r.readNum();
            else
                _InvoiceRowId = other._InvoiceRowId;
            if ((Mask & 0x80) != 0)
                _Text = r.readString();
            else
                _Text = other._Text;
            if ((Mask & 0x10000000) != 0)
                _Note = r.readString();
            if ((Mask & 0x20000000) != 0)
            {
                // The array holds the streamed batch objects, and the numbers that follow go into
                // _SerieBatchNumbers. The loop runs len times, so a count of 0 gives an empty
                // list.
                this.InvoiceSerieBatchLst = (InvSerieBatch[])r.ToArray(typeof(InvSerieBatch));
                int len = (int)r.readNum();
                _SerieBatchNumbers = new List<string>();
                while ((--len) >= 0)
                {
                    _SerieBatchNumbers.Add(r.readString());
                }
            }
            if ((Mask & 0x80000000) != 0)
                _ExpectedDate = Streaming.readSmallDateNull(r);
            if ((Mask & 0x0000000100000000) != 0)
                _CustomFields = Streaming.readBytes(r);
            // Always present, because saveFields writes it on every save.
            _LineNumber = (int)r.readNum();
            if ((Mask & 0x0000002000000000) != 0)
                _Remaining = r.readDouble();
            if ((Mask & 0x10000000000) != 0)
                _UserItemNumber = r.readString();
            if ((Mask & 0x20000000000) != 0)
                _ReferenceNumber = r.readString();
            // Makes this line the base for decoding the next one.
            r.clientParm = this;
        }

        /// <summary>
        /// The setter takes effect only while the id is zero, so the first assignment wins;
        /// loadFields bypasses it and overwrites the id from the reader.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
    }
}
