/*
 * Links an item to a supplier account with purchase price, quantity, currency, EAN, supplier item
 * id and name, delivery time and user-defined fields. The key is the pair of item and purchase
 * account: SetMaster fills one half of it from an item or creditor parent, and MasterIsSet, Equals
 * and GetHashCode all rely on the pair. saveFields and loadFields stream every field in a fixed
 * order, and format version 2 adds supplier data, delivery time and user fields. User fields are
 * held either as packed bytes or as an unpacked row, and delivery time fits into one byte by using
 * a coarser scale above 210.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Torlatec.Common;
using Torlatec.Common.Utility;
using static Torlatec.Script.parser;
namespace Torlatec.DataModel
{
    public class InvPurchaseAccount : TorlatecChildEntity, ITableFieldData
    {
        /// <summary>
        /// Also serves as the table id under which user field definitions are looked up.
        /// </summary>
        public const int CLASSID = 244;
        TableFieldDataRow userFields;
        int _CompanyId;
        public string _Item;
        public string _PurchaseAccount;
        public string _EAN;
        public string _SupplierItemId;
        public string _SupplierItemName;
        public Currencies _PurchaseCurrency;
        /// <summary>
        /// Only SetFlags and loadFields change it, and it is streamed as a whole byte.
        /// </summary>
        byte _Flags;

        /// <summary>
        /// Stored as one byte on the stream, so values above 210 lose precision; see
        /// SetDeliveryTime.
        /// </summary>
        public int _DeliveryTime;

        public double _PurchasePrice;
        public double _PurchaseQty;

        byte[] _CustomFields;
        /// <summary>
        /// Both key halves must be set, and a single parent fills only one of them.
        /// </summary>
        public bool MasterIsSet()
        {
            return Streaming.HasValue(_PurchaseAccount) && Streaming.HasValue(_Item);
        }
        public Type GetMaster()
        {
            return typeof(InvPurchaseAccount);
        }
        /// <summary>
        /// The company is taken from any parent, but only an item or a creditor fills a key half;
        /// any other parent leaves both keys unchanged.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            InvItem item = MasterEntity as InvItem;
            if (item != null)
                _Item = item._Item;
            else
            {
                Creditor ca = MasterEntity as Creditor;
                if (ca != null)
                    _PurchaseAccount = ca._Account;
            }
        }

        public Type BaseEntityType()
        {
            return typeof(InvPurchaseAccount);
        }
        /// <summary>
        /// Compares by key when other has a purchase account or this object has an item. Otherwise,
        /// including when both keys are empty, only the same instance is equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as InvPurchaseAccount;
            if (other != null && (Streaming.HasValue(other._PurchaseAccount) || Streaming.HasValue(_Item)))
                return (_Item == other._Item && _PurchaseAccount == other._PurchaseAccount);
            return (this == other);
        }
        /// <summary>
        /// Product of the two key hashes, so equal keys always give equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return Util.GetHashCode(_PurchaseAccount) * Util.GetHashCode(_Item);
        }

        /// <summary>
        /// Below client API 92, the version 1 layout is written, which has no supplier fields,
        /// delivery time or user fields.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 92)
                return 1;
            return 2;
        }

        public int ClassId()
        {
            return InvPurchaseAccount.CLASSID;
        }

        /// <summary>
        /// No mask and no delta: every field is written each time, in the order loadFields reads
        /// them back.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.write(_PurchaseAccount);
            w.write(_Item);
            w.write((byte)_PurchaseCurrency);
            w.writeByte(_Flags);
            w.write(_EAN);
            Streaming.writeMoney(_PurchaseQty, w);
            StreamingManager.writeDouble(_PurchasePrice, w);
            if (SaveVersion >= 2)
            {
                w.write(_SupplierItemId);
                w.write(_SupplierItemName);
                // Delivery time is encoded with SetDeliveryTime's one-byte scale.
                w.writeByte(SetDeliveryTime(_DeliveryTime));
                // The company is taken from the writer before packing because UserFieldDef looks
                // definitions up by _CompanyId.
                _CompanyId = w.CompanyId;
                // An unpacked row is packed against the current definitions; without a row, the
                // raw bytes are written as they are.
                if (userFields != null)
                {
                    StreamingManagerReuse sm = userFields.PackFieldsInStreamingManager(UserFieldDef());
                    if (sm == null)
                        w.writeByte0(); // no bytes in CustomFields
                    else
                    {
                        w.writeBytes(sm);
                        sm.Release();
                    }
                }
                else
                    Streaming.writeBytes(_CustomFields, w);
            }
        }

        /// <summary>
        /// Rejects versions newer than 2. A version 1 record sets neither the supplier fields,
        /// delivery time nor custom fields, so they keep whatever this object held; an existing
        /// unpacked row is not cleared by either version.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 2)
                VersionException.Exit(this, SavedWithVersion);
            this._CompanyId = r.CompanyId;
            this._PurchaseAccount = Streaming.ReadKeyStr(r, typeof(Creditor));
            this._Item = Streaming.ReadKeyStr(r, typeof(InvItem));
            this._PurchaseCurrency = (Currencies)r.readByte();
            this._Flags = Streaming.readByteNull(r);
            this._EAN = Streaming.readStringClientOrg(r, _EAN, 20);
            this._PurchaseQty = Streaming.readMoney32Null(r);
            this._PurchasePrice = Streaming.readDoubleNull(r);
            if (SavedWithVersion >= 2)
            {
                this._SupplierItemId = Streaming.readStringClientOrg(r, _SupplierItemId, 100);
                this._SupplierItemName = Streaming.readStringClientOrg(r, _SupplierItemName, 200);
                this._DeliveryTime = GetDeliveryTime(r.readByte());
                this._CustomFields = Streaming.readBytes(r);
            }
        }
        /// <summary>
        /// Uses the same lookup order as the typed getters: the row first, then the packed bytes,
        /// and otherwise null without creating a row.
        /// </summary>
        public object GetUserFieldIdx(int index)
        {
            if (userFields == null)
            {
                if (_CustomFields == null)
                    return null;
                return UserField[index];
            }
            return userFields[index];
        }
        /// <summary>
        /// Passes null when neither a row nor bytes exist, leaving the default value to
        /// TableFieldDataRowBase.
        /// </summary>
        public long GetUserFieldInt64(int index)
        {
            return TableFieldDataRowBase._getInt64(userFields ?? ((_CustomFields == null) ? null : UserField), index);
        }

        public DateTime GetUserFieldDateTime(int index)
        {
            return TableFieldDataRowBase._getDateTime(userFields ?? ((_CustomFields == null) ? null : UserField), index);
        }

        public DateTime? GetUserFieldDateTimeNull(int index)
        {
            return TableFieldDataRowBase._getDateTimeNull(userFields ?? ((_CustomFields == null) ? null : UserField), index);
        }

        public double GetUserFieldDouble(int index)
        {
            return TableFieldDataRowBase._getDouble(userFields ?? ((_CustomFields == null) ? null : UserField), index);
        }

        public float GetUserFieldSingle(int index)
        {
            return TableFieldDataRowBase._getSingle(userFields ?? ((_CustomFields == null) ? null : UserField), index);
        }

        public bool GetUserFieldBoolean(int index)
        {
            return TableFieldDataRowBase._getBoolean(userFields ?? ((_CustomFields == null) ? null : UserField), index);
        }

        public string GetUserFieldString(int index)
        {
            return TableFieldDataRowBase._getString(userFields ?? ((_CustomFields == null) ? null : UserField), index);
        }

        /// <summary>
        /// Name overloads resolve the name to an index through the company's field definitions and
        /// then call the index overloads.
        /// </summary>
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

        /// <summary>
        /// With no row and no bytes, a default value is not stored, so no empty row is created. The
        /// other typed setters apply the same rule with their own defaults: DateTime.MinValue,
        /// null, false, and null or empty string.
        /// </summary>
        public void SetUserFieldInt64(int index, long value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else
            {
                if (value != 0 || _CustomFields != null)
                    UserField.setValue(index, value);
            }
        }

        public void SetUserFieldDateTime(int index, DateTime value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else
            {
                if (value != DateTime.MinValue || _CustomFields != null)
                    UserField.setValue(index, value);
            }
        }

        public void SetUserFieldDateTimeNull(int index, DateTime? value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else
            {
                if (value != null || _CustomFields != null)
                    UserField.setValue(index, value);
            }
        }

        public void SetUserFieldDouble(int index, double value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else
            {
                if (value != 0 || _CustomFields != null)
                    UserField.setValue(index, value);
            }
        }

        public void SetUserFieldSingle(int index, float value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else
            {
                if (value != 0 || _CustomFields != null)
                    UserField.setValue(index, value);
            }
        }

        public void SetUserFieldBoolean(int index, bool value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else
            {
                if (value || _CustomFields != null)
                    UserField.setValue(index, value);
            }
        }

        public void SetUserFieldString(int index, string value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else
            {
                if (!string.IsNullOrEmpty(value) || _CustomFields != null)
                    UserField.setValue(index, value);
            }
        }

        public int UserFieldTableId()
        {
            return CLASSID;
        }
        public IEnumerable<UserDefinedField> UserFields { get { return this.UserFieldDef(); } }

        public TableField[] UserFieldDef()
        {
            return TableFieldDataRow.GetFieldDef(_CompanyId, CLASSID);
        }

        public int GetUserFieldIndex(string Name)
        {
            return TableField.GetUserFieldIndex(_CompanyId, CLASSID, Name);
        }
        /// <summary>
        /// Goes through UserField, so a row is created even when there are no packed bytes.
        /// </summary>
        public object GetUserField(string Name)
        {
            return TableField.GetUserField(_CompanyId, CLASSID, UserField, Name);
        }

        public bool SetUserField(string Name, object value)
        {
            return TableField.SetUserField(_CompanyId, CLASSID, UserField, Name, value);
        }

        public void SetUserFieldIdx(int index, object value)
        {
            UserField[index] = value;
        }
        /// <summary>
        /// Replaces the row but keeps _CustomFields; saveFields writes from the row whenever one
        /// exists.
        /// </summary>
        public void SetUserFields(Object[] Values)
        {
            userFields = new TableFieldDataRow(Values);
        }

        /// <summary>
        /// Builds the row from _CustomFields on first access. The bytes are kept afterwards, so
        /// HasCustomFields stays true.
        /// </summary>
        [JsonIgnore]
        public TableFieldDataRow UserField
        {
            set
            {
                userFields = value;
            }
            get
            {
                return userFields ?? (userFields = new TableFieldDataRow(_CustomFields, _CompanyId, CLASSID));
            }
        }
        /// <summary>
        /// Decodes the one-byte delivery time: values up to 210 are taken as they are, and each
        /// step above 210 adds 15, so byte 216 gives 300 and byte 255 gives 885.
        /// </summary>
        public static int GetDeliveryTime(byte DeliveryTime)
        {
            if (DeliveryTime > 210)
                return 210 + (DeliveryTime - 210) * 15;
            else
                return DeliveryTime;
        }
        /// <summary>
        /// Encodes for GetDeliveryTime: the part above 210 is divided into steps of 15, rounding
        /// down, and the result is capped at 255. For example, 310 gives 210 + 100/15 = 216, which
        /// decodes back to 300.
        /// </summary>
        public static byte SetDeliveryTime(int DeliveryTime)
        {
            if (DeliveryTime > 210)
                return (byte)Math.Min(255, 210 + (DeliveryTime - 210) / 15);
            else
                return (byte)DeliveryTime;
        }

        /// <summary>
        /// Only the first nonzero assignment takes effect; SetMaster, saveFields and loadFields
        /// write _CompanyId directly.
        /// </summary>
        public int CompanyId { get => _CompanyId; set { if (_CompanyId == 0) _CompanyId = value; } }

        /// <summary>
        /// Drops any unpacked row so that the next access unpacks these bytes.
        /// </summary>
        public void SetCustomFields(byte[] _CustomFields)
        {
            this._CustomFields = _CustomFields;
            this.userFields = null;
        }
        public bool HasCustomFields()
        {
            return this._CustomFields != null;
        }

        public void SetFlags(byte Flags)
        {
            _Flags = Flags;
        }
    }
}
