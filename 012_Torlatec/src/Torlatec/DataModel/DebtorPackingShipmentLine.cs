/*
 * Describes one packaging line of a packing shipment model: weight, packaging category, type,
 * waste sorting, rate level, optional text and a flags byte whose low two bits hold the payment
 * grouping. The stream is delta-encoded against the previous line. Writer and reader keep the last
 * handled line in clientParm, and a leading mask byte marks which fields are present. Fields equal
 * to the previous line are left out. Lines must therefore be loaded in the same sequence they were
 * saved. Equality and hashing go by row id.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public class DebtorPackingShipmentLine : TorlatecChildEntity, TorlatecBaseEntity
    {
        public bool MasterIsSet()
        {
            return Util.HasValue(_Model);
        }

        public System.Type GetMaster()
        {
            return typeof(DebtorPackingShipmentModel);
        }

        /// <summary>
        /// A model master sets the code and resets the row id to 0, so the line no longer matches
        /// its former row. Any other master only copies the company id.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            var master = MasterEntity as DebtorPackingShipmentModel;
            if (master != null)
            {
                _Model = master._Code;
                _RowId = 0;
            }
        }

        public System.Type BaseEntityType()
        {
            return typeof(DebtorPackingShipmentLine);
        }

        public override bool Equals(object obj)
        {
            var other = obj as DebtorPackingShipmentLine;
            if (other != null)
            {
                // Once either side has a row id, only row ids are compared. Two unsaved lines are
                // equal only if they are the same object.
                if (_RowId != 0 || other._RowId != 0)
                    return _RowId == other._RowId;
            }
            return base.Equals(obj); // Reference equals
        }

        public override int GetHashCode()
        {
            return _RowId;
        }

        public const int CLASSID = 366;
        public int Version(int ClientAPIVersion)
        {
            return 1;
        }

        public int ClassId()
        {
            return CLASSID;
        }

        private int _RowId;
        private int _CompanyId;
        public double _Weight;
        public InvPackagingCategoryEnum _Category;
        public InvPackagingType _Packaging;
        public InvPackagingWasteSortingType _WasteSorting;
        public InvPackagingRateLevel _PackagingRateLevel;
        public byte _Flags;
        public string _Model;
        public string _Text;
        public PackagingConsumer _PaymentGrouping
        {
            get
            {
                // Masks the low two bits, so _Flags 6 gives grouping 2.
                return (PackagingConsumer)((Streaming.GetValueOrDefault(_Flags) & 3));
            }
            set
            {
                // Keeps the upper six bits: _Flags 5 set to 2 gives (5 & ~3) | 2 = 6. Bits of the
                // value above the low two are ORed in as well.
                _Flags = (byte)((_Flags & ~3) | (int)value);
            }
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // The line written just before on this writer, or null for the first line, in which
            // case every field bit is set.
            DebtorPackingShipmentLine other = w.clientParm as DebtorPackingShipmentLine;
            int mask;
            if (other != null)
            {
                mask = 0;
                // Bit 1 is never used, because weight and row id are always written.
                if (other._Model != _Model) mask |= (1 << 0);
                if (other._Category != _Category) mask |= (1 << 2);
                if (other._Packaging != _Packaging) mask |= (1 << 3);
                if (other._WasteSorting != _WasteSorting) mask |= (1 << 4);
                if (other._PackagingRateLevel != _PackagingRateLevel) mask |= (1 << 5);
                if (other._Flags != _Flags) mask |= (1 << 7);
            }
            else
                mask = (1 << 0) | (1 << 2) | (1 << 3) | (1 << 4) | (1 << 5) | (1 << 7);
            // The text bit depends only on this line: text is written whenever it is non-null,
            // never inherited from the previous line.
            if (_Text != null)
                mask |= (1 << 6);
            w.writeByte((byte)mask);
            w.writeNum(_RowId);
            if ((mask & (1 << 0)) != 0) w.write(_Model);
            // Stored as a whole number of ten-thousandths, so a weight of 2.5 is written as 25000
            // and read back as 2.5.
            w.writeNum(NumberConvert.ToLong(_Weight * 10000));
            if ((mask & (1 << 2)) != 0) w.writeByte((byte)_Category);
            if ((mask & (1 << 3)) != 0) w.writeByte((byte)_Packaging);
            if ((mask & (1 << 4)) != 0) w.writeByte((byte)_WasteSorting);
            if ((mask & (1 << 5)) != 0) w.writeByte((byte)_PackagingRateLevel);
            if ((mask & (1 << 6)) != 0) w.writeNotNullStr(_Text);
            if ((mask & (1 << 7)) != 0) w.writeByte(Streaming.GetValueOrDefault(_Flags));

            // Makes this line the reference for the next saveFields call on the same writer.
            w.clientParm = this;
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            // Without a previous line, fields missing from the stream keep this object's current
            // values.
            DebtorPackingShipmentLine other = r.clientParm as DebtorPackingShipmentLine ?? this;
            _CompanyId = r.CompanyId;
            byte mask = r.readByte();
            _RowId = (int)r.readNum();
            // Each bit test mirrors the matching write in saveFields; a cleared bit copies the
            // value from the previous line.
            if ((mask & (1 << 0)) != 0) _Model = Streaming.ReadKeyStr(r, typeof(DebtorPackingShipmentModel));
            else _Model = other._Model;

            _Weight = r.readNum() / 10000d;
            if ((mask & (1 << 2)) != 0) _Category = (InvPackagingCategoryEnum)r.readByte();
            else _Category = other._Category;
            if ((mask & (1 << 3)) != 0) _Packaging = (InvPackagingType)r.readByte();
            else _Packaging = other._Packaging;
            if ((mask & (1 << 4)) != 0) _WasteSorting = (InvPackagingWasteSortingType)r.readByte();
            else _WasteSorting = other._WasteSorting;
            if ((mask & (1 << 5)) != 0) _PackagingRateLevel = (InvPackagingRateLevel)r.readByte();
            else _PackagingRateLevel = other._PackagingRateLevel;
            if ((mask & (1 << 6)) != 0) _Text = Streaming.readString(r, 100);
            else _Text = null;
            if ((mask & (1 << 7)) != 0) _Flags = Streaming.readByteNull(r);
            else _Flags = other._Flags;
            // Must stay last so the next line on this reader resolves its omitted fields against
            // this one.
            r.clientParm = this;
        }

        public int RowId
        {
            get { return _RowId; }
            set { _RowId = value; }
        }

        /// <summary>
        /// Only the first nonzero value sticks; later sets are ignored.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
    }
}
