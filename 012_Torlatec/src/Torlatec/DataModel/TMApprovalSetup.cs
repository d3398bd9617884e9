/*
 * Stores one approval rule: a validity window, an approver, and the employee, employee group and
 * five dimension values it applies to, identified by an int row id. saveFields writes the row id,
 * employee, approver, group, the five dimensions and the two dates, and loadFields reads them back
 * in that order.
 */
using ZenmeTor.System;
using System.Collections.Generic;
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class TMApprovalSetup : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        int _CompanyId, _RowId;

        public DateTime _ValidFrom;
        public DateTime _ValidTo;
        public string _Approver;
        public string _EmployeeGroup;
        public string _Employee;
        public string _Dim1, _Dim2, _Dim3, _Dim4, _Dim5;

        /// <summary>
        /// Only the company is taken from the master; the key fields are left untouched.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity) { _CompanyId = MasterEntity.CompanyId; }

        public Type BaseEntityType()
        {
            return typeof(TMApprovalSetup);
        }

        /// <summary>
        /// Once either side has a non-zero row id, the row id decides equality; otherwise only the
        /// same instance matches.
        /// </summary>
        public override bool Equals(object obj)
        {
            var rec = obj as TMApprovalSetup;
            if (rec != null && (rec._RowId != 0 || this._RowId != 0))
                return this._RowId == rec._RowId;

            return object.ReferenceEquals(this, rec);
        }

        public override int GetHashCode()
        {
            return _RowId;
        }

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId()
        {
            return 249;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);

            Streaming.writeString(_Employee, w);
            Streaming.writeString(_Approver, w);
            Streaming.writeString(_EmployeeGroup, w);
            Streaming.writeString(_Dim1, w);
            Streaming.writeString(_Dim2, w);
            Streaming.writeString(_Dim3, w);
            Streaming.writeString(_Dim4, w);
            Streaming.writeString(_Dim5, w);
            // Dates pass through GetValueOrDefault before writeSmallDate, and loadFields reads
            // them back with readSmallDateNull.
            Streaming.writeSmallDate(Streaming.GetValueOrDefault(_ValidFrom), w);
            Streaming.writeSmallDate(Streaming.GetValueOrDefault(_ValidTo), w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();

            _Employee = Streaming.ReadKeyStr(r, typeof(Employee));
            // The approver is read as an Employee key, the same kind of key as the employee
            // itself.
            _Approver = Streaming.ReadKeyStr(r, typeof(Employee));
            _EmployeeGroup = Streaming.ReadKeyStr(r, typeof(EmployeeGroup));
            _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1));
            _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2));
            _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));
            _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4));
            _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));

            _ValidFrom = Streaming.readSmallDateNull(r);
            _ValidTo = Streaming.readSmallDateNull(r);
        }

        public TMApprovalSetup()
        { }

        /// <summary>
        /// The first non-zero company sticks and later assignments are ignored; loadFields sets the
        /// field directly instead.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
    }
}
