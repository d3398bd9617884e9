using System;
using System.Collections.Generic;
using Torlatec.Common.Utility;
using Torlatec.Common;
using ZenmeTor.System;
using ZenmeTor.DebtorCreditor;
using ZenmeTor.Crm;
using ZenmeTor.Service;
using ZenmeTor.Project;


#nullable enable
namespace Torlatec.DataModel
{
public class CrmProspect : TorlatecBaseEntity, TorlatecStreamableEntity, ITableFieldData, IRowId, IdKeyName, IdKey
{
#if !SILVERLIGHT
	public bool MasterIsSet() { return true; }
	public Type GetMaster() { return typeof(Company); }
	public void SetMaster(TorlatecBaseEntity MasterEntity) { _CompanyId = MasterEntity.CompanyId; _RowId = 0; }
	public string KeyStr { get { return NumberConvert.ToStringNull(_RowId); } set { _RowId = (int)NumberConvert.ToInt(value); } }
	public string KeyName { get { return _Name; } }
	public string PropertyOfKeyStr => "RowId";
	public DateTime _UpdatedAt;
	public DateTime UpdatedAt { get { return _UpdatedAt; } set { _UpdatedAt = value; } }
	public object? Attachment { get; set; }
	internal byte AttachmentFlags;
	public bool HasNotes { get { return (AttachmentFlags & 1) != 0; } set { AttachmentFlags = (byte)((AttachmentFlags & ~1) | (value ? 1 : 0)); } }
		public bool HasDocs { get { return (AttachmentFlags & 2) != 0; } set { AttachmentFlags = (byte)((AttachmentFlags & ~2) | (value ? 2 : 0)); } }
#endif
	public Type BaseEntityType() { return typeof(CrmProspect); }

	public override bool Equals(Object? obj)
	{
		var e = obj as CrmProspect;
		if (e != null)
		{
			if (this._RowId != 0 || e._RowId != 0)
				return e._RowId == this._RowId;
		}
		return Object.ReferenceEquals(this, obj as CrmProspect);
	}
	public override int GetHashCode() { return _RowId; }


	public const int CLASSID = 184;

	TableFieldDataRow? userFields;
	const byte _DCType = 0;
	int _CompanyId;
	public int _RowId;
	public string _Name;
	public string _Address1;
		public string _Address2;
		public string _Address3;
		public string _City;
		public CountryCode _Country;
		public string _ZipCode;
	public Currencies _Currency;
	public string _Phone;
	public string _Group;
	public VatZones _VatZone;
	public byte _PriceGroup;
	public byte _StateOfCompany;
	public double _EndDiscountPct;
	private byte _Flags;
	public bool _Blocked { get { return (_Flags & (1)) != 0; } set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } }
	public string _LegalIdent;
	public string _EAN;
	public string _Dim1;
		public string _Dim2;
		public string _Dim3;
		public string _Dim4;
		public string _Dim5;
	public string _InvoiceEmail;
	public string _Www;
	public string _PriceList;
	public string _Employee;
	public string _ItemNameGroup;
	public string _LayoutGroup;
	public string _DebGroup;
	public string _IndustryCode;
	public Language _Language;
	public string _ContactPerson;
	public string _ContactEmail;
	public string _MobilPhone;
	public long _Interests;
	public long _Products;
	byte[]? _CustomFields = null;

	public int ClassId() { return CLASSID; }

	public int Version(int ClientAPIVersion)
	{
		return 1;
	}

