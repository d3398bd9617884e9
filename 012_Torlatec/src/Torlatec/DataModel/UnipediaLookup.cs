/*
 * Maps a control name and a language to a keyword, and streams language, control and keyword.
 * Equality uses language plus control, while the hash uses control alone. Two entries that differ
 * only in language therefore share a hash but stay unequal.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public class UnipediaLookup : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public string _Page;
        private int _CompanyId;
        public byte _Language;
        public string _Control;
        public string _Keyword;
        public override bool Equals(object obj)
        {
            var table = obj as UnipediaLookup;
            // When either control is null, only the same instance is equal.
            if (table != null && table._Control != null && _Control != null)
                return (_Language==table._Language && _Control == table._Control);
            else
                return ((object)this == (object)table);
        }
        public override int GetHashCode()
        {
            return Util.GetHashCode(_Control);
        }
        public System.Type BaseEntityType() { return typeof(UnipediaLookup); }
        public int Version(int ClientAPIVersion) { return 2; }
        public int ClassId() { return 290; }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.write(_Language);
            w.write((string)_Control);
            w.write((string)_Keyword);
         }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only version 2 data is accepted, matching what Version returns.
            if (SavedWithVersion != 2)
                VersionException.Exit(this, SavedWithVersion);
            // The company id comes from the reader, not the stream.
            _CompanyId = r.CompanyId;
            _Language = r.readByte();
            _Control = r.readString(50);
            _Keyword = r.readString(50);
        }
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
   }
}
