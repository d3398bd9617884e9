using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Torlatec.Common;

#if !SILVERLIGHT
using System.ComponentModel.DataAnnotations;
#endif


namespace Torlatec.DataModel
{
    public class GLDimType5 : GLDimType, TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
    {
        public override byte __DimType()
        {
            return 5;
        }

        public Type BaseEntityType()
        {
            return typeof(GLDimType5);
        }

    }

    public class GLDimType4 : GLDimType, TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
    {
        public override byte __DimType()
        {
            return 4;
        }

        public Type BaseEntityType()
        {
            return typeof(GLDimType4);
        }

    }

    public class GLDimType3 : GLDimType, TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
    {
        public override byte __DimType()
        {
            return 3;
        }

        public Type BaseEntityType()
        {
            return typeof(GLDimType3);
        }

    }

    public class GLDimType2 : GLDimType, TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
    {
        public override byte __DimType()
        {
            return 2;
        }

        public Type BaseEntityType()
        {
            return typeof(GLDimType2);
        }

    }

    public class GLDimType1 : GLDimType, TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
    {
        public override byte __DimType()
        {
            return 1;
        }

        public Type BaseEntityType()
        {
            return typeof(GLDimType1);
        }
    }

    public class GLDimType : TorlatecStreamableEntity
    {
        public const int MaxDimensions = 5;
        const byte _DimType = 0;
        int _CompanyId;
        short _RowNo;
        byte _Flags;
        public string _Dim;
        public string _Name;

        protected GLDimType()
        {
        }

        public override bool Equals(Object obj)
        {
            GLDimType record = obj as GLDimType;
            if (record != null)
            {
                if ((RowId != 0 || this._RowNo != 0))
                    return this.__DimType() == record.__DimType() && this._RowNo == record._RowNo;
            }
            return (object)this == (object)record;
        }

        public override int GetHashCode()
        {
            return _RowNo * (__DimType() << 10);
        }

        public virtual byte __DimType()
        {
            return _DimType;
        }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowNo; } set { _RowNo = (short)value; } }
        public string KeyStr { get { return _Dim; } set { _Dim = value; } }
        public string KeyName { get { return _Name; } }
        public string PropertyOfKeyStr { get { return "Dim"; } }

        public DateTime UpdatedAt { get; set; }
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }

        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 77) return 1;
            return 2;
        }
        public int ClassId()
        {
            return 133 + 7 + __DimType();
        }

        public void saveFields(Torlatec.Common.CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeShortId(_RowNo, w);
            w.write(_Dim);
            w.write(_Name);
            if (SaveVersion >= 2)
                w.writeByte(Streaming.GetValueOrDefault(_Flags));
        }

        public void loadFields(Torlatec.Common.CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 2) { VersionException.Exit(this, SavedWithVersion); }
            _CompanyId = r.CompanyId;
            _RowNo = StreamingManager.readShortId(r);
            var recordOnCache = (GLDimType)Company.GetRecordFromCache(_CompanyId, ((TorlatecBaseEntity)this).BaseEntityType(), _RowNo) ?? this;
            _Dim = Streaming.readString(r, recordOnCache._Dim, 20);
            _Name = Streaming.readString(r, recordOnCache._Name, 100);
            if (SavedWithVersion >= 2)
                _Flags = Streaming.readByteNull(r);
        }

        public bool _Blocked { get { return (this._Flags & 1) == 1; } set { this._Flags = (byte)((this._Flags & ~1) | (value ? 1 : 0)); } }
        }
}
