/*
 * A cost line that belongs either to a cost group, through the group's code, or to a creditor
 * order, through the order's row id. It holds an amount, a currency, an optional item and a flags
 * byte. That byte packs a percentage bit, a two-bit distribution type and a disable bit. SetMaster
 * fills one of the two links. saveFields and loadFields stream the fields in one order, extended
 * by the currency at version 2 and the item at version 3.
 */
#pragma warning disable CS1591
using System;
using System.Collections.Generic;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;

namespace Torlatec.DataModel
{
    public class CreditorOrderCostLine : TorlatecChildEntity
    {
        private int _CompanyId;

        protected internal int _RowId;
        int _OrderRowId;
        public string _CostGroup;
        public string _Item;
        public double _Amount;
        private byte _Flags;
        public Currencies _Currency;

        /// <summary>
        /// MasterIsSet checks only the cost-group code, while HasValues also counts a line linked
        /// to an order.
        /// </summary>
        public bool MasterIsSet() { return Streaming.HasValue(_CostGroup); }
        public bool HasValues() { return _OrderRowId != 0 || Streaming.HasValue(_CostGroup); }

        public Type GetMaster() { return typeof(CreditorOrderCost); }

        /// <summary>
        /// A cost group sets the code link and a creditor order sets the order link. For an order
        /// of any other DC type, or any other master, only the company changes.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            if (MasterEntity is CreditorOrderCost costMaster)
            {
                _CostGroup = costMaster._Code;
                _RowId = 0;
            }
            else if (MasterEntity is DCOrder order && order.__DCType() == (byte)DCType.Creditor)
            {
                _OrderRowId = order.RowId;
                _RowId = 0;
            }
        }
        public Type BaseEntityType()
        {
            return typeof(CreditorOrderCostLine);
        }

        /// <summary>
        /// When either side has a nonzero row id, both the row id and the order row id must match;
        /// otherwise only the same instance is equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is CreditorOrderCostLine e)
            {
                if (e._RowId != 0 || this._RowId != 0)
                    return this._RowId == e._RowId && this._OrderRowId == e._OrderRowId;
            }
            return this == obj;
        }
        public override int GetHashCode()
        {
            return _RowId;
        }
        /// <summary>
        /// 85 and above gives 3, 77 to 84 gives 2, and lower gives 1; loadFields rejects anything
        /// above 3.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion >= 85) return 3;
            if (ClientAPIVersion >= 77) return 2;
            return 1;
        }
        public int ClassId() { return 197; }

        public bool _IsPct
        {
            get { return (Streaming.GetValueOrDefault(_Flags) & 1) != 0; }
            set { _Flags = (byte)((Streaming.GetValueOrDefault(_Flags) & ~1) | (value ? 1 : 0)); }
        }
        /// <summary>
        /// Uses bits 2 and 3 of _Flags (mask 6). Example: setting the value 2 stores (2 &amp; 3)
        /// &lt;&lt; 1 = 4, and the getter returns (4 &amp; 6) &gt;&gt; 1 = 2. Values above 3 lose
        /// their high bits.
        /// </summary>
        public DistributeType _Distribute
        {
            get { return (DistributeType)((Streaming.GetValueOrDefault(_Flags) & 6) >> 1); }
            set { _Flags = (byte)((Streaming.GetValueOrDefault(_Flags) & ~6) | ((byte)value & 3) << 1); }
        }
        public bool _Disable
        {
            get { return (Streaming.GetValueOrDefault(_Flags) & 16) != 0; }
            set { _Flags = (byte)((Streaming.GetValueOrDefault(_Flags) & ~16) | (value ? 16 : 0)); }
        }

        /// <summary>
        /// The currency is written from version 2 and the item from version 3, as loadFields reads
        /// them.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // The order must mirror loadFields: row id, order row id, amount, flags and cost
            // group, then the versioned fields.
            w.writeNum(_RowId);
            w.writeNum(_OrderRowId);
            Streaming.writeMoney(_Amount, w);
            w.writeByte(Streaming.GetValueOrDefault(_Flags));
            w.write(_CostGroup);
            if (SaveVersion >= 2)
                w.write((byte)_Currency);
            if (SaveVersion >= 3)
                w.write(_Item);
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 3) VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            _OrderRowId = (int)r.readNum();
            _Amount = Streaming.readMoney(r);
            _Flags = Streaming.readByteNull(r);
            // The cost group is read as a CreditorOrderCost key, and the item below as an InvItem
            // key.
            _CostGroup = Streaming.ReadKeyStr(r, typeof(CreditorOrderCost));
            if (SavedWithVersion >= 2)
                _Currency = (Currencies)r.readByte();
            if (SavedWithVersion >= 3)
                _Item = Streaming.ReadKeyStr(r, typeof(InvItem));
        }

        public int CompanyId
        {
            get { return _CompanyId; }
            set { if (_CompanyId == 0) _CompanyId = value; }
        }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        public int OrderRowId { get { return _OrderRowId; } }
        public void SetFlags(byte _Flags) { this._Flags = _Flags; }
        public void SetOrderRowId(int _OrderRowId) { this._OrderRowId = _OrderRowId; }
    }
}
