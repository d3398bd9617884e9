/*
 * Holds an accountant's record about one client company, attached to a debtor account and keyed by
 * that account's number. SetMaster copies the company, account number and row id from the owning
 * account. Equals and GetHashCode combine _ForCompanyId with _Account. saveFields and loadFields
 * stream the fields in one fixed order, so a change to one must be mirrored in the other. Loading
 * also accepts a second encoding, in which the five employee references arrive as an embedded
 * array.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.ClientTools.DataModel;
using UtilOnline = Torlatec.Common.Utility.Util;

namespace Torlatec.DataModel
{
    public class AccountantClientInfo : TorlatecChildEntity, IRowId, IdKey
    {
        public const int CLASSID = 394;

        int _RowId;
        int _CompanyId;
        public int _ForCompanyId;
        public byte _CompanyType;
        public byte _TAXReturnDate;
        public byte _VatStatement;
        public byte _AccountingYear;
        public string _Responsible, _Working, _Lead, _Account, _Signee, _Signee2, _CompanyName;
        public DateTime _CompanyCreated;
        public double _SeedCapital;
        public string _IndustryCode;
        public DateTime _Entered;
        public DateTime _Left;
        byte _Flags;
        /// <summary>
        /// Filled only when the loaded stream carries the embedded employee array; the five
        /// employee string fields are then taken from its entries.
        /// </summary>
        internal EmployeeClient[] Emps;

        public bool MasterIsSet()
        {
            return UtilOnline.HasValue(_Account);
        }
        public Type GetMaster() { return typeof(Debtor); }
        /// <summary>
        /// Only a DCAccount master supplies the account number and row id; any other master sets
        /// just the company.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            var From = MasterEntity as DCAccount;
            if (From != null)
            {
                _Account = From._Account;
                _RowId = From.RowId;
            }
        }
        public Type BaseEntityType()
        {
            return typeof(AccountantClientInfo);
        }
        public override bool Equals(object obj)
        {
            var other = obj as AccountantClientInfo;
            if (other != null)
            {
                // Identity by company and account applies once either side has a _ForCompanyId.
                // Two records that both hold 0 are equal only if they are the same object.
                if (other._ForCompanyId != 0 || _ForCompanyId != 0)
                    return _ForCompanyId == other._ForCompanyId && _Account == other._Account;
            }
            return this == (object)other;
        }
        public override int GetHashCode()
        {
            return UtilOnline.GetHashCode(_ForCompanyId) * UtilOnline.GetHashCode(_Account);
        }
        public bool _Deleted
        {
            get { return (_Flags & (1 << 0)) != 0; }
            set
            {
                // Bit 0 of _Flags is the deleted mark; the other bits keep their values and are
                // saved unchanged.
                _Flags = (byte)((_Flags & ~(1 << 0)) | (value ? (1 << 0) : 0));
            }
        }
        public int Version(int ClientAPIVersion)
        {
            // Client API levels below 89 map to 1, level 89 to 2, and 90 or above to 3. saveFields
            // writes the same layout for every version.
            if (ClientAPIVersion < 90)
            {
                if (ClientAPIVersion < 89)
                    return 1;
                return 2;
            }
            return 3;
        }
        public int ClassId()
        {
            return CLASSID;
        }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_ForCompanyId);
            w.write(_Flags);
            w.write(_CompanyType);
            w.write(_TAXReturnDate);
            w.write(_VatStatement);
            w.write(_AccountingYear);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_SeedCapital), w);
            Streaming.writeSmallDateTime(Streaming.GetValueOrDefault(_CompanyCreated), w);
            Streaming.writeSmallDate(Streaming.GetValueOrDefault(_Entered), w);
            Streaming.writeSmallDate(Streaming.GetValueOrDefault(_Left), w);
            w.writeNum(_RowId);
            w.write(_CompanyName);
            w.write(_Account);
            // A zero byte goes where loadFields reads its boolean switch. It is followed by the
            // five employee numbers in the order the key-string branch reads them back.
            w.writeByte0();
            w.write(_Signee);
            w.write(_Signee2);
            w.write(_Responsible);
            w.write(_Working);
            w.write(_Lead);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only versions above 3 are rejected; the field layout read below is the same for
            // every accepted version.
            if (SavedWithVersion > 3)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _ForCompanyId = (int)r.readNum();
            _Flags = r.readByte();
            _CompanyType = r.readByte();
            _TAXReturnDate = r.readByte();
            _VatStatement = r.readByte();
            _AccountingYear = r.readByte();
            _SeedCapital = Streaming.readMoneyNull(r);
            _CompanyCreated = Streaming.readSmallDateTimeNull(r);
            _Entered = Streaming.readSmallDateNull(r);
            _Left = Streaming.readSmallDateNull(r);
            _RowId = (int)r.readNum();
            _CompanyName = r.readString();
            _Account = Streaming.ReadKeyStr(r, typeof(Debtor));
            // When set, the employees arrive as an array whose first five entries are the signee,
            // second signee, responsible, working and lead, in that order. The array must have at
            // least five entries, and a null entry leaves its field null.
            if (r.readBoolean())
            {
                Emps = (EmployeeClient[])r.ToArray(Company.Get(r.CompanyId).GetUserTypeNotNull(typeof(EmployeeClient)));
                _Signee = Emps[0]?._Number;
                _Signee2 = Emps[1]?._Number;
                _Responsible = Emps[2]?._Number;
                _Working = Emps[3]?._Number;
                _Lead = Emps[4]?._Number;
            }
            else
            {
                _Signee = Streaming.ReadKeyStr(r, typeof(Employee));
                _Signee2 = Streaming.ReadKeyStr(r, typeof(Employee));
                _Responsible = Streaming.ReadKeyStr(r, typeof(Employee));
                _Working = Streaming.ReadKeyStr(r, typeof(Employee));
                _Lead = Streaming.ReadKeyStr(r, typeof(Employee));
            }
        }
        [DontTransfer]
        [Display(ResourceType = typeof(UserDocsClientText), Name = "KeyName", ShortName = "KeyName")]
        [Browsable(false)]
        public virtual string KeyName { get { return _Account; } }

        [Display(ResourceType = typeof(UserDocsClientText), Name = "KeyName", ShortName = "KeyName")]
        public string KeyStr { get { return _Account; } set { _Account = value; } }

        [DontTransfer]
        [Display(Name = "PropertyOfKeyStr", ResourceType = typeof(UserDocsClientText))]
        [Browsable(false)]
        public virtual string PropertyOfKeyStr { get { return "Account"; } }

        [DontTransfer]
        public DateTime UpdatedAt { get; set; }

        [DontTransfer]
        public object Attachment { get; set; }

        [ReportingAttribute(HelperClasses.REPORTINGTYPE.RecordId)]
        public int RowId { get { return _RowId; } }
        [ReportingAttribute(HelperClasses.REPORTINGTYPE.HasNotes)]
        public bool HasNotes { get { return false; } set { } }
        [ReportingAttribute(HelperClasses.REPORTINGTYPE.HasDocs)]
        public bool HasDocs { get { return false; } set { } }
        public int CompanyId
        {
            get { return _CompanyId; }
            // The company can be set only once: assignments are ignored while _CompanyId is
            // nonzero.
            set { if (_CompanyId == 0) _CompanyId = value; }
        }
        public void SetRowId(int RowId)
        {
            this._RowId = RowId;
        }
        public void SetFlags(byte Flags)
        {
            this._Flags = Flags;
        }
    }
}