	public void saveFields(CustomWriter w, int SaveVersion)
	{
		w.writeNum(_RowId);
		w.write(_Name);

		long __xfields = 0;
		if (_InvoiceEmail != null)
			__xfields |= 1;
		if (_Address1 != null)
			__xfields |= 2;
		if (_Address2 != null)
			__xfields |= 4;
		if (_Address3 != null)
			__xfields |= 8;
		if (_City != null)
			__xfields |= 16;
		if (_Phone != null)
			__xfields |= 32;
		if (_ZipCode != null)
			__xfields |= 64;
		if (_PriceGroup != 0)
			__xfields |= 256;
		if (_EndDiscountPct != 0)
			__xfields |= 1024;
		if ((byte)_Currency != 0)
			__xfields |= 128;
		if ((byte)_VatZone != 0)
			__xfields |= 512;
		if ((int)_Language != 0)
			__xfields |= 4294967296;
		if (_PriceList != null)
			__xfields |= 4096;
		if (_Employee != null)
			__xfields |= 131072;
		if (_ItemNameGroup != null)
			__xfields |= 262144;
		if (_Group != null)
			__xfields |= 524288;
		if (_LegalIdent != null)
			__xfields |= 1048576;
		if (_ContactPerson != null)
			__xfields |= 16777216;
		if (_ContactEmail != null)
			__xfields |= 33554432;
		if (_MobilPhone != null)
			__xfields |= 67108864;
		if (_EAN != null)
			__xfields |= 134217728;
		if (_LayoutGroup != null)
			__xfields |= 8589934592;
		if (_Dim1 != null)
			__xfields |= 68719476736;
		if (_Dim2 != null)
			__xfields |= 137438953472;
		if (_Dim3 != null)
			__xfields |= 274877906944;
		if (_Dim4 != null)
			__xfields |= 549755813888;
		if (_Dim5 != null)
			__xfields |= 1099511627776;
		if (_Interests != 0)
			__xfields |= 4398046511104;
		if (_Products != 0)
			__xfields |= 8796093022208;
		if (AttachmentFlags != 0)
			__xfields |= 17592186044416;
		if (_DebGroup != null)
			__xfields |= 35184372088832;
		if (_UpdatedAt != DateTime.MinValue)
			__xfields |= 70368744177664;
		if (_Www != null)
			__xfields |= 140737488355328;
		if (_IndustryCode != null)
			__xfields |= 281474976710656;
		if (_StateOfCompany != 0)
			__xfields |= 562949953421312;
		w.writeNum(__xfields);

		if((__xfields & (1 << 1)) != 0)
			w.writeNotNullStr(_Address1); // 2
		if ((__xfields & (1 << 2)) != 0)
			w.writeNotNullStr(_Address2); // 4
		if ((__xfields & (1 << 3)) != 0)
			w.writeNotNullStr(_Address3); // 8
		if ((__xfields & (1 << 4)) != 0)
			w.writeNotNullStr(_City); // 16
		if ((__xfields & (1 << 5)) != 0)
			w.writeNotNullStr(_Phone); // 32
		if ((__xfields & (1 << 6)) != 0)
			w.writeNotNullStr(_ZipCode); // 64

		if((__xfields & (1 << 7)) != 0)
			w.writeByte((byte)_Currency); // 128
		if ((__xfields & (1 << 8)) != 0)
			w.writeByte(_PriceGroup); // 256
		if ((__xfields & (1 << 10)) != 0)
			Streaming.writeMoney(_EndDiscountPct, w); // 1024

		w.writeByte(_Flags);
		w.writeByte((byte)_Country);

		if((__xfields & (1 << 9)) != 0)
			w.writeByte((byte)_VatZone); // 512
		if ((__xfields & (1 << 12)) != 0)
			w.writeNotNullStr(_PriceList); // 4096
		if ((__xfields & (1L << 33)) != 0)
			w.writeNotNullStr(_LayoutGroup); // 8589934592
		if ((__xfields & (1L << 36)) != 0)
			w.writeNotNullStr(_Dim1); // 68719476736
		if ((__xfields & (1L << 37)) != 0)
			w.writeNotNullStr(_Dim2); // 137438953472
		if ((__xfields & (1L << 38)) != 0)
			w.writeNotNullStr(_Dim3); // 274877906944
		if((__xfields & (1L << 39)) != 0)
			w.writeNotNullStr(_Dim4); // 549755813888
		if((__xfields & (1L << 40)) != 0)
			w.writeNotNullStr(_Dim5); // 1099511627776

		if((__xfields & (1 << 17)) != 0)
			w.writeNotNullStr(_Employee); // 131072
		if ((__xfields & (1 << 18)) != 0)
			w.writeNotNullStr(_ItemNameGroup); // 262144
		if ((__xfields & (1 << 19)) != 0)
			w.writeNotNullStr(_Group); // 524288
		if ((__xfields & (1L << 45)) != 0)
			w.writeNotNullStr(_DebGroup); // 35184372088832
		if ((__xfields & (1L << 48)) != 0)
			w.writeNotNullStr(_IndustryCode); // 281474976710656

		if((__xfields & (1 << 20)) != 0)
			w.writeNotNullStr(_LegalIdent); // 1048576
		if ((__xfields & (1 << 27)) != 0)
			w.writeNotNullStr(_EAN); // 134217728

		if((__xfields & (1 << 0)) != 0)
			w.writeNotNullStr(_InvoiceEmail); // 1

		if((__xfields & (1L << 32)) != 0)
			w.writeByte((byte)_Language); // 4294967296

		if ((__xfields & (1 << 24)) != 0)
			w.writeNotNullStr(_ContactPerson); // 16777216
		if ((__xfields & (1 << 25)) != 0)
			w.writeNotNullStr(_ContactEmail); // 33554432
		if ((__xfields & (1 << 26)) != 0)
			w.writeNotNullStr(_MobilPhone); // 67108864


		if((__xfields & (1L << 42)) != 0)
			w.writeNum(_Interests); // 4398046511104
		if ((__xfields & (1L << 43)) != 0)
			w.writeNum(_Products); // 8796093022208

		if((__xfields & (1L << 44)) != 0)
			w.writeByte(AttachmentFlags); // 17592186044416
		if ((__xfields & (1L << 46)) != 0)
			StreamingManager.writeSmallDateTime(_UpdatedAt, w); // 70368744177664
		if ((__xfields & (1L << 47)) != 0)
			w.writeNotNullStr(_Www); // 140737488355328
		if ((__xfields & (1L << 49)) != 0)
			w.writeByte(_StateOfCompany); // 562949953421312

		_CompanyId = w.CompanyId;
		if (userFields != null)
		{
			var fieldStream = userFields.PackFieldsInStreamingManager(UserFieldDef());
			if (fieldStream != null)
			{
				w.writeBytes(fieldStream);
				fieldStream.Release();
			}
			else
				w.writeByte(0);
		}
		else
			Streaming.writeBytes(_CustomFields, w);
	}

