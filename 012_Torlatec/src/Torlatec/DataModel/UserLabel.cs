/*
 * Holds a per-language text for a control label and builds lookup tables from lists of these
 * records. CreateDictionary scans a list twice: once to count entries for the requested language,
 * and once to fill a dictionary sized by that count. Records are identified by RowId. The stream
 * carries row id, language, label and text, with the company id taken from the reader.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    /// <summary>
    /// User defined control labels. Each LayoutControl can specify a ULName. The ULName is looked up in Reader.InitUL 
    /// Companies that require special labels must download these and add them
    /// </summary>
    public partial class UserLabel : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        private int _CompanyId;
        private int _RowId;
        public Language _Language;
        /// <summary>
        /// Label as in userLabel.xml, maximum 30 chars</summary>
        public string _Label;
        /// <summary>
        /// Maximum 500 chars</summary>
        public string _Text;

        static public Dictionary<String, String> CreateDictionary(Language lan, List<UserLabel> lst)
        {
            // The first pass counts matching entries so the dictionary can be created with the
            // right capacity, or not created at all.
            int nLan = 0;
            var nLst = lst.Count;
            for (int i = nLst; (--i >= 0); )
                if (lst[i]._Language == lan)
                    nLan++;

            // Returns null, not an empty dictionary, when the language has no labels.
            if (nLan == 0)
                return null;

            var dict = new Dictionary<String, String>(nLan, StringNoCaseCompare.GetCompare());
            // Walks from the end and keeps the first label it sees, so for duplicate labels the
            // entry nearest the end of the list wins. For example, [A="x", A="y"] yields A -> "y".
            for (int i = nLst; (--i >= 0); )
            {
                var ul = lst[i];
                if (ul._Language==lan && !dict.ContainsKey(ul._Label))
                    dict.Add(ul._Label, ul._Text);
            }
            return dict;
        }

        public System.Type BaseEntityType()
        {
            return typeof(UserLabel);
        }

        public override bool Equals(object obj)
        {
            var other = obj as UserLabel;
            // Two unsaved records (both RowId 0) are equal only if they are the same object.
            return (other != null && (_RowId != 0 || other._RowId != 0)) ? _RowId == other._RowId : ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return _RowId;
        }

        #region StreamVersion Load & Save methods
        public int Version(Int32 ClientAPIVersion)
        {
            return 1;
        }

        public int ClassId() { return 254; }

        public void saveFields(CustomWriter w, Int32 SaveVersion)
        {
            StreamingManager.writeNum(_RowId, w);
            w.write((byte)_Language);
            Streaming.writeString(_Label, w);
            Streaming.writeString(_Text, w);
        }

        public void loadFields(CustomReader r, Int32 SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId; // normally no streaming of company id
            _RowId = (int)r.readNum();
            _Language = (Language)r.readByte();
            _Label = Streaming.readStringClientOrg(r,_Label,30);
            _Text = Streaming.readStringClientOrg(r,_Text, 500);
        }
        #endregion


        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        /// <summary>
        /// Unlike CompanyId, RowId can be overwritten at any time, which changes the record's
        /// Equals and hash results.
        /// </summary>
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        #region Simple properties
        #endregion
        #region Evolve Properties
        #endregion

    }
}
