/*
 * An abstract child entity for project lines on an order, with two concrete kinds that supply the
 * type code, class id and master type. SetMaster copies the company id and, when the master is a
 * DCOrder, its row id, and MasterIsSet then reports whether that order row id is non-zero.
 * saveFields writes the row id, the order row id and the line number, and loadFields reads them
 * back in the same order. The company id is not written to the stream, because loadFields takes it
 * from the reader.
 */
using System;
using System.ComponentModel;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    /// <summary>
    /// A project line on an order or invoice proposal: the project part of the order, sorted by
    /// line number (DCProjectOrderLineSort).
    /// </summary>
    public abstract class DCOrderProjectLine : TorlatecChildEntity, INotifyPropertyChanged
    {
        int _CompanyId;
        int _RowId;
        int _OrderRowId;
        public double _LineNumber;

        public abstract byte __DCType();
        /// <summary>
        /// The setter only works while the id is still 0, so the property cannot change a company
        /// once one is set. SetMaster and loadFields write the field directly and are not held by
        /// this rule.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        public int OrderRowId { get { return _OrderRowId; } }
        public abstract int ClassId();
        public abstract Type BaseEntityType();
        public abstract Type GetMaster();
        /// <summary>
        /// The version is 1 whatever the client API version is, which matches the only version
        /// loadFields accepts.
        /// </summary>
        public int Version(int ClientAPIVersion) { return 1; }

        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            if (MasterEntity is DCOrder order)
                _OrderRowId = order.RowId;
        }
        public bool MasterIsSet() { return _OrderRowId != 0; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // The write order here must match the read order in loadFields.
            w.writeNum(_RowId);
            w.writeNum(_OrderRowId);
            w.write(_LineNumber);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Any saved version other than 1 is passed to VersionException.Exit before any field
            // is read.
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            _OrderRowId = (int)r.readNum();
            _LineNumber = r.readDouble();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
    }

    public class DebtorOrderProjectLine : DCOrderProjectLine
    {
        public override byte __DCType() { return 1; }
        public override int ClassId() { return 210; }
        public override Type BaseEntityType() { return typeof(DebtorOrderProjectLine); }
        public override Type GetMaster() { return typeof(DebtorOrder); }
    }

    public class ProjectInvoiceProjectLine : DCOrderProjectLine
    {
        /// <summary>
        /// Code 6 is also the type code of ProjectInvoiceProposalLine, and code 1 above is the code
        /// of DebtorOrderLine, so each project line kind shares its code with an order line kind.
        /// </summary>
        public override byte __DCType() { return 6; }
        public override int ClassId() { return 211; }
        public override Type BaseEntityType() { return typeof(ProjectInvoiceProjectLine); }
        public override Type GetMaster() { return typeof(ProjectInvoiceProposal); }
    }
}
