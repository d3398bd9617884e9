/*
 * Holds one project transaction summary line: quantity and money amounts keyed by project,
 * category, category type, item, employee, payroll category, workspace and task. Records are
 * streamed in sequence. From layout 3, each save and each load stores the current record in the
 * stream's clientParm, so a loaded record can take any key field that its mask leaves out from the
 * record before it. Only the first record of a sequence carries the SumVersion number. Equals and
 * GetHashCode look only at the key fields, so two lines with the same keys are equal whatever
 * their amounts or date.
 */
using System;
using Torlatec.Common;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public abstract class ProjectTransSum : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public const int CLASSID = 126;
        public int _CompanyId;
        public double _Qty;
        public double _Cost;
        public double _Purchase;
        public double _Sales;
        public string _Project;
        public string _PrCategory;
        public string _Item;
        public string _Employee;
        public string _PayrollCategory;
        public string _Workspace;
        public string _Task;
        public CategoryType _CatType;
        public DateTime _Date;

        /// <summary>
        /// Always copies the company id. The project number or category number is taken only when
        /// the master is of that type; any other master gives just the company id.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            if (MasterEntity is Project)
                _Project = ((Project)MasterEntity)._Number;
            else if (MasterEntity is PrCategory)
                _PrCategory = ((PrCategory)MasterEntity)._Number;
        }

        public override bool Equals(object obj)
        {
            var x = (ProjectTransSum)obj;
            return _Project == x._Project && _PrCategory == x._PrCategory && _CatType == x._CatType &&
                _Item == x._Item && _Employee == x._Employee && _PayrollCategory == x._PayrollCategory && _Workspace == x._Workspace && _Task == x._Task;
        }
        public override int GetHashCode()
        {
            // Uses the same key fields that Equals compares. The category type is offset by one so
            // that a zero type does not make the whole product zero.
            return Util.GetHashCode(_Project) * Util.GetHashCode(_PrCategory) * Util.GetHashCode(_Item) *
                Util.GetHashCode(_Employee) * ((byte)_CatType + 1) * Util.GetHashCode(_PayrollCategory)
                * Util.GetHashCode(_Workspace) * Util.GetHashCode(_Task);
        }

        public Type BaseEntityType()
        {
            return typeof(ProjectTransSum);
        }
        public int Version (int ClientAPIVersion) 
        { 
            // Client API below 84 gives layout 2, 84 to 88 gives 3, and 89 or above gives 4. Only
            // layout 4 adds the workspace and the wider mask.
            if (ClientAPIVersion < 89) { if (ClientAPIVersion < 84) return 2; return 3; }
            return 4; 
        }
        public int ClassId() { return CLASSID; }

        /// <summary>
        /// Writes a full field mask (511 as a variable number from version 4, otherwise 255 as a
        /// single byte), so every key field is written in full; the loader still honours a narrower mask.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // A predecessor in clientParm means this is not the first record, so the sum version
            // is left out.
            var p = w.clientParm as ProjectTransSum;

            // From layout 4 the mask is a variable-length number so that bit 8 (workspace) fits;
            // before that a single byte holds bits 0 to 7.
            if (SaveVersion >= 4)
                w.writeNum(511);
            else
                w.writeByte((byte)255);
            if (p == null)
                w.writeNum(SumVersion);
            // loadFields reads each amount back as an integer divided by 100, so a stored 1234
            // becomes 12.34.
            StreamingManager.writeMoney(_Qty, w);
            StreamingManager.writeMoney(_Purchase, w);
            StreamingManager.writeMoney(_Cost, w);
            StreamingManager.writeMoney(_Sales, w);
            Streaming.writeString(_Project, w);
            Streaming.writeString(_PrCategory, w);
            w.writeByte((byte)_CatType);
            Streaming.writeString(_Employee, w);
            Streaming.writeString(_Item, w);
            Streaming.writeString(_PayrollCategory, w);
            Streaming.writeSmallDate(_Date, w);
            w.write(_Task);
            if (SaveVersion >= 4)
                w.write(_Workspace);
            // From layout 3 this record becomes the predecessor for the next save, matching what
            // loadFields does.
            if (SaveVersion >= 3)
                w.clientParm = this;
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 4)
                VersionException.Exit(this, SavedWithVersion);
            // The record loaded just before this one from the same stream, or null for the first
            // record.
            var p = r.clientParm as ProjectTransSum;
            _CompanyId = r.CompanyId;
            int fieldDef;
            // Reads the mask in the same width that saveFields used for this layout.
            if (SavedWithVersion >= 4)
                fieldDef = (int)r.readNum();
            else
                fieldDef = r.readByte();
            // Mirrors saveFields: only the first record carries the sum version, and it is read
            // and discarded here.
            if (p == null)
                r.readNum();

            _Qty = r.readNum() / 100d;
            _Purchase = r.readNum() / 100d;
            _Cost = r.readNum() / 100d;
            _Sales = r.readNum() / 100d;

            // Each mask bit says whether that key field is in the stream. A cleared bit copies the
            // predecessor's value, or gives null when there is none. With mask 3, only project and
            // category are read and the other keys come from the previous line.
            if ((fieldDef & (1 << 0)) != 0)
                _Project = (string)r.ReadKeyStr(typeof(Project));
            else
                _Project = p != null ? p._Project : null;

            if ((fieldDef & (1 << 1)) != 0)
                _PrCategory = (string)r.ReadKeyStr(typeof(PrCategory));
            else
                _PrCategory = p != null ? p._PrCategory : null;

            // With the bit clear and no predecessor, _CatType here and _Date below keep whatever
            // value they already hold rather than being reset.
            if ((fieldDef & (1 << 2)) != 0)
                _CatType = (CategoryType)r.readByte();
            else if (p != null)
                _CatType = p._CatType;

            if ((fieldDef & (1 << 3)) != 0)
                _Employee = (string)r.ReadKeyStr(typeof(Employee));
            else
                _Employee = p != null ? p._Employee : null;

            if ((fieldDef & (1 << 4)) != 0)
                _Item = (string)r.ReadKeyStr(typeof(Torlatec.DataModel.InvItem));
            else
                _Item = p != null ? p._Item : null;

            if ((fieldDef & (1 << 5)) != 0)
                _PayrollCategory = (string)r.ReadKeyStr(typeof(Torlatec.DataModel.EmpPayrollCategory));
            else
                _PayrollCategory = p != null ? p._PayrollCategory : null;

            if ((fieldDef & (1 << 6)) != 0)
                _Date = Streaming.readSmallDate(r);
            else if (p != null)
                _Date = p._Date;

            if ((fieldDef & (1 << 7)) != 0)
                _Task = (string)r.readString();
            else
                _Task = p != null ? p._Task : null;

            if ((fieldDef & (1 << 8)) != 0)
                _Workspace = (string)r.ReadKeyStr(typeof(Torlatec.DataModel.PrWorkSpace));
            else
                _Workspace = p != null ? p._Workspace : null;

            // Only layouts 3 and above chain records through clientParm.
            if (SavedWithVersion >= 3)
                r.clientParm = this;
        }

        public int CompanyId
        {
            get
            {
                return _CompanyId;
            }
            set
            {
                // Assignment takes effect only while the id is still 0.
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
        }

        /// <summary>
        /// Written only in the first record of a stream; subclasses can override it.
        /// </summary>
        public virtual int SumVersion { get { return 1; } }
    }
}
