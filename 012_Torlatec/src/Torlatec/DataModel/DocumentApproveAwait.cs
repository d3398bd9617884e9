/*
 * Holds a record made of a row id, a creation time and an employee key string, and streams it
 * through saveFields and loadFields, which must handle the same fields in the same order. Equality
 * uses all three fields. The company id comes from the reader on load.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;
namespace Torlatec.DataModel
{
    public class DocumentApproveAwait : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        int _CompanyId;
        protected internal int _RowId;
        public DateTime _Created;
        public string _Approver;

        public Type BaseEntityType() { return typeof(DocumentApproveAwait); }
        public override bool Equals(object obj)
        {
            var rec = obj as DocumentApproveAwait;
            if (rec == null)
                return this == rec;
            // Two records are equal only when row id, approver and creation time all match. A null
            // or other-type argument falls back to reference comparison.
            return _RowId == rec._RowId && _Approver == rec._Approver && _Created == rec._Created;
        }

        public override int GetHashCode()
        {
            // Hashes only row id and approver, which is consistent with Equals. A row id of 0
            // gives hash 0.
            return _RowId * Util.GetHashCode(_Approver);
        }
        public int Version(int ClientAPIVersion)
        {
            return 1;
        }

        public int ClassId()
        {
            return 405;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);
            StreamingManager.writeSmallDateTime(_Created, w);
            w.write(_Approver);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only stream version 1 is understood; any other version goes to VersionException.Exit
            // before any field is read.
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            _Created = StreamingManager.readSmallDateTime(r);
            _Approver = Streaming.ReadKeyStr(r, typeof(Employee));
        }

        public DocumentApproveAwait() { }

        /// <summary>
        /// The setter takes effect only while the company id is still 0, so after load or a first
        /// assignment later values are ignored.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
    }
}
