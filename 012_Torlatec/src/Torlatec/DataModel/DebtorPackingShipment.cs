/*
 * Links a packing shipment model, by its code, to an order row and carries a quantity. SetMaster
 * fills that link from either a model master or a DCOrder, and Equals and GetHashCode compare on
 * the link. saveFields and loadFields stream the order row id, quantity and model code in that
 * fixed order, and only version 1 can be loaded.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public class DebtorPackingShipment : TorlatecChildEntity, TorlatecBaseEntity
    {
        public bool HasValues()
        {
            // True as soon as either link is filled; a record with only a quantity counts as
            // empty.
            return _OrderRowId != 0 || Streaming.HasValue(_Model);
        }

        public bool MasterIsSet()
        {
            return Streaming.HasValue(_Model);
        }

        public System.Type GetMaster()
        {
            return typeof(DebtorPackingShipmentModel);
        }

        /// <summary>
        /// The company id is always copied. A model master sets the code, and a DCOrder whose
        /// __DCType is 1 sets the order row id. Any other master, or any other order type, leaves
        /// both links unchanged.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            var master = MasterEntity as DebtorPackingShipmentModel;
            if (master != null)
                _Model = master._Code;
            else
            {
                var master2 = MasterEntity as DCOrder;
                if (master2?.__DCType() == 1)
                    _OrderRowId = master2.RowId;
            }
        }
        public System.Type BaseEntityType()
        {
            return typeof(DebtorPackingShipment);
        }

        public override bool Equals(object obj)
        {
            var other = obj as DebtorPackingShipment;
            if (other != null)
            {
                // When both order row ids are zero, two records with the same model code still
                // fall through to reference equality.
                if (_OrderRowId != 0 || other._OrderRowId != 0)
                    return _Model == other._Model && _OrderRowId == other._OrderRowId;
            }
            return base.Equals(obj); // Reference equals
        }

        public override int GetHashCode()
        {
            // Product of row id and code hash, so every record with order row id 0 hashes to 0.
            return _OrderRowId * Util.GetHashCode(_Model);
        }

        public const int CLASSID = 367;
        public int Version(int ClientAPIVersion)
        {
            return 1;
        }

        public int ClassId()
        {
            return CLASSID;
        }

        private int _CompanyId;
        private int _OrderRowId;
        public string _Model;
        public double _Qty;

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_OrderRowId);
            Streaming.writeMoney(_Qty, w);
            w.write(_Model);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            // The company comes from the reader, not from the stream.
            _CompanyId = r.CompanyId;

            _OrderRowId = (int)r.readNum();
            _Qty = Streaming.readMoney32(r);
            // Read order must match the write order in saveFields: number, money, then key string.
            _Model = Streaming.ReadKeyStr(r, typeof(DebtorPackingShipmentModel));
        }

        /// <summary>
        /// Only the first nonzero value sticks; later sets are ignored, though SetMaster writes the
        /// field directly.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }

        public int OrderRowId
        {
            get { return _OrderRowId; }
            set { _OrderRowId = value; }
        }
    }
}
