/*
 * Holds one rate row tying a payroll category to an employee, with an optional item, project,
 * category, debtor account and dimensions, three money amounts and a validity date range.
 * SetMaster fills the foreign keys from whichever parent entity it is given. MasterIsSet reports
 * the row complete only once both the category key and the employee key are present. saveFields
 * and loadFields stream the fields in a fixed order, adding the row id, project, category and
 * dates from format 3 and the debtor account from format 4.
 */
using System.Collections.Generic;
using System;
using Torlatec.Common.Utility;
using Torlatec.Common;
using ZenmeTor.Service;
using ZenmeTor.System;
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools.Util;
using ZenmeTor.GeneralLedger;

namespace Torlatec.DataModel
{
    public class EmpPayrollCategoryEmployee : TorlatecChildEntity
    {
        int _CompanyId;
        int _RowId;
        public string _PayrollCategory;
        public string _Project;
        public string _PrCategory;
        public string _DCAccount;
        public string _Employee;
        public string _Item;
        public byte _Flags;
        public double _Rate;
        public double _SalesPrice;
        public double _CostPrice;
        public DateTime _ValidFrom;
        public DateTime _ValidTo;
        public string _Dim1;
        public string _Dim2;
        public string _Dim3;
        public string _Dim4;
        public string _Dim5;

        public bool MasterIsSet() => Streaming.HasValue(_PayrollCategory) && Streaming.HasValue(_Employee);
        public Type GetMaster() => typeof(EmpPayrollCategory);
        /// <summary>
        /// A payroll-category or employee master sets its key and resets _RowId to 0; an item
        /// master only sets _Item and keeps _RowId, and any other master contributes only the
        /// company id.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;

            if (MasterEntity is EmpPayrollCategory epc)
            {
                _PayrollCategory = epc._Number;
                _RowId = 0;
            }
            else
            {
                if (MasterEntity is Employee emp)
                {
                    _CompanyId = emp.CompanyId;
                    _Employee = emp._Number;
                    _RowId = 0;
                }
                else if (MasterEntity is InvItem inv)
                {
                    _CompanyId = inv.CompanyId;
                    _Item = inv._Item;
                }
            }

        }
        public Type BaseEntityType()
        {
            return typeof(EmpPayrollCategoryEmployee);
        }

        /// <summary>
        /// When this row has a non-zero _RowId, equality needs matching row id, category and
        /// employee; a row with _RowId 0 equals only itself.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as EmpPayrollCategoryEmployee;
            if (other != null && _RowId != 0)
                return _RowId == other._RowId && _PayrollCategory == other._PayrollCategory && _Employee == other._Employee;

            return (ReferenceEquals(this, other));
        }

        /// <summary>
        /// This is the product of the key hashes and _RowId, so every row with _RowId 0 hashes to
        /// 0, which matches the reference fallback in Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return Util.GetHashCode(_PayrollCategory) * Util.GetHashCode(_Employee) * _RowId;
        }

        /// <summary>
        /// E.g. API version 75 gives format 2, 80 gives 3, and 81 or above gives 4.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 81)
            {
                if (ClientAPIVersion < 76)
                    return 2;
                return 3;
            }
            return 4;
        }

        public int ClassId() { return 42; }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            Streaming.writeString(_PayrollCategory, w);
            Streaming.writeString(_Employee, w);
            Streaming.writeString(_Item, w);
            Streaming.writeString(_Dim1, w);
            Streaming.writeString(_Dim2, w);
            Streaming.writeString(_Dim3, w);
            Streaming.writeString(_Dim4, w);
            Streaming.writeString(_Dim5, w);
            // Format 2 streams lack the row id, project, category, debtor account and dates; the
            // nested check writes the debtor account for format 4 only.
            if (SaveVersion >= 3)
            {
                StreamingManager.writeNum(_RowId, w);
                Streaming.writeString(_Project, w);
                Streaming.writeString(_PrCategory, w);
                if (SaveVersion >= 4)
                    Streaming.writeString(_DCAccount, w);
            }
            w.write(_Flags);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_Rate), w);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_SalesPrice), w);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_CostPrice), w);
            // Unset dates are written as their defaults in small-date form, and loadFields reads
            // them back with readSmallDateNull.
            if (SaveVersion >= 3)
            {
                Streaming.writeSmallDate(Streaming.GetValueOrDefault(_ValidFrom), w);
                Streaming.writeSmallDate(Streaming.GetValueOrDefault(_ValidTo), w);
            }
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only formats above 4 are rejected; for formats below 3, the gated fields keep the
            // values they held before.
            if (SavedWithVersion > 4)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _PayrollCategory = Streaming.ReadKeyStr(r, typeof(EmpPayrollCategory));
            _Employee = Streaming.ReadKeyStr(r, typeof(Employee));
            _Item = Streaming.ReadKeyStr(r, typeof(InvItem));
            _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1));
            _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2));
            _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));
            _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4));
            _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));
            if (SavedWithVersion >= 3)
            {
                // _RowId, project, category and debtor account are read from format 3 on (debtor
                // account from format 4), matching the version checks in saveFields.
                _RowId = (int)r.readNum();
                _Project = Streaming.ReadKeyStr(r, typeof(Project));
                _PrCategory = Streaming.ReadKeyStr(r, typeof(PrCategory));
                if (SavedWithVersion >= 4)
                    _DCAccount = Streaming.ReadKeyStr(r, typeof(Debtor));
            }
            _Flags = r.readByte();
            _Rate = Streaming.readMoney32Null(r);
            _SalesPrice = Streaming.readMoney32Null(r);
            _CostPrice = Streaming.readMoney32Null(r);
            if (SavedWithVersion >= 3)
            {
                _ValidFrom = Streaming.readSmallDateNull(r);
                _ValidTo = Streaming.readSmallDateNull(r);
            }
        }

        /// <summary>
        /// The setter fills only an unset (0) id; SetMaster and loadFields overwrite the field
        /// directly.
        /// </summary>
        public int CompanyId
        {
            get
            {
                return _CompanyId;
            }
            set
            {
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
        }

        public int RowId
        {
            get { return _RowId; }
            set { _RowId = value; }
        }
    }
}
