/*
 * Assigns an employee to a calendar over a validity window, as a child that can take its master
 * from either a TMEmpCalendar or an Employee. Identity is the pair of calendar and employee, and
 * the row id takes no part in Equals or GetHashCode. saveFields writes the calendar, employee, row
 * id, valid-from and valid-to, and loadFields reads them back in the same order.
 */
using ZenmeTor.System;
using System;
using Torlatec.Common;
using Torlatec.ClientTools.DataModel;

namespace Torlatec.DataModel
{
    public class TMEmpCalendarSetup : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        int _RowId, _CompanyId;
        public string _Calendar;
        public string _Employee;
        public DateTime _ValidFrom;
        public DateTime _ValidTo;

        public bool MasterIsSet() => Streaming.HasValue(_Calendar);
        public Type GetMaster() => typeof(TMEmpCalendar);
        /// <summary>
        /// Each master type fills only its own key; any other type sets just the company.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            if (MasterEntity is TMEmpCalendar tm)
                _Calendar = tm._Calendar;
            else if (MasterEntity is Employee emp)
                _Employee = emp._Number;
        }

        public int RowId { get { return _RowId; } set { _RowId = value; } }

        public Type BaseEntityType()
        {
            return typeof(TMEmpCalendarSetup);
        }

        public override bool Equals(Object obj)
        {
            var rec = obj as TMEmpCalendarSetup;
            // When this setup's calendar is set, the calendar and the employee must both match;
            // otherwise only the same instance is equal.
            if (rec != null && Streaming.HasValue(_Calendar))
                return this._Calendar == rec._Calendar && this._Employee == rec._Employee;

            return object.ReferenceEquals(this, rec);
        }

        public override int GetHashCode()
        {
            return Torlatec.Common.Utility.Util.GetHashCode(_Calendar) * Torlatec.Common.Utility.Util.GetHashCode(_Employee);
        }

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId()
        {
            return 228;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            Streaming.writeString(_Calendar, w);
            Streaming.writeString(_Employee, w);
            // Written with StreamingManager.writeNum and read back with r.readNum, between the two
            // keys and the dates.
            StreamingManager.writeNum(_RowId, w);
            Streaming.writeSmallDate(_ValidFrom, w);
            Streaming.writeSmallDate(_ValidTo, w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _Calendar = Streaming.ReadKeyStr(r, typeof(TMEmpCalendar));
            _Employee = Streaming.ReadKeyStr(r, typeof(Employee));
            _RowId = (int)r.readNum();
            _ValidFrom = Streaming.readSmallDate(r);
            _ValidTo = Streaming.readSmallDate(r);
        }

        public TMEmpCalendarSetup()
        { }
        
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
    }
}
