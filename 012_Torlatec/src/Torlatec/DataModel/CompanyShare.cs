/*
 * Share rows link a shared master record (a TableHeader or a PartnerDLL row) to another company,
 * holding that company's id and name and the master's row id. CompanyShare carries the fields, the
 * streaming and the identity rules. The two subclasses only supply a table type (2 or 1), which
 * picks the class id and keeps their rows apart in Equals. Their SetMaster copies the owning
 * company and row id from the master. The owning company is exposed as CompanyId, and the stream
 * carries the other company's id.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class TableHeaderShare : CompanyShare, TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        internal override byte __TableType()
        {
            return 2;
        }

        public Type BaseEntityType()
        {
            return typeof(TableHeaderShare);
        }

        public Type GetMaster()
        {
            return typeof(TableHeader);
        }

        /// <summary>
        /// The owning company is always copied. The row id is copied only when the master really is
        /// a TableHeader; otherwise _RowId is left as it was.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _SharedFromCompanyId = MasterEntity.CompanyId;
            var master = MasterEntity as TableHeader;
            if (master != null)
                _RowId = master.RowId;
        }
    }

    public class PartnerDLLShare : CompanyShare, TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        internal override byte __TableType()
        {
            return 1;
        }

        public Type BaseEntityType()
        {
            return typeof(PartnerDLLShare);
        }

        public Type GetMaster()
        {
            return typeof(PartnerDLL);
        }

        /// <summary>
        /// Same as TableHeaderShare, but the row id is copied only from a PartnerDLL master.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _SharedFromCompanyId = MasterEntity.CompanyId;
            var master = MasterEntity as PartnerDLL;
            if (master != null)
                _RowId = master.RowId;
        }
    }

    /// <summary>
    /// Based class for Subscription table of PartnerDLL: TableHeaderShare and PartnerDLLShare
    /// </summary>
    public class CompanyShare
    {
        const byte _TableType = 0;
        /// <summary>
        /// This is the value CompanyId returns. It is filled from the reader on load and is never
        /// written to the stream.
        /// </summary>
        protected internal int _SharedFromCompanyId;
        public int _CompanyId;
        public int _RowId;
        public string _CompanyName;

        internal virtual byte __TableType()
        {
            return 0;
        }

        /// <summary>
        ///  Test whether a master rowId has been set this record
        /// </summary>
        /// <returns></returns>
        public bool MasterIsSet()
        {
            return (_RowId != 0);
        }

        /// <summary>
        /// When the other row id is nonzero, both the row id and the table type must match. So a
        /// TableHeaderShare and a PartnerDLLShare with row 5 are not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var a = obj as CompanyShare;
            if (a != null && a._RowId != 0)
                return (_RowId == a._RowId) && (__TableType() == a.__TableType());
            return (object)this == (object)a;
        }

        public override int GetHashCode()
        {
            return _RowId;
        }

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }

        /// <summary>
        /// This gives 232 for TableHeaderShare and 231 for PartnerDLLShare.
        /// </summary>
        public int ClassId()
        {
            return 230 + __TableType();
        }

        /// <summary>
        /// Writes the other company's id, the master row id and the company name, in that order.
        /// loadFields reads them back in the same order.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            Common.StreamingManager.writeNum(_CompanyId, w);
            Common.StreamingManager.writeNum(_RowId, w);
            Streaming.writeString(_CompanyName, w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only version 1 is accepted.
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            _SharedFromCompanyId = r.CompanyId;
            _CompanyId = (int)r.readNum();
            _RowId = (int)r.readNum();
            _CompanyName = r.readString();
        }

        public int CompanyId { get { return _SharedFromCompanyId; } set { if (_SharedFromCompanyId == 0) _SharedFromCompanyId = value; } }
    }
}
