using Torlatec.Common;
#if !SILVERLIGHT
using Newtonsoft.Json;
#endif
using Torlatec.Common.Utility;
#if !SILVERLIGHT
using static Torlatec.Script.parser;
#endif
using System;
using System.Collections.Generic;
using Torlatec.DataModel;

namespace Torlatec.DataModel
{
    public class InvBOM : TorlatecChildEntity, ITableFieldData
    {
        private byte AttachmentFlags;
        public const int CLASSID = 26;
        TableFieldDataRow userFields;
        public bool MasterIsSet()
        {
            return Util.HasValue(_ItemMaster);
        }
        public Type GetMaster()
        {
            return typeof(InvItem);
        }
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            if (MasterEntity is InvItem it)
            {
                _ItemMaster = it._Item;
                _RowId = 0;
                _MasterVariant = 0;
            }
            else if (MasterEntity is InvBOM bom)
            {
                _ItemMaster = bom._ItemPart;
                _MasterVariant = bom._MasterVariant;
            }
            else if (MasterEntity is ProductionOrder prod)
                _ItemMaster = prod._ProdItem;
            else if (MasterEntity is InvVariantDetail d)
            {
                _ItemMaster = d._Item;
                _MasterVariant = d._Variant;
                _RowId = 0;
            }
            else if (MasterEntity is InvVariantCombi combi)
            {
                _ItemMaster = combi._Item;
                _MasterVariant = combi.RowId;
                _RowId = 0;
            }
        }


        /// <summary>
        /// 1: if true then note is attached<br/> 2: if true, then a document is attached
        /// </summary>
        public bool HasNotes { get { return (AttachmentFlags & 1) != 0; } set { AttachmentFlags = (byte)((AttachmentFlags & 0xFE) | (value ? 1 : 0)); } }
        /// <summary>
        /// 1: if true, then note is attached<br/> 2: if true, then a document is attached
        /// </summary>
        public bool HasDocs { get { return (AttachmentFlags & 2) != 0; } set { AttachmentFlags = (byte)((AttachmentFlags & 0xFD) | (value ? 2 : 0)); } }


        /// <summary>
        /// Master quantity type<br/> 0: Proportional<br/> 1: Fixed<br/> 2: Per Unit<br/> 3: In production it reference QtyType defined for production
        /// </summary>
        public BOMQtyType _QtyType { get { return (BOMQtyType)(_Flags & 3); } set { _Flags = (short)((_Flags & 0xFFFC) | (int)value & 3); } }

        /// <summary>
        /// Move type defines when materials are moved: <br/> 0 : When the order is created<br/> 1 : When a stock line is registered<br/> 2 : All lines are registered independently<br/> 3: When the production is complete
        /// </summary>
        public BOMMoveType _MoveType { get { return (BOMMoveType)((_Flags >> 2) & 3); } set { _Flags = (short)((_Flags & 0xFFF3) | ((int)value & 3) << 2); } }
        
        /// <summary>
        /// True then bill of material components are added to invoice
        /// </summary>
        public bool _ShowOnInvoice { get { return ((_Flags & 16) != 0); } set { _Flags = (short)((_Flags & 0xFFEF) | (value ? 16 : 0)); } }
        /// <summary>
        /// True then bill of material components are added to pack note
        /// </summary>
        public bool _ShowOnPacknote { get { return ((_Flags & 32) != 0); } set { _Flags = (short)((_Flags & 0xFFDF) | (value ? 32 : 0)); } }
        /// <summary>
        /// True then components are included k with price on invoice<br/> 
        /// False then components are present with a fixed cost of 0 on invoice
        /// </summary>
        public bool _InclValueOnInvoice { get { return ((_Flags & 64) != 0); } set { _Flags = (short)((_Flags & 0xFFBF) | (value ? 64 : 0)); } }
        /// <summary>
        /// True then the bill of material is unfolded when report is parsed
        /// </summary>
        public bool _UnfoldBOM { get { return ((_Flags & 128) != 0); } set { _Flags = (short)((_Flags & 0xFF7F) | (value ? 128 : 0)); } }
        /// <summary>
        /// True then components are added to picklist
        /// </summary>
        public bool _ShowOnPicklist { get { return ((_Flags & 256) != 0); } set { _Flags = (short)((_Flags & 0xFEFF) | (value ? 256 : 0)); } }
        /// <summary>
        /// True then components are added to confirmations
        /// </summary>
        public bool _ShowOnConfirmation { get { return ((_Flags & 0x200) != 0); } set { _Flags = (short)((_Flags & 0xFDFF) | (value ? 0x200 : 0)); } }

