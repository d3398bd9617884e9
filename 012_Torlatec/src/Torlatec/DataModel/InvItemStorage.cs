/*
 * Records the quantities of one inventory item at a warehouse, an optional location and up to five
 * variant levels, and streams them in a compact form. saveFields writes a column mask first, where
 * each bit says whether a field follows, and loadFields reads the mask and then fills or clears
 * each field to match. From version 5 the mask is a variable-length number. The item key can then
 * be left out when it equals the item of the record streamed just before, which both sides track
 * through clientParm, so reading must see records in the order they were written.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Inventory item storage. Contains information about a specific product at a specific warehouse or location
    /// </summary>
    public class InvItemStorage : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public const int CLASSID = 134;
        int _CompanyId;
        public string _Variant1;
        public string _Variant2;
        public string _Variant3;
        public string _Variant4;
        public string _Variant5;
        public string _Item;
        public string _Warehouse;
        public string _Location;
        public double _Qty;
        public double _QtyReserved;
        public double _QtyOrdered;
        public double _MinStockLevel;
        public double _MaxStockLevel;
        public bool MasterIsSet() { return Streaming.HasValue(_Item); }
        public Type GetMaster() { return typeof(InvItem); }
        /// <summary>
        /// The company is copied from any master, but the item key only when the master is an
        /// InvItem.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            var m = MasterEntity as InvItem;
            if (m != null)
                _Item = m._Item;
        }

        public Type BaseEntityType() { return typeof(InvItemStorage); }
        public override bool Equals(object obj)
        {
            var inv = obj as InvItemStorage;
            // Item, warehouse, location and all five variants decide equality once the other
            // record's item has a value; otherwise base equality applies.
            if (inv != null && Streaming.HasValue(inv._Item))
                return _Item == inv._Item && _Warehouse == inv._Warehouse && _Location == inv._Location && _Variant1 == inv._Variant1 && _Variant2 == inv._Variant2 && _Variant3 == inv._Variant3 && _Variant4 == inv._Variant4 && _Variant5 == inv._Variant5;
            return base.Equals(obj);
        }
        public override int GetHashCode()
        {
            var hash = Util.GetHashCode(_Item);
            hash *= Util.GetHashCode(_Warehouse);
            hash *= Util.GetHashCode(_Location);
            hash *= Util.GetHashCode(_Variant1);
            hash *= Util.GetHashCode(_Variant2);
            hash *= Util.GetHashCode(_Variant3);
            hash *= Util.GetHashCode(_Variant4);
            hash *= Util.GetHashCode(_Variant5);
            return hash;
        }

        public int Version(int ClientAPIVersion)
        {
            // ClientAPIVersion below 77 gets 3, 77 to 87 gets 4, and 88 or above gets 5.
            return ClientAPIVersion < 88 ? (ClientAPIVersion < 77 ? 3 : 4) : 5;
        }
        public int ClassId() { return CLASSID; }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            int col;
            // Each call records itself on the writer, so the next record can compare its item
            // against this one.
            var prevrec = w.clientParm as InvItemStorage;
            w.clientParm = this;
            // Bit 0x100 means the item key is written. It is dropped only in version 5 when the
            // previous record has the same item. Example: two consecutive rows for item A write A
            // once, and the second row's mask lacks 0x100.
            if (SaveVersion < 5 || prevrec == null || prevrec._Item != _Item)
                col = 0x100;
            else
                col = 0;
            // A location is only flagged inside a warehouse, so a location with no warehouse is
            // not written.
            if (_Warehouse != null)
            {
                col |= 0x1;
                if (_Location != null)
                    col |= 0x2;
            }
            if (_Item != null)
            {
                // Variant bit 0x20 is set only when there is an item, so variants on a record with
                // a null item are not written.
                if (_Variant1 != null || _Variant2 != null || _Variant3 != null || _Variant4 != null || _Variant5 != null)
                    col |= 0x20;
            }
            if (_Qty != 0) col |= 0x4;
            if (_QtyReserved != 0) col |= 0x8;
            if (_QtyOrdered != 0) col |= 0x10;
            if (Streaming.GetValueOrDefault(_MinStockLevel) != 0) col |= 0x40;
            if (Streaming.GetValueOrDefault(_MaxStockLevel) != 0) col |= 0x80;

            if (SaveVersion >= 5)
                w.writeNum(col);
            else
                w.writeByte((byte)col);
            if ((col & 0x100) != 0)
                w.write(_Item);
            if ((col & 0x1) != 0)
                w.writeNotNullStr(_Warehouse);
            if ((col & 0x2) != 0)
                w.writeNotNullStr(_Location);
            if ((col & 0x20) != 0)
            {
                int v;

                // v is the highest variant level that is set, and lower levels are written even
                // when null. Example: with only _Variant3 set, v is 3 and the writer sends null,
                // null, then the value.
                if (_Variant5 != null)
                    v = 5;
                else if (_Variant4 != null)
                    v = 4;
                else if (_Variant3 != null)
                    v = 3;
                else if (_Variant2 != null)
                    v = 2;
                else if (_Variant1 != null)
                    v = 1;
                else
                    v = 0;
                // Versions before 4 carry no level count and always write exactly two levels, so
                // variants 3 to 5 are not sent.
                if (SaveVersion >= 4)
                    w.writeByte((byte)v);
                else
                    v = 2;

                if (v >= 1) Streaming.writeString(_Variant1, w);
                if (v >= 2) Streaming.writeString(_Variant2, w);
                if (v >= 3) Streaming.writeString(_Variant3, w);
                if (v >= 4) Streaming.writeString(_Variant4, w);
                if (v >= 5) Streaming.writeString(_Variant5, w);
            }

            if ((col & 0x4) != 0)
                Streaming.writeMoney(_Qty * 100, w);

            if ((col & 0x8) != 0)
                Streaming.writeMoney(_QtyReserved * 100, w);

            if ((col & 0x10) != 0)
                Streaming.writeMoney(_QtyOrdered * 100, w);

            if ((col & 0x40) != 0)
                Streaming.writeMoney(Streaming.GetValueOrDefault(_MinStockLevel), w);

            if ((col & 0x80) != 0)
                Streaming.writeMoney(Streaming.GetValueOrDefault(_MaxStockLevel), w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only versions 3 to 5 are readable.
            if (SavedWithVersion < 3 || SavedWithVersion > 5)
                VersionException.Exit(this, SavedWithVersion);

            var prevRecord = r.clientParm as InvItemStorage;
            r.clientParm = this;

            _CompanyId = r.CompanyId;

            int col;
            if (SavedWithVersion >= 5)
                col = (int)r.readNum();
            else
                col = (int)r.readByte() | 0x100;

            if ((col & 0x100) != 0)
                _Item = Streaming.ReadKeyStr(r, typeof(InvItem));
            else
                _Item = prevRecord._Item;

            // The location is read only inside a warehouse, mirroring the writer. Missing parts
            // are reset to null.
            if ((col & 0x1) != 0)
            {
                _Warehouse = Streaming.ReadKeyStr(r, typeof(InvWarehouse));
                if ((col & 0x2) != 0)
                    _Location = r.readString(_Location);
                else
                    _Location = null;
            }
            else
                _Warehouse = _Location = null;

            // Each field missing from the mask is reset, so a reused instance keeps no value from
            // an earlier row.
            _Variant1 = _Variant2 = _Variant3 = _Variant4 = _Variant5 = null;
            if ((col & 0x20) != 0)
            {
                int r2;
                if (SavedWithVersion >= 4)
                    r2 = (int)r.readByte();
                else
                    r2 = 2;

                if (r2 >= 1) _Variant1 = Streaming.ReadKeyStr(r, typeof(InvVariant1));
                if (r2 >= 2) _Variant2 = Streaming.ReadKeyStr(r, typeof(InvVariant2));
                if (r2 >= 3) _Variant3 = Streaming.ReadKeyStr(r, typeof(InvVariant3));
                if (r2 >= 4) _Variant4 = Streaming.ReadKeyStr(r, typeof(InvVariant4));
                if (r2 >= 5) _Variant5 = Streaming.ReadKeyStr(r, typeof(InvVariant5));
            }

            _Qty = _QtyReserved = _QtyOrdered = 0;
            if ((col & 0x4) != 0)
                _Qty = Streaming.readMoney(r) / 100;

            if ((col & 0x8) != 0)
                _QtyReserved = Streaming.readMoney(r) / 100;

            if ((col & 0x10) != 0)
                _QtyOrdered = Streaming.readMoney(r) / 100;

            if ((col & 0x40) != 0)
                _MinStockLevel = Streaming.readMoney32(r);
            else
                _MinStockLevel = 0;

            if ((col & 0x80) != 0)
                _MaxStockLevel = Streaming.readMoney32(r);
            else
                _MaxStockLevel = 0;
        }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
    }
}
