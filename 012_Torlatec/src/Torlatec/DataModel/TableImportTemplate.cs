/*
 * Stores a named import template as raw bytes for a table, optionally tied to a user. SetMaster
 * records the master's ClassId as _TableId and, for a User master, its uid. Equals and GetHashCode
 * identify a template by uid, table id and name. The stream carries uid, table id, name, the flag
 * byte and the template bytes, in that order.
 */
using System;
using System.Runtime.CompilerServices;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public partial class TableImportTemplate : Torlatec.Common.TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        private int _CompanyId;
        private int _Uid;
        public int _TableId;
        public string _Name;
        public byte[] _Template;
        private byte _Flags;

         public bool MasterIsSet() { return _TableId != 0; }
         public new System.Type GetMaster() { return typeof(Company); }
         public new void SetMaster(TorlatecBaseEntity MasterEntity) 
         { 
             // The table id is the master entity's class id, so MasterIsSet becomes true as soon
             // as a master with a nonzero class id is assigned.
             _TableId = MasterEntity.ClassId(); 
             _CompanyId = MasterEntity.CompanyId;
             var user = MasterEntity as User;
             if (user != null)
                 _Uid = user.Uid;
         }

        public override bool Equals(object obj)
        {
            var other = obj as TableImportTemplate;
            // When the other template has no name, equality falls back to reference identity.
            return (other != null && other._Name != null) ? _Uid == other._Uid && _TableId == other._TableId && _Name == other._Name : ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            // Adding 1 keeps a zero uid or table id from zeroing the product. For example, uid 0
            // and table 4 give 1 * 5 * the hash of the name.
            return (_Uid + 1) * (_TableId + 1) * Util.GetHashCode(_Name);
        }

        public System.Type BaseEntityType()
        {
            return typeof(TableImportTemplate);
        }

        #region StreamVersion Load & Save methods
        public int Version(Int32 ClientAPIVersion)
        {
            return 1;
        }

        public int ClassId() { return 395; }

        public void saveFields(CustomWriter w, Int32 SaveVersion)
        {
            w.writeNum(_Uid);
            w.writeNum(_TableId);
            w.write(_Name);
            w.writeByte(_Flags);
            Streaming.writeBytes(_Template, w);
        }

        public void loadFields(CustomReader r, Int32 SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _Uid = (int)r.readNum();
            _TableId = (int)r.readNum();
            _Name = Streaming.readStringClientOrg(r, _Name, 40);
            _Flags = r.readByte();
            _Template = Streaming.readBytes(r);
        }


        #endregion


        public int CompanyId { get { return _CompanyId; } set { _CompanyId = value; } }
        /// <summary>
        /// Uid can be set only while it is still 0.
        /// </summary>
        public int Uid { get { return _Uid; } set { if (_Uid == 0) _Uid = value; } }
    }
}
