using Torlatec.Common;
using System;
using Torlatec.Common.Utility;
#if !SILVERLIGHT
using static Torlatec.Script.parser;
using ZenmeTor.System;
using ZenmeTor.Service;
using System.Threading.Tasks;
using System.Collections.Generic;
using Torlatec.ClientTools.DataModel;
#endif

namespace Torlatec.DataModel
{
    /// <summary>
    /// Allows Projects to be recorded and managed.
    /// </summary>
    public class Project : TorlatecChildEntity, IdKey, IRowId, TorlatecStreamableEntity, IdKeyName, ITableFieldData
    {
        public System.DateTime _UpdatedAt;
        byte AttachmentFlags;
        public const int CLASSID = 91;
        private TableFieldDataRow userFields;

        int _CompanyId;
        int _RowId;
        public string _DCAccount;
        public Currencies _Currency;
        public string _WorkAddress1;
        public string _WorkAddress2;
        public string _WorkAddress3;
        public string _Description;
        public string _City;
        public CountryCode _WorkCountry;
        public string _ZipCode;
        public string _Number;
        public string _Name;
        public string _Group;
        public string _YourRef;
        public string _Requisition;
        public string _OurRef;
        public string _ContactName;
        public string _Email;
        public string _Mobil;
        public string _Payment;
        public string _PrStandard;
        public string _Vat;
        public string _PersonInCharge;
        public string _Purchaser;
        public string _MasterProject;
        public string _PrType;
        public string _Installation;
        public string _RootProject;
        public string _PriceList;
        public byte _Flags;
        public ProjectPhase _Phase;
        public DateTime _StartDate;
        public DateTime _EndDate;
        public System.DateTime _Created;
        public int _ContactRef;
        public double _EndDiscountPct;
        public double _FixedPrice;
        public double _Completion;
        public double _SalesPrice;
        public string _Dim1;
        public string _Dim2;
        public string _Dim3;
        public string _Dim4;
        public string _Dim5;
        internal long _Revenue;
        internal long _OnAccountSales;
        internal long _MaterialsCost;
        internal long _ExternalWorkCost;
        internal long _LabourCost;
        internal long _ExpensesCost;
        internal long _MiscellaneousCost;
        internal long _OtherCost;
        internal long _MaterialsSales;
        internal long _ExternalWorkSales;
        internal long _LabourSales;
        internal long _ExpensesSales;
        internal long _MiscellaneousSales;
        internal long _OtherSales;
        internal long _AdjustmentSales;
        internal long _AdjustmentCost;
        byte[] _CustomFields;

#if !SILVERLIGHT
        public bool MasterIsSet()
        {
            return Util.HasValue(_DCAccount);
        }

        public Type GetMaster()
        {
            return typeof(Debtor);
        }

        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            if (MasterEntity is DCAccount)
            {
                var acc = (DCAccount)MasterEntity;
                _DCAccount = acc._Account;
                _Currency = acc._Currency;
                _Dim1 = acc._Dim1;
                _Dim2 = acc._Dim2;
                _Dim3 = acc._Dim3;
                _Dim4 = acc._Dim4;
                _Dim5 = acc._Dim5;
            }
            else if (MasterEntity is DCOrder)
            {
                var acc = (DCOrder)MasterEntity;
                _DCAccount = acc._DCAccount;
                _Currency = acc._Currency;
                _ContactRef = acc._ContactRef;
            }
        }
#endif

#region Key interfaces

        /// <summary>
        /// Intern.Number
        /// </summary>
        public string KeyStr { get { return _Number; } set { _Number = value; } }

        /// <summary>
        /// Intern.Name
        /// </summary>
        public string KeyName { get { return _Name; } }

        /// <summary>
        /// Intern.Number
        /// </summary>
        public string PropertyOfKeyStr { get { return "Number"; } }
#endregion

#region Meta interface implementations
        public DateTime UpdatedAt { get { return _UpdatedAt; } set { _UpdatedAt = value; } }

        public bool HasNotes
        {
            get { return (AttachmentFlags & 0x01) == 0x01; }
            set { AttachmentFlags = (byte)((AttachmentFlags & ~0x01) | (value ? 0x01 : 0)); }
        }

        public bool HasDocs
        {
            get { return (AttachmentFlags & 0x02) == 0x02; }
            set { AttachmentFlags = (byte)((AttachmentFlags & ~0x02) | (value ? 0x02 : 0)); }
        }

