/*
 * A child record linking a debtor account to a mapping group, both identified by key string. It
 * streams under class id 291. The master counts as set only when both keys are present, since
 * SetMaster fills one key per call.
 */
using Torlatec.Common;
using Torlatec.Common.Utility;
using System;
namespace Torlatec.DataModel
{
    public class eDeliveryMappingMember : TorlatecChildEntity, TorlatecStreamableEntity
    {
        public const int CLASSID = 291;
        private int _CompanyId;
        public string _Group;
        public string _Account;
        public bool MasterIsSet() { return Streaming.HasValue(this._Account) && Streaming.HasValue(this._Group); }
        public Type GetMaster() { return typeof(Torlatec.DataModel.eDeliveryMappingGroup); }
        /// <summary>
        /// A group master supplies _Group and a Debtor master supplies _Account. Any other master
        /// sets only the company id.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity) { this._CompanyId = MasterEntity.CompanyId; Torlatec.DataModel.eDeliveryMappingGroup master1 = MasterEntity as Torlatec.DataModel.eDeliveryMappingGroup; if (master1 != null) { this._Group = master1._Name; return; } Torlatec.DataModel.Debtor master2 = MasterEntity as Torlatec.DataModel.Debtor; if (master2 != null) { this._Account = master2._Account; return; } }
	public Type BaseEntityType() { return typeof(eDeliveryMappingMember); }

        public override bool Equals(object obj)
        {
            eDeliveryMappingMember other = obj as eDeliveryMappingMember;
            // Keys are compared when the other has an account or this has a group. Otherwise the
            // call falls back to base equality.
            if (other != null && (Streaming.HasValue(other._Account) || Streaming.HasValue(this._Group)))
                return this._Group == other._Group && this._Account == other._Account;
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return Util.GetHashCode(_Account) * Util.GetHashCode(_Group);
        }

        
        
        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return CLASSID; }
        
        /// <summary>
        /// loadFields reads the account and then the group back as key strings of Debtor and
        /// eDeliveryMappingGroup, so this order must match.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
    {
        w.write(this._Account);
        w.write(this._Group);
    }
    public void loadFields(CustomReader r, int SavedWithVersion)
    {
        if (SavedWithVersion != 1)
            VersionException.Exit(this, SavedWithVersion);
        this._CompanyId = r.CompanyId;
        this._Account = Streaming.ReadKeyStr(r, typeof(Debtor));
        this._Group = Streaming.ReadKeyStr(r, typeof(eDeliveryMappingGroup));
    }
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
    }
}