        public Type BaseEntityType()
        {
            return typeof(InvBOM);
        }


        // Not a regular entity, we always need to check the RowId since this table also constists of other children
        public override bool Equals(object obj)
        {
            var o2 = obj as InvBOM;
            if (o2 != null)
            {
                if (o2._RowId != 0 || this._RowId != 0)
                    return this._RowId == o2._RowId;
            }
            return this == o2;
        }
        public override int GetHashCode()
        {
            return _RowId;
        }

        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion >= 87)
                return 10;
            if (ClientAPIVersion >= 85)
                return 9;
            if (ClientAPIVersion >= 84)
                return 8;
            if (ClientAPIVersion >= 83)
                return 7;
            if (ClientAPIVersion >= 77)
                return 6;
            if (ClientAPIVersion >= 70)
                return 5;
            return 4;
        }
        public int ClassId() { return CLASSID; }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            var cloned = w.clientParm as InvBOM;
            int dataFlags = 0;

            // Set flags
            if (_Qty != 0)
                dataFlags |= 1;
            if (_UnitSize != 0)
                dataFlags |= 2;
            if (_CostPriceFactor != 0)
                dataFlags |= 4;
            if (_Variant1 != null || _Variant2 != null || _Variant3 != null || _Variant4 != null || _Variant5 != null)
                dataFlags |= 8;
            if (_CustomFields != null || userFields != null)
                dataFlags |= 32;
            if (cloned == null || cloned._ItemMaster != _ItemMaster)
                dataFlags |= 16;
            if (SaveVersion >= 7)
            {
                if (cloned == null)
                {
                    if (_Warehouse != null)
                        dataFlags |= 64;
                    if (_Location != null)
                        dataFlags |= 128;
                    if (_MasterVariant != 0 && SaveVersion >= 10)
                        dataFlags |= 512;
                }
                else
                {
                    if (cloned._Warehouse != _Warehouse)
                        dataFlags |= 64;
                    if (cloned._Location != _Location)
                        dataFlags |= 128;
                    if (cloned._MasterVariant != _MasterVariant && SaveVersion >= 10)
                        dataFlags |= 512;
                }
            }

            w.writeNum(_RowId);
            if (SaveVersion >= 8)
            {
                if (AttachmentFlags != 0) dataFlags |= 256;
                w.writeNum(dataFlags);
            }
            else if (SaveVersion >= 4)
                w.writeByte((byte)dataFlags);

            if ((dataFlags & 16) != 0)
                Streaming.writeString(_ItemMaster, w);
            Streaming.writeString(_ItemPart, w);
            if ((dataFlags & 8) != 0)
            {
                int Variants = _Variant5 != null ? 5 : _Variant4 != null ? 4 : _Variant3 != null ? 3 : _Variant2 != null ? 2 : _Variant1 != null ? 1 : 0;
                if (SaveVersion >= 6)
                    w.writeByte((byte)Variants);
                else
                    Variants = 2;
                if (Variants >= 1)
                {
                    Streaming.writeString(_Variant1, w);
                    if (Variants >= 2)
                    {
                        Streaming.writeString(_Variant2, w);
                        if (Variants >= 3)
                        {
                            Streaming.writeString(_Variant3, w);
                            if (Variants >= 4)
                            {
                                Streaming.writeString(_Variant4, w);
                                if (Variants >= 5)
                                    Streaming.writeString(_Variant5, w);
                            }
                        }
                    }
                }
            }
            if ((dataFlags & 64) != 0)
                w.write(_Warehouse);
            if ((dataFlags & 128) != 0)
                w.write(_Location);
            if ((dataFlags & 512) != 0)
                w.writeNum(_MasterVariant);
            if (SaveVersion >= 9)
                w.writeNum(_Flags);
            else
                w.writeByte((byte)(_Flags));
            w.write(_LineNumber);
            if ((dataFlags & 1) != 0)
                if (SaveVersion >= 6)
                    StreamingManager.writeDouble(Streaming.GetValueOrDefault(_Qty), w);
                else
                    w.write(Streaming.GetValueOrDefault(_Qty));
            if ((dataFlags & 2) != 0)
                Streaming.writeNum(_UnitSize, w);
            if ((dataFlags & 4) != 0)
                Streaming.writeNum(_CostPriceFactor, w);
            if ((dataFlags & 256) != 0)
                w.writeByte(AttachmentFlags);
            w.clientParm = this;
            if ((dataFlags & 32) != 0)
            {
                _CompanyId = w.CompanyId;
                var bArray = userFields?.PackFieldsInStreamingManager(UserFieldDef());
                if (bArray != null)
                {
                    w.writeBytes(bArray);
                    bArray.Release();
                }
                else
                {
                    Streaming.writeBytes(_CustomFields, w);
                }
            }
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion < 4 || SavedWithVersion > 10)
                VersionException.Exit(this, SavedWithVersion);
            var cloned = r.clientParm as InvBOM ?? this;
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            int dataFlags;
            if (SavedWithVersion >= 8)
                dataFlags = (int)r.readNum();
            else
                dataFlags = r.readByte();

            if ((dataFlags & 16) != 0)
                _ItemMaster = Streaming.ReadKeyStr(r, typeof(InvItem));
            else
                _ItemMaster = cloned._ItemMaster;
            _ItemPart = Streaming.ReadKeyStr(r, typeof(InvItem));
            if ((dataFlags & 8) != 0)
            {
                int Variants;
                if (SavedWithVersion >= 6)
                    Variants = r.readByte();
                else
                    Variants = 2;
                if (Variants >= 1)
                    _Variant1 = Streaming.ReadKeyStr(r, typeof(InvVariant1));
                else
                    _Variant1 = null;
                if (Variants >= 2)
                    _Variant2 = Streaming.ReadKeyStr(r, typeof(InvVariant2));
                else
                    _Variant2 = null;
                if (Variants >= 3)
                    _Variant3 = Streaming.ReadKeyStr(r, typeof(InvVariant3));
                else
                    _Variant3 = null;
                if (Variants >= 4)
                    _Variant4 = Streaming.ReadKeyStr(r, typeof(InvVariant4));
                else
                    _Variant4 = null;
                if (Variants >= 5)
                    _Variant5 = Streaming.ReadKeyStr(r, typeof(InvVariant5));
                else
                    _Variant5 = null;
            }
            else
                _Variant1 = _Variant2 = _Variant3 = _Variant4 = _Variant5 = null;
            if ((dataFlags & 64) != 0)
                _Warehouse = Streaming.ReadKeyStr(r, typeof(InvWarehouse));
            else
                _Warehouse = cloned._Warehouse;
            if ((dataFlags & 128) != 0)
                _Location = r.readString(_Location);
            else
                _Location = cloned._Location;
            _Qty = 0;
            _UnitSize = 0;
            _CostPriceFactor = 0;
            if ((dataFlags & 512) != 0)
                _MasterVariant = (int)r.readNum();
            else
                _MasterVariant = cloned._MasterVariant;
            if (SavedWithVersion >= 9)
                _Flags = (short)r.readNum();
            else
                _Flags = r.readByte();
            _LineNumber = (float)r.readSingle();
            if ((dataFlags & 1) != 0)
            {
                if (SavedWithVersion >= 6)
                    _Qty = Streaming.readDoubleNull(r);
                else
                    _Qty = r.readDouble();
            }
            if ((dataFlags & 2) != 0)
                _UnitSize = Streaming.readNumFloatNull(r);
            if ((dataFlags & 4) != 0)
                _CostPriceFactor = Streaming.readNumFloatNull(r);
            if ((dataFlags & 256) != 0)
                AttachmentFlags = r.readByte();
            else
                AttachmentFlags = 0;
            if ((dataFlags & 32) != 0)
            {
                _CustomFields = Streaming.readBytes(_CustomFields, r, out var OnlySetBit);
                if (r.InternalUse == true || OnlySetBit == false)
                    userFields = null;
            }
            else
            {
                _CustomFields = null;
                userFields = null;
            }
            r.clientParm = this;
        }

        #region GetUserField
        public object GetUserFieldIdx(int index)
        {
            if (userFields != null)
                return userFields[index];
            if (_CustomFields != null)
                return UserField[index];
            return null;
        }

        public Int64 GetUserFieldInt64(int index)
        {
            return TableFieldDataRowBase._getInt64(userFields ?? (_CustomFields != null ? UserField : null), index);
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

        public string GetUserFieldString(int index)
        {
            return TableFieldDataRowBase._getString(userFields ?? (_CustomFields != null ? UserField : null), index);
        }

        public Int64 GetUserFieldInt64(string Name)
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
        #endregion
        #region SetUserField
        public void SetUserFieldInt64(string Name, Int64 value)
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
            else if (value != 0d || _CustomFields != null)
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
            else if (value == true || _CustomFields != null)
                UserField.setValue(index, value);
        }

        public void SetUserFieldString(int index, string value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (!string.IsNullOrEmpty(value) || _CustomFields != null)
                UserField.setValue(index, value);
        }
        #endregion

        public int UserFieldTableId()
        {
            return CLASSID;
        }

        #region INotifyPropertyChanged
        public IEnumerable<UserDefinedField> UserFields
        {
            get { return UserFieldDef(); }
        }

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
        public void SetUserFieldIdx(int index, object value)
        {
            UserField[index] = value;
        }

        public void SetUserFields(object[] Values)
        {
            userFields = new TableFieldDataRow(Values);
            _CustomFields = null;
        }

