using Torlatec.Common;
using System;
using Torlatec.Common.Utility;
using Torlatec.ClientTools.DataModel;
#if !SILVERLIGHT
#endif
namespace Torlatec.DataModel
{
    public class UserTableAccess : TorlatecChildEntity, TorlatecStreamableEntity
    {
        private int _CompanyId;
        internal int _Uid;
        public int _TableId;
        public Torlatec.Common.User.CompanyPermissions _Rights;
        public bool MasterIsSet() { return _TableId != 0; }
        public Type GetMaster() { return typeof(Torlatec.DataModel.Company); }
        public void SetMaster(TorlatecBaseEntity MasterEntity) { this._CompanyId = MasterEntity.CompanyId; Torlatec.DataModel.User master1 = MasterEntity as Torlatec.DataModel.User; if (master1 != null) { this._Uid = master1.Uid; return; } Torlatec.DataModel.CompanyUserAccess master2 = MasterEntity as Torlatec.DataModel.CompanyUserAccess; if (master2 != null) { this._Uid = master2._Uid; return; } int tableid = TableData.GetTableId(MasterEntity); if (tableid != 1) { this._TableId = tableid; } }
        
        public override bool Equals(object obj)
        {
            UserTableAccess other = obj as UserTableAccess;
            if (other != null)
                return _Uid ==  other._Uid && _TableId ==  other._TableId;
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return (_Uid + 1) * (_TableId + 1);
        }
	public Type BaseEntityType() { return typeof(UserTableAccess); }
        
        
        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 398; }
        
        public void saveFields(CustomWriter w, int SaveVersion)
    {
        w.writeNum(this._Uid);
        w.writeNum(this._TableId);
        w.writeByte((byte)_Rights);
    }
    public void loadFields(CustomReader r, int SavedWithVersion)
    {
        this._CompanyId = r.CompanyId;
        this._Uid=(int)r.readNum();
        this._TableId=(int)r.readNum();
        this._Rights=(Torlatec.Common.User.CompanyPermissions)r.readByte();
    }

        public int CompanyId { get { return _CompanyId; } set { _CompanyId = value; } }

        public int Uid { get { return _Uid; } set { _Uid = value; } }
    }
}