        public object Attachment { get; set; }

#endregion

#region Column interegface implementations

        /// <summary>
        /// Intern.Flags
        /// Bit 0 = Blocked
        /// Bit 1 = DeleteOrder
        /// Bit 2 = InvoiceOnMaster
        /// Bit 3 = InvoiceAble
        /// </summary>
        public bool _Blocked
        {
            get { return ((_Flags & 0x01) == 0x01); }
            set { _Flags = (byte)((_Flags & ~0x01) | (value ? 0x01 : 0)); }
        }
        /// <summary>
        /// Intern.Flags
        /// Bit 0 = Blocked
        /// Bit 1 = DeleteOrder
        /// Bit 2 = InvoiceOnMaster
        /// Bit 3 = InvoiceAble
        /// </summary>
        public bool _DeleteOrder
        {
            get { return ((_Flags & 0x02) == 0x02); }
            set { _Flags = (byte)((_Flags & ~0x02) | (value ? 0x02 : 0)); }
        }
        /// <summary>
        /// Intern.Flags
        /// Bit 0 = Blocked
        /// Bit 1 = DeleteOrder
        /// Bit 2 = InvoiceOnMaster
        /// Bit 3 = InvoiceAble
        /// </summary>
        public bool _InvoiceOnMaster
        {
            get { return ((_Flags & 0x04) == 0x04); }
            set { _Flags = (byte)((_Flags & ~0x04) | (value ? 0x04 : 0)); }
        }
        /// <summary>
        /// Intern.Flags
        /// Bit 0 = Blocked
        /// Bit 1 = DeleteOrder
        /// Bit 2 = InvoiceOnMaster
        /// Bit 3 = InvoiceAble
        /// </summary>
        public bool _InvoiceAble
        {
            get { return ((_Flags & 0x08) != 0x08); }
            set { _Flags = (byte)((_Flags & ~0x08) | (value ? 0 : 0x08)); }
        }
#endregion

#region methods implemented which the client many call on the object
        public override bool Equals(Object obj)
        {
            if (obj is Project)
            {
                Project o = (Project)obj;
                if (o._RowId != 0 || _RowId != 0)
                    return _RowId == o._RowId;
            }
            return (object)this == obj;
        }

        public override int GetHashCode()
        {
            return _RowId;
        }
#endregion

#region internal method implemented for load save functionality

