/*
 * Records one login and streams it as a delta against the UserLogin streamed just before it, which
 * is held in the writer's or reader's clientParm. saveFields sets one bit per field that differs
 * from that record (1 uid with user name, 2 login time, 4 origin, 8 mode, 16 client API version,
 * 32 PC user), writes the flag byte and then only the flagged fields. With no previous record all
 * six bits are set. loadFields reads the same byte, copies unflagged fields from the previous
 * record and then stores itself, so records must be read in the order they were written.
 */
using Torlatec.Common;
using System;
namespace Torlatec.DataModel
{
    public class UserLogin : TorlatecBaseEntity
    {
        public int _CompanyId;
        public int _Uid;
        public DateTime _Login;
        public Torlatec.Common.User.LoginType _Mode;
        public short _Origin;
        public short _ClientAPIVersion;
        public string _UserName;
        public string _PcUser;

        public Type BaseEntityType()
        {
            return typeof(UserLogin);
        }

        public int Version(int ClientAPIVersion)
        {
            return 2;
        }

        public int ClassId() { return 69; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // A null clientParm on the first record makes every field be written in full.
            UserLogin BasedOnRec = w.clientParm as UserLogin;
            int flags;
            if (BasedOnRec != null)
            {
                flags = 0;
                // The user name has no bit of its own and is written together with the uid.
                if (this._Uid != BasedOnRec._Uid)
                    flags |= 1;
                if (this._Login != BasedOnRec._Login)
                    flags |= 2;
                if (this._Origin != BasedOnRec._Origin)
                    flags |= 4;
                if (this._Mode != BasedOnRec._Mode)
                    flags |= 8;
                if (this._ClientAPIVersion != BasedOnRec._ClientAPIVersion)
                    flags |= 16;
                if (this._PcUser != BasedOnRec._PcUser)
                    flags |= 32;
            }
            else
                flags = 1 | 2 | 4 | 8 | 16 | 32;

            w.write((byte)flags);
            if ((flags & 1) != 0)
            {
                w.writeNum(this._Uid);
                w.write(this._UserName);
            }
            if ((flags & 2) != 0) Torlatec.Common.StreamingManager.writeSmallDateTime(this._Login, w);
            if ((flags & 4) != 0) Torlatec.Common.StreamingManager.writeShortId(this._Origin, w);
            // Mode is written as a single byte, so its values must fit in 0 to 255.
            if ((flags & 8) != 0) w.write((byte)this._Mode);
            if ((flags & 16) != 0) Torlatec.Common.StreamingManager.writeShortId(this._ClientAPIVersion, w);
            if ((flags & 32) != 0) w.write(this._PcUser);
            // This record becomes the base that the next saved record is compared against.
            w.clientParm = this;
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only version 2 is accepted, which is the fixed value Version returns.
            if (SavedWithVersion != 2)
                VersionException.Exit(this, SavedWithVersion);

            // The company id comes from the reader because it is not part of the stream.
            this._CompanyId = r.CompanyId;
            var BasedOnRec = r.clientParm as UserLogin;
            var flags = r.readByte();
            if ((flags & 1) != 0)
            {
                this._Uid = (int)r.readNum();
                this._UserName = r.readString();
            }
            else
            {
                // A clear bit copies the value from the previous record; e.g. flags 0x02 reads
                // only the login time, and uid, user name, origin, mode, version and PC user are
                // copied.
                _Uid = BasedOnRec._Uid;
                _UserName = BasedOnRec._UserName;
            }
            if ((flags & 2) != 0) this._Login = Torlatec.Common.StreamingManager.readSmallDateTime(r); else this._Login = BasedOnRec._Login;
            if ((flags & 4) != 0) this._Origin = Torlatec.Common.StreamingManager.readShortId(r); else this._Origin = BasedOnRec._Origin;
            if ((flags & 8) != 0) this._Mode = (Torlatec.Common.User.LoginType)r.readByte(); else this._Mode = BasedOnRec._Mode;
            if ((flags & 16) != 0) this._ClientAPIVersion = Torlatec.Common.StreamingManager.readShortId(r); else this._ClientAPIVersion = BasedOnRec._ClientAPIVersion;
            if ((flags & 32) != 0) this._PcUser = r.readString(); else this._PcUser = BasedOnRec._PcUser;
            // This record becomes the base for the next record read from this reader.
            r.clientParm = this;
        }

        public UserLogin()
        {
        }
        public int CompanyId
        {
            get
            {
                return _CompanyId;
            }
            // Once a nonzero company id is set, later assignments are ignored.
            set
            {
                /* only set value if not already set */
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
        }
    }
}
