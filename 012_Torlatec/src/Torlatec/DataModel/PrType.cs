/*
 * Holds a company-scoped record made of a short row number, a code that serves as its key, and a
 * name, and streams it in a custom binary format. saveFields writes the row number, code and name
 * in that order, and loadFields reads them back in the same order. Once either record has a row
 * number, identity follows that row number.
 */
using ZenmeTor.System;
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class PrType : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
    {
        public const int CLASSID = 106;
        private int _CompanyId;
        private short _RowNo;

        public string _Code;
        public string _Name;

        public Type BaseEntityType()
        {
            return typeof(PrType);
        }

        /// <summary>
        /// When both row numbers are zero, only the same instance is equal, so two unsaved records
        /// with the same code stay distinct.
        /// </summary>
        public override bool Equals(object obj)
        {
            var rec = obj as PrType;
            if (rec != null && (rec._RowNo != 0 || this._RowNo != 0))
                return this._RowNo == rec._RowNo;

            return object.ReferenceEquals(this, rec);
        }

        public override int GetHashCode()
        {
            return _RowNo;
        }

        /// <summary>
        /// The cast keeps only 16 bits, so 40000 is stored as -25536.
        /// </summary>
        public int RowId { get { return _RowNo; } set { _RowNo = (short)value; } }
        public string KeyStr { get { return _Code; } set { _Code = value; } }
        public string KeyName { get { return _Name; } }
        public string PropertyOfKeyStr { get { return "Code"; } }

        public DateTime UpdatedAt { get; set; }
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId()
        {
            return PrType.CLASSID;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeShortId(_RowNo, w);

            w.write(_Code);
            w.write(_Name);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                throw new VersionException(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _RowNo = StreamingManager.readShortId(r);
            // The cached record for this company and row supplies the prior strings passed to
            // readString; when nothing is cached, this instance's own values are used.
            var rec = (PrType)Company.GetRecordFromCache(_CompanyId, typeof(PrType), _RowNo) ?? this;
            _Code = Streaming.readString(r, rec._Code, 20);
            _Name = Streaming.readString(r, rec._Name, 40);
        }

        public PrType()
        { }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
    }
}
