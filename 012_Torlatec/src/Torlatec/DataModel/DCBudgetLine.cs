/*
 * Budget line owned by a debtor, creditor or employee, holding an amount, an adjustment, a date
 * range, a recurrence method, a disable flag, five dimension codes and a comment. It streams in
 * sequence through clientParm: a mask marks the fields that differ from the row written or read
 * before, and loadFields copies the rest from that row, so rows must be loaded in the order they
 * were saved. Comment and flags are always written in full. The client region wraps the raw fields
 * in bindable properties that raise PropertyChanged, adds Debit and Credit views of the amount's
 * sign, and looks up names and reference clients for the employee and the dimensions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using Torlatec.Common;
using Torlatec.ClientTools;

using System.ComponentModel.DataAnnotations;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public abstract class DCBudgetLine : TorlatecChildEntity
    {
        private int _CompanyId;
        /// <summary>
        /// Identifies the line; Equals and GetHashCode both depend on it.
        /// </summary>
        protected internal int _RowId;
        /// <summary>
        /// Low five bits hold the recurrence method and bit 0x20 the disable flag.
        /// </summary>
        public byte _Flags;
        public string _Comment;
        public string _Employee;
        public string _Account;
        public double _Amount, _Regulate;
        public DateTime _Date, _ToDate;
        public string _Dim1, _Dim2, _Dim3, _Dim4, _Dim5;

        /// <summary>
        /// True once the amount holds a value.
        /// </summary>
        public bool HasValues() { return Streaming.HasValue(_Amount); }

        public int CompanyId
        {
            get
            {
                return _CompanyId;
            }
            set
            {
                // Once a nonzero company id is set, later sets are ignored; SetMaster and
                // loadFields write the field directly and bypass this rule.
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
        }
        public int RowId
        {
            get { return _RowId; }
            set { _RowId = value; }
        }
        public bool MasterIsSet() { return Streaming.HasValue(_Account); }
        public Type GetMaster()
        {
            // A type code above Debtor gives Creditor; any code not above it, including the None
            // returned by this base class, gives Debtor.
            if (__DCType() > (int)DCOrDebtorOrCreditor.Debtor)
                return typeof(Creditor);
            else
                return typeof(Debtor);
        }
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            // A null master is ignored, leaving company and keys as they were.
            if (MasterEntity == null)
                return;
            _CompanyId = MasterEntity.CompanyId;
            // DCAccount masters set the account key and Employee masters the employee number;
            // other masters only supply the company id.
            var dc = MasterEntity as DCAccount;
            if (dc != null)
                _Account = dc._Account;
            else
            {
                var emp = MasterEntity as Employee;
                if (emp != null)
                    _Employee = emp._Number;
            }
        }
        public RecurringMethod _Recurring
        {
            // Five bits allow values 0 to 31. The setter masks the value to five bits and keeps
            // bits 5 to 7, so setting 35 stores 3 (35 & 0x1F).
            get { return (RecurringMethod)(_Flags & 0x1F); }
            set { _Flags = (byte)((_Flags & ~0x1F) | ((byte)value & 0x1F)); }
        }
        public bool _Disable
        {
            get { return (0 != (_Flags & 0x20)); }
            // Bit 0x20 is separate from the recurrence bits, so either can change without touching
            // the other.
            set { _Flags = (byte)((_Flags & ~0x20) | (value ? 0x20 : 0)); }
        }

        public override bool Equals(object obj)
        {
            // A row id on either side makes row ids decide equality, so a saved line never equals
            // an unsaved one; two unsaved lines are equal only when they are the same instance.
            if (obj is DCBudgetLine budget)
            {
                if (budget._RowId != 0 || this._RowId != 0)
                    return (budget._RowId == _RowId);
                return this == obj;
            }
            return (object)this == (object)obj;
        }
        public override int GetHashCode()
        {
            // Lines with row id 0 all share a hash, and changing _RowId while a line sits in a
            // hashed collection makes it unfindable.
            return (int)_RowId;
        }

        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 362; }


        public Type BaseEntityType() { return typeof(DCBudgetLine); }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // c is the row written before; clientParm is moved to this only after all fields are
            // written.
            var c = w.clientParm as DCBudgetLine;
            int SaveMask;
            if (c != null)
            {
                // Differences set bits 0 to 5 and 8 to 12. Bits 6 and 7 are unused, and bit 13 is
                // never set here, so the type byte appears only in the first row.
                SaveMask = 0;
                if (_Date != c._Date)
                    SaveMask |= 1 << 0;
                if (_Account != c._Account)
                    SaveMask |= 1 << 1;
                if (_Amount != c._Amount)
                    SaveMask |= 1 << 2;
                if (_Regulate != c._Regulate)
                    SaveMask |= 1 << 3;
                if (_Employee != c._Employee)
                    SaveMask |= 1 << 4;
                if (_ToDate != c._ToDate)
                    SaveMask |= 1 << 5;
                if (_Dim1 != c._Dim1)
                    SaveMask |= 1 << 8;
                if (_Dim2 != c._Dim2)
                    SaveMask |= 1 << 9;
                if (_Dim3 != c._Dim3)
                    SaveMask |= 1 << 10;
                if (_Dim4 != c._Dim4)
                    SaveMask |= 1 << 11;
                if (_Dim5 != c._Dim5)
                    SaveMask |= 1 << 12;
            }
            else
                SaveMask = 0x3FFF & ~(1 << 6 | 1 << 7);

            // For the first row the mask is 0x3F3F (0x3FFF without bits 6 and 7), which writes
            // every optional field and the type byte. It goes through writeNum because bit 13 does
            // not fit in a byte.
            w.writeNum(SaveMask);
            // The row id is written for every row, whatever the mask.
            w.writeNum(_RowId);
            if ((SaveMask & (1 << 13)) != 0)
                w.writeByte(__DCType());
            if ((SaveMask & (1 << 4)) != 0)
                w.write(_Employee);
            if ((SaveMask & (1 << 1)) != 0)
                w.write(_Account);
            if ((SaveMask & (1 << 8)) != 0)
                w.write(_Dim1);
            if ((SaveMask & (1 << 9)) != 0)
                w.write(_Dim2);
            if ((SaveMask & (1 << 10)) != 0)
                w.write(_Dim3);
            if ((SaveMask & (1 << 11)) != 0)
                w.write(_Dim4);
            if ((SaveMask & (1 << 12)) != 0)
                w.write(_Dim5);
            if ((SaveMask & (1 << 2)) != 0)
                Streaming.writeMoney(_Amount, w);
            if ((SaveMask & (1 << 3)) != 0)
                Streaming.writeMoney(Streaming.GetValueOrDefault(_Regulate), w);
            if ((SaveMask & (1 << 0)) != 0)
                Streaming.writeSmallDate(_Date, w);
            if ((SaveMask & (1 << 5)) != 0)
                Streaming.writeSmallDate(Streaming.GetValueOrDefault(_ToDate), w);
            // Comment and flags are written for every row, with no mask bit.
            w.write(_Comment);
            w.writeByte(_Flags);
            // Setting clientParm last lets the next row compare against this one.
            w.clientParm = this;
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            // c must be the row loaded before whenever a bit is clear, which can only happen for
            // rows after the first.
            var c = r.clientParm as DCBudgetLine;

            int Mask = (int)r.readNum();
            _RowId = (int)r.readNum();
            // Skips the one-byte type code written under bit 13.
            if (0 != (Mask & (1 << 13)))
                r.Skip(1);
            if ((Mask & (1 << 4)) != 0)
                _Employee = Streaming.ReadKeyStr(r, typeof(Employee));
            else
                _Employee = c._Employee;
            // The same split as GetMaster: a type code at or below Debtor reads a Debtor key,
            // anything above reads a Creditor key.
            if ((Mask & (1 << 1)) != 0)
                _Account = Streaming.ReadKeyStr(r, (__DCType() <= (int)DCOrDebtorOrCreditor.Debtor) ? typeof(Debtor) : typeof(Creditor));
            else
                _Account = c._Account;
            if ((Mask & (1 << 8)) != 0)
                _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1));
            else
                _Dim1 = c._Dim1;
            if ((Mask & (1 << 9)) != 0)
                _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2));
            else
                _Dim2 = c._Dim2;
            if ((Mask & (1 << 10)) != 0)
                _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));
            else
                _Dim3 = c._Dim3;
            if ((Mask & (1 << 11)) != 0)
                _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4));
            else
                _Dim4 = c._Dim4;
            if ((Mask & (1 << 12)) != 0)
                _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));
            else
                _Dim5 = c._Dim5;
            if ((Mask & (1 << 2)) != 0)
                _Amount = Streaming.readMoney(r);
            else
                _Amount = c._Amount;
            if ((Mask & (1 << 3)) != 0)
                _Regulate = Streaming.readMoney16Null(r);
            else
                _Regulate = c._Regulate;
            if ((Mask & (1 << 0)) != 0)
                _Date = Streaming.readSmallDate(r);
            else
                _Date = c._Date;
            if ((Mask & (1 << 5)) != 0)
                _ToDate = Streaming.readSmallDateNull(r);
            else
                _ToDate = c._ToDate;
            // The limit of 150 matches the StringLength on Comment.
            _Comment = Streaming.readStringClientOrg(r, _Comment, 150);
            _Flags = r.readByte();
            // Lets the next row copy its unmasked fields from this one.
            r.clientParm = this;
        }
        virtual public byte __DCType() { return (byte)DCOrDebtorOrCreditor.None; }

        #region Client related entities
        /// <summary>
        /// The row id serves as the key of the client entity.
        /// </summary>
        [Display(Name = "RowId", ResourceType = typeof(VouchersClientText))]
        [Key]
        public int PrimaryKeyId
        {
            get { return _RowId; }
            set { _RowId = value; NotifyPropertyChanged("PrimaryKeyId"); }
        }
        [Display(Name = "Date", ResourceType = typeof(GLBudgetClientText)), Key, Required]
        public DateTime Date
        {
            get { return _Date; }
            set { _Date = value; NotifyPropertyChanged("Date"); }
        }
        [Display(Name = "ToDate", ResourceType = typeof(GLBudgetClientText))]
        public DateTime? ToDate
        {
            // DateTime.MinValue stands for no end date; setting null stores MinValue, and reading
            // MinValue gives null.
            get { return _ToDate != DateTime.MinValue ? _ToDate : (DateTime?)null; }
            set { _ToDate = value != null ? value.Value : DateTime.MinValue; NotifyPropertyChanged("ToDate"); }
        }
        [StringLengthAttribute(150), Display(Name = "Comment", ResourceType = typeof(GLBudgetClientText))]
        public string Comment
        {
            get { return _Comment; }
            set { _Comment = value; NotifyPropertyChanged("Comment"); }
        }

        [AppEnum(EnumName = "RecurringMethod"), Display(Name = "Recurring", ResourceType = typeof(GLBudgetClientText))]
        public string Recurring
        {
            // Converts between the stored enum number and its name in the RecurringMethod list;
            // the setter stores the index that IndexOf finds for the name.
            get { return AppEnums.RecurringMethod.ToString((int)_Recurring); }
            set { _Recurring = (RecurringMethod)AppEnums.RecurringMethod.IndexOf(value); NotifyPropertyChanged("Recurring"); }
        }
        [Display(Name = "Amount", ResourceType = typeof(GLBudgetClientText))]
        public double Amount
        {
            get { return _Amount; }
            set
            {
                // Debit and Credit are derived from the amount's sign, so they are notified as
                // well.
                _Amount = value;
                NotifyPropertyChanged("Amount");
                NotifyPropertyChanged("Debit");
                NotifyPropertyChanged("Credit");
            }
        }
        [Display(Name = "Debit", ResourceType = typeof(GLDailyJournalText)), Torlatec.Common.NoSQL]
        public double? Debit
        {
            // Only a positive amount shows as debit: 100 gives Debit 100 and Credit null, while 0
            // gives null for both.
            get { return _Amount <= 0 ? null : (double?)_Amount; }
            set
            {
                // Setting Debit overwrites the amount; setting null stores 0.
                _Amount = value.GetValueOrDefault();
                NotifyPropertyChanged("Amount");
                NotifyPropertyChanged("Debit");
                NotifyPropertyChanged("Credit");
            }
        }

        [Display(Name = "Credit", ResourceType = typeof(GLDailyJournalText)), Torlatec.Common.NoSQL]
        public double? Credit
        {
            // A negative amount shows as a positive credit: -40 gives Credit 40, and setting
            // Credit to 40 stores -40.
            get { return _Amount >= 0 ? null : (double?)(-_Amount); }
            set
            {
                _Amount = -value.GetValueOrDefault();
                NotifyPropertyChanged("Amount");
                NotifyPropertyChanged("Debit");
                NotifyPropertyChanged("Credit");
            }
        }

        [Display(Name = "Adjustment", ResourceType = typeof(GLBudgetClientText))]
        public double Regulate
        {
            get { return _Regulate; }
            set { _Regulate = value; NotifyPropertyChanged("Regulate"); }
        }

        [Display(Name = "Disable", ResourceType = typeof(GLBudgetClientText))]
        public bool Disable
        {
            get { return _Disable; }
            set { _Disable = value; NotifyPropertyChanged("Disable"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(Employee))]
        [Display(Name = "Employee", ResourceType = typeof(ProjectTransClientText))]
        public string Employee
        {
            get { return _Employee; }
            // EmployeeName is derived from the key, so it is notified too.
            set { _Employee = value; NotifyPropertyChanged("Employee"); NotifyPropertyChanged("EmployeeName"); }
        }

        [Display(Name = "EmployeeName", ResourceType = typeof(ProjectTransClientText)), Torlatec.Common.NoSQL]
        public string EmployeeName { get { return ClientHelper.GetName(_CompanyId, typeof(Employee), _Employee); } }

        [Torlatec.ClientTools.DataModel.Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public EmployeeClient EmployeeRef { get { return ClientHelper.GetRefClient<EmployeeClient>(this.CompanyId, typeof(Employee), _Employee); } }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType1))]
        public string Dimension1
        {
            set
            {
                // The name notification fires only on a real change, since the name is derived
                // from the key.
                if (value != _Dim1)
                {
                    _Dim1 = value;
                    NotifyPropertyChanged("Dimension1");
                    NotifyPropertyChanged("Dimension1Name");
                }
            }
            get { return _Dim1; }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType2))]
        public string Dimension2
        {
            set
            {
                if (value != _Dim2)
                {
                    _Dim2 = value;
                    NotifyPropertyChanged("Dimension2");
                    NotifyPropertyChanged("Dimension2Name");
                }
            }
            get { return _Dim2; }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType3))]
        public string Dimension3
        {
            set
            {
                if (value != this._Dim3)
                {
                    this._Dim3 = value;
                    NotifyPropertyChanged("Dimension3");
                    NotifyPropertyChanged("Dimension3Name");
                }
            }
            get { return _Dim3; }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType4))]
        public string Dimension4
        {
            set
            {
                if (value != _Dim4)
                {
                    this._Dim4 = value;
                    NotifyPropertyChanged("Dimension4");
                    NotifyPropertyChanged("Dimension4Name");
                }
            }
            get { return _Dim4; }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType5))]
        public string Dimension5
        {
            set
            {
                if (value != _Dim5)
                {
                    this._Dim5 = value;
                    NotifyPropertyChanged("Dimension5");
                    NotifyPropertyChanged("Dimension5Name");
                }
            }
            get { return _Dim5; }
        }

        [Display(Name = "Dimension1Name", ResourceType = typeof(InvTransText)), Torlatec.Common.NoSQL]
        public string Dimension1Name { get { return ClientHelper.GetName(this.CompanyId, typeof(GLDimType1), _Dim1); } }
        [Display(Name = "Dimension2Name", ResourceType = typeof(InvTransText)), Torlatec.Common.NoSQL]
        public string Dimension2Name { get { return ClientHelper.GetName(this.CompanyId, typeof(GLDimType2), _Dim2); } }
        [Display(Name = "Dimension3Name", ResourceType = typeof(InvTransText)), Torlatec.Common.NoSQL]
        public string Dimension3Name { get { return ClientHelper.GetName(this.CompanyId, typeof(GLDimType3), _Dim3); } }
        [Display(Name = "Dimension4Name", ResourceType = typeof(InvTransText)), Torlatec.Common.NoSQL]
        public string Dimension4Name { get { return ClientHelper.GetName(this.CompanyId, typeof(GLDimType4), _Dim4); } }
        [Display(Name = "Dimension5Name", ResourceType = typeof(InvTransText)), Torlatec.Common.NoSQL]
        public string Dimension5Name { get { return ClientHelper.GetName(this.CompanyId, typeof(GLDimType5), _Dim5); } }

        [Torlatec.ClientTools.DataModel.Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public GLDimType1Client RefDimension1 { get { return ClientHelper.GetRefClient<GLDimType1Client>(this.CompanyId, typeof(GLDimType1), _Dim1); } }
        [Torlatec.ClientTools.DataModel.Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public GLDimType2Client RefDimension2 { get { return ClientHelper.GetRefClient<GLDimType2Client>(this.CompanyId, typeof(GLDimType2), _Dim2); } }
        [Torlatec.ClientTools.DataModel.Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public GLDimType3Client RefDimension3 { get { return ClientHelper.GetRefClient<GLDimType3Client>(this.CompanyId, typeof(GLDimType3), _Dim3); } }
        [Torlatec.ClientTools.DataModel.Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public GLDimType4Client RefDimension4 { get { return ClientHelper.GetRefClient<GLDimType4Client>(this.CompanyId, typeof(GLDimType4), _Dim4); } }
        [Torlatec.ClientTools.DataModel.Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public GLDimType5Client RefDimension5 { get { return ClientHelper.GetRefClient<GLDimType5Client>(this.CompanyId, typeof(GLDimType5), _Dim5); } }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
        /// <summary>
        /// The line serves as its own set of calculated fields.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        [Torlatec.ClientTools.DataModel.Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(this.CompanyId); } }

        #endregion
    }
}
