/*
 * Carries the work-in-progress totals for one project, task and workspace as a streamable entity.
 * saveFields and loadFields write and read the same fixed sequence: three keys, fourteen amounts,
 * the posted hours and a flags byte. The two methods must therefore change together. Only version
 * 2 is accepted on load. _FromDate and _Date are never streamed, and _CompanyId is taken from the
 * reader rather than from the data.
 */
using System;

namespace ZenmeTor.Project
{
    public class ProjectWIPTotals : Torlatec.Common.TorlatecStreamableEntity
    {
        public int _CompanyId;
        public DateTime _FromDate;
        public DateTime _Date;
        public string _Project;
        public string _Task;
        public string _Workspace;
        public long _EmployeeFee;
        public long _EmployeeFeeCostValue;
        public long _EmployeeFeeJournal;
        public long _EmployeeFeeJournalCostValue;
        public long _EmployeeHoursJournal;
        public long _Expenses;
        public long _ExpensesCostValue;
        public long _OnAccount;
        public long _Invoiced;
        public long _InvoicedCostValue;
        public long _Adjustment;
        public long _AdjustmentCostValue;
        public long _OpeningBalance;
        public long _OpeningBalanceCostValue;
        public double _EmployeeHoursPosted;
        /// <summary>
        /// Bit 0 holds _HasInvoiceProposal, and the setter leaves the other bits as they are.
        /// </summary>
        byte flags;
        public bool _HasInvoiceProposal
        {
            get { return (flags & 1) != 0; }
            // Clears bit 0, then sets it from value: flags 6 with true becomes 7, and flags 7 with
            // false becomes 6.
            set { flags = (byte)((flags & (~1)) | (value ? 1 : 0)); }
        }

        /// <summary>
        /// Returns 2 whatever client API version is passed in.
        /// </summary>
        public int Version(int ClientAPIVersion) { return 2; }
        public int ClassId() { return 432; }
        public void saveFields(Torlatec.Common.CustomWriter w, int SaveVersion)
        {
            w.write(_Project);
            w.write(_Workspace);
            w.write(_Task);

            w.writeNum(_EmployeeFee);
            w.writeNum(_EmployeeFeeCostValue);
            w.writeNum(_EmployeeFeeJournal);
            w.writeNum(_EmployeeFeeJournalCostValue);
            w.writeNum(_EmployeeHoursJournal);
            w.writeNum(_Expenses);
            w.writeNum(_ExpensesCostValue);
            w.writeNum(_OnAccount);
            w.writeNum(_Invoiced);
            w.writeNum(_InvoicedCostValue);
            w.writeNum(_Adjustment);
            w.writeNum(_AdjustmentCostValue);
            w.writeNum(_OpeningBalance);
            w.writeNum(_OpeningBalanceCostValue);
            Torlatec.Common.StreamingManager.writeDouble(_EmployeeHoursPosted, w);
            w.write(flags);
        }
        public void loadFields(Torlatec.Common.CustomReader r, int SavedWithVersion)
        {
            // Data saved under any other version is passed to VersionException.Exit.
            if (SavedWithVersion != 2)
                Torlatec.Common.VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            // The project and workspace keys are read through ReadKeyStr with their entity types,
            // while the task is read as a plain string.
            _Project = Torlatec.DataModel.Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.Project));
            _Workspace = Torlatec.DataModel.Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.PrWorkSpace));
            _Task = r.readString();

            _EmployeeFee = r.readNum();
            _EmployeeFeeCostValue = r.readNum();
            _EmployeeFeeJournal = r.readNum();
            _EmployeeFeeJournalCostValue = r.readNum();
            _EmployeeHoursJournal = r.readNum();
            _Expenses = r.readNum();
            _ExpensesCostValue = r.readNum();
            _OnAccount = r.readNum();
            _Invoiced = r.readNum();
            _InvoicedCostValue = r.readNum();
            _Adjustment = r.readNum();
            _AdjustmentCostValue = r.readNum();
            _OpeningBalance = r.readNum();
            _OpeningBalanceCostValue = r.readNum();
            // Posted hours are a double, so they are read through readDouble rather than readNum,
            // mirroring the writer.
            _EmployeeHoursPosted = Torlatec.Common.StreamingManager.readDouble(r);
            flags = r.readByte();
        }
    }
}
