/*
 * Holds a company main menu entry keyed by a byte row number, with a name and a menu string. It is
 * streamed in a single format 1 as row, name and menu. On load it looks up the company cache, so
 * the cached values for the same row feed the string reads.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class CompanyMainMenu : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId
    {
        public const int CLASSID = 18;
        int _CompanyId;
        byte _RowNo;
        public string _Menu;
        public string _Name;

        /// <summary>
        /// The setter casts to byte, so only 0 to 255 are stored unchanged.
        /// </summary>
        public int RowId { get { return _RowNo; } set { _RowNo = (byte)value; } }
        public string KeyStr { get { return _Name; } set { _Name = value; } }
        public string KeyName { get { return _Name; } }
        
        public string PropertyOfKeyStr { 
            get { return 
            "Name"; } 
        }

        public DateTime UpdatedAt { get; set; }
        public bool HasNotes { set { } get { return false; } }
        public bool HasDocs { set { } get { return false; } }
        public object Attachment { get; set; }

        public System.Type BaseEntityType()
        {
            return typeof(CompanyMainMenu);
        }

        public override bool Equals(object obj)
        {
            CompanyMainMenu arg = obj as CompanyMainMenu;
            // Unlike the other entities here, row 0 is not treated as unkeyed: any two menus with
            // the same row number are equal.
            if (arg != null)
                return (_RowNo == arg._RowNo); // this is primery key or is same type with primery key(s)
            else
                return (object)this == (object)arg;
        }

        public override int GetHashCode()
        {
            return (int)_RowNo;
        }

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }

        public int ClassId()
        {
            return CLASSID;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // The row number takes exactly one byte on the stream, matching the readByte in
            // loadFields.
            w.write((byte)_RowNo);
            w.write(_Name);
            w.write(_Menu);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                Torlatec.Common.VersionException.Exit(this, SavedWithVersion);
            // The company id must be set before the cache lookup below, which uses it together
            // with the row number.
            this._CompanyId = r.CompanyId;
            _RowNo = r.readByte();
            // Falls back to this instance when the company cache holds no record of this type and
            // row.
            var _FromCache = ((CompanyMainMenu)Company.GetRecordFromCache(_CompanyId, typeof(CompanyMainMenu), _RowNo)) ?? this;
            _Name = Streaming.readString(r, _FromCache._Name, 30);
            _Menu = r.readString(_FromCache._Menu);
        }

        [DoNotPutInCache]
        public int CompanyId
        {
            get
            {
                return this._CompanyId;
            }
            set
            {
                if (this._CompanyId == 0)
                    this._CompanyId = value;
            }
        }
    }
}
