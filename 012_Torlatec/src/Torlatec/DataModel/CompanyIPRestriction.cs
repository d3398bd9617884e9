/*
 * Holds one IP address entry of a company, with a disabled flag and a comment, keyed and hashed by
 * the address stored as an int. The saved layout is either format 1 (address only) or format 2
 * (address, flags, comment), chosen from the client API version.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class CompanyIPRestriction : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public int _CompanyId;
        public int _IPAddress;
        public string _Comment;
        private byte _Flags;

        public override bool Equals(object obj)
        {
            CompanyIPRestriction arg = obj as CompanyIPRestriction;
            // An entry whose address is 0 counts as unkeyed and compares only by reference.
            if ((arg != null) && arg._IPAddress != 0)
                return (_IPAddress == arg._IPAddress); // this is primery key or is same type with primery key(s)
            else
                return (object)this == (object)arg;
        }

        public override int GetHashCode()
        {
            return _IPAddress;
        }

        public System.Type BaseEntityType()
        {
            return typeof(CompanyIPRestriction);
        }

        public int Version(int ClientAPIVersion)
        {
            // Clients below API version 84 get format 1, which carries no flags or comment.
            if (ClientAPIVersion < 84)
                return 1;
            return 2;
        }

        public int ClassId()
        {
            return 253;
        }

        /// <summary>
        /// Uses bit 0 of _Flags, with the same masking as in the other entities: other bits are
        /// kept.
        /// </summary>
        public bool _Disabled
        {
            set
            {
                _Flags = (byte)((_Flags & ~(1)) | (value ? (1) : 0));
            }
            get
            {
                return (_Flags & (1)) != 0;
            }
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_IPAddress);
            // Flags and comment exist only from format 2, so a format 1 stream ends after the
            // address.
            if (SaveVersion >= 2)
            {
                w.write(_Flags);
                w.write(_Comment);
            }
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Rejects formats above 2. A format 1 load leaves _Flags and _Comment as they were
            // before loading.
            if (SavedWithVersion > 2)
                Torlatec.Common.VersionException.Exit(this, SavedWithVersion);
            this._CompanyId = r.CompanyId;
            _IPAddress = (int)r.readNum();
            if (SavedWithVersion >= 2)
            {
                _Flags = r.readByte();
                _Comment = Streaming.readString(r, _Comment, 100);
            }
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
    }
}
