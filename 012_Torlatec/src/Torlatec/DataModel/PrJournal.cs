/*
 * Holds one journal setup record: its key, line count, transaction type, number series, five
 * dimension keys, employee and workspace. It also has a 16-bit flag word read and written through
 * bool and enum properties. Version chooses a format from 1 to 4. saveFields and loadFields then
 * stream the fields in one fixed order, with the line count present only from format 3. loadFields
 * takes earlier values from a cached record with the same company and row.
 */
using System;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.DataModel
{
    public class PrJournal : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId
    {
        public const int CLASSID = 112;

        public int _NumberOfLines;
        private int _CompanyId;
        public string _Journal;
        private Int32 _RowId;
        private Int16 _Flags;
        public string _TransType;
        public string _NumberSerie;
        public string _Employee;
        public string _WorkSpace;
        public string _Dim1;
        public string _Dim2;
        public string _Dim3;
        public string _Dim4;
        public string _Dim5;

        /// <summary>
        /// Gets or sets the the key of the record, when the key is a string
        /// </summary>
        public string KeyStr { get { return _Journal; } set { _Journal = value; } }
        /// <summary>
        /// Gets the name of the key of the record, when the key is a string
        /// </summary>
        public string KeyName { get {return _Journal;}}
        /// <summary>
        /// Gets the name of the property, when the key is a string
        /// </summary>
        public string PropertyOfKeyStr {get{return "Journal";}}


        public DateTime UpdatedAt { get; set; }
   
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }
        public bool _Blocked {
            get { return (_Flags & 16) != 0; }
            set { _Flags = (short)((_Flags & ~16) | (value ? 16 : 0)); }
        }

        public bool _DeleteLines {
            get { return (_Flags & 32) != 0; }
            set { _Flags = (short)((_Flags & ~32) | (value ? 32 : 0)); }
        }

        public bool _GenerateVoucher {
            // True only when bit 64 is set and bit 1024 is clear. The setter never touches 1024,
            // so writing true reads back true only if that bit is already clear.
            get { return (_Flags & (64 + 1024)) == 64; }
            set { _Flags = (short)((_Flags & ~64) | (value ? 64 : 0)); }
        }

        public bool _OneVoucherForAll {
            // Needs bits 64 and 128 set and 1024 clear, so it also reads false whenever
            // _GenerateVoucher reads false. The setter changes only bit 128.
            get { return (_Flags & (64 + 128 + 1024)) == (64 + 128); }
            set { _Flags = (short)((_Flags & ~128) | (value ? 128 : 0)); }
        }

        public bool _EmptyAccountOnHold {
            get { return (_Flags & 4096) != 0; }
            set { _Flags = (short)((_Flags & ~4096) | (value ? 4096 : 0)); }
        }

        public bool _UseApproved {
            get { return (_Flags & 8192) != 0; }
            set { _Flags = (short)((_Flags & ~8192) | (value ? 8192 : 0)); }
        }

        public bool _AutoSave {
            get { return (_Flags & 16384) != 0; }
            set { _Flags = (short)((_Flags & ~16384) | (value ? 16384 : 0)); }
        }

        public bool _AllowNegativStock {
            // An inverted bit: clear means negative stock is allowed. Bit 32768 is the sign bit of
            // the Int16 field, so setting it makes _Flags negative.
            get { return (_Flags & 32768) == 0; }
            set { _Flags = (short)((_Flags & ~32768) | (value ? 0 : 32768)); }
        }

        public GLJournalDate _DateFunction {
            // Bits 8–9. For example, setting value 3 clears both bits and ORs in 3 << 8 = 768.
            get { return (GLJournalDate)((_Flags >> 8) & 0x3); }
            set { _Flags = (short)((_Flags & ~(0x3 << 8)) | (((short)value & 0x3) << 8)); }
        }

        public System.Type BaseEntityType() { return typeof(PrJournal); }

        public override bool Equals(System.Object obj)
        {
            var o = obj as PrJournal;
            if (o != null) {
                if (o._RowId != 0 || _RowId != 0)
                    return _RowId == o._RowId;
            }
            return (Object)this == (Object)o;
        }
        public override int GetHashCode()
        {
            return (int)_RowId;
        }

        public int Version(int ClientAPIVersion) {
            // For example, client 85 is below 88 but not below 84, so it returns 3. Clients below
            // 65 get format 1.
            if (ClientAPIVersion < 88)  {
                if (ClientAPIVersion < 84) {
                    if (ClientAPIVersion < 65) {
                        return 1;
                    } else {
                        return 2;
                    }
                }
                return 3;
            }
            return 4;
        }

        public int ClassId() { return CLASSID; }

        /// <summary>
        /// The write order must match loadFields exactly. _NumberOfLines is included only from
        /// format 3.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);
            w.write(_Journal);
            w.writeNum(_Flags);
            if (SaveVersion >= 3)
                w.writeNum(_NumberOfLines);
            Streaming.writeString(_TransType, w);
            Streaming.writeString(_NumberSerie, w);
            Streaming.writeString(_Dim1, w);
            Streaming.writeString(_Dim2, w);
            Streaming.writeString(_Dim3, w);
            Streaming.writeString(_Dim4, w);
            Streaming.writeString(_Dim5, w);
            Streaming.writeString(_Employee, w);
            Streaming.writeString(_WorkSpace, w);
        }


        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only formats above 4 are rejected; a version below 1 passes this check.
            if (SavedWithVersion > 4)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            // Falls back to this object when the cache has no record for the row.
            var prev = (PrJournal)Company.GetRecordFromCache(_CompanyId, typeof(PrJournal), _RowId ) ?? this;

            _Journal = Streaming.readString(r, prev._Journal, 30);
            _Flags = (Int16)r.readNum();
            // Older formats leave _NumberOfLines at its current value, which is 0 on a new
            // instance.
            if (SavedWithVersion >= 3)
                _NumberOfLines = (int)r.readNum();
            _TransType = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.GLTransType));
            _NumberSerie = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.NumberSerie));
            _Dim1 = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.GLDimType1));
            _Dim2 = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.GLDimType2));
            _Dim3 = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.GLDimType3));
            _Dim4 = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.GLDimType4));
            _Dim5 = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.GLDimType5));
            _Employee = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.Employee));
            _WorkSpace = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.PrWorkSpace));
        }

        /// <summary>
        /// A new journal starts with bit 32 set, so _DeleteLines reads true until cleared.
        /// </summary>
        public PrJournal()
        {
            _DeleteLines = true;
        }
        /// <summary>
        /// Only the first nonzero assignment takes effect. loadFields overwrites _CompanyId
        /// directly.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
    }

}
