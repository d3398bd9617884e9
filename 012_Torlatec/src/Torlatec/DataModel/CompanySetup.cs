using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    /// <summary>
    /// This class is only used internally, and should not really be used while developing.
    /// It is a base class for LayoutSetup and CompanyLayout.<br/>
    /// </summary>
    public abstract class CompanySetup : TorlatecBaseEntity, TorlatecStreamableEntity, IRowId
    {
        /// <summary>
        /// Shared class id for every setup subtype; the subtype is told apart by the setup type
        /// byte in the stream.
        /// </summary>
        public const int CLASSID = 147;
        int _CompanyId;
        int _RowId;

        public Common.Language _Language;  // What language these setups are based on
        public string _Name;   // name of this setup
        /// <summary>
        /// Opaque setup payload, written and read as a length-prefixed byte block.
        /// </summary>
        protected internal byte[] _Data;
        protected internal byte _SubType;
        protected internal short _Flags;

        public abstract byte __SetupType();

        public Type BaseEntityType()
        {
            return typeof(CompanySetup);
        }

        /// <summary>
        /// Two unsaved setups, both with row id 0, are equal only when they are the same instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            var a = obj as CompanySetup;
            if (a != null && (a._RowId != 0 || _RowId != 0))
                return (_RowId == a._RowId);
            return (object)this == (object)a;
        }

        public override int GetHashCode()
        {
            return _RowId;
        }

        /// <summary>
        /// [null]Whether the default Layout should be used when showing a view.
        /// If only one is set, this is always used. If more it is possible to control from design key, which layout.
        /// </summary>
        public bool _Default { get { return (_Flags & 0x01) != 0; } set { _Flags = (short)((_Flags & ~0x01) | (value ? 0x01 : 0)); } }

        /// <summary>
        /// Version 3 widened _Flags from one byte to a short id.
        /// </summary>
        public int Version(int ClientAPIVersion) { if (ClientAPIVersion < 78) return 2;  return 3; }

        public int ClassId()
        {
            return CompanySetup.CLASSID;
        }

        public virtual void saveFields(CustomWriter w, int SaveVersion)
        {
            Common.StreamingManager.writeNum(_RowId, w);
            w.write(__SetupType());
            w.write(_SubType);
            if (SaveVersion >= 3)
                Common.StreamingManager.writeShortId(_Flags, w);
            else
                w.write((byte)_Flags);
            Streaming.writeString(_Name, w);
            w.writeByte((byte)_Language);
            Streaming.writeBytes(_Data, w);
        }

        public virtual void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 3)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            // A stream whose setup type differs from this subclass is rejected, which stops a
            // record loading into the wrong subclass.
            if (r.readByte() != __SetupType())
                VersionException.Exit(this, SavedWithVersion);
            _SubType = r.readByte();
            if (SavedWithVersion >= 3)
                _Flags = Common.StreamingManager.readShortId(r);
            else
                _Flags = r.readByte();
            // The name is limited to 30 characters on read.
            _Name = r.readString(30);
            _Language = (Common.Language)r.readByte();
            _Data = Streaming.readBytes(r);
        }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
    }
}
