using System;
using System.Runtime.CompilerServices;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    /// <summary>
    /// start is a system menu and will be recreated if downloaded in a company where it is not present. 
    /// start is always created with RowId 1
    /// When creating start, the client will make sure that menu with Key has a value
    /// All usermenus with prefix customer$ will beignored in all other system-menues after startup and only displayed in start. So if IsCustom is set a menu item will always be created as part of start
    /// </summary>
    public partial class UserMenu : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public const int CLASSID = 155;
        int _CompanyId, _RowId;
        byte _Flags;

        /// <summary>
        /// For root nodes (tree-nodes) modu defined the module the root node it belongs to. For all other modules the node should have a root node. Based on China.Common.CModule */
        /// </summary>
        public byte _ModuleNode;
        /// <summary>
        /// name when represented in a ribbon groupbox and a ribbonbar
        /// this is the label of the root node
        /// </summary>
        public string _RibbonMenu;
        /// <summary>
        /// name when represented in ribbonbar and navigation bar*/
        /// This is the label of the _ChildNode in the GroupBox
        /// </summary>
        public string _ChildNode;
        /// <summary>
        /// This composed with modu and RibbonMenu determine the sort order of a node */
        /// </summary>
        public int _LineNumber;
        /// <summary>
        /// Used for specifing a specific company to be opened - for example when the user want to open the report in another company */
        /// </summary>
        public int _OpenInCompanyId;
        /// <summary>
        /// The user who created this - except for start, which can contain a row for each user */
        /// </summary>
        public int _Uid;
        /// <summary>
        /// the real introduction text for a child node */
        /// </summary>
        public string _Prompt;
        /// <summary>
        /// Must match (int?s?) with one of the valid control types. The type controls how the control is opened */
        /// </summary>
        public byte _ControlType;
        /// <summary>
        /// Normally when creating the submenu the key of each menu-node must matched be a custom defined menu */
        public byte _MenuId;
        /// <summary>
        /// the 'type' of the control. Based on ControlLoadMethods.Menu.ControlTypes.cs */
        /// </summary>
        public string _Control;
        /// <summary>
        /// This is the datasource used for opening the control */
        /// </summary>
        public string _Args;
        /// <summary>
        /// A key identifiing a node through out all companies and user access */
        /// </summary>
        public string _Key;

        public System.Type BaseEntityType()
        {
            return typeof(UserMenu);
        }

        public override bool Equals(object obj)
        {
            var other = obj as UserMenu;
            return (other != null && (_RowId != 0 || other._RowId != 0)) ? _RowId == other._RowId : ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return _RowId;
        }

        #region StreamVersion Load & Save methods
        /// <summary>
        /// Maps the client API version to the stream version: below 77 gives 2, 77 to 88 give 3, 89
        /// and 90 give 4, and 91 or later gives 5.
        /// </summary>
        public int Version(Int32 ClientAPIVersion)
        {
            if (ClientAPIVersion < 91)
            {
                if (ClientAPIVersion < 89)
                {
                    if (ClientAPIVersion < 77)
                        return 2;
                    return 3;
                }
                return 4;
            }
            return 5;
        }

        public int ClassId() { return CLASSID; }

        /// <summary>
        /// The order of these writes must match loadFields exactly. Newer fields come last so that
        /// older versions can stop early.
        /// </summary>
        public void saveFields(CustomWriter w, Int32 SaveVersion)
        {
            w.writeNum(_RowId);
            w.write(_ModuleNode);
            w.write(_ControlType);
            w.writeByte(_Flags);
            w.writeNum(_LineNumber);
            w.write(_RibbonMenu);
            w.write(_ChildNode);
            w.write(_Prompt);
            w.write(_Control);
            w.write(_Args);
            w.writeByte(_MenuId);
            // Version 3 adds _OpenInCompanyId, version 4 adds _Uid, and version 5 adds _Key. Each
            // branch writes exactly the fields loadFields reads for that version.
            if (SaveVersion >= 4)
            {
                w.writeNum(_OpenInCompanyId);
                w.writeNum(_Uid);
                if (SaveVersion >= 5)
                    w.write(_Key);
            }
            else if (SaveVersion >= 3)
                w.writeNum(_OpenInCompanyId);
        }

        public void loadFields(CustomReader r, Int32 SavedWithVersion)
        {
            // Accepts stream versions 2 to 5 only.
            if (SavedWithVersion < 2 || SavedWithVersion > 5)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId; // normally no streaming of company id
            _RowId = (int)r.readNum();
            _ModuleNode = r.readByte();
            _ControlType = r.readByte();
            _Flags = Streaming.readByteNull(r);
            _LineNumber = (int)r.readNum();
            _RibbonMenu = Streaming.readStringClientOrg(r, _RibbonMenu, 50);
            _ChildNode = Streaming.readStringClientOrg(r, _ChildNode, 50);
            _Prompt = Streaming.readStringClientOrg(r, _Prompt, 50);
            _Control = Streaming.readStringClientOrg(r, _Control, 50);
            _Args = Streaming.readStringClientOrg(r, _Args, 1000);
            _MenuId = Streaming.readByteNull(r);
            if (SavedWithVersion >= 4)
            {
                _OpenInCompanyId = Streaming.readNum32Null(r);
                _Uid = Streaming.readNum32Null(r);
                if (SavedWithVersion >= 5)
                    _Key = Streaming.readStringClientOrg(r, _Key, 20);
            }
            else if (SavedWithVersion >= 3)
                _OpenInCompanyId = Streaming.readNum32Null(r);
        }
        #endregion

        public UserMenu() { }
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        /// <summary>
        /// Flag bits in _Flags: 1 Disable, 2 OpenNewWindow, 4 Expanded, 8 InFavorite.
        /// </summary>
        public bool _Disable { get { return 0 != (_Flags & 1); } set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } }
        public bool _OpenNewWindow { get { return 0 != (_Flags & 2); } set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); } }
        public bool _Expanded { get { return 0 != (_Flags & 4); } set { _Flags = (byte)((_Flags & ~4) | (value ? 4 : 0)); } }
        public bool _InFavorite { get { return 0 != (_Flags & 8); } set { _Flags = (byte)((_Flags & ~8) | (value ? 8 : 0)); } }

        /// <summary>
        /// Copies every field, including the identity (RowId and CompanyId), so the target ends up
        /// equal to the source under Equals.
        /// </summary>
        public void Copy(UserMenu FromMenu)
        {
            _CompanyId = FromMenu._CompanyId;
            _RowId = FromMenu._RowId;
            _Flags = FromMenu._Flags;
            _ModuleNode = FromMenu._ModuleNode;
            _RibbonMenu = FromMenu._RibbonMenu;
            _ChildNode = FromMenu._ChildNode;
            _LineNumber = FromMenu._LineNumber;
            _OpenInCompanyId = FromMenu._OpenInCompanyId;
            _Prompt = FromMenu._Prompt;
            _ControlType = FromMenu._ControlType;
            _MenuId = FromMenu._MenuId;
            _Control = FromMenu._Control;
            _Args = FromMenu._Args;
            _Key = FromMenu._Key;
            _Uid = FromMenu._Uid;
        }
    }

}
