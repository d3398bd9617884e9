/*
 * Holds the settings of one inventory journal, identified by a row id and keyed by its journal
 * name, and streams them. Most boolean options are bits in the short _Flags, and several are
 * stored inverted, so that a clear bit means the option is on. saveFields and loadFields share one
 * field order, and the line count is appended only from version 3.
 */
using System;
using Torlatec.Common;


namespace Torlatec.DataModel
{
    /// <summary>
    /// Table for Inventory journal settings.
    /// </summary>
    public class InvJournal : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId
    {
        public const int CLASSID = 21;

        public int _NumberOfLines;
        int _CompanyId;
        int _RowId;
        public string _Journal;
        short _Flags;
        public string _TransType;
        public string _NumberSerie;
        public string _Account;
        public string _OffsetAccount;
        public InvMovementType _FixedMovement;
        public string _Dim1;
        public string _Dim2;
        public string _Dim3;
        public string _Dim4;
        public string _Dim5;

        public string KeyStr { get { return _Journal; } set { _Journal = value; } }
        public string KeyName { get { return _Journal; } }
        public string PropertyOfKeyStr { get { return "Journal"; } }
        public DateTime UpdatedAt { get; set; }
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }

        /// <summary>
        /// The bits from 0x0010 to 0x0080 are set when their option is on.
        /// </summary>
        public bool _Blocked { get { return (_Flags & 0x0010) != 0; } set { _Flags = (short)((_Flags & ~0x0010) | (value ? 0x0010 : 0x0000)); } }
        public bool _DeleteLines { get { return (_Flags & 0x0020) != 0; } set { _Flags = (short)((_Flags & ~0x0020) | (value ? 0x0020 : 0x0000)); } }
        public bool _GenerateVoucher { get { return ((_Flags & 0x0040) == 0x0040); } set { _Flags = (short)((_Flags & ~0x0040) | (value ? 0x0040 : 0x0000)); } }
        /// <summary>
        /// This reads true only when both 0x0040 and 0x0080 are set, so it also needs
        /// _GenerateVoucher. The setter changes only 0x0080.
        /// </summary>
        public bool _OneVoucherForAll { get { return ((_Flags & 0x00C0) == 0x00C0); } set { _Flags = (short)((_Flags & ~0x0080) | (value ? 0x0080 : 0x0000)); } }
        /// <summary>
        /// Inverted: bit 0x0100 set means cost price is not checked, so a zero _Flags has the check
        /// on. _CompressPosting (0x2000) and _AllowNegativStock (0x4000) work the same way.
        /// </summary>
        public bool _CheckCostPrice { get { return ((_Flags & 0x0100) == 0x0000); } set { _Flags = (short)((_Flags & ~0x0100) | (value ? 0x0000 : 0x0100)); } }
        public bool _AutoSave { get { return (_Flags & 0x1000) != 0; } set { _Flags = (short)((_Flags & ~0x1000) | (value ? 0x1000 : 0x0000)); } }
        public bool _CompressPosting { get { return ((_Flags & 0x2000) == 0x0000); } set { _Flags = (short)((_Flags & ~0x2000) | (value ? 0x0000 : 0x2000)); } }
        public bool _AllowNegativStock { get { return (_Flags & 0x4000) == 0; } set { _Flags = (short)((_Flags & ~0x4000) | (value ? 0 : 0x4000)); } }

        public Type BaseEntityType() { return typeof(InvJournal); }
        public override bool Equals(object obj)
        {
            var inv = obj as InvJournal;
            // The row id decides equality once either side has one; with both at zero it falls
            // back to base equality.
            if (inv != null && (inv._RowId != 0 || _RowId != 0))
                return _RowId == inv._RowId;
            return base.Equals(obj);
        }
        public override int GetHashCode() { return _RowId; }
        public int Version(int ClientAPIVersion)
        {
            // ClientAPIVersion below 68 gets 1, 68 to 91 gets 2, and 92 and above gets 3.
            return ClientAPIVersion < 92 ? (ClientAPIVersion < 68 ? 1 : 2) : 3;
        }
        public int ClassId() { return CLASSID; }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // The field order here must match loadFields exactly. Each key is written as a string
            // and read back with its own table's ReadKeyStr.
            w.writeNum(_RowId);
            w.write(_Journal);
            w.writeNum(_Flags);
            w.write(_TransType);
            w.write(_NumberSerie);
            w.write(_Dim1);
            w.write(_Dim2);
            w.write(_Dim3);
            w.write(_Dim4);
            w.write(_Dim5);
            w.write(_Account);
            w.write(_OffsetAccount);
            // The movement type is written as one byte and read back with readByte.
            w.write((byte)_FixedMovement);
            // Only version 3 readers read this trailing field, so it must stay last.
            if (SaveVersion >= 3)
                w.writeNum(_NumberOfLines);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Any version up to 3 is accepted.
            if (SavedWithVersion > 3)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            // The cached row, or this instance when none is cached, supplies the prior journal
            // name handed to the string reader.
            var oldrow = (InvJournal)(Company.GetRecordFromCache(_CompanyId, typeof(InvJournal), _RowId) ?? this);
            _Journal = Streaming.readString(r, oldrow._Journal, 30);
            // The number read is narrowed back to short, the type that was written from _Flags.
            _Flags = (short)r.readNum();
            _TransType = Streaming.ReadKeyStr(r, typeof(GLTransType));
            _NumberSerie = Streaming.ReadKeyStr(r, typeof(NumberSerie));
            _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1));
            _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2));
            _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));
            _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4));
            _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));
            _Account = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _OffsetAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _FixedMovement = (InvMovementType)r.readByte();
            if (SavedWithVersion >= 3)
                _NumberOfLines = (int)r.readNum();
        }

        public InvJournal()
        {
            // New journals start with line deletion on, because a zero flag word would leave it
            // off. The inverted options are already on with zero flags.
            _DeleteLines = true;
        }

        /// <summary>
        /// The company can be set only while it is still zero, and loadFields assigns the field
        /// directly from the reader.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
    }
}
