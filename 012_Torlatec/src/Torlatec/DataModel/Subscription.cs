using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Torlatec.ClientTools;
using Torlatec.Common.Attributes;
using Torlatec.Common;
using ZenmeTor.Service;
using Torlatec.Common.Utility;
#if !SILVERLIGHT
using Newtonsoft.Json;
using Torlatec.ClientTools.DataModel;
#endif
namespace Torlatec.DataModel
{
    public class Subscription : TorlatecChildEntity, IdKey, IRowId
    {
        public const int CLASSID = 308;
        byte AttachmentFlags;
        private int _CompanyId;
        /// <summary>
        /// Primary Key
        /// </summary>
        protected internal int _Sid;
        protected internal int _Pid;
        public int _OwnerUid;
        public int _CreatedBy;
        public int _UnivisorOwner;
        public int _InvoiceCompany;
        public string _Name;
        public string _Address1;
        public string _Address2;
        public string _City;
        public string _State;
        public string _LegalIdent;
        public string _IndustryCode;
        public CountryCode _Country;
        public Currencies _Currency;
        public string _ZipCode;
        public string _Phone;
        byte _Flags;
        public double _DiscountPct;
        public string _ContactPerson;
        public string _ContactEmail;
        public string _InvoiceEmail;
        public string _Account;
        public string _Comment;
        public string _UserName;
        public DateTime _Created;
        public DateTime _Start;
        public DateTime _Ended;
        public DateTime _LastInvoice;
        public DateTime _UpdatedAt;
        public byte _Package;
        public int _Modules;
        public int _Users;
        public int _Companies;
        public int _TransCount;
        public int _UpdatedBy;
        public Guid _ADClientId;
        public Guid _ADTenantId;
        public int RowId { get { return _Sid; } }
        public string KeyStr { get { return _Name; } set { _Name = value; } }
        public string KeyName { get { return _UserName; } }

        public string PropertyOfKeyStr { get { return "Name"; } }
        public bool HasNotes
        {
            get { return ((AttachmentFlags & 1) != 0); }
            set { AttachmentFlags = (byte)((AttachmentFlags & ~1) | (value ? 1 : 0)); }
        }
        public bool HasDocs
        {
            get { return ((AttachmentFlags & 2) != 0); }
            set { AttachmentFlags = (byte)((AttachmentFlags & ~2) | (value ? 2 : 0)); }
        }

        [NotStored]
        [JsonIgnore]
        public object Attachment { get; set; }

        public bool MasterIsSet()
        {
            return true;
        }
        public System.Type GetMaster()
        {
            return typeof(User);
        }

        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            User user = MasterEntity as User;
            if (user != null)
            {
                _OwnerUid = user.Uid;
                _Country = user._Nationality;
                return;
            }
            Partner partner = MasterEntity as Partner;
            if (partner != null)
            {
                _Pid = partner.Pid;
                _Country = partner._CountryId;
                return;
            }
            SubscriptionInvoice inv = MasterEntity as SubscriptionInvoice;
            if (inv != null)
            {
                _Sid = inv._Sid;
                return;
            }
            var company = (MasterEntity as Company);
            if (company != null)
                _CompanyId = (int)company.RowId;
        }

        public override bool Equals(object obj)
        {
            var other = obj as Subscription;
            if (other != null && other._Sid != 0 && this._Sid != 0)
                return _Sid == other._Sid;
            return Object.ReferenceEquals(this, other);
        }
        public override int GetHashCode()
        {
            return _Sid;
        }

