using Torlatec.Common;
using Torlatec.Common.Utility;
using System;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Saved screen layout per user, keyed by Uid, SubId, LayoutType, ExtraLayout and Name.
    /// </summary>
    public class UserLayout : TorlatecBaseEntity
    {
        private int _CompanyId;
        public const int CLASSID = 70;
        private int _Uid;
        public string _Name;
        public string _SubName;
        /// <summary>
        /// The LayoutTypeEnum provides a predefined set of LayoutTypes. <br/>
        /// Forms: Overview = 0, Card = 1. <br/>
        /// Grids: Normal=10, GL=11, AP=12, AR=13, UD=14, Inventory=15, CRM=16, FixedVoucher=17, Project=18, PY=19, Cashmgr=20, OpenOrder=21, Prod=22, Camp=23, PropertyPanel=30<br/>
        /// Report: List=100, Form=101, Range=102 <br/>
        /// Tree: CompanyUI=150, Menu=151, Report=152, Export=153, Import=154 <br/>
        /// Charts: DiscreteTimeSeries=200, ContiguousTimeSeries=201,  DiscreteChronologicalSeries=202, 
        /// ContiguousChronologicalSeries=203, Shape=204, Annotation=205, Equation=206, ChartSerieLayout=210, Point=211, Series=212, ColorEach=213
        /// </summary>
        public byte _LayoutType;
        private byte _Flags;
        private byte _ExtraLayout;
        public int _SubId;
        public byte[] _Layout;
        public byte[] _Data;
        /// <summary>
        /// The LayoutTypeEnum provides a predefined set of LayoutTypes, but can also have user defined types. <br/>
        /// Forms: Overview = 0, Card = 1. <br/>
        /// Grids: Normal=10, GL=11, AP=12, AR=13, UD=14, Inventory=15, CRM=16, FixedVoucher=17, Project=18, PY=19, Cashmgr=20, OpenOrder=21, Prod=22, Camp=23, PropertyPanel=30<br/>
        /// Report: List=50, Form=51, Range=52 <br/>
        /// Tree: CompanyUI=150, Menu=151, Report=152, Export=153, Import=154 <br/>
        /// </summary>
        public Layouts LayoutTypeEnum { get { return (Layouts)_LayoutType; } set { _LayoutType = (byte)value; } }
        /// <summary>
        /// Default is False. <br/>
        /// If True the layout is set as default on login. 
        /// </summary>
        public bool _Default { get { return (_Flags & 0x01) != 0; } set { _Flags = (byte)((_Flags & ~0x01) | (value ? 0x01 : 0)); } }
        /// <summary>
        /// Default False. <br/>
        /// If True the layout is visible for all users. Only the layout's creator can change Global to False.  
        /// </summary>
        public bool _Global { get { return (_Flags & 0x02) != 0; } set { _Flags = (byte)((_Flags & ~0x02) | (value ? 0x02 : 0)); } }
        public bool _Compressed { get { return (_Flags & 0x04) != 0; } set { _Flags = (byte)((_Flags & ~0x04) | (value ? 0x04 : 0)); } }
        /// <summary>
        /// Default False<br/>
        /// If true the Layout can be visible for all users. 
        /// </summary>
        public bool _AllUsers { get { return (_Flags & 0x08) != 0; } set { _Flags = (byte)((_Flags & ~0x08) | (value ? 0x08 : 0)); } }

        public override bool Equals(object obj)
        {
            var rec = obj as UserLayout;
            // Layouts with Uid 0 compare by reference only.
            if (rec != null && rec != null && rec._Uid != 0)
            {
                return _Uid == rec._Uid && _SubId == rec._SubId && _LayoutType == rec._LayoutType && 
                    _ExtraLayout == rec._ExtraLayout && _Name == rec._Name;
            }
            else
                return (obj == this);
        }

        public override int GetHashCode()
        {
            // The +1 terms stop a zero SubId, type or extra layout from zeroing the hash; a zero
            // Uid still gives hash 0.
            return _Uid * (_SubId + 1) * (_LayoutType + 1) * (_ExtraLayout + 1) * Util.GetHashCode(_Name);
        }

        public Type BaseEntityType()
        {
            return typeof(UserLayout);
        }
        public int CompanyId
        {
            get
            {
                return _CompanyId;
            }
            // Unlike the other entities this setter always overwrites CompanyId.
            set
            {
                _CompanyId = value;
            }
        }
        public int Version(int ClientAPIVersion)
        {
            // _Data exists only from version 3, used when the client API is 56 or higher.
            if (ClientAPIVersion < 56)
                return 2;
            return 3;
        }

        public int ClassId() { return CLASSID; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_Uid);
            Streaming.writeString(_Name, w);
            w.write((byte)this._Flags);
            w.write((byte)this._LayoutType);
            w.writeNum(_SubId);
            w.write(_ExtraLayout);
            Streaming.writeString(_SubName, w);
            Streaming.writeBytes(_Layout, w);
            if (SaveVersion >= 3)
                Streaming.writeBytes(_Data, w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only versions 2 and 3 are readable; a version 2 stream leaves _Data unchanged.
            if (SavedWithVersion < 2 || SavedWithVersion > 3)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _Uid = (int)r.readNum();
            _Name = Streaming.readString(r, _Name, 50);
            this._Flags = r.readByte();
            this._LayoutType = r.readByte();
            this._SubId = (int)r.readNum();
            this._ExtraLayout = r.readByte();
            _SubName = Streaming.readString(r, _SubName, 50);
            _Layout = Streaming.readBytes(r);
            if (SavedWithVersion >= 3)
                _Data = Streaming.readBytes(r);
        }

        /// <summary>
        /// Copies the key, flags and payloads; the byte arrays are shared, not duplicated, and
        /// _SubName and CompanyId are not copied.
        /// </summary>
        public void CopyFields(UserLayout CopyFrom)
        {
            _Uid = CopyFrom._Uid;
            _Name = CopyFrom._Name;
            _ExtraLayout = CopyFrom._ExtraLayout;
            _Flags = CopyFrom._Flags;
            _LayoutType = CopyFrom._LayoutType;
            _SubId = CopyFrom._SubId;
            _Layout = CopyFrom._Layout;
            _Data = CopyFrom._Data;
        }

        public UserLayout()
        {
        }

        /// <summary>
        /// Binds the layout to the API's company and current session user.
        /// </summary>
        public void SetMaster(ZenmeTor.Service.BaseAPI api)
        {
            CompanyId = api.CompanyId;
            _Uid = api.session.Uid;
        }

        public int Uid { get { return _Uid; } }
        public byte ExtraLayout { get { return _ExtraLayout; } }
    }
}
