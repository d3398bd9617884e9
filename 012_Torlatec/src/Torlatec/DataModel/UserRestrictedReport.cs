using Torlatec.Common;
using System;
using Torlatec.Common.Utility;
using Torlatec.ClientTools.DataModel;
#if !SILVERLIGHT
#endif
namespace Torlatec.DataModel
{
    public class UserRestrictedReport : TorlatecChildEntity, TorlatecStreamableEntity
    {
        private int _CompanyId;
        internal int _Uid;
        public string _Name;
        public bool MasterIsSet() { return _Name.HasValue(); }
        public Type GetMaster() { return typeof(Torlatec.DataModel.User); }
        public void SetMaster(TorlatecBaseEntity MasterEntity) { this._CompanyId = MasterEntity.CompanyId; Torlatec.DataModel.User master1 = MasterEntity as Torlatec.DataModel.User; if (master1 != null) { this._Uid = master1.Uid; return; } Torlatec.DataModel.CompanyUserAccess master2 = MasterEntity as Torlatec.DataModel.CompanyUserAccess; if (master2 != null) { this._Uid = master2._Uid; return; } }
        
        public override bool Equals(object obj)
        {
            UserRestrictedReport other = obj as UserRestrictedReport;
            if (other != null)
                return _Uid ==  other._Uid && _Name == other._Name;
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return Util.GetHashCode(_Uid) * Util.GetHashCode(_Name);
        }
	public Type BaseEntityType() { return typeof(UserRestrictedReport); }
        
        
        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 407; }
        
        public void saveFields(CustomWriter w, int SaveVersion)
    {
        w.writeNum(this._Uid);
        w.write(this._Name);
    }
    public void loadFields(CustomReader r, int SavedWithVersion)
    {
        this._CompanyId = r.CompanyId;
        this._Uid=(int)r.readNum();
        this._Name=r.readString(40);
    }

        public int CompanyId { get { return _CompanyId; } set { _CompanyId = value; } }

        public int Uid { get { return _Uid; } set { _Uid = value; } }
    }
}
