using Torlatec.Common;
using System;
using Torlatec.Common.Utility;
using Torlatec.ClientTools.DataModel;
#if !SILVERLIGHT
#endif
namespace Torlatec.DataModel
{
    public class UserRestrictedMethod : TorlatecChildEntity, TorlatecStreamableEntity
    {
        private int _CompanyId;
        internal int _Uid;
        public string _Method;
        public bool MasterIsSet() { return _Method.HasValue(); }
        public Type GetMaster() { return typeof(Torlatec.DataModel.Company); }
        public void SetMaster(TorlatecBaseEntity MasterEntity) { this._CompanyId = MasterEntity.CompanyId; Torlatec.DataModel.User master1 = MasterEntity as Torlatec.DataModel.User; if (master1 != null) { this._Uid = master1.Uid; return; } Torlatec.DataModel.CompanyUserAccess master2 = MasterEntity as Torlatec.DataModel.CompanyUserAccess; if (master2 != null) { this._Uid = master2._Uid; return; } }
        
        public override bool Equals(object obj)
        {
            UserRestrictedMethod other = obj as UserRestrictedMethod;
            if (other != null)
                return _Uid ==  other._Uid && _Method == other._Method;
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return (_Uid + 1) * Util.GetHashCode(_Method);
        }
	public Type BaseEntityType() { return typeof(UserRestrictedMethod); }
        
        
        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 399; }
        
        public void saveFields(CustomWriter w, int SaveVersion)
    {
        w.writeNum(this._Uid);
        w.write(this._Method);
    }
    public void loadFields(CustomReader r, int SavedWithVersion)
    {
        this._CompanyId = r.CompanyId;
        this._Uid=(int)r.readNum();
        this._Method=r.readString(this._Method);
    }

        public int CompanyId { get { return _CompanyId; } set { _CompanyId = value; } }

        public int Uid { get { return _Uid; } set { _Uid = value; } }
    }
}
