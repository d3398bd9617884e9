/*
 * Holds one dated entry of an employee calendar: the calendar code, a date, a number of hours and
 * a description. It is a child of TMEmpCalendar and copies the calendar code from its master, and
 * its identity is the pair of calendar and date. saveFields writes the calendar, hours, date and
 * description, and loadFields reads them back in that order.
 */
using ZenmeTor.System;
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class TMEmpCalendarLine : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        int _CompanyId;
        public string _Calendar;
        public string _Description;
        public DateTime _Date;
        public double _Hours;

        public bool MasterIsSet() => Streaming.HasValue(_Calendar);
        public Type GetMaster() => typeof(TMEmpCalendar);
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            if (MasterEntity is TMEmpCalendar tm)
                _Calendar = tm._Calendar;
        }

        public Type BaseEntityType()
        {
            return typeof(TMEmpCalendarLine);
        }

        public override bool Equals(object obj)
        {
            var rec = obj as TMEmpCalendarLine;
            // The key comparison applies only when this line's calendar is set; otherwise only the
            // same instance is equal.
            if (rec != null && Streaming.HasValue(_Calendar))
                return this._Calendar == rec._Calendar && this._Date == rec._Date ;

            return object.ReferenceEquals(this, rec);
        }

        public override int GetHashCode()
        {
            // Multiplying the hashes of calendar and date gives equal hashes to lines that Equals
            // matches by key.
            return Torlatec.Common.Utility.Util.GetHashCode(_Calendar) * Torlatec.Common.Utility.Util.GetHashCode(_Date);
        }

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId()
        {
            return 225;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.write(_Calendar);
            Streaming.writeMoney(_Hours, w);
            Streaming.writeSmallDate(_Date, w);
            w.write(_Description);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                throw new VersionException(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _Calendar = Streaming.ReadKeyStr(r, typeof(TMEmpCalendar));
            _Hours = Streaming.readMoney(r);
            _Date = Streaming.readSmallDate(r);
            // The prior text for readStringClientOrg is this instance's own _Description; 50 is
            // the length given.
            _Description = Streaming.readStringClientOrg(r, _Description, 50);
        }

        public TMEmpCalendarLine()
        { }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
    }
}
