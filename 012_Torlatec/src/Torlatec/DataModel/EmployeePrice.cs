/*
 * Holds an employee's cost price, sales price and invoice text for one project category, keyed by
 * the pair of employee and category. Each call to SetMaster fills one half of that key, depending
 * on whether it gets a category or an employee. MasterIsSet reports true only once both halves are
 * present. Equals and GetHashCode use the same pair, and saveFields and loadFields stream the
 * fields in matching order.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class EmployeePrice : TorlatecChildEntity
    {
        int _CompanyId;
        public string _PrCategory, _Employee, _InvoiceText;
        byte _Flags;
        public double _CostPrice;
        public double _SalesPrice;

        public bool MasterIsSet()
        {
            return Streaming.HasValue(_PrCategory) && Streaming.HasValue(_Employee);
        }

        public global::System.Type GetMaster() { return typeof(Torlatec.DataModel.Employee); }

        public void SetMaster(Torlatec.Common.TorlatecBaseEntity MasterEntity)
        {
            // The company is copied from any master, even one that is neither a category nor an
            // employee, in which case no key field changes.
            _CompanyId = MasterEntity.CompanyId;
            var M = MasterEntity as Torlatec.DataModel.PrCategory;
            if (M != null)
            {
                _PrCategory = M._Number;
                return;
            }
            var m = MasterEntity as Torlatec.DataModel.Employee;
            if (m != null)
            {
                _CompanyId = m.CompanyId;
                _Employee = m._Number;
            }
        }
        public Type BaseEntityType() { return typeof(EmployeePrice); }
        public override bool Equals(object obj)
        {
            var comp = obj as EmployeePrice;
            // Key comparison applies once either side has a category: two prices with category A
            // and employee E are equal, while two prices with no category on either side compare
            // by reference.
            if (comp != null && (Streaming.HasValue(comp._PrCategory) || Streaming.HasValue(this._PrCategory)))
                return this._PrCategory == comp._PrCategory && this._Employee == comp._Employee;
            else
                return object.ReferenceEquals(this, obj);
        }
        /// <summary>
        /// Combines the hashes of both key fields that Equals compares.
        /// </summary>
        public override int GetHashCode() { return Torlatec.Common.Utility.Util.GetHashCode(_PrCategory) * Torlatec.Common.Utility.Util.GetHashCode(_Employee); }

        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 195; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // The key comes first, then flags, text and prices; loadFields reads back in the same
            // order.
            Streaming.writeString(_Employee, w);
            Streaming.writeString(_PrCategory, w);
            w.write(_Flags);
            Streaming.writeString(_InvoiceText, w);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_CostPrice), w);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_SalesPrice), w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Versions other than 1 are handed to VersionException.Exit before any field is read.
            if (SavedWithVersion != 1)
                Torlatec.Common.VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _Employee = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.Employee));
            _PrCategory = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.PrCategory));
            _Flags = r.readByte();
            _InvoiceText = Streaming.readStringClientOrg(r, _InvoiceText, 50);
            _CostPrice = Streaming.readMoney32Null(r);
            _SalesPrice = Streaming.readMoney32Null(r);
        }

        public int CompanyId {
            get { return _CompanyId; }
            set { if (_CompanyId == 0) _CompanyId = value; }
        }
    }
}
