/*
 * A packing shipment master record keyed by a short row number, with a code and a name. Shipments
 * and lines refer to it by that code. Equality and hashing go by row number. Streaming writes row
 * number, code, name and flags in that order. Loading looks up the cached record with the same row
 * number and hands its code and name to readString.
 */
using Torlatec.Common;
using System;

namespace Torlatec.DataModel
{
    public class DebtorPackingShipmentModel : TorlatecBaseEntity, IdKey, IRowId, IdKeyName
    {
        public System.Type BaseEntityType()
        {
            return typeof(DebtorPackingShipmentModel);
        }

        public override bool Equals(object obj)
        {
            var other = obj as DebtorPackingShipmentModel;
            if (other != null)
            {
                // Row number decides once either side has one; two records with row number 0
                // compare by reference.
                if (_RowNo != 0 || other._RowNo != 0)
                    return _RowNo == other._RowNo;
            }
            return base.Equals(obj); // Reference equals
        }

        public override int GetHashCode()
        {
            return _RowNo;
        }

        /// <summary>
        /// The setter narrows to short, so values outside the short range do not round-trip.
        /// </summary>
        public int RowId { get { return _RowNo; } set { _RowNo = (short)value; } }
        public string KeyStr
        { get { return _Code; } set { _Code = value; } }
        public string KeyName { get { return _Name; } }
        public string PropertyOfKeyStr { get { return "Code"; } }
        public DateTime UpdatedAt { get; set; }
        /// <summary>
        /// Notes and documents are never reported; setting these has no effect.
        /// </summary>
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }

        public const int CLASSID = 102;
        public int Version(int ClientAPIVersion)
        {
            return 1;
        }

        public int ClassId()
        {
            return CLASSID;
        }

        private int _CompanyId;
        private short _RowNo;
        public string _Code;
        public string _Name;
        private byte _Flags;

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeShortId(_RowNo, w);
            w.write(_Code);
            w.write(_Name);
            w.write((byte)_Flags);
        } 

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Any stored version other than 1 throws.
            if (SavedWithVersion != 1)
                throw new VersionException(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowNo = StreamingManager.readShortId(r);
            // Falls back to this object when the cache has no record of this company, type and row
            // number.
            DebtorPackingShipmentModel other = (DebtorPackingShipmentModel)Company.GetRecordFromCache(_CompanyId, typeof(DebtorPackingShipmentModel), _RowNo) ?? this;
            _Code = Streaming.readString(r, other._Code, 20);
            _Name = Streaming.readString(r, other._Name, 40);
            _Flags = r.readByte();
        }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
    }
}
