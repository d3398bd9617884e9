/*
 * Holds one assignment of a payroll category to an employee, with an optional item, a rate and a
 * primary flag. It streams in a single format, version 1, which writes the employee, category,
 * item, rate and flags in that order. loadFields reads them back in the same order.
 */
using ZenmeTor.Service;
using Torlatec.ClientTools;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;

namespace Torlatec.DataModel
{
public class EmpPayrollLine : TorlatecChildEntity
    {
        int _CompanyId;
        public string _Employee;
        public string _EmpPayrollCat;
        byte _Flags;
        public double _Rate;
        public string _Item;

        public bool MasterIsSet() => Streaming.HasValue(_Employee);
        public System.Type GetMaster() => typeof(Employee);
        /// <summary>
        /// Both type checks run independently: an employee master sets _Employee, and a
        /// payroll-category master sets _EmpPayrollCat and takes its company id.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;

            if (MasterEntity is Employee emp)
                _Employee = emp._Number;

            if (MasterEntity is EmpPayrollCategory epc)
            {
                _EmpPayrollCat = epc._Number;
                _CompanyId = epc.CompanyId;
            }
        }
        /// <summary>
        /// Bit 1 of _Flags; the setter leaves the other bits as they are.
        /// </summary>
        public bool _Primary { get { return (_Flags & 1) != 0; } set { _Flags = (byte)((int)_Flags & ~1 | (value ? 1 : 0)); } }

        public System.Type BaseEntityType()
        {
            return typeof(EmpPayrollLine);
        }

        /// <summary>
        /// When the other line has an employee key, two lines are equal if their employee and
        /// category keys match; otherwise only the same object is equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as EmpPayrollLine;
            if (other != null && other._Employee != null)
                return _Employee == other._Employee && _EmpPayrollCat == other._EmpPayrollCat;

            return (System.Object.ReferenceEquals(this, other));
        }

        public override int GetHashCode()
        {
            return Util.GetHashCode(_Employee) * Util.GetHashCode(_EmpPayrollCat);
        }

        /// <summary>
        /// Always format 1, whatever the client API version.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            return 1;
        }

        public int ClassId() { return 99; }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            Streaming.writeString(_Employee, w);
            Streaming.writeString(_EmpPayrollCat, w);
            Streaming.writeString(_Item, w);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_Rate), w);
            w.write(_Flags);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Any format other than 1 throws a VersionException before anything is read.
            if (SavedWithVersion != 1)
                throw new VersionException(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _Employee = Streaming.ReadKeyStr(r, typeof(Employee));
            _EmpPayrollCat = Streaming.ReadKeyStr(r, typeof(EmpPayrollCategory));
            _Item = Streaming.ReadKeyStr(r, typeof(InvItem));
            _Rate = Streaming.readMoney(r);
            _Flags = r.readByte();
        }

        /// <summary>
        /// The setter fills only an unset (0) id; SetMaster and loadFields assign the field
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
    }
}
