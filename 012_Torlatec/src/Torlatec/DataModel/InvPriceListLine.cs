/*
 * Represents one price list line: a price, percentage, quantity, contribution rate, discount and
 * sales charge. The line is keyed by price list and by an item (with up to five variants), an item
 * group or a discount group, and may carry validity dates, a unit and user-defined fields.
 * SetMaster copies a key part from whichever parent it is given, MasterIsSet checks the key is
 * complete, and Equals/GetHashCode identify saved lines by row number. saveFields and loadFields
 * stream a run of lines as deltas against the previous line held in the stream's clientParm, so
 * both sides must process lines in the same order. User fields live either as packed bytes or as
 * an unpacked row, converted lazily on first access.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Torlatec.Common;
using Torlatec.Common.Utility;
using static Torlatec.Script.parser;
namespace Torlatec.DataModel
{
    public class InvPriceListLine : ITableFieldData, TorlatecChildEntity
    {
        public InvPriceList pList;
        private int _CompanyId;
        /// <summary>
        /// Rownumber in database.
        /// </summary>
        
        public int _RowId;

        /// <summary>
        /// Nonzero whenever the master is set; loadFields reads the price list key as a
        /// CreditorPriceList when this is 2 and as a DebtorPriceList for any other value.
        /// </summary>
        public byte _DCType;
        /// <summary>
        /// Price list the line belongs to
        /// </summary>
        
        public string _PriceList;
        /// <summary>
        /// Item number which this price will apply for
        /// </summary>
        public string _Item;

        /// <summary>
        /// Variant from variant group.
        /// </summary>
        public string _Variant1;
        /// <summary>
        /// Variant
        /// </summary>
        public string _Variant2;
        /// <summary>
        /// Like the first two variants, these are only streamed for lines that have an item.
        /// </summary>
        public string _Variant3;
        public string _Variant4;
        public string _Variant5;

        /// <summary>
        /// Item group for item
        /// </summary>
        public string _ItemGroup;

        /// <summary>
        /// Discount group value
        /// </summary>
        public string _DiscountGroup;

        /// <summary>
        /// Only streamed from save version 8; null means absent, and no bytes are written for it.
        /// </summary>
        public string _EAN;

        /// <summary>
        /// Unitgroup
        /// </summary>
        public string _UnitGroup;

        public double _Price;
        public double _Pct;

        public double _Qty;
        public double _ContributionRate;

        /// <summary>
        /// Zero means absent: saveFields sets no presence bit for it, and loadFields resets it to 0
        /// when the bit is clear.
        /// </summary>
        public double _Discount;

        public double _SalesCharge;

        /// <summary>
        /// The two dates are streamed as a pair, and only from version 9; if either differs from
        /// the previous line, both are written.
        /// </summary>
        public DateTime _ValidFrom;
        public DateTime _ValidTo;
        public int _prioritet;

        /// <summary>
        /// Bit 1 backs _FixedContributionRate and bit 2 backs _PriceUpdate in inverted form; the
        /// whole byte is written for every line.
        /// </summary>
        public byte _Flags;

        /// <summary>
        /// Written as a single byte, so the enum values must fit in 0 to 255.
        /// </summary>
        public ItemUnit _Unit;


        /// <summary>
        /// Packed user-field bytes as read from the stream; UserField turns them into userFields on
        /// first access.
        /// </summary>
        byte[] _CustomFields;
        TableFieldDataRow userFields;

        public bool _FirstMatch = false;
        /// <summary>
        /// A line counts as keyed only with a nonzero DC type, a price list, and one of item, item
        /// group or discount group. The item must pass HasValue, while the groups only need to be
        /// non-null.
        /// </summary>
        public bool MasterIsSet()
        {
            return this._DCType != 0 && this._PriceList.HasValue() &&
                (this._Item.HasValue() || this._ItemGroup != null || this._DiscountGroup != null);
        }
        public System.Type GetMaster()
        {
            return typeof(InvPriceList);
        }

        /// <summary>
        /// Fills only the key part that belongs to the given parent's type and leaves the other
        /// parts as they are. Each recognised parent also resets _RowId to 0, so the line is
        /// treated as unsaved; an unrecognised parent only sets the company.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            InvPriceList pl = MasterEntity as InvPriceList;
            if (pl != null)
            {
                _DCType = pl.__DCType();
                _PriceList = pl._PriceList;
                _RowId = 0;
            }
            else
            {
                InvItem item = MasterEntity as InvItem;
                if (item != null)
                {
                    _Item = item._Item;
                    _RowId = 0;
                }
                else
                {
                    DCAccount dc = MasterEntity as DCAccount;
                    if (dc != null)
                    {
                        _DCType = dc.__DCType();
                        _PriceList = dc._PriceList;
                        _RowId = 0;
                    }
                    else
                    {
                        InvGroup grp = MasterEntity as InvGroup;
                        if (grp != null)
                        {
                            _ItemGroup = grp._Group;
                            _RowId = 0;
                        }
                        else
                        {
                            InvDiscountGroup disc = MasterEntity as InvDiscountGroup;
                            if (disc != null)
                            {
                                _DiscountGroup = disc._Number;
                                _RowId = 0;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Bit 1 of _Flags; the setter clears the bit and then ORs in the new value, so the other
        /// bits are kept.
        /// </summary>
        public bool _FixedContributionRate
        {
            get
            {
                return (_Flags & 1) != 0;
            }
            set
            {
                _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0));
            }
        }
        /// <summary>
        /// Bit 2 of _Flags with inverted meaning: a clear bit reads as true, so a line with _Flags
        /// 0 has price update on, and assigning false stores 2.
        /// </summary>
        public bool _PriceUpdate
        {
            get
            {
                return (_Flags & 2) == 0;
            }
            set
            {
                _Flags = (byte)((_Flags & ~2) | (value ? 0 : 2));
            }
        }

        public Type BaseEntityType()
        {
            return typeof(InvPriceListLine);
        }
        /// <summary>
        /// Saved lines compare by row number and price list. When both lines are still unsaved (row
        /// 0), only the same instance is equal, so distinct new lines never collapse into one in
        /// sets or dictionaries.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as InvPriceListLine;
            if (other != null)
            {
                if (_RowId == 0 && other._RowId == 0)
                    return (this == other); // compare reference instead of value. It is ok for master
                return (_RowId == other._RowId && _PriceList == other._PriceList);
            }
            return (this == other); // compare reference instead of value. It is ok for master
        }

        /// <summary>
        /// Consistent with Equals, because equal lines share a row number; all unsaved lines hash
        /// to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return _RowId;
        }

        /// <summary>
        /// Maps the client API version to the stream format: below 79 gives 6, 79–82 gives 7, 83–85
        /// gives 8, 86–93 gives 9, and 94 or above gives 10. loadFields accepts exactly 6 through
        /// 10.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 94)
            {
                if (ClientAPIVersion < 86)
                {
                    if (ClientAPIVersion < 83)
                    {
                        if (ClientAPIVersion < 79)
                            return 6;
                        else
                            return 7;
                    }
                    else
                        return 8;
                }
                else
                    return 9;
            }
            else
                return 10;
        }

        public int ClassId()
        {
            return InvPriceListLine.CLASSID;
        }
        public const int CLASSID = 28;



        /// <summary>
        /// Writes a bit mask cnt and then only the fields its bits select. Bits 1 price list, 2
        /// item, 4 price, 8 pct, 16 qty, 128 DC type, 0x800 dates and 0x1000 unit mark a change
        /// against the previous line in w.clientParm. All other bits mark that an optional value is
        /// present.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            InvPriceListLine o = w.clientParm as InvPriceListLine;
            int cnt;

            // Delta case: a bit is set only where this line differs from the previous one. For
            // example, two lines with the same price list and item that differ only in price give
            // cnt 4 plus any presence bits.
            if (o != null)
            {
                cnt = 0;
                if (_PriceList != o._PriceList)
                    cnt |= 1;
                if (_Item != o._Item)
                    cnt |= 2;
                if (_Price != o._Price)
                    cnt |= 4;
                if (_Pct != o._Pct)
                    cnt |= 8;
                if (_Qty != o._Qty)
                    cnt |= 16;
                if (_DCType != o._DCType)
                    cnt |= 128;
                if (SaveVersion >= 9)
                {
                    if ((_ValidFrom != o._ValidFrom) || (_ValidTo != o._ValidTo))
                        cnt |= 2048;
                    if (_Unit != o._Unit)
                        cnt |= 4096;
                }
            }
            else
            {
                // First line of a stream, with nothing to compare against: every delta field is
                // written, and dates and unit only exist from version 9.
                cnt = 1 + 2 + 4 + 8 + 16 + 128;
                if (SaveVersion >= 9)
                    cnt = 1 + 2 + 4 + 8 + 16 + 128 + 2048 + 4096;
            }
            // Variants are only written when the line has an item, so variants left on a group
            // line are not streamed.
            if (_Item.HasValue())
            {
                if (_Variant1 != null) cnt |= 32;
                if (_Variant2 != null) cnt |= 64;
                if (_Variant3 != null) cnt |= 0x4000;
                if (_Variant4 != null) cnt |= 0x8000;
                if (_Variant5 != null) cnt |= 0x010000;
            }
            // The discount group takes precedence over the item group; only one group is written,
            // so a line that has both loads back with a null item group.
            if (_DiscountGroup != null) cnt |= 0x000400;
            else if (_ItemGroup != null)
                cnt |= 0x000100;
            // These three are presence bits rather than deltas: a zero value is not written and
            // reads back as 0.
            if (_ContributionRate != 0) cnt |= 0x0200;
            if (_Discount != 0) cnt |= 0x2000;
            if (_SalesCharge != 0) cnt |= 0x020000;
            // EAN and custom fields are only written from version 8, and the unit group from
            // version 10.
            if (SaveVersion >= 8)
            {
                if (_EAN != null)
                    cnt |= 0x040000;
                if (_CustomFields != null) cnt |= 0x080000;
                else if (userFields != null)
                    cnt |= 0x80000;
                if ((_UnitGroup != null) && (SaveVersion >= 10)) cnt |= 0x100000;
            }
            // From here on, the write order must match loadFields exactly, since the reader uses
            // the mask alone to know which fields follow.
            w.writeNum(cnt);

            if ((cnt & 128) != 0)
                w.write(_DCType);
            if ((cnt & 0x200) != 0)
                Streaming.writeMoney(_ContributionRate, w);
            if ((cnt & 0x2000) != 0)
                Streaming.writeMoney(_Discount, w);
            if ((cnt & 0x020000) != 0)
                Streaming.writeMoney(_SalesCharge, w);
            if ((cnt & 0x040000) != 0)
                w.writeNotNullStr(_EAN);
            if ((cnt & 1) != 0)
                w.write(_PriceList);
            if ((cnt & 2) != 0)
                w.write(_Item);
            if ((cnt & 32) != 0)
                w.writeNotNullStr(_Variant1);
            if ((cnt & 64) != 0)
                w.writeNotNullStr(_Variant2);
            if ((cnt & 0x4000) != 0)
                w.writeNotNullStr(_Variant3);
            if ((cnt & 0x8000) != 0)
                w.writeNotNullStr(_Variant4);
            if ((cnt & 0x010000) != 0)
                w.writeNotNullStr(_Variant5);
            if ((cnt & 0x000100) != 0)
                w.writeNotNullStr(_ItemGroup);
            if ((cnt & 0x000400) != 0)
                w.writeNotNullStr(_DiscountGroup);
            if ((cnt & 0x100000) != 0)
                w.writeNotNullStr(_UnitGroup);
            // Bit 0x1000 is only ever set for version 9 and later.
            if ((cnt & 0x1000) != 0)
                w.write((byte)_Unit);

            // From version 7 price is stored times 100, rounded to 3 decimals of that scaled value, so 12.345678
            // is written as 1234.568 and loads back as 12.34568. Earlier versions store it as plain money.
            if ((cnt & 4) != 0)
            {
                if (SaveVersion >= 7)
                    StreamingManager.writeDouble(Math.Round(_Price * 100, 3), w);
                else
                    Streaming.writeMoney(_Price, w);
            }
            if ((cnt & 8) != 0)
                Streaming.writeMoney(_Pct, w);
            if ((cnt & 16) != 0)
                Streaming.writeMoney(_Qty, w);
            // Row number and flags are written for every line, whatever the mask says.
            w.writeNum(_RowId);
            w.writeByte(_Flags);
            if ((cnt & 0x800) != 0)
            {
                Streaming.writeSmallDate(_ValidFrom, w);
                Streaming.writeSmallDate(_ValidTo, w);
            }

            // Set before the custom fields so the next line is diffed against this one; loadFields
            // sets r.clientParm at the same point.
            w.clientParm = this;
            // 524288 is 0x80000, the custom-field bit. The company is taken from the writer first
            // because UserFieldDef looks definitions up by _CompanyId. An unpacked row is packed
            // against the current definitions; with no row, or if packing yields nothing, the raw
            // _CustomFields bytes are written instead.
            if ((cnt & 524288) != 0)
            {
                _CompanyId = w.CompanyId;
                StreamingManagerReuse sm = userFields?.PackFieldsInStreamingManager(UserFieldDef());
                if (sm == null)
                    Streaming.writeBytes(this._CustomFields, w);
                else
                {
                    w.writeBytes(sm);
                    sm.Release();
                }
            }

        }

        /// <summary>
        /// Reverses saveFields, reading fields in the same order. A delta field whose bit is clear
        /// falls back to the previous line in r.clientParm, so that line must be set whenever the
        /// mask leaves one out. Presence-only fields fall back to 0 or null instead.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion < 6 || SavedWithVersion > 10)
                VersionException.Exit(this, SavedWithVersion);
            InvPriceListLine o = r.clientParm as InvPriceListLine;
            int cnt = (int)r.readNum();
            this._CompanyId = r.CompanyId;

            // The DC type is read before the price list because it decides which key type the
            // price list string is read as.
            if ((cnt & 128) != 0)
                this._DCType = r.readByte();
            else
                this._DCType = o._DCType;
            if ((cnt & 0x200) != 0)
                this._ContributionRate = Streaming.readMoney16Null(r);
            else
                this._ContributionRate = 0;
            if ((cnt & 0x2000) != 0)
                this._Discount = Streaming.readMoney32Null(r);
            else
                this._Discount = 0;
            if ((cnt & 0x020000) != 0)
                this._SalesCharge = Streaming.readMoney32Null(r);
            else
                this._SalesCharge = 0;
            if ((cnt & 0x040000) != 0)
                this._EAN = Streaming.readStringClientOrg(r, this._EAN, 20);
            else
                this._EAN = null;
            if ((cnt & 1) != 0)
                this._PriceList = Streaming.ReadKeyStr(r, _DCType != 2 ? typeof(DebtorPriceList) : typeof(CreditorPriceList));
            else
                this._PriceList = o._PriceList;
            if ((cnt & 2) != 0)
                this._Item = Streaming.ReadKeyStr(r, typeof(InvItem));
            else
                this._Item = o._Item;
            if ((cnt & 32) != 0)
                this._Variant1 = Streaming.ReadKeyStr(r, typeof(InvVariant1));
            else
                this._Variant1 = null;
            if ((cnt & 64) != 0)
                this._Variant2 = Streaming.ReadKeyStr(r, typeof(InvVariant2));
            else
                this._Variant2 = null;
            if ((cnt & 0x4000) != 0)
                this._Variant3 = Streaming.ReadKeyStr(r, typeof(InvVariant3));
            else
                this._Variant3 = null;
            if ((cnt & 0x8000) != 0)
                this._Variant4 = Streaming.ReadKeyStr(r, typeof(InvVariant4));
            else
                this._Variant4 = null;
            if ((cnt & 0x010000) != 0)
                this._Variant5 = Streaming.ReadKeyStr(r, typeof(InvVariant5));
            else
                this._Variant5 = null;
            if ((cnt & 0x000100) != 0)
                this._ItemGroup = Streaming.ReadKeyStr(r, typeof(InvGroup));
            else
                this._ItemGroup = null;
            if ((cnt & 0x000400) != 0)
                this._DiscountGroup = Streaming.ReadKeyStr(r, typeof(InvDiscountGroup));
            else
                this._DiscountGroup = null;
            if ((cnt & 0x100000) != 0)
                this._UnitGroup = Streaming.ReadKeyStr(r, typeof(InvUnitGroup));
            else
                this._UnitGroup = null;

            // For streams before version 9, unit and dates have no delta bit and keep whatever
            // value this object already held.
            if ((cnt & 0x1000) != 0)
                this._Unit = (ItemUnit)r.readByte();
            else if (SavedWithVersion >= 9)
                this._Unit = o._Unit;

            if ((cnt & 4) != 0)
            {
                // Inverse of the save scaling: a stored 1234.568 becomes 12.34568.
                if (SavedWithVersion >= 7)
                    this._Price = StreamingManager.readDouble(r) / 100;
                else
                    this._Price = Streaming.readMoney(r);
            }
            else
                this._Price = o._Price;
            if ((cnt & 8) != 0)
                this._Pct = Streaming.readMoney(r);
            else
                this._Pct = o._Pct;
            if ((cnt & 16) != 0)
                this._Qty = Streaming.readMoney(r);
            else
                this._Qty = o._Qty;
            // Always present, matching saveFields.
            this._RowId = (int)r.readNum();
            this._Flags = r.readByte();
            if ((cnt & 0x800) != 0)
            {
                this._ValidFrom = Streaming.readSmallDateNull(r);
                this._ValidTo = Streaming.readSmallDateNull(r);
            }
            else if (SavedWithVersion >= 9)
            {
                this._ValidFrom = o._ValidFrom;
                this._ValidTo = o._ValidTo;
            }

            r.clientParm = this;
            // readBytes is given the current buffer and reports whether it read any data. The
            // unpacked row is dropped when the reader is internal or nothing was read, so later
            // accessors unpack the new bytes; in other cases an existing row is kept.
            if ((cnt & 0x080000) != 0)
            {
                this._CustomFields = Streaming.readBytes(_CustomFields, r, out var hasData);
                if (r.InternalUse || !hasData)
                    this.userFields = null;
            }
            else
            {
                this._CustomFields = null;
                this.userFields = null;
            }
        }

        /// <summary>
        /// Prefers the unpacked row. With only packed bytes, UserField unpacks them first; with
        /// neither, it returns null without creating a row.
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
        /// Each typed getter passes the row, the lazily unpacked bytes, or null when there are no
        /// user fields at all, and leaves the null case to TableFieldDataRowBase.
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
        /// When there is no row and no packed bytes, a default value (0 here) is skipped so that no
        /// empty row gets created; any other value makes UserField create one. The other typed
        /// setters follow the same rule with their own defaults: DateTime.MinValue, null, false,
        /// and null or empty string.
        /// </summary>
        public void SetUserFieldInt64(int index, long value)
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

        public void SetUserFieldString(int index, string value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (!String.IsNullOrEmpty(value) || _CustomFields != null)
                UserField.setValue(index, value);
        }

        /// <summary>
        /// User field definitions are looked up per company under this class id.
        /// </summary>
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
        /// Unlike the typed getters, this method and SetUserField go through UserField, so they
        /// create the row even when there are no packed bytes.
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
        /// Replaces all values and discards the packed bytes, making the new row the only copy.
        /// </summary>
        public void SetUserFields(Object[] Values)
        {
            userFields = new TableFieldDataRow(Values);
            _CustomFields = null;
        }

        /// <summary>
        /// On first access, builds the row from _CustomFields and then clears the bytes. After that
        /// the row is the only copy, and HasCustomFields returns false.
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
                if (userFields == null)
                {
                    userFields = new TableFieldDataRow(_CustomFields, _CompanyId, CLASSID);
                    _CustomFields = null;
                }
                return userFields;
            }
        }

        /// <summary>
        /// Only the first nonzero assignment takes effect; SetMaster, saveFields and loadFields
        /// write _CompanyId directly and bypass this check.
        /// </summary>
        public int CompanyId { get => _CompanyId; set { if (_CompanyId == 0) _CompanyId = value; } }

        public int RowId { get => _RowId; set => _RowId = value; }
        public void SetFlags(byte _Flags)
        {
            this._Flags = _Flags;
        }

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
    }
}
