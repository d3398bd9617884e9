/*
 * Defines a company parameter whose subclasses supply a table id and their own payload. saveFields
 * writes the table id and row id, then the subclass's data version and data inside a nested byte
 * block. loadFields reads the same sequence and passes the inner reader and its version to
 * LoadData. The outer format stays 1, while subclasses version their payload through DataVersion.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public abstract class CompanyParameter : TorlatecBaseEntity, TorlatecStreamableEntity, IRowId
    {
        public const int CLASSID = 256;
        
        int _CompanyId;
        int _RowId;

        public System.Type BaseEntityType()
        {
            // Every subclass reports CompanyParameter as its base type and shares class id 256.
            return typeof(CompanyParameter);
        }

        public override bool Equals(object obj)
        {
            CompanyParameter arg = obj as CompanyParameter;
            // Row id 0 on both sides falls back to reference equality.
            if ((arg != null) &&
                 (arg._RowId != 0 || _RowId != 0))
                return (_RowId == arg._RowId
          ); // this is primery key or is same type with primery key(s)
            else
                return (object)this == (object)arg;
        }

        public override int GetHashCode()
        {
            return (int)_RowId;
        }

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }

        public int ClassId()
        {
            return CLASSID;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(this.TableId);
            w.writeNum(_RowId);
            // Builds the payload in a separate writer so it can be written as one block; the
            // writer is released after writeBytes.
            var w2 = StreamingManagerReuse.Create(w.CompanyId);
            w2.writeNum(this.DataVersion);
            this.SaveData(w2);
            w.writeBytes(w2);
            w2.Release();
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                Torlatec.Common.VersionException.Exit(this, SavedWithVersion);
            this._CompanyId = r.CompanyId;
            var tableID = r.readNum(); // we save it just if we want to load diffrent table by TableID
            _RowId = (int)r.readNum();
            // The version read here is the one the subclass wrote, and it is passed to LoadData so
            // the subclass can read payloads saved with older data versions.
            var r2 = StreamingManager.readCustomReader(r);
            var DataVersion2 = (int)r2.readNum();
            this.LoadData(r2, DataVersion2);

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
        public int RowId
        {
            get
            {
                return (int)_RowId;
            }
            set
            {
                _RowId = (int)value;
            }
        }
        
        public abstract int TableId { get; }

        public abstract int DataVersion { get; }

        public abstract void SaveData(CustomWriter w);

        public abstract void LoadData(CustomReader r, int SavedWithVersion);
    }
}
