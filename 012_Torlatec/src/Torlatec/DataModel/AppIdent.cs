using System;
using System.Collections.Generic;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Application identity with eight access flags packed into _Flags. It streams as class 315,
    /// and only format version 2 is accepted.
    /// </summary>
    public class AppIdent : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        private int _CompanyId;
        private int _Pid;
        /// <summary>
        /// Uid for a user from the identity table.
        /// Required: True.
        /// </summary>
        public int _Uid;
        /// <summary>
        /// Row id, auto incremented number.
        /// Required: False.
        /// </summary>
        private int _RowId;
        /// <summary>
        /// Access key for the user, uses a Globaly Unique Identifier to gurantee uniqueness per user.
        /// Required: False.
        /// </summary>
        private Guid _AccessId;
        /// <summary>
        /// Flags for user access.
        /// Required: False.
        /// </summary>
        public byte _Flags;
        /// <summary>
        /// A country code representing a users's country.
        /// Required: False.
        /// </summary>
        public byte _Country;
        /// <summary>
        /// Comments with information about the user
        /// Required: False.
        /// Max character count: 50.
        /// </summary>
        public string _Comment;
        /// <summary>
        /// 2nd comment.
        /// Required: False.
        /// Max character count: 50.
        /// </summary>
        public string _Comment2;

        public Type BaseEntityType()
        {
            return typeof(AppIdent);
        }

        /// <summary>
        /// This is bit 0 of _Flags. The setter clears the bit and then sets it from the value, so
        /// the other seven bits stay unchanged.
        /// </summary>
        public bool _Blocked
        {
            set
            {
                this._Flags = (byte)((this._Flags & ~1) | (value ? 1 : 0));
            }
            get
            {
                return (this._Flags & 1) != 0;
            }
        }

        public bool _NeedRights
        {
            set
            {
                this._Flags = (byte)((this._Flags & ~2) | (value ? 2 : 0));
            }
            get
            {
                return (this._Flags & 2) != 0;
            }
        }

        public bool _IgnoreLog
        {
            set
            {
                this._Flags = (byte)((this._Flags & ~4) | (value ? 4 : 0));
            }
            get
            {
                return (this._Flags & 4) != 0;
            }
        }

        public bool _PublicSolution
        {
            set
            {
                this._Flags = (byte)((this._Flags & ~8) | (value ? 8 : 0));
            }
            get
            {
                return (this._Flags & 8) != 0;
            }
        }

        /// <summary>
        /// This bit is inverted: a cleared bit 16 means true, so a new record with _Flags 0 reads
        /// as a server app. Setting true clears the bit.
        /// </summary>
        public bool _ServerApp
        {
            set
            {
                this._Flags = (byte)((this._Flags & ~16) | (value ? 0 : 16));
            }
            get
            {
                return (this._Flags & 16) == 0;
            }
        }

        public bool _ClientApp
        {
            set
            {
                this._Flags = (byte)((this._Flags & ~32) | (value ? 32 : 0));
            }
            get
            {
                return (this._Flags & 32) != 0;
            }
        }

        public bool _Delay
        {
            set
            {
                // 0xBF clears only bit 6 (value 64), the same as ~64 within a byte.
                this._Flags = (byte)((this._Flags & 0xBF) | (value ? 64 : 0));
            }
            get
            {
                return (this._Flags & 64) != 0;
            }
        }

        public bool _Trusted
        {
            set
            {
                // 0x7F keeps bits 0 to 6 and clears bit 7 (value 128).
                this._Flags = (byte)((this._Flags & 0x7F) | (value ? 128 : 0));
            }
            get
            {
                return (this._Flags & 128) != 0;
            }
        }

        public int Version(int ClientAPIVersion)
        {
            return 2;
        }

        public int ClassId()
        {
            return 315;
        }

        /// <summary>
        /// The write order here must match loadFields exactly. CompanyId is not written; on load it
        /// comes from the reader.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeNum(this._RowId, w);
            // The Guid always takes a fixed 16 bytes in the stream.
            w.write(this._AccessId.ToByteArray(), 0, 16);
            StreamingManager.writeNum(this._Uid, w);
            StreamingManager.writeNum(this._Pid, w);
            w.write(this._Flags);
            Streaming.writeString(this._Comment, w);
            Streaming.writeString(this._Comment2, w);
            w.writeByte((byte)Streaming.GetValueOrDefault(this._Country));
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Any version other than 2 is rejected before anything is read.
            if (SavedWithVersion != 2)
                VersionException.Exit(this, SavedWithVersion);
            _RowId = (int)r.readNum();
            // CompanyId is taken from the reader context, not from the stream.
            _CompanyId = r.CompanyId;
            var self = this;
            _AccessId = r.GetGuid();
            _Uid = (int)r.readNum();
            _Pid = (int)r.readNum();
            _Flags = r.readByte();
            // Both comments are read with a 50 character limit, matching their field rules.
            _Comment = Streaming.readString(r, self._Comment, 50);
            _Comment2 = Streaming.readString(r, self._Comment2, 50);
            _Country = Streaming.readByteNull(r);
        }

        public AppIdent()
        {
        }
        ///  <summary>
        ///  Company id, every company has a unique identifyer to distinguish from other companies stored in the ERP Database.
        ///  Required: True.
        /// </summary>
        public int CompanyId { get => _CompanyId; set { if (_CompanyId == 0) _CompanyId = value; } }
        public int Pid { get { return _Pid; } }
        /// <summary>
        /// Row id of database table, uniquely identifies a row in the database.
        /// Required: True.
        /// </summary>
        public int RowId
        {
            get
            {
                return _RowId;
            }
            set
            {
                _RowId = value;
            }
        }

        public Guid _AccessKey
        {
            get
            {
                return _AccessId;
            }
        }
    }
}
