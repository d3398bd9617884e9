/*
 * Holds an interest group, keyed by a one-byte row number: a code, a name, an account, an offset
 * account and a percentage. It is streamed in a single format version. saveFields and loadFields
 * use the same field order. Before reading the code and name, loadFields looks up the same row in
 * the company cache and hands its values to the string reads.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class GLInterestGroup : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
    {
        public const int CLASSID = 47;
        int _CompanyId;
        byte _RowNo;
        public string _Code;
        public string _Name;
        public string _Account;
        public string _OffsetAccount;
        public double _Pct;
        byte _Flags;

        public DateTime UpdatedAt { get; set; }
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        /// <summary>
        /// _RowNo is a byte, so in the default unchecked context a row id above 255 wraps; for
        /// example, 300 becomes 44. Equals and GetHashCode use the wrapped value.
        /// </summary>
        public int RowId { get { return _RowNo; } set { _RowNo = (byte)value; } }
        public string KeyStr { get { return _Code; } set { _Code = value; } }
        public string KeyName { get { return _Name; } }
        public string PropertyOfKeyStr { get { return "Code"; } }
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }

        public Type BaseEntityType()
        {
            return typeof(GLInterestGroup);
        }

        /// <summary>
        /// Rows with a nonzero row number compare by row number; row 0 is equal only to the same
        /// instance.
        /// </summary>
        public override bool Equals(Object obj)
        {
            GLInterestGroup record = obj as GLInterestGroup;
            if (record != null)
            {
                if ((RowId != 0 || this._RowNo != 0))
                    return this._RowNo == record._RowNo;
            }
            return (object)this == (object)record;
        }

        public override int GetHashCode()
        {
            return _RowNo;
        }

        /// <summary>
        /// Bit 0 of the streamed flags byte. The setter clears and then sets only that bit, so any
        /// other bits loaded from the stream are kept.
        /// </summary>
        public bool _Disable { get { return (this._Flags & 1) != 0; } set { this._Flags = (byte)((this._Flags & ~1) | ((value == true) ? 1 : 0)); } }

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId()
        {
            return CLASSID;
        }

        public void saveFields(Torlatec.Common.CustomWriter w, int SaveVersion)
        {
            w.writeByte(_RowNo);
            w.write(_Code);
            w.write(_Name);
            w.writeByte(_Flags);
            w.write(_OffsetAccount);
            w.write(_Account);
            Streaming.writeMoney(_Pct, w);
        }

        public void loadFields(Torlatec.Common.CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1) { VersionException.Exit(this, SavedWithVersion); }
            _CompanyId = r.CompanyId;
            _RowNo = r.readByte();
            // The lookup comes after the row number is read because the row number is its key.
            // When the cache has no such row, this record's own current values are used instead.
            var recordOnCache = (GLInterestGroup)Company.GetRecordFromCache(_CompanyId, typeof(GLInterestGroup), _RowNo) ?? this;
            _Code = Streaming.readString(r, recordOnCache._Code, 20);
            _Name = Streaming.readString(r, recordOnCache._Name, 40);
            _Flags = r.readByte();
            _OffsetAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _Account = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _Pct = Streaming.readMoney16(r);
        }
    }
}