        public Type BaseEntityType()
        {
            return typeof(Project);
        }

        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 76)
                return 5;
            if (ClientAPIVersion < 81)
                return 6;
            if (ClientAPIVersion < 85)
                return 7;
            if (ClientAPIVersion < 90)
                return 8;
            return 9;
        }
        public int ClassId()
        {
            return CLASSID;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);
            w.write(_Number);
            long mask = 0;

            if (_Name != null) mask |= 1;
            if (_YourRef != null) mask |= 2;
            if (_Email != null) mask |= 0x4;
            if (_Mobil != null) mask |= 0x8;
            if (_WorkAddress1 != null) mask |= 0x10;
            if (_WorkAddress2 != null) mask |= 0x20;
            if (_WorkAddress3 != null) mask |= 0x40;
            if (_ZipCode != null) mask |= 0x80;
            if (_City != null) mask |= 0x100;
            if (_Description != null) mask |= 0x200;
            if (Util.HasValue(Streaming.GetValueOrDefault(_StartDate))) mask |= 0x400;
            if (Util.HasValue(Streaming.GetValueOrDefault(_EndDate))) mask |= 0x800;
            if ((byte)_Currency != 0) mask |= 0x1000;
            if ((byte)_WorkCountry != 0) mask |= 0x4000;
            if (Streaming.GetValueOrDefault(_EndDiscountPct) != 0d) mask |= 0x2000;
            if (_MasterProject != null) mask |= 0x8000;
            if (_Group != null) mask |= 0x00010000;
            if (_PrStandard != null) mask |= 0x00020000;
            if (_Vat != null) mask |= 0x00040000;
            if (_PersonInCharge != null) mask |= 0x00080000;
            if (_Purchaser != null) mask |= 0x00100000;
            if (_Payment != null) mask |= 0x00200000;
            if (_Dim1 != null) mask |= 0x00400000;
            if (_Dim2 != null) mask |= 0x00800000;
            if (_Dim3 != null) mask |= 0x01000000;
            if (_Dim4 != null) mask |= 0x02000000;
            if (_Dim5 != null) mask |= 0x04000000;
            if (AttachmentFlags != 0) mask |= 0x08000000;
            if (_PrType != null) mask |= 0x10000000;
            if (Streaming.GetValueOrDefault(_FixedPrice) != 0d) mask |= 0x20000000;
            if (_Installation != null) mask |= 0x40000000;
            if (Streaming.GetValueOrDefault(_Completion) != 0d) mask |= 0x80000000;
            if (_Requisition != null) mask |= 0x400000000;

            if (SaveVersion >= 6)
            {
                if (_Revenue != 0 || _OnAccountSales != 0 || _MaterialsSales != 0 || _ExternalWorkSales != 0 || _LabourSales != 0 || _ExpensesSales != 0 || _MiscellaneousSales != 0 || _OtherSales != 0)
                    mask |= 0x00100000000;
                if (_MaterialsCost != 0 || _ExternalWorkCost != 0 || _LabourCost != 0 || _ExpensesCost != 0 || _MiscellaneousCost != 0 || _OtherCost != 0 || _AdjustmentCost != 0)
                    mask |= 0x00200000000;
                if (_OurRef != null) mask |= 0x00400000000;
                if (_RootProject != null) mask |= 0x00800000000;
                if (Streaming.GetValueOrDefault(_SalesPrice) != 0d) mask |= 0x01000000000;
                if (_UpdatedAt != DateTime.MinValue) mask |= 0x02000000000;
                if (_PriceList != null) mask |= 0x04000000000;
                if (Streaming.GetValueOrDefault(_ContactRef) != 0) mask |= 0x08000000000;
            }

            w.writeNum(mask);
            if ((mask & 0x00000001) != 0) w.writeNotNullStr(_Name);
            if ((mask & 0x00000002) != 0) w.writeNotNullStr(_YourRef);
            if ((mask & 0x00400000000) != 0 && SaveVersion >= 6) w.write(_OurRef);
            if ((mask & 0x00000004) != 0) w.writeNotNullStr(_Email);
            if ((mask & 0x00000008) != 0) w.writeNotNullStr(_Mobil);
            if ((mask & 0x00000010) != 0) w.writeNotNullStr(_WorkAddress1);
            if ((mask & 0x00000020) != 0) w.writeNotNullStr(_WorkAddress2);
            if ((mask & 0x00000040) != 0) w.writeNotNullStr(_WorkAddress3);
            if ((mask & 0x00000080) != 0) w.writeNotNullStr(_ZipCode);
            if ((mask & 0x00000100) != 0) w.writeNotNullStr(_City);
            if ((mask & 0x00000200) != 0) w.writeNotNullStr(_Description);
            if ((mask & 0x00000400) != 0) Streaming.writeSmallDate(Streaming.GetValueOrDefault(_StartDate), w);
            if ((mask & 0x00000800) != 0) Streaming.writeSmallDate(Streaming.GetValueOrDefault(_EndDate), w);
            if ((mask & 0x400000000) != 0) w.write(_Requisition);
            w.writeByte(_Flags);
            if (SaveVersion >= 9)
                Streaming.writeSmallDate(_Created, w);
            if ((mask & 0x20000000) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_FixedPrice), w);
            if ((mask & 0x08000000) != 0) w.writeByte(AttachmentFlags);
            if ((mask & 0x1000) != 0) w.writeByte((byte)_Currency);
            w.writeByte((byte)_Phase);
            if ((mask & 0x2000) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_EndDiscountPct), w);
            if ((mask & 0x80000000) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_Completion), w);
            if ((mask & 0x01000000000) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_SalesPrice), w);

            if ((mask & 0x00100000000) != 0)
            {
                w.writeNum(_Revenue);
                w.writeNum(_MaterialsSales);
                w.writeNum(_ExternalWorkSales);
                w.writeNum(_LabourSales);
                w.writeNum(_ExpensesSales);
                w.writeNum(_MiscellaneousSales);
                w.writeNum(_OtherSales);
                if (SaveVersion >= 8)
                {
                    w.writeNum(_OnAccountSales);
                    w.writeNum(_AdjustmentSales);
                }
                else if (SaveVersion >= 7)
                    w.writeNum(_OnAccountSales);
            }
            if ((mask & 0x00200000000) != 0)
            {
                w.writeNum(_MaterialsCost);
                w.writeNum(_ExternalWorkCost);
                w.writeNum(_LabourCost);
                w.writeNum(_ExpensesCost);
                w.writeNum(_MiscellaneousCost);
                w.writeNum(_OtherCost);
                if (SaveVersion >= 8)
                    w.writeNum(_AdjustmentCost);
            }
            if ((mask & 0x02000000000) != 0) StreamingManager.writeSmallDateTime(_UpdatedAt, w);
            if ((mask & 0x4000) != 0) w.writeByte((byte)_WorkCountry);
            if ((mask & 0x8000) != 0) w.write(_MasterProject);
            w.write(_DCAccount);
            if ((mask & 0x00010000) != 0) w.write(_Group);
            if ((mask & 0x00020000) != 0) w.write(_PrStandard);
            if ((mask & 0x00040000) != 0) w.write(_Vat);
            if ((mask & 0x00080000) != 0) w.write(_PersonInCharge);
            if ((mask & 0x00100000) != 0) w.write(_Purchaser);
            if ((mask & 0x00200000) != 0) w.write(_Payment);
            if ((mask & 0x00400000) != 0) w.write(_Dim1);
            if ((mask & 0x00800000) != 0) w.write(_Dim2);
            if ((mask & 0x01000000) != 0) w.write(_Dim3);
            if ((mask & 0x02000000) != 0) w.write(_Dim4);
            if ((mask & 0x04000000) != 0) w.write(_Dim5);
            if ((mask & 0x10000000) != 0) w.write(_PrType);
            if ((mask & 0x40000000) != 0) w.write(_Installation);
            if ((mask & 0x00800000000) != 0) w.write(_RootProject);
            if ((mask & 0x04000000000) != 0) w.write(_PriceList);
            if ((mask & 0x08000000000) != 0) { w.writeNum(_ContactRef); Streaming.writeString(_ContactName, w); }

            _CompanyId = w.CompanyId;
            if (userFields != null)
            {
                var buf = userFields.PackFieldsInStreamingManager(UserFieldDef());
                if (buf != null)
                {
                    w.writeBytes(buf);
                    buf.Release();
                }
                else
                    w.writeByte0();
            }
            else
                Streaming.writeBytes(_CustomFields, w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion < 5 || SavedWithVersion > 9)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            var _Orig = (Project)Company.GetRecordFromCache(_CompanyId, typeof(Project), _RowId) ?? this;

            _StartDate = _EndDate = DateTime.MinValue;
            _Number = Streaming.readString(r, _Orig._Number, 40);
            var mask = r.readNum();
            if ((mask & 0x00000001) != 0) _Name = Streaming.readString(r, _Orig._Name, 60);
            else _Name = null;

            if ((mask & 0x00000002) != 0) _YourRef = Streaming.readString(r, _Orig._YourRef, 60);
            else _YourRef = null;

            if ((mask & 0x400000000) != 0 && SavedWithVersion >= 6) _OurRef = Streaming.readString(r, _Orig._OurRef, 30);
            else _OurRef = null;

            if ((mask & 0x00000004) != 0) _Email = Streaming.readString(r, _Orig._Email, 200);
            else _Email = null;

            if ((mask & 0x00000008) != 0) _Mobil = Streaming.readString(r, _Orig._Mobil, 20);
            else _Mobil = null;

            if ((mask & 0x00000010) != 0) _WorkAddress1 = Streaming.readString(r, _Orig._WorkAddress1, 40);
            else _WorkAddress1 = null;

            if ((mask & 0x00000020) != 0) _WorkAddress2 = Streaming.readString(r, _Orig._WorkAddress2, 40);
            else _WorkAddress2 = null;

            if ((mask & 0x00000040) != 0) _WorkAddress3 = Streaming.readString(r, _Orig._WorkAddress3, 40);
            else _WorkAddress3 = null;

            if ((mask & 0x00000080) != 0) _ZipCode = Streaming.readString(r, _Orig._ZipCode, 12);
            else _ZipCode = null;

            if ((mask & 0x00000100) != 0) _City = Streaming.readString(r, _Orig._City, 30);
            else _City = null;

            if ((mask & 0x00000200) != 0) _Description = Streaming.readString(r, _Orig._Description, 4000);
            else _Description = null;

            if ((mask & 0x00000400) != 0)
                _StartDate = Streaming.readSmallDate(r);

            if ((mask & 0x00000800) != 0)
                _EndDate = Streaming.readSmallDate(r);
            if ((mask & 0x400000000) != 0) _Requisition = Streaming.readString(r, _Orig._Requisition, 30);
            else _Requisition = null;
            _Flags = r.readByte();
            if (SavedWithVersion >= 9)
                _Created = Streaming.readSmallDate(r);

            if ((mask & 0x20000000) != 0)
                _FixedPrice = Streaming.readMoney(r);
            else
                _FixedPrice = 0d;

            if ((mask & 0x08000000) != 0) AttachmentFlags = r.readByte(); else AttachmentFlags = 0;
            if ((mask & 0x1000) != 0) _Currency = (Currencies)r.readByte(); else _Currency = Currencies.XXX;
            _Phase = (ProjectPhase)r.readByte();
            if ((mask & 0x2000) != 0)
                _EndDiscountPct = Streaming.readMoney(r);
            else
                _EndDiscountPct = 0d;
            if ((mask & 0x80000000) != 0)
                _Completion = Streaming.readMoney(r);
            else
                _Completion = 0d;
            if ((mask & 0x01000000000) != 0)
                _SalesPrice = Streaming.readMoney(r);
            else
                _SalesPrice = 0d;
            if ((mask & 0x00100000000) != 0)
            {
                _Revenue = r.readNum();
                _MaterialsSales = r.readNum();
                _ExternalWorkSales = r.readNum();
                _LabourSales = r.readNum();
                _ExpensesSales = r.readNum();
                _MiscellaneousSales = r.readNum();
                _OtherSales = r.readNum();
                if (SavedWithVersion >= 8)
                {
                    _OnAccountSales = r.readNum();
                    _AdjustmentSales = r.readNum();
                }
                else if (SavedWithVersion >= 7)
                    _OnAccountSales = r.readNum();
            }
            else
            {
                _Revenue = 0;
                _MaterialsSales = 0L;
                _ExternalWorkSales = 0L;
                _LabourSales = 0;
                _ExpensesSales = 0;
                _MiscellaneousSales = 0;
                _OtherSales = 0;
                _OnAccountSales = 0L;
                _AdjustmentSales = 0L;
            }
            if ((mask & 0x00200000000) != 0)
            {
                _MaterialsCost = r.readNum();
                _ExternalWorkCost = r.readNum();
                _LabourCost = r.readNum();
                _ExpensesCost = r.readNum();
                _MiscellaneousCost = r.readNum();
                _OtherCost = r.readNum();
                if (SavedWithVersion >= 8)
                    _AdjustmentCost = r.readNum();
            }
            else
            {
                _MaterialsCost = 0L;
                _ExternalWorkCost = 0L;
                _LabourCost = 0L;
                _ExpensesCost = 0L;
                _MiscellaneousCost = 0L;
                _OtherCost = 0L;
                _AdjustmentCost = 0L;
            }
            if ((mask & 0x02000000000) != 0) _UpdatedAt = StreamingManager.readSmallDateTime(r);
            if ((mask & 0x4000) != 0) _WorkCountry = (CountryCode)r.readByte(); else _WorkCountry = CountryCode.Unknown;
            if ((mask & 0x8000) != 0) _MasterProject = Streaming.ReadKeyStr(r, typeof(Project)); else _MasterProject = null;
            _DCAccount = Streaming.ReadKeyStr(r, typeof(Debtor));
            if ((mask & 0x00010000) != 0) _Group = Streaming.ReadKeyStr(r, typeof(ProjectGroup)); else _Group = null;
            if ((mask & 0x00020000) != 0) _PrStandard = Streaming.ReadKeyStr(r, typeof(PrStandard)); else _PrStandard = null;
            if ((mask & 0x00040000) != 0) _Vat = Streaming.ReadKeyStr(r, typeof(GLVat)); else _Vat = null;
            if ((mask & 0x00080000) != 0) _PersonInCharge = Streaming.ReadKeyStr(r, typeof(Employee)); else _PersonInCharge = null;
            if ((mask & 0x00100000) != 0) _Purchaser = Streaming.ReadKeyStr(r, typeof(Employee)); else _Purchaser = null;
            if ((mask & 0x00200000) != 0) _Payment = Streaming.ReadKeyStr(r, typeof(PaymentTerm)); else _Payment = null;
            if ((mask & 0x00400000) != 0) _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1)); else _Dim1 = null;
            if ((mask & 0x00800000) != 0) _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2)); else _Dim2 = null;
            if ((mask & 0x01000000) != 0) _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3)); else _Dim3 = null;
            if ((mask & 0x02000000) != 0) _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4)); else _Dim4 = null;
            if ((mask & 0x04000000) != 0) _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5)); else _Dim5 = null;
            if ((mask & 0x10000000) != 0) _PrType = Streaming.ReadKeyStr(r, typeof(PrType)); else _PrType = null;
            if ((mask & 0x40000000) != 0) _Installation = Streaming.ReadKeyStr(r, typeof(WorkInstallation)); else _Installation = null;
            if ((mask & 0x00800000000) != 0) _RootProject = Streaming.ReadKeyStr(r, typeof(Project)); else _RootProject = null;
            if ((mask & 0x04000000000) != 0) _PriceList = Streaming.ReadKeyStr(r, typeof(DebtorPriceList)); else _PriceList = null;
            if ((mask & 0x08000000000) != 0) { _ContactRef = Streaming.readNum32Null(r); _ContactName = Streaming.readStringClientOrg(r, _Orig._ContactName, 100); }
            else { _ContactRef = 0; _ContactName = null; }

            bool doNotCopy;
            _CustomFields = Streaming.readBytes(_Orig?._CustomFields, r, out doNotCopy);

            if (!r.InternalUse & doNotCopy)
                this.userFields = _Orig.userFields;
            else
                this.userFields = null;

            OnLoad(_Orig);
        }
        #endregion

        #region User fields
        public object GetUserFieldIdx(int index)
        {
            if (userFields == null)
                return _CustomFields != null ? UserField[index] : null;
            else
                return userFields[index];
        }
        public long GetUserFieldInt64(int index)
        {
            return TableFieldDataRow._getInt64(this.userFields ?? (_CustomFields != null ? this.UserField : null), index);
        }
        public DateTime GetUserFieldDateTime(int index)
        {
            return TableFieldDataRow._getDateTime(this.userFields ?? (_CustomFields != null ? this.UserField : null), index);
        }
        public DateTime? GetUserFieldDateTimeNull(int index)
        {
            return TableFieldDataRow._getDateTimeNull(this.userFields ?? (_CustomFields != null ? this.UserField : null), index);
        }
        public double GetUserFieldDouble(int index)
        {
            return TableFieldDataRow._getDouble(this.userFields ?? (_CustomFields != null ? this.UserField : null), index);
        }
        public float GetUserFieldSingle(int index)
        {
            return TableFieldDataRow._getSingle(this.userFields ?? (_CustomFields != null ? this.UserField : null), index);
        }
        public bool GetUserFieldBoolean(int index)
        {
            return TableFieldDataRow._getBoolean(this.userFields ?? (_CustomFields != null ? this.UserField : null), index);
        }
        public string GetUserFieldString(int index)
        {
            return TableFieldDataRow._getString(this.userFields ?? (_CustomFields != null ? this.UserField : null), index);
        }

        public long GetUserFieldInt64(string Name)
        {
            return GetUserFieldInt64(GetUserFieldIndex(Name));
        }

        public DateTime GetUserFieldDateTime(string Name)
        {
            return GetUserFieldDateTime(GetUserFieldIndex(Name));
        }

        public DateTime? GetUserFieldDateTimeNull(string Name)
        {
            return GetUserFieldDateTimeNull(GetUserFieldIndex(Name));
        }

        public double GetUserFieldDouble(string Name)
        {
            return GetUserFieldDouble(GetUserFieldIndex(Name));
        }

        public float GetUserFieldSingle(string Name)
        {
            return GetUserFieldSingle(GetUserFieldIndex(Name));
        }

        public bool GetUserFieldBoolean(string Name)
        {
            return GetUserFieldBoolean(GetUserFieldIndex(Name));
        }

        public string GetUserFieldString(string Name)
        {
            return GetUserFieldString(GetUserFieldIndex(Name));
        }

        public void SetUserFieldInt64(string Name, long value)
        {
            SetUserFieldInt64(GetUserFieldIndex(Name), value);
        }

        public void SetUserFieldDateTime(string Name, DateTime value)
        {
            SetUserFieldDateTime(GetUserFieldIndex(Name), value);
        }

        public void SetUserFieldDateTimeNull(string Name, DateTime? value)
        {
            SetUserFieldDateTimeNull(GetUserFieldIndex(Name), value);
        }

        public void SetUserFieldDouble(string Name, double value)
        {
            SetUserFieldDouble(GetUserFieldIndex(Name), value);
        }

        public void SetUserFieldSingle(string Name, float value)
        {
            SetUserFieldSingle(GetUserFieldIndex(Name), value);
        }

        public void SetUserFieldBoolean(string Name, bool value)
        {
            SetUserFieldBoolean(GetUserFieldIndex(Name), value);
        }

        public void SetUserFieldString(string Name, string value)
        {
            SetUserFieldString(GetUserFieldIndex(Name), value);
        }

        public void SetUserFieldInt64(int index, long value)
        {
            if (this.userFields != null)
                this.userFields.setValue(index, value);
            else if (value != 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }

        public void SetUserFieldDateTime(int index, DateTime value)
        {
            if (this.userFields != null)
                this.userFields.setValue(index, value);
            else if (value != DateTime.MinValue || _CustomFields != null)
                UserField.setValue(index, value);
        }

        public void SetUserFieldDateTimeNull(int index, DateTime? value)
        {
            if (this.userFields != null)
                this.userFields.setValue(index, value);
            else if (value.HasValue || _CustomFields != null)
                UserField.setValue(index, value);
        }

        public void SetUserFieldDouble(int index, double value)
        {
            if (this.userFields != null)
                this.userFields.setValue(index, value);
            else if (value != 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }

        public void SetUserFieldSingle(int index, float value)
        {
            if (this.userFields != null)
                this.userFields.setValue(index, value);
            else if (value != 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }

        public void SetUserFieldBoolean(int index, bool value)
        {
            if (this.userFields != null)
                this.userFields.setValue(index, value);
            else if (value || _CustomFields != null)
                UserField.setValue(index, value);
        }

        public void SetUserFieldString(int index, string value)
        {
            if (this.userFields != null)
                this.userFields.setValue(index, value);
            else if (!string.IsNullOrEmpty(value) || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public int UserFieldTableId()
        {
            return CLASSID;
        }

#region implementation of ITableFieldData
        public IEnumerable<UserDefinedField> UserFields { get { return UserFieldDef(); } }
        public TableField[] UserFieldDef()
        {
            return TableFieldDataRow.GetFieldDef(_CompanyId, CLASSID);
        }

        public int GetUserFieldIndex(string Name)
        {
            return TableField.GetUserFieldIndex(_CompanyId, CLASSID, Name);
        }

        public object GetUserField(string Name)
        {
            return TableField.GetUserField(_CompanyId, CLASSID, UserField, Name);
        }

        public bool SetUserField(string Name, object value)
        {
            return TableField.SetUserField(_CompanyId, CLASSID, UserField, Name, value);
        }
#endregion
        public void SetUserFieldIdx(int index, object value)
        {
            UserField[index] = value;
        }
        public void SetUserFields(object[] Values)
        {
            this.userFields = new TableFieldDataRow(Values);
        }
        [Newtonsoft.Json.JsonIgnore]
        public TableFieldDataRow UserField { get { return this.userFields ?? (this.userFields = new TableFieldDataRow(_CustomFields, _CompanyId, CLASSID)); } set { this.userFields = value; } }
#endregion

#region Pinvoke Interface - members holding values filled-in when query from database
        public int CompanyId
        {
            get { return _CompanyId; }
            set { if (_CompanyId == 0) _CompanyId = value; }
        }

        public int RowId
        {
            get { return _RowId; }
            set { _RowId = value; }
        }
#endregion

#region Create Parent Child relationship

        public Project() { }
        void OnLoad(Project Org)
        {
            _Categories = Org._Categories;
            _Tasks = Org._Tasks;
        }

#endregion

#region Categories
        IEnumerable<ProjectCategoryClient> _Categories;
        public IEnumerable<ProjectCategoryClient> Categories
        {
            get { return _Categories; }
            set { _Categories = value; }
        }
        TaskCompletionSource<IEnumerable<ProjectCategoryClient>> tcs;

        public bool IsLoading()
        {
            return (tcs != null);
        }
        public Task<IEnumerable<ProjectCategoryClient>> LoadCategories(QueryAPI qapi)
        {
            var tcs = this.tcs;
            if (tcs != null)
                return tcs.Task; // already loading, kindly return the task

            tcs = new TaskCompletionSource<IEnumerable<ProjectCategoryClient>>();
            if (_Categories != null)
                tcs.TrySetResult(_Categories);
            else
            {
                this.tcs = tcs;
                var query = qapi.Query<ProjectCategoryClient>(this);
                query.ContinueWith((Task<ProjectCategoryClient[]> e) =>
                {
                    if (e.IsFaulted || e.IsCanceled)
                    {
                        this.tcs = null;
                        if (e.IsFaulted)
                            tcs.TrySetException(e.Exception.InnerExceptions);
                        else
                            tcs.TrySetCanceled();
                        return;
                    }
                    var result = e.Result;
                    _Categories = result;
                    this.tcs = null;
                    tcs.TrySetResult(result);
                }, TaskContinuationOptions.None);
            }
            return tcs.Task;
        }
#endregion

#region tasks
        IEnumerable<ProjectTaskClient> _Tasks;
        public IEnumerable<ProjectTaskClient> Tasks
        {
            get { return _Tasks; }
            set { _Tasks = value; }
        }
        int version;
        TaskCompletionSource<IEnumerable<ProjectTaskClient>> tts;

        public bool IsLoadingTask()
        {
            return (tts != null);
        }

        bool CheckTaskLoaded()
        {
            var cach = Company.Get(_CompanyId)?.GetCache(typeof(ProjectTask));
            if (cach == null)
            {
                var comp = Company.Get(_CompanyId);
                if (comp != null && Session.GlobalSession != null)
                    cach = comp.LoadCache(typeof(ProjectTask), new QueryAPI(Session.GlobalSession, comp)).GetAwaiter().GetResult();
            }
            if (cach != null)
            {
                if (_Tasks != null && version == cach.version)
                    return true;
                var code = this._Number;
                var list = new List<ProjectTaskClient>();
                foreach (ProjectTask task in cach.GetNotNullArray)
                {
                    if (task?._Project == code)
                        list.Add(task as ProjectTaskClient);
                }
                if (list.Count > 0)
                {
                    list.Sort(SQLCache.KeyStrSorter);
                    _Tasks = list.ToArray();
                    version = cach.version;
                    return true;
                }
            }
            return false;
        }

        public ProjectTaskClient FindTask(string Id)
        {
            if (!CheckTaskLoaded())
            {
                var comp = Company.Get(_CompanyId);
                if (comp != null && Session.GlobalSession != null)
                {
                    var defaultType = comp.CreateUserType<ProjectTaskClient>();
                    var qry = new QueryAPI(Session.GlobalSession, comp);
                    var list = qry.Query<ProjectTaskClient>(defaultType, new[] { this }).GetAwaiter().GetResult();
                    _Tasks = list;
                    if (list != null)
                        Array.Sort(list, SQLCache.KeyStrSorter);
                }
            }
            var lst = _Tasks as IdKey[];
            if (lst != null)
            {
                var index = SQLCacheTemplate<IdKey>.Find(Id, lst, lst.Length);
                if (index >= 0)
                    return (ProjectTaskClient)(lst[index]);
            }
            return null;
        }

        public Task<IEnumerable<ProjectTaskClient>> LoadTasks(QueryAPI qapi)
        {
            var tts = this.tts;
            if (tts != null)
                return tts.Task; // already loading, kindly return the task

            tts = new TaskCompletionSource<IEnumerable<ProjectTaskClient>>();
            if (CheckTaskLoaded())
                tts.TrySetResult(_Tasks);
            else
            {
                this.tts = tts;
                var defaultType = qapi.CompanyEntity.CreateUserType<ProjectTaskClient>();
                qapi.Query<ProjectTaskClient>(defaultType, new[] { this }).ContinueWith((Task<ProjectTaskClient[]> e) =>
                {
                    if (e.IsFaulted || e.IsCanceled)
                    {
                        this.tts = null;
                        if (e.IsFaulted)
                            tts.TrySetException(e.Exception.InnerExceptions);
                        else
                            tts.TrySetCanceled();
                        return;
                    }
                    var result = e.Result;
                    if (result != null)
                        Array.Sort(result, SQLCache.KeyStrSorter);
                    _Tasks = result;
                    this.tts = null;
                    tts.TrySetResult(result);
                }, TaskContinuationOptions.None);
            }
            return tts.Task;
        }
#endregion
    }
}
