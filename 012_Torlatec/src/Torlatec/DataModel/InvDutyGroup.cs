/*
 * Holds a named duty group identified by a short row number and a group code, and exposes them
 * through IdKeyName. Equality and hashing use the row number once either side has a nonzero one.
 * Streaming uses format version 1: row number, code, name, then one byte that carries both the
 * flags and the attachment bits.
 */
using Torlatec.Common;
using Torlatec.Common.Utility;
using System;

namespace Torlatec.DataModel
{
    public class InvDutyGroup : TorlatecBaseEntity, IdKeyName
    {
        private byte AttachmentFlags;
        public const int CLASSID = 247;
        int _CompanyId;

        short _RowNo;
        public string _DutyGroup;
        public string _Name;
        byte _Flags;

        #region IdKeyName
        /// <summary>
        /// The setter narrows the value to short, so only row numbers in the short range keep their
        /// value.
        /// </summary>
        public int RowId { get { return _RowNo; } set { _RowNo = (short)value; } }

        public string KeyStr { get { return _DutyGroup; } set { _DutyGroup = value; } }
        public string KeyName { get { return _Name; } }
        public string PropertyOfKeyStr { get { return "DutyGroup"; } }
        public DateTime UpdatedAt { get; set; }
        public bool HasNotes { get { return (AttachmentFlags & 1) != 0; } set { AttachmentFlags = (byte)((AttachmentFlags & 254) | (value ? 1 : 0)); } }
        public bool HasDocs { get { return (AttachmentFlags & 2) != 0; } set { AttachmentFlags = (byte)((AttachmentFlags & 253) | (value ? 2 : 0)); } }
        public object Attachment { get; set; }
        #endregion
        public Type BaseEntityType()
        {
            return typeof(InvDutyGroup);
        }

        public override bool Equals(object obj)
        {
            var o2 = obj as InvDutyGroup;
            if (o2 != null)
            {
                if (o2._RowNo != 0 || this._RowNo != 0)
                    return this._RowNo == o2._RowNo;
            }
            return this == o2;
        }
        public override int GetHashCode()
        {
            return _RowNo;
        }

        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return CLASSID; }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeShortId(_RowNo, w);
            Streaming.writeString(_DutyGroup, w);
            Streaming.writeString(_Name, w);
            // The six low bits carry _Flags and the top two carry AttachmentFlags; for example,
            // _Flags 5 with HasDocs set gives 5 | (2 << 6) = 133.
            w.writeByte((byte)(_Flags | (AttachmentFlags << 6)));
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _RowNo = StreamingManager.readShortId(r);
            // The cached record with the same row number, or this object when none is cached,
            // supplies the current code and name passed to readString, along with length limits of
            // 20 and 40.
            var cloned = (InvDutyGroup)Company.GetRecordFromCache(_CompanyId, typeof(InvDutyGroup), _RowNo) ?? this;
            _DutyGroup = Streaming.readString(r, cloned._DutyGroup, 20);
            _Name = Streaming.readString(r, cloned._Name, 40);
            var b = r.readByte();
            // Splits the byte written by saveFields: 133 & 63 gives _Flags 5 and 133 >> 6 gives
            // AttachmentFlags 2, so only the low six bits of _Flags survive a round trip.
            _Flags = (byte)(b & 63);
            AttachmentFlags = (byte)(b >> 6);
        }
        #region fields

        public InvDutyGroup()
        {
        }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        #endregion

    }
}