        public bool _Blocked
        {
            get { return (_Flags & 1) != 0; }
            set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); }
        }
        public bool _NoFee
        {
            get { return (_Flags & 2) != 0; }
            set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); }
        }
        public bool _IsUnivisor
        {
            get { return (_Flags & 4) != 0; }
            set { _Flags = (byte)((_Flags & ~4) | (value ? 4 : 0)); }
        }
        public bool _Cancel
        {
            get { return (_Flags & 8) != 0; }
            set { _Flags = (byte)((_Flags & ~8) | (value ? 8 : 0)); }
        }
        public bool _AutomationPackage
        {
            get { return (_Flags & 16) != 0; }
            set { _Flags = (byte)((_Flags & ~16) | (value ? 16 : 0)); }
        }
        public bool _FreeTime
        {
            get { return (_Flags & 32) != 0; }
            set { _Flags = (byte)((_Flags & ~32) | (value ? 32 : 0)); }
        }
        public bool _FixedPrice
        {
            get { return (_Flags & 64) != 0; }
            set { _Flags = (byte)((_Flags & ~64) | (value ? 64 : 0)); }
        }
        public bool _NoCPU
        {
            get { return (_Flags & 128) != 0; }
            set { _Flags = (byte)((_Flags & ~128) | (value ? 128 : 0)); }
        }

        public bool _ModuleLogistic
        {
            get { return (Streaming.GetValueOrDefault(_Modules) & 1) != 0; }
            set { _Modules = (short)(Streaming.GetValueOrDefault(_Modules) & ~1 | (value ? 1 : 0)); }
        }
        public bool _ModuleProject
        {
            get { return (Streaming.GetValueOrDefault(_Modules) & 2) != 0; }
            set { _Modules = (short)(Streaming.GetValueOrDefault(_Modules) & ~2 | (value ? 2 : 0)); }
        }
        public bool _ModuleCrm
        {
            get { return (Streaming.GetValueOrDefault(_Modules) & 4) != 0; }
            set { _Modules = (short)(Streaming.GetValueOrDefault(_Modules) & ~4 | (value ? 4 : 0)); }
        }
        public bool _ModuleOrder
        {
            get { return (Streaming.GetValueOrDefault(_Modules) & 8) != 0; }
            set { _Modules = (short)(Streaming.GetValueOrDefault(_Modules) & ~8 | (value ? 8 : 0)); }
        }
        public bool _ModuleUnused
        {
            get { return (Streaming.GetValueOrDefault(_Modules) & 16) != 0; }
            set { _Modules = (short)(Streaming.GetValueOrDefault(_Modules) & ~16 | (value ? 16 : 0)); }
        }
        public bool _ModuleProduction
        {
            get { return (Streaming.GetValueOrDefault(_Modules) & 32) != 0; }
            set { _Modules = (short)(Streaming.GetValueOrDefault(_Modules) & ~32 | (value ? 32 : 0)); }
        }

        public Type BaseEntityType() { return typeof(Subscription); }
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 87)
            {
                if (ClientAPIVersion < 78)
                {
                    if (ClientAPIVersion < 76)
                        return 6;
                    return 7;
                }
                return 8;
            }
            return 9;
        }

        public int ClassId() { return CLASSID; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeNum(_Sid, w);
            w.writeNum(Streaming.GetValueOrDefault(_OwnerUid));
            w.writeNum(Streaming.GetValueOrDefault(_Pid));
            Streaming.writeString(_Name, w);
            Streaming.writeString(_Address1, w);
            Streaming.writeString(_Address2, w);
            Streaming.writeString(_City, w);
            Streaming.writeString(_ZipCode, w);
            Streaming.writeString(_State, w);
            w.write(_Flags);
            Streaming.writeString(_Phone, w);
            Streaming.writeString(_ContactPerson, w);
            Streaming.writeString(_ContactEmail, w);
            Streaming.writeString(_LegalIdent, w);
            w.write((byte)_Currency);
            w.write((byte)_Country);
            Streaming.writeMoney(_DiscountPct, w);
            w.write(_Package);
            w.writeNum(Streaming.GetValueOrDefault(_Modules));
            w.writeNum(Streaming.GetValueOrDefault(_Users));
            w.writeNum(Streaming.GetValueOrDefault(_Companies));
            Streaming.writeString(_Account, w);
            Streaming.writeString(_Comment, w);
            Streaming.writeString(_UserName, w);
            Streaming.writeSmallDate(_Created, w);
            Streaming.writeSmallDate(_Start, w);
            Streaming.writeSmallDate(_Ended, w);
            Streaming.writeString(_InvoiceEmail, w);
            w.writeNum(Streaming.GetValueOrDefault(_UnivisorOwner));
            w.writeNum(Streaming.GetValueOrDefault(_InvoiceCompany));
            w.writeNum(Streaming.GetValueOrDefault(_CreatedBy));
            if (SaveVersion >= 7)
            {
                StreamingManager.writeNum(_TransCount, w);
                Streaming.writeSmallDate(_LastInvoice, w);
                w.writeNum(_UpdatedBy);
                StreamingManager.writeSmallDateTime(_UpdatedAt, w);
            }
            if (SaveVersion >= 8)
                w.write(AttachmentFlags);
            if (SaveVersion >= 9)
            {
                if (Streaming.HasValue(_ADClientId) || Streaming.HasValue(_ADTenantId))
                {
                    w.writeByte(1);
                    StreamingManager.write(_ADClientId, w);
                    StreamingManager.write(_ADTenantId, w);
                }
                else
                    w.writeByte0();
            }
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion < 6 || SavedWithVersion > 9)
                VersionException.Exit(this, SavedWithVersion);

            _Sid = (int)r.readNum();
            var orgObject = (Subscription)Company.GetRecordFromCache(_CompanyId, typeof(Subscription), _Sid) ?? this;

            _OwnerUid = Streaming.readNum32Null(r);
            _Pid = Streaming.readNum32Null(r);
            _Name = Streaming.readString(r, orgObject._Name, 30);
            _Address1 = Streaming.readString(r, orgObject._Address1, 40);
            _Address2 = Streaming.readString(r, orgObject._Address2, 40);
            _City = Streaming.readString(r, orgObject._City, 30);
            _ZipCode = Streaming.readString(r, orgObject._ZipCode, 12);
            _State = Streaming.readString(r, orgObject._State, 30);
            _Flags = r.readByte();
            _Phone = Streaming.readString(r, orgObject._Phone, 30);
            _ContactPerson = Streaming.readString(r, orgObject._ContactPerson, 50);
            _ContactEmail = Streaming.readString(r, orgObject._ContactEmail, 100);
            _LegalIdent = Streaming.readString(r, orgObject._LegalIdent, 12);
            _CompanyId = r.CompanyId;
            _Currency = (Currencies)r.readByte();
            _Country = (CountryCode)r.readByte();
            _DiscountPct = Streaming.readMoney(r);
            _Package = r.readByte();
            _Modules = Streaming.readNum16Null(r);
            _Users = Streaming.readNum16Null(r);
            _Companies = Streaming.readNum16Null(r);
            _Account = Streaming.readString(r, orgObject._Account, 20);
            _Comment = Streaming.readString(r, orgObject._Comment, 50);
            _UserName = Streaming.readString(r, orgObject._UserName, 100);
            _Created = Streaming.readSmallDate(r);
            _Start = Streaming.readSmallDate(r);
            _Ended = Streaming.readSmallDateNull(r);
            _InvoiceEmail = Streaming.readString(r, orgObject._InvoiceEmail, 100);
            _UnivisorOwner = Streaming.readNum32Null(r);
            _InvoiceCompany = Streaming.readNum32Null(r);
            _CreatedBy = Streaming.readNum32Null(r);
            if (SavedWithVersion >= 7)
            {
                _TransCount = (int)r.readNum();
                _LastInvoice = Streaming.readSmallDate(r);
                _UpdatedBy = (int)r.readNum();
                _UpdatedAt = StreamingManager.readSmallDateTime(r);
            }

            if (SavedWithVersion >= 8)
                AttachmentFlags = r.readByte();
            if (SavedWithVersion >= 9 && r.readBoolean())
            {
                _ADClientId = r.GetGuid();
                _ADTenantId = r.GetGuid();
            }
        }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }

        public int Sid { get { return _Sid; } }
        public int Pid { get { return _Pid; } }
        public DateTime UpdatedAt { get { return _UpdatedAt; } set { _UpdatedAt = value; } }
    }
    public class SubscriptionCharge : TorlatecChildEntity
    {
        private int _CompanyId;
        private int _Sid;
        private byte _Flags;

        /* ID */
        public byte _Line;
        public double _Amount;
        public string _Text;
        public SubscriptionProduct _Product;

        public bool MasterIsSet()
        {
            return _Sid != 0;
        }

        public Type GetMaster()
        {
            return typeof(Subscription);
        }

        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            Subscription sub = MasterEntity as Subscription;
            if (sub != null)
                _Sid = sub.Sid;
        }

        public ChargeTypeNames _ChargeType
        {
            get { return (ChargeTypeNames)(_Flags & 3); }
            set { _Flags = (byte)((_Flags & ~3) | (int)value); }
        }
        public bool _Disabled
        {
            get { return (_Flags & 4) != 0; }
            set { _Flags = (byte)((_Flags & ~4) | (value ? 4 : 0)); }
        }
        public bool _DeleteOnInvoice
        {
            get { return (_Flags & 8) != 0; }
            set { _Flags = (byte)((_Flags & ~8) | (value ? 8 : 0)); }
        }

        public override bool Equals(object obj)
        {
            var other = obj as SubscriptionCharge;
            if (other != null && other._Sid != 0 && this._Sid != 0)
                return _Sid == other._Sid && _Line == other._Line;
            return Object.ReferenceEquals(this, obj);
        }
        public override int GetHashCode()
        {
            return _Sid * (_Line + 1);
        }

        public Type BaseEntityType() { return typeof(SubscriptionCharge); }

        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 72)
                return 1;
            return 2;
        }
        public int ClassId() { return 319; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeNum(_Sid, w);
            w.write(_Line);
            Streaming.writeMoney(_Amount, w);
            if (SaveVersion >= 2)
                w.write((byte)_Product);
            Streaming.writeString(_Text, w);
            w.write(_Flags);
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 2)
                VersionException.Exit(this, SavedWithVersion);

            _Sid = (int)r.readNum();
            _Line = r.readByte();
            _CompanyId = r.CompanyId;
            _Amount = StreamingManager.readMoney(r);
            if (SavedWithVersion >= 2)
                _Product = (SubscriptionProduct)r.readByte();
            _Text = r.readString(100);
            _Flags = r.readByte();
        }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }

        public int Sid { get { return _Sid; } }
    }

    public class SubscriptionInvoice : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        private int _CompanyId;
        public int _Sid;
        public int _Pid;
        public int _InvoiceCompanyId;
        public string _PaymentText;
        public DateTime _Date;
        public DateTime _Send;
        public DateTime _DueDate;
        public byte _Flags;
        public byte _Package;
        public int _Invoice;
        public int _Users;
        public int _Companies;
        public int _Modules;
        public int _TransCount;
        public double _LineAmount;
        public double _DiscountPct;
        public double _VatPct;
        public double _AdminCharge;
        public double _DistributorCharge;
        public double _ResellerCharge;
        public bool _DirectDebitActive;
        public Type BaseEntityType() { return typeof(SubscriptionInvoice); }

        public bool _NoVAT
        {
            get { return (_Flags & 1) != 0; }
            set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); }
        }
        public bool _RoundTo100
        {
            get { return (_Flags & 2) != 0; }
            set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); }
        }

        public bool _ModuleLogistic
        {
            get { return (_Modules & 1) != 0; }
            set { _Modules = (short)(_Modules & ~1 | (value ? 1 : 0)); }
        }
        public bool _ModuleProject
        {
            get { return (_Modules & 2) != 0; }
            set { _Modules = (short)(_Modules & ~2 | (value ? 2 : 0)); }
        }
        public bool _ModuleCrm
        {
            get { return (_Modules & 4) != 0; }
            set { _Modules = (short)(_Modules & ~4 | (value ? 4 : 0)); }
        }
        public bool _ModuleOrder
        {
            get { return (_Modules & 8) != 0; }
            set { _Modules = (short)(_Modules & ~8 | (value ? 8 : 0)); }
        }
        public bool _ModuleUnused
        {
            get { return (_Modules & 16) != 0; }
            set { _Modules = (short)(_Modules & ~16 | (value ? 16 : 0)); }
        }
        public bool _ModuleProduction
        {
            get { return (_Modules & 32) != 0; }
            set { _Modules = (short)(_Modules & ~32 | (value ? 32 : 0)); }
        }

        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 77)
            {
                if (ClientAPIVersion < 67)
                {
                    if (ClientAPIVersion < 50)
                        return 1;
                    return 2;
                }
                return 3;
            }
            return 4;
        }
        public int ClassId() { return 310; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeNum(_Sid, w);
            Streaming.writeSmallDate(_Date, w);
            w.writeNum(_Modules);
            w.writeNum(_Companies);
            w.writeNum(_Users);
            w.writeNum(Streaming.GetValueOrDefault(_Invoice));
            w.write(_Package);
            w.write(_Flags);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_LineAmount), w);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_DiscountPct), w);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_AdminCharge), w);
            Streaming.writeSmallDate(Streaming.GetValueOrDefault(_Send), w);
            w.writeNum(Streaming.GetValueOrDefault(_InvoiceCompanyId));
            w.writeNum(Streaming.GetValueOrDefault(_Pid));
            if (SaveVersion >= 2)
                Streaming.writeMoney(Streaming.GetValueOrDefault(_VatPct), w);
            if (SaveVersion >= 3)
                w.writeNum(_TransCount);
            if (SaveVersion >= 4)
            {
                Streaming.writeMoney(Streaming.GetValueOrDefault(_DistributorCharge), w);
                Streaming.writeMoney(Streaming.GetValueOrDefault(_ResellerCharge), w);
            }
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 4)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _Sid = (int)r.readNum();
            _Date = Streaming.readSmallDate(r);
            _Modules = (short)r.readNum();
            _Companies = (short)r.readNum();
            _Users = (short)r.readNum();
            _Invoice = (int)r.readNum();
            _Package = r.readByte();
            _Flags = r.readByte();
            _LineAmount = Streaming.readMoney32Null(r);
            _DiscountPct = Streaming.readMoney16Null(r);
            _AdminCharge = Streaming.readMoney32Null(r);
            _Send = Streaming.readSmallDateNull(r);
            _InvoiceCompanyId = Streaming.readNum32Null(r);
            _Pid = Streaming.readNum32Null(r);
            if (SavedWithVersion >= 2)
                _VatPct = Streaming.readMoney16Null(r);
            if (SavedWithVersion >= 3)
                _TransCount = (int)r.readNum();
            if (SavedWithVersion >= 4)
            {
                _DistributorCharge = Streaming.readMoney32Null(r);
                _ResellerCharge = Streaming.readMoney32Null(r);
            }
        }

        public double _Amount { get { return _DiscountPct == 0d ? _LineAmount : GLVat.Round(_LineAmount * (100d - _DiscountPct) / 100d, _RoundTo100); } }

        public double _Discount { get { return _DiscountPct == 0d ? 0d : GLVat.Round(_LineAmount * _DiscountPct / (-100d), _RoundTo100); } }

        public double _VatAmount { get { return _NoVAT ? 0d : GLVat.Round(_Amount * _VatPct / 100d, _RoundTo100); } }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public SubscriptionInvoice() { }
    }
    public class SubscriptionInvoiceLine : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        private int _CompanyId;
        public const int CLASSID = 311;
        public string _CompanyName;
        private int _Sid;
        public string _UserName;
        public string _Text;
        public int _Comp;
        public int _Uid;
        public int _Qty;
        public DateTime _Date;
        public short _LineNumber;
        public double _Amount;
        public SubscriptionProduct _Product;
        public SubscriptionPackage _Package;
        public Type BaseEntityType() { return typeof(SubscriptionInvoiceLine); }
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 89)
            {
                if (ClientAPIVersion < 74)
                    return 1;
                return 2;
            }
            return 3;
        }
        public int ClassId() { return CLASSID; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            byte fieldSet = 0;
            var clientParm = w.clientParm as SubscriptionInvoiceLine;
            w.clientParm = this;
            if (clientParm != null)
            {
                fieldSet = 0;
                if (this._Sid != clientParm._Sid) fieldSet |= 1;
                if (this._Uid != clientParm._Uid) fieldSet |= 2;
                if (this._Comp != clientParm._Comp) fieldSet |= 4;
                if (this._Date != clientParm._Date) fieldSet |= 8;
                if (this._Product != clientParm._Product) fieldSet |= 16;
                if (this._Amount != clientParm._Amount) fieldSet |= 32;
                if (this._Package != clientParm._Package && SaveVersion >= 2) fieldSet |= 64;
            }
            else
            {
                fieldSet = 63;
                if (SaveVersion >= 2)
                    fieldSet |= 64;
            }

            if (SaveVersion >= 2 && this._Text != null)
                fieldSet |= 128;
            w.write(fieldSet);
            if ((fieldSet & 1) != 0) w.writeNum(this._Sid);
            if ((fieldSet & 2) != 0) { w.writeNum(Streaming.GetValueOrDefault(this._Uid)); w.write(this._UserName); }
            if ((fieldSet & 4) != 0) { w.writeNum(this._Comp); w.write(this._CompanyName); }
            if ((fieldSet & 8) != 0) Streaming.writeSmallDate(_Date, w);
            if ((fieldSet & 16) != 0) w.write((byte)this._Product);
            if ((fieldSet & 64) != 0) w.write((byte)this._Package);
            if ((fieldSet & 32) != 0) Streaming.writeMoney(this._Amount, w);
            StreamingManager.writeShortId(this._LineNumber, w);
            if ((fieldSet & 128) != 0)
            {
                if (this._Text != null)
                    w.writeNotNullStr(this._Text);
                else
                    w.writeByte0();
            }
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 3)
                VersionException.Exit(this, SavedWithVersion);
            var clientParm = r.clientParm as SubscriptionInvoiceLine;
            r.clientParm = this;
            byte fieldSet = r.readByte();
            if ((fieldSet & 1) != 0) this._Sid = (int)r.readNum(); else this._Sid = clientParm._Sid;
            if ((fieldSet & 2) != 0) { this._Uid = Streaming.readNum32Null(r); this._UserName = r.readString() ?? NumberConvert.ToStringNull(this._Uid); } else { this._Uid = clientParm._Uid; this._UserName = clientParm._UserName; }
            if ((fieldSet & 4) != 0)
            {
                this._Comp = (int)r.readNum();
                this._CompanyName = r.readString() ?? NumberConvert.ToStringNull(this._Comp);
            }
            else
            {
                this._Comp = clientParm._Comp;
                this._CompanyName = clientParm._CompanyName;
            }
            if ((fieldSet & 8) != 0)
                _Date = Streaming.readSmallDate(r);
            else
                _Date = clientParm._Date;

            _CompanyId = r.CompanyId;

            if ((fieldSet & 16) != 0) this._Product = (SubscriptionProduct)r.readByte(); else if (clientParm != null) this._Product = clientParm._Product;
            if ((fieldSet & 64) != 0) this._Package = (SubscriptionPackage)r.readByte(); else if (clientParm != null) this._Package = clientParm._Package;
            if ((fieldSet & 32) != 0) this._Amount = r.readNum() / 100d; else this._Amount = clientParm._Amount;
            this._LineNumber = StreamingManager.readShortId(r);
            if ((fieldSet & 128) != 0)
                this._Text = r.readString();
        }
        public SubscriptionInvoiceLine() { }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int Sid { get { return _Sid; } set { _Sid = value; } }
    }

    public class SubscriptionPricelist : TorlatecChildEntity
    {
        private int _CompanyId;
        private int _Pid;
        public Currencies _Currency;
        public CountryCode _Country;
        public double _VatPct;
        public bool MasterIsSet()
        {
            return _Pid != 0;
        }

        public Type GetMaster()
        {
            return typeof(Distributor);
        }

        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            Partner partner = MasterEntity as Partner;
            if (partner != null && partner.__PType() == 3)
            {
                _Pid = partner.Pid;
                _Country = partner._CountryId;
            }
        }

        public Type BaseEntityType() { return typeof(SubscriptionPricelist); }
        public override bool Equals(object obj)
        {
            var other = obj as SubscriptionPricelist;
            if (other != null && other._Pid != 0 && this._Pid != 0)
                return _Pid == other._Pid;
            return Object.ReferenceEquals(this, obj);
        }
        public override int GetHashCode()
        {
            return _Pid;
        }

        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 317; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_Pid);
            Streaming.writeMoney(_VatPct, w);
            w.write((byte)_Currency);
            w.write((byte)_Country);
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);

            _Pid = (int)r.readNum();
            _VatPct = Streaming.readMoney16Null(r);
            _CompanyId = r.CompanyId;
            _Currency = (Currencies)r.readByte();
            _Country = (CountryCode)r.readByte();
        }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }

        public int Pid { get { return _Pid; } }
    }
}