	public void loadFields(CustomReader r, int SavedWithVersion)
	{
		if (SavedWithVersion != 1) VersionException.Exit(this, SavedWithVersion);
		_CompanyId = r.CompanyId;
		_RowId = (int)r.readNum();

		var orgEntity = (CrmProspect)Company.GetRecordFromCache(_CompanyId, BaseEntityType(), _RowId) ?? this;
		_Name = Streaming.readStringClientOrg(r, orgEntity._Name, 100);
		long __xfields = r.readNum();
		if ((__xfields & (1 << 1)) != 0) _Address1 = Streaming.readStringClientOrg(r, orgEntity._Address1, 60); else _Address1 = null; // 2
		if ((__xfields & (1 << 2)) != 0) _Address2 = Streaming.readStringClientOrg(r, orgEntity._Address2, 60); else _Address2 = null; // 4
		if ((__xfields & (1 << 3)) != 0) _Address3 = Streaming.readStringClientOrg(r, orgEntity._Address3, 60); else _Address3 = null; // 8
		if ((__xfields & (1 << 4)) != 0) _City = Streaming.readStringClientOrg(r, orgEntity._City, 30); else _City = null; // 16
		if ((__xfields & (1 << 5)) != 0) _Phone = Streaming.readStringClientOrg(r, orgEntity._Phone, 30); else _Phone = null; // 32
		if ((__xfields & (1 << 6)) != 0) _ZipCode = Streaming.readStringClientOrg(r, orgEntity._ZipCode, 12); else _ZipCode = null; // 64
		if ((__xfields & (1 << 7)) != 0) _Currency = (Currencies)r.readByte(); else _Currency = Currencies.XXX; // 128
		_PriceGroup = 0; if ((__xfields & (1 << 8)) != 0) _PriceGroup = r.readByte(); // 256
		_EndDiscountPct = 0; if ((__xfields & (1 << 10)) != 0) _EndDiscountPct = Streaming.readMoney16(r); // 1024
		_Flags = r.readByte();
		_Country = (CountryCode)r.readByte();
		if ((__xfields & (1 << 9)) != 0) _VatZone = (VatZones)r.readByte(); else _VatZone = VatZones.Domestic; // 512
		if ((__xfields & (1 << 12)) != 0) _PriceList = Streaming.ReadKeyStr(r, typeof(DebtorPriceList)); else _PriceList = null; // 4096
		if ((__xfields & (1L << 33)) != 0) _LayoutGroup = Streaming.ReadKeyStr(r, typeof(DebtorLayoutGroup)); else _LayoutGroup = null; // 8589934592
		if ((__xfields & (1L << 36)) != 0) _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1)); else _Dim1 = null; // 68719476736
		if ((__xfields & (1L << 37)) != 0) _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2)); else _Dim2 = null; // 137438953472
		if ((__xfields & (1L << 38)) != 0) _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3)); else _Dim3 = null; // 274877906944
		if ((__xfields & (1L << 39)) != 0) _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4)); else _Dim4 = null; // 549755813888
		if ((__xfields & (1L << 40)) != 0) _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5)); else _Dim5 = null; // 1099511627776
		if ((__xfields & (1 << 17)) != 0) _Employee = Streaming.ReadKeyStr(r, typeof(Employee)); else _Employee = null; // 131072
		if ((__xfields & (1 << 18)) != 0) _ItemNameGroup = Streaming.ReadKeyStr(r, typeof(InvItemNameGroup)); else _ItemNameGroup = null; // 262144
		if ((__xfields & (1 << 19)) != 0) _Group = Streaming.ReadKeyStr(r, typeof(CrmGroup)); else _Group = null; // 524288
		if ((__xfields & (1L << 45)) != 0) _DebGroup = Streaming.ReadKeyStr(r, typeof(DebtorGroup)); else _DebGroup = null; // 35184372088832
		if ((__xfields & (1L << 48)) != 0) _IndustryCode = Streaming.ReadKeyStr(r, typeof(IndustryCode)); else _IndustryCode = null; // 281474976710656
		if ((__xfields & (1 << 20)) != 0) _LegalIdent = Streaming.readStringClientOrg(r, orgEntity._LegalIdent, 20); else _LegalIdent = null; // 1048576
		if ((__xfields & (1 << 27)) != 0) _EAN = Streaming.readStringClientOrg(r, orgEntity._EAN, 13); else _EAN = null; // 134217728
		if ((__xfields & (1 << 0)) != 0) _InvoiceEmail = Streaming.readStringClientOrg(r, orgEntity._InvoiceEmail, 200); else _InvoiceEmail = null; // 1
		if ((__xfields & (1L << 32)) != 0) _Language = (Language)r.readByte(); else _Language = Language.Default; // 4294967296
		_UpdatedAt = DateTime.MinValue;
		_Interests = 0;
		_Products = 0;
		if ((__xfields & (1 << 24)) != 0) _ContactPerson = Streaming.readStringClientOrg(r, orgEntity._ContactPerson, 30); else _ContactPerson = null; // 16777216
		if ((__xfields & (1 << 25)) != 0) _ContactEmail = Streaming.readStringClientOrg(r, orgEntity._ContactEmail, 200); else _ContactEmail = null; // 33554432
		if ((__xfields & (1 << 26)) != 0) _MobilPhone = Streaming.readStringClientOrg(r, orgEntity._MobilPhone, 30); else _MobilPhone = null; // 67108864
		if ((__xfields & (1L << 42)) != 0) _Interests = r.readNum(); // 4398046511104
		if ((__xfields & (1L << 43)) != 0) _Products = r.readNum(); // 8796093022208
		if ((__xfields & (1L << 44)) != 0) AttachmentFlags = r.readByte(); else AttachmentFlags = 0; // 17592186044416
		if ((__xfields & (1L << 46)) != 0) _UpdatedAt = StreamingManager.readSmallDateTime(r); // 70368744177664
		if ((__xfields & (1L << 47)) != 0) _Www = Streaming.readStringClientOrg(r, orgEntity._Www, 100); else _Www = null; // 140737488355328
		if ((__xfields & (1L << 49)) != 0) _StateOfCompany = r.readByte(); else _StateOfCompany = 0; // 562949953421312

		bool copyUserFields;
		_CustomFields = Streaming.readBytes(orgEntity._CustomFields, r, out copyUserFields);
		if (!r.InternalUse && copyUserFields)
			userFields = orgEntity.userFields;
		else
			userFields = null;
	}

	public object? GetUserFieldIdx(int index)
	{
		if (userFields != null)
			return userFields[index];

		return _CustomFields != null ? UserField[index] : null;
	}

	public Int64 GetUserFieldInt64(int index)
	{
		return TableFieldDataRowBase._getInt64(userFields != null ? userFields : _CustomFields != null ? UserField : null, index);
	}
	public DateTime GetUserFieldDateTime(int index)
	{
		return TableFieldDataRowBase._getDateTime(userFields ?? (_CustomFields != null ? UserField : null), index);
	}
	public DateTime? GetUserFieldDateTimeNull(int index)
	{
		return TableFieldDataRowBase._getDateTimeNull(userFields ?? (_CustomFields != null ? UserField : null), index);
	}
	public double GetUserFieldDouble(int index)
	{
		return TableFieldDataRowBase._getDouble(userFields ?? (_CustomFields != null ? UserField : null), index);
	}
	public float GetUserFieldSingle(int index)
	{
		return TableFieldDataRowBase._getSingle(userFields ?? (_CustomFields != null ? UserField : null), index);
	}
	public bool GetUserFieldBoolean(int index)
	{
		return TableFieldDataRowBase._getBoolean(userFields ?? (_CustomFields != null ? UserField : null), index);
	}
	public String? GetUserFieldString(int index)
	{
		return TableFieldDataRowBase._getString(userFields ?? (_CustomFields != null ? UserField : null), index);
	}

	public Int64 GetUserFieldInt64(string Name) { return GetUserFieldInt64(GetUserFieldIndex(Name)); }
	public DateTime GetUserFieldDateTime(string Name) { return GetUserFieldDateTime(GetUserFieldIndex(Name)); }
	public DateTime? GetUserFieldDateTimeNull(string Name) { return GetUserFieldDateTimeNull(GetUserFieldIndex(Name)); }
	public double GetUserFieldDouble(string Name) { return GetUserFieldDouble(GetUserFieldIndex(Name)); }
	public float GetUserFieldSingle(string Name) { return GetUserFieldSingle(GetUserFieldIndex(Name)); }
	public bool GetUserFieldBoolean(string Name) { return GetUserFieldBoolean(GetUserFieldIndex(Name)); }
	public String? GetUserFieldString(string Name) { return GetUserFieldString(GetUserFieldIndex(Name)); }

	public void SetUserFieldInt64(string Name, Int64 value) { SetUserFieldInt64(GetUserFieldIndex(Name), value); }
	public void SetUserFieldDateTime(string Name, DateTime value) { SetUserFieldDateTime(GetUserFieldIndex(Name), value); }
	public void SetUserFieldDateTimeNull(string Name, DateTime? value) { SetUserFieldDateTimeNull(GetUserFieldIndex(Name), value); }
	public void SetUserFieldDouble(string Name, double value) { SetUserFieldDouble(GetUserFieldIndex(Name), value); }
	public void SetUserFieldSingle(string Name, float value) { SetUserFieldSingle(GetUserFieldIndex(Name), value); }
	public void SetUserFieldBoolean(string Name, bool value) { SetUserFieldBoolean(GetUserFieldIndex(Name), value); }
	public void SetUserFieldString(string Name, String value) { SetUserFieldString(GetUserFieldIndex(Name), value); }

	public void SetUserFieldInt64(int index, Int64 value)
	{
		if (userFields != null)
			userFields.setValue(index, value);
		else if (value != 0 || _CustomFields != null)
			UserField.setValue(index, value);
	}
	public void SetUserFieldDateTime(int index, DateTime value)
	{
		if (userFields != null)
			userFields.setValue(index, value);
		else if (value != DateTime.MinValue || _CustomFields != null)
			UserField.setValue(index, value);
	}
	public void SetUserFieldDateTimeNull(int index, DateTime? value)
	{
		if (userFields != null)
			userFields.setValue(index, value);
		else if (value != null || _CustomFields != null)
			UserField.setValue(index, value);
	}
	public void SetUserFieldDouble(int index, double value)
	{
		if (userFields != null)
			userFields.setValue(index, value);
		else if (value != 0 || _CustomFields != null)
			UserField.setValue(index, value);
	}
	public void SetUserFieldSingle(int index, float value)
	{
		if (userFields != null)
			userFields.setValue(index, value);
		else if (value != 0 || _CustomFields != null)
			UserField.setValue(index, value);
	}
	public void SetUserFieldBoolean(int index, bool value)
	{
		if (userFields != null)
			userFields.setValue(index, value);
		else if (value || _CustomFields != null)
			UserField.setValue(index, value);
	}
	public void SetUserFieldString(int index, String? value)
	{
		if (userFields != null)
			userFields.setValue(index, value);
		else if (!String.IsNullOrEmpty(value) || _CustomFields != null)
			UserField.setValue(index, value);
	}

	public int UserFieldTableId() { return CLASSID; }

