/*
 * Represents one employee journal line that belongs to an employee. It holds a time span,
 * quantity, cost and sales prices, a discount, and references to a cost category and a project.
 * SetMaster binds the line to its employee and company. Equals and GetHashCode identify the line
 * by _RowId. saveFields and loadFields stream the fields by position in one fixed order, so the
 * two methods must be changed together.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class EmployeeJournalLine : TorlatecChildEntity
    {
        int _CompanyId;
        /// <summary>
        /// Row identity; zero marks a line that has not been stored yet, and while both sides are
        /// zero Equals falls back to reference identity.
        /// </summary>
        protected internal int _RowId;
        public string _Text, _Employee, _CostCategory, _Project;
        public DateTime _FromTime, _ToTime;
        byte _Flags;
        public double _Qty;
        public double _CostPrice;
        public double _SalesPrice;
        public double _DiscountPct;

        public bool MasterIsSet()
        {
            return Streaming.HasValue(_Employee);
        }

        public global::System.Type GetMaster() { return typeof(Torlatec.DataModel.Employee); }

        /// <summary>
        /// Rebinding to a different employee clears _RowId, so the line is treated as new and Equals falls
        /// back to reference identity.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity) 
        {
            _CompanyId = MasterEntity.CompanyId;
            var m = MasterEntity as Torlatec.DataModel.Employee;
            if (m != null)
            {
                if (_Employee != m._Number)
                    _RowId = 0;
                _Employee = m._Number;
            }
        }
        public Type BaseEntityType() { return typeof(EmployeeJournalLine); }
        public override bool Equals(object obj)
        {
            var comp = obj as EmployeeJournalLine;
            // If either line has a stored row id, the ids alone decide: row 5 against row 0 is
            // unequal, and row 5 against row 5 is equal even when every other field differs.
            if (comp != null && (comp._RowId != 0 || _RowId != 0))
                return _RowId == comp._RowId;
            else
                return object.ReferenceEquals(this, obj);
        }
        public override int GetHashCode()
        {
            // Matches Equals, since lines that compare equal always share _RowId; every unsaved
            // line hashes to 0.
            return _RowId;
        }


public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 97; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // The write order must mirror loadFields exactly, because no field tags are written
            // that a reader could use to realign.
            StreamingManager.writeNum(_RowId, w);
            w.write(_Flags);
            Streaming.writeString(_Text, w);
            StreamingManager.writeSmallDateTime(_FromTime, w);
            StreamingManager.writeSmallDateTime(_ToTime, w);
            Streaming.writeMoney(_CostPrice, w);
            Streaming.writeMoney(_SalesPrice, w);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_DiscountPct), w);
            Streaming.writeString(_Employee, w);
            Streaming.writeString(_CostCategory, w);
            Streaming.writeString(_Project, w);

            w.write(_Qty);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only format version 1 is understood; any other saved version throws VersionException
            // before a field is assigned.
            if (SavedWithVersion != 1)
                throw new VersionException(this, SavedWithVersion);

            // The company is taken from the reader, not from the stream, since saveFields never
            // writes it.
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            _Flags = r.readByte();
            _Text = Streaming.readStringClientOrg(r, _Text, 40);
            _FromTime = StreamingManager.readSmallDateTime(r);
            _ToTime = StreamingManager.readSmallDateTime(r);
            _CostPrice = Streaming.readMoney(r);
            _SalesPrice = Streaming.readMoney(r);
            _DiscountPct = Streaming.readMoney(r);
            _Employee = Streaming.ReadKeyStr(r, typeof(Employee));
            _CostCategory = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.PrCategory));
            _Project = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.Project));
            _Qty = r.readDouble();
        }

        public int CompanyId {
            get { return _CompanyId; }
            // Write-once: the company can be set only while it is still 0, and later assignments
            // are ignored.
            set { if (_CompanyId == 0) _CompanyId = value; }
        }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
    }
}
