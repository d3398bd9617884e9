using System;
using Torlatec.Common;
using Torlatec.ClientTools.DataModel;
using System.ComponentModel.DataAnnotations;
using ZenmeTor.System;
#if !SILVERLIGHT
#endif
namespace Torlatec.DataModel
{
    public class TableTrigger : TorlatecChildEntity, TorlatecStreamableEntity, IRowId
    {
        public object expr;
        public Type LastType;
        private int _CompanyId;
        private int _TableId;
        private byte _RowNo;
        private byte _Flags;
        public string _Script;
        [Key]
        public int RowId { get => _RowNo; set { _RowNo = (byte)value; } }
        public bool MasterIsSet() { return _TableId != 0; }
        public Type GetMaster() { return typeof(TableData); }
        public void SetMaster(TorlatecBaseEntity MasterEntity) { this._CompanyId = MasterEntity.CompanyId; this._TableId = TableData.GetTableId(MasterEntity); }
        public bool _Disable { get { return (_Flags & 0x01) != 0; } set { _Flags = (byte)(_Flags & ~0x01 | (value ? 1 : 0)); } }
        public bool _IsCSharp { get { return (_Flags & 0x02) != 0; } set { _Flags = (byte)(_Flags & ~0x02 | (value ? 2 : 0)); } }

        public override bool Equals(object obj)
        {
            TableTrigger other = obj as TableTrigger;
            if (other != null && other._TableId != 0 && other._RowNo != 0)
                return _TableId == other._TableId && _RowNo == other._RowNo;
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return _TableId * (RowId+1);
        }
	public Type BaseEntityType() { return typeof(TableTrigger); }
        
        
        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 272; }
        
        public void saveFields(CustomWriter w, int SaveVersion)
    {
        w.writeNum(this._TableId);
        w.writeByte(this._RowNo);
        w.write(this._Flags);
        w.write(this._Script);
    }
    public void loadFields(CustomReader r, int SavedWithVersion)
    {
        if (SavedWithVersion != 1)
            VersionException.Exit(this, SavedWithVersion);
        this._CompanyId = r.CompanyId;
        this._TableId=(int)r.readNum();
        this._RowNo=r.readByte();
        this._Flags=r.readByte();
        this._Script=Streaming.readStringClientOrg(r, this._Script, int.MaxValue);
    }
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        
        [Key]
        public int TableId { get { return _TableId; } set { _TableId = value; } }
        public TriggerType _Trigger { get { return (TriggerType)_RowNo; } set { _RowNo = (byte)value; } }
    }
}