#if !SILVERLIGHT
        [JsonIgnore]
#endif

        public TableFieldDataRow UserField
        {
            get
            {
                if (userFields == null)
                {
                    userFields = new TableFieldDataRow(_CustomFields, _CompanyId, CLASSID);
                    _CustomFields = null;
                }
                return userFields;
            }
            set { userFields = value; }
        }
        #endregion

        public double GetBOMQty(double qty)
        {
            var Qty = Streaming.GetValueOrDefault(_Qty);
            if (Qty == 0d)
                return 0d;
            switch (_QtyType)
            {
                case BOMQtyType.Propertional:
                    return qty * Qty;
                case BOMQtyType.Fixed:
                    return (qty >= 0d) ? Qty : -Qty;
                case BOMQtyType.PerUnit:
                    var UnitSize = NumberConvert.ToDouble(Streaming.GetValueOrDefault(_UnitSize));
                    if (UnitSize != 0d)
                        qty = qty / UnitSize;
                    bool Neg = false;
                    if (qty < 0d)
                    {
                        qty = -qty;
                        Neg = true;
                    }
                    var QtyAfDec = Math.Floor(qty);
                    if (QtyAfDec != qty)
                        QtyAfDec = QtyAfDec + 1;
                    qty = QtyAfDec * Qty;
                    if (Neg)
                        qty = -qty;
                    break;
            }
            return qty;
        }        


        #region fields

        public InvBOM()
        {
        }


        public bool HasCustomFields()
        {
            return _CustomFields != null;
        }

        public void SetCustomFields(byte[] _CustomFields)
        {
            this._CustomFields = _CustomFields;
            userFields = null;
        }

        public int RowId
        {
            get { return _RowId; }
            set { _RowId = value; }
        }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }

        int _RowId;
        int _CompanyId;
        public short _Flags;
        public string _ItemMaster;
        public string _ItemPart;
        public string _Variant1;
        public string _Variant2;
        public string _Variant3;
        public string _Variant4;
        public string _Variant5;
        public String _Warehouse;
        public String _Location;
        public float _LineNumber;
        public float _UnitSize;
        public float _CostPriceFactor;
        public double _Qty;
        byte[] _CustomFields;
        public Int32 _MasterVariant;
        #endregion

    }
}
