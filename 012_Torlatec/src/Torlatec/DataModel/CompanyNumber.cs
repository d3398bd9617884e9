/*
 * Holds a per-company number keyed by its CompanyNumberType and streamed in format 1 as a type
 * byte followed by the number.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class CompanyNumber : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        int _CompanyId;
        public CompanyNumberType _RowType;
        public int _Number;

        public override bool Equals(object obj)
        {
            CompanyNumber arg = obj as CompanyNumber;
            // A row type of 0 counts as unkeyed and compares by reference.
            if ((arg != null) && (arg._RowType != 0))
                return (_RowType == arg._RowType); // this is primery key or is same type with primery key(s)
            else
                return (object)this == (object)arg;
        }

        public override int GetHashCode()
        {
            // Puts the type in the top bits and the company id in the rest. For example, type 2 in
            // company 1000 gives 536870912 + 1000 = 536871912.
            return ((int)_RowType << 28) + _CompanyId;
        }

        public System.Type BaseEntityType()
        {
            return typeof(CompanyNumber);
        }

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }

        public int ClassId()
        {
            return 12;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // The type is written as a single byte, so only values up to 255 round-trip.
            w.write((byte)_RowType);
            Streaming.writeMaxVal(_Number, Int32.MaxValue, w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Unlike the sibling entities, this throws VersionException directly instead of
            // calling VersionException.Exit.
            if (SavedWithVersion != 1)
                throw new Torlatec.Common.VersionException(this, SavedWithVersion);
            this._CompanyId = r.CompanyId;
            _RowType = (CompanyNumberType)r.readByte();
            _Number = (int)r.readNum();
        }

        [DoNotPutInCache]
        public int CompanyId
        {
            get
            {
                return this._CompanyId;
            }
            set
            {
                if (this._CompanyId == 0)
                    this._CompanyId = value;
            }
        }

        [DoNotPutInCache]
        public int RowId { get { return (int)_RowType; } }
    }
}
