/*
 * Links a debtor account to a project task group, storing only the two keys and the company, and
 * streams them at a single format version. The two keys arrive from different master objects
 * through SetMaster, and MasterIsSet reports the link complete only once both are set. Equality
 * and hashing use the group and the account.
 */
using System;
using Newtonsoft.Json;

using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;
using Torlatec.ClientTools.Util;

namespace Torlatec.DataModel
{
    public class DebtorProjTaskGroup : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public const int CLASSID = 397;
        private int _CompanyId;
        public string _Group;
        public string _Account;
        
        public bool MasterIsSet() { return (Streaming.HasValue(_Group) && Streaming.HasValue(_Account)); }

        public Type GetMaster() { return typeof(Debtor); }
        /// <summary>
        /// Takes the company from the master, then fills the key that matches its type: a
        /// PrTaskGroup gives _Group and a DCAccount gives _Account. Other types set only the
        /// company.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity) {
            _CompanyId = MasterEntity.CompanyId;
            var MstEntity = MasterEntity as PrTaskGroup;
            if (MstEntity != null)
            {
                this._Group = MstEntity._Number;
                return;
            }
            var _MstEntity = MasterEntity as DCAccount;
            if (_MstEntity != null)
            {
                this._Account = _MstEntity._Account;
                return;
            }
        }
       
        public Type BaseEntityType()
        {
            return typeof(DebtorProjTaskGroup);
        }
        /// <summary>
        /// If either object has a group, equality needs matching group and account strings;
        /// otherwise only reference identity counts.
        /// </summary>
        public override bool Equals(Object obj)
        {
            var other = (obj as DebtorProjTaskGroup);
            if (other != null) {
                if (Streaming.HasValue(other._Group) || Streaming.HasValue(_Group))
                    return (_Group == other._Group && _Account == other._Account);
            }
           
            return this == other;
        }
        public override int GetHashCode()
        {
           return Util.GetHashCode(_Group) * Util.GetHashCode(_Account);
        }
        public int Version(int ClientAPIVersion)
        {
                return 1;
        }
        /// <summary>
        /// The account is written before the group, and loadFields reads them back in that order.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion) {
            Streaming.writeString(_Account, w);
            Streaming.writeString(_Group, w);
        }
       
        /// <summary>
        /// Any version except 1 is handed to VersionException.Exit.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion) {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            
            _CompanyId = r.CompanyId;
            _Account = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.Debtor));
            _Group = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.PrTaskGroup));
        }
        
        public int ClassId() { return CLASSID; }

        public int CompanyId
        {
            get { return _CompanyId; }
            // The company can be set here only while it is zero; loadFields and SetMaster assign
            // the field directly.
            set { if (_CompanyId == 0) _CompanyId = value; }
        }
    }
}