#if !SILVERLIGHT
	[Newtonsoft.Json.JsonIgnore]
	public IEnumerable<Torlatec.Script.parser.UserDefinedField>? UserFields => UserFieldDef();

	public TableField[]? UserFieldDef() { return TableFieldDataRow.GetFieldDef(_CompanyId, CLASSID); }

	public int GetUserFieldIndex(string Name) { return TableField.GetUserFieldIndex(_CompanyId, CLASSID, Name); }
	public object? GetUserField(string Name) { return TableField.GetUserField(_CompanyId, CLASSID, UserField, Name); }
	public bool SetUserField(string Name, object value) { return TableField.SetUserField(_CompanyId, CLASSID, UserField, Name, value); }
#endif

	public void SetUserFieldIdx(int index, Object? value)
	{
		UserField[index] = value;
	}

	public void SetUserFields(Object[] Values) { userFields = new TableFieldDataRow(Values); }

#if !SILVERLIGHT
	[Newtonsoft.Json.JsonIgnore]
#endif
	public TableFieldDataRow? UserField 
	{ 
		get {
        	return userFields ?? (userFields = new TableFieldDataRow(_CustomFields, _CompanyId, CLASSID));
		}
		set {
			userFields = value;
		}
	}
	public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
	public int RowId { get { return _RowId; } set { _RowId = value; } }
	public void SetCustomFields(byte[] _CustomFields) { this._CustomFields = _CustomFields; userFields = null; }

	public void SetFlags(byte Flags) { _Flags = Flags; }
}
}
