/*
 * Stores a named binary template for a table as a child of a company, with one extra bit for
 * whether it is the default. SetMaster takes the master entity's class id as the table id and
 * copies its company id, after which MasterIsSet returns true. saveFields and loadFields must keep
 * the same field order: table id, name, template bytes, then the flag byte only at version 2 and
 * above. Equality and hashing both use the table id and the name.
 */
using Torlatec.Common;
using System;

namespace Torlatec.DataModel
{
    public class TableTemplate : TorlatecChildEntity
    {
        private int _CompanyId;
        ///<summary>
        ///TableId<br/>
        ///Constraint: FK0.
        ///</summary>
        public int _TableId;
        ///<summary>
        ///Name<br/>
        ///Constraint: FD.
        ///</summary>
        public string _Name;
        public byte[] _Template;
        private byte _Flags;

        public bool MasterIsSet()
        {
            return _TableId != 0;
        }

        public Type GetMaster()
        {
            return typeof(Company);
        }

        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _TableId = MasterEntity.ClassId();
            _CompanyId = MasterEntity.CompanyId;
        }

        public bool _Default
        {
            get
            {
                return (_Flags & 0x01) != 0;
            }
            set
            {
                // Clears bit 0 and then ORs in the new value, so other flag bits are kept; e.g.
                // _Flags 0x06 set true gives 0x07.
                _Flags = (byte)((_Flags & ~0x01) | (value ? 0x01 : 0));
            }
        }

        public override bool Equals(object obj)
        {
            var rec = obj as TableTemplate;
            // A record with a null name matches only itself by reference; otherwise two templates
            // are equal when table id and name match.
            if (rec != null && rec != null && rec._Name != null)
            {
                return _TableId == rec._TableId && _Name == rec._Name;
            }
            else
                return (obj == this);
        }

        public override int GetHashCode()
        {
            // The +1 keeps a zero table id from forcing every hash to zero.
            return (_TableId + 1) * Torlatec.Common.Utility.Util.GetHashCode(_Name);
        }

        public Type BaseEntityType()
        {
            return typeof(TableTemplate);
        }

        public int Version(int ClientAPIVersion)
        {
            // Clients below API version 70 get version 1, which has no flag byte.
            if (ClientAPIVersion < 70)
                return 1;
            else
                return 2;
        }

        public int ClassId() { return 146; }

        public void saveFields(Torlatec.Common.CustomWriter w, int SaveVersion)
        {
            w.writeNum(_TableId);
            w.write(_Name);
            Streaming.writeBytes(_Template, w);
            // loadFields reads the flag byte under the same version test, so the two conditions
            // must change together.
            if (SaveVersion >= 2)
                w.writeByte(_Flags);
        }

        public void loadFields(Torlatec.Common.CustomReader r, int SavedWithVersion)
        {
            // Versions above 2 go to VersionException.Exit before any field is read.
            if (SavedWithVersion > 2)
                VersionException.Exit(this, SavedWithVersion);

            // The company id comes from the reader, because saveFields never writes it.
            _CompanyId = r.CompanyId;
            _TableId = (int)r.readNum();
            _Name = Streaming.readStringClientOrg(r, _Name, 40);
            _Template = Streaming.readBytes(r);
            if (SavedWithVersion >= 2)
                _Flags = r.readByte();
        }

        public TableTemplate()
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
