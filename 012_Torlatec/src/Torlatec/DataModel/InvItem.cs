/*
 * Holds one inventory item and reads and writes it in a compact binary stream. saveFields writes a
 * fixed header (row id, item, name, flags), then a 64-bit presence mask, an optional second mask,
 * and only the fields whose bits are set, in a fixed order that loadFields reads back bit by bit.
 * From format 8 on, the item just processed is kept in clientParm2 on the writer and on the
 * reader. Fields equal to that item's are omitted and copied back on load, so items must be saved
 * and loaded in the same order. _Flags packs booleans and small enums behind properties.
 * User-defined fields are kept either as raw bytes or as a lazily parsed row.
 */
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.Common.Attributes;
using System;
using System.Collections.Generic;
using Torlatec.Common.Utility;
using Newtonsoft.Json;

namespace Torlatec.DataModel
{
    public class InvItem : TorlatecChildEntity, IdKey, IRowId, ITableFieldData, IdKeyName
    {
        /// <summary>
        /// Two items are equal when either has a nonzero row id and the ids match; when both ids
        /// are zero, only the same instance counts as equal. For example, two objects with row id 5
        /// are equal, and two unsaved objects with row id 0 are not. For a null or non-InvItem
        /// argument, me is null and ReferenceEquals(this, null) returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var me=obj as InvItem;
            if (me != null)
            {
                if (me._RowId != 0 || this._RowId != 0)
                    return _RowId == me._RowId;
            }
            return object.ReferenceEquals(this, me);
        }
        /// <summary>
        /// The row id is the hash, which agrees with Equals: items equal by a nonzero id share a
        /// hash, and every unsaved item hashes to 0. Because SetMaster and the RowId setter change
        /// _RowId, an item should not change its id while it is stored as a key in a hash-based
        /// collection.
        /// </summary>
        public override int GetHashCode()
        {
            return _RowId;
        }
        /// <summary>
        /// DateTime.MinValue means "not set". saveFields streams the value only when it differs
        /// from that, and loadFields restores MinValue when the bit is absent.
        /// </summary>
        public DateTime _UpdatedAt;
        /// <summary>
        /// Bit 1 means notes, bit 2 docs and bit 4 EPR, as read and written by the HasNotes,
        /// HasDocs and HasEPR properties. The byte is streamed only when it is nonzero and is reset
        /// to 0 on load otherwise.
        /// </summary>
        byte AttachmentFlags;

        /// <summary>
        /// Maps a client API version to the stream format version used by saveFields and
        /// loadFields. Below 68 gives 6, 68–80 gives 7, 81–83 gives 8, 84–86 gives 9, 87–91 gives
        /// 10, 92 gives 11, and 93 or higher gives 12. For example, API 85 fails the test "&lt; 84"
        /// and passes "&lt; 87", so it returns 9. The top value, 12, is also the highest format
        /// loadFields accepts.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 93)
            {
                if (ClientAPIVersion < 92)
                {
                    if (ClientAPIVersion < 87)
                    {
                        if (ClientAPIVersion < 84)
                        {
                            if (ClientAPIVersion < 81)
                            {
                                if (ClientAPIVersion < 68)
                                    return 6;
                                return 7;
                            }
                            return 8;
                        }
                        return 9;
                    }
                    return 10;
                }
                return 11;
            }
            return 12;
        }

        /// <summary>
        /// Returns the same class id that UserFieldTableId, UserFieldDef and GetUserFieldIndex use
        /// to look up user-field definitions for this type.
        /// </summary>
        public int ClassId()
        {
            return CLASSID;
        }

        public const int CLASSID = 23;

        #region Data        
        /// <summary>
        /// Parsed user-field row. It stays null until UserField is read or set, or until loadFields
        /// takes one from the cache. When it is non-null, it wins over _CustomFields in every
        /// getter and setter and in saveFields.
        /// </summary>
        private TableFieldDataRow userFields;
        
        /// <summary>
        /// Set by SetMaster, by saveFields from the writer and by loadFields from the reader. The
        /// public CompanyId setter writes it only while it is still 0. UserFieldDef and
        /// GetUserFieldIndex depend on it.
        /// </summary>
        int _CompanyId;
        int _RowId;
        public string _Item;
        public string _Name;
        public byte _ItemType;
        /// <summary>
        /// Bit layout read by the properties below: bits 0–1 cost model, 2 blocked, 3 storage, 4
        /// variants, 5–6 serial or batch, 7 mandatory variant, 8 and 9 inverted serial/batch
        /// mandatory and marking, 10 inverted include-in-discount, 11 BOM cost of lines, 12
        /// inverted included-in-BOM, 13 hide in sales, 14 hide in purchase, 16–17 alternative-item
        /// mode. The whole int is streamed in the header.
        /// </summary>
        int _Flags;
        public double _Qty;
        public double _CostValue;
        public double _PurchasePrice;
        public double _CostPrice;
        public double _SalesPrice1;
        public double _SalesPrice2;
        public double _SalesPrice3;
        public double _Cartons;        
        /// <summary>
        /// Number of decimal places used to scale the quantity fields to integers in the stream. It
        /// is capped at 10, the last index of DecimalFactor, when used. Example: 3 decimals scale
        /// by 1000.
        /// </summary>
        public byte _Decimals;
        public ItemUnit _Unit;
        public ItemUnit _SalesUnit;
        public ItemUnit _PurchaseUnit;
        public int _IntraUnit;
        public CountryCode _CountryOfOrigin;
        public byte _PurchaseCurrency;
        public byte _Currency1;
        public byte _Currency2;
        public byte _Currency3;
        public double _NetWeight;
        public double _Weight;
        public double _Volume;
        public double _MinStockLevel;
        public double _MaxStockLevel;
        public double _PurchaseQty;
        public double _PurchaseMin;
        public double _SalesQty;
        public DateTime _LastCounted;
        public int _DeliveryTime;
        public int _Photo;
        public int _ProdCatalogItem;
        public short _URL;
        public short _InvoiceAttachment;
        public int _UNSPSC;
        public DateTime _LastMovement;
        public string _PurchaseAccount;
        public string _PrCategory;
        public string _PayrollCategory;
        public string _StandardVariant;
        public string _Group;
        public string _Warehouse;
        public string _Location;
        public string _AlternativeItem;
        public string _DiscountGroup;
        public string _BrandGroup;
        public string _CategoryGroup;
        public string _UnitGroup;
        public string _DutyGroup;
        public string _StatisticsGroup;
        public string _EAN;
        public string _StockPosition;
        public string _TariffNumber;
        public string _SupplierItemId;
        public string _Dim1;
        public string _Dim2;
        public string _Dim3;
        public string _Dim4;
        public string _Dim5;
        #endregion

        /// <summary>
        /// Raw user-field bytes as read from the stream. When userFields is null, they are written
        /// back unchanged on save, and UserField parses them on demand.
        /// </summary>
        byte[] _CustomFields;

        /// <summary>
        /// The three stock quantities share one presence bit. From format 7 on, all three are
        /// written together when any of them is nonzero, and all three are reset to 0 on load when
        /// the bit is absent.
        /// </summary>
        public double _qtyOnStock;
        public double _qtyReserved;
        public double _qtyOrdered;

        /// <summary>
        /// Setting bit 12 means a new item starts with _ItemIncludedInBOM false, because that bit
        /// is stored inverted. Every other flag starts cleared.
        /// </summary>
        public InvItem() 
        {
            _Flags = 4096;

        }
        /// <summary>
        /// The master is always the Company type, and it is reported as already set.
        /// </summary>
        public bool MasterIsSet()
        {
            return true;
        }
        public Type GetMaster()
        {
            return typeof(Company);
        }
        /// <summary>
        /// Takes the company id from the master and resets the row id to 0, so the item is treated
        /// as new. Until a row id is assigned, Equals falls back to reference identity and
        /// GetHashCode returns 0.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            _RowId = 0;
        }

        /// <summary>
        /// The key string is the item number. PropertyOfKeyStr gives the name of the matching
        /// property.
        /// </summary>
        public string KeyStr { get { return _Item; } set { _Item = value; } }
        public string KeyName { get { return _Name; } }
        public string PropertyOfKeyStr { get { return "Item"; } }
        public DateTime UpdatedAt { get { return _UpdatedAt; } set { _UpdatedAt = value; } }

        #region AttachmentFlags
        public object Attachment { get; set; }
        /// <summary>
        /// Each attachment setter clears its own bit and then ORs it back in when the value is
        /// true, leaving the other two bits untouched.
        /// </summary>
        public bool HasNotes  { get { return (AttachmentFlags & 1) != 0; } set { AttachmentFlags = (byte)((AttachmentFlags & ~1) | (value ? 1 : 0)); } }
        public bool HasDocs   { get { return (AttachmentFlags & 2) != 0; } set { AttachmentFlags = (byte)((AttachmentFlags & ~2) | (value ? 2 : 0)); } }
        public bool HasEPR    { get { return (AttachmentFlags & 4) != 0; } set { AttachmentFlags = (byte)((AttachmentFlags & ~4) | (value ? 4 : 0)); } }
        #endregion        

        /// <summary>
        /// Bits 0–1 hold the cost model. The setter masks the value with 3, so a value above 3
        /// keeps only its low two bits; for example, 5 is stored as 1.
        /// </summary>
        public CostType _CostModel { get { return (CostType)(_Flags & 3); } set { _Flags = ((_Flags & ~3) | ((byte)value & 3)); } }

        public bool _Blocked {  get { return (_Flags & 4) !=0; } set { _Flags = ((_Flags & ~4) | ((value) ? 4 : 0)); } }

        public bool _UseStorage { get { return (_Flags & 8) != 0; } set { _Flags = ((_Flags & ~8) | ((value) ? 8 : 0)); } }
        public bool _UseVariants { get { return (_Flags & 16) != 0; } set { _Flags = ((_Flags & ~16) | ((value) ? 16 : 0)); } }
        /// <summary>
        /// True when either bit 5 (serial) or bit 6 (batch) is set. It has no setter; use
        /// _SerialOrBatch, _UseSerial or _UseBatch instead.
        /// </summary>
        public bool _UseSerialBatch { get { return (_Flags & 96) != 0; }  }
        /// <summary>
        /// Two-bit field in bits 5–6. A value of 1 sets bit 5 (32) and a value of 2 sets bit 6
        /// (64); for example, 2 &lt;&lt; 5 is 64. Values are masked with 3 first.
        /// </summary>
        public int _SerialOrBatch { get { return (_Flags >>5) & 3; } set { _Flags = ((_Flags & ~96) | (((value)& 3) <<5));   }  }
        /// <summary>
        /// The setter clears both bits 5 and 6 before it sets 32, so serial and batch are mutually
        /// exclusive. Setting _UseSerial to false also turns batch off. _UseBatch behaves the same
        /// way with 64.
        /// </summary>
        public bool _UseSerial { get { return (_Flags & 32) != 0; }  set { _Flags = ((_Flags & ~96) | (((value) ? 32 : 0)));  } }
        public bool _UseBatch { get { return (_Flags & 64) != 0; } set { _Flags = ((_Flags & ~96) | ((value) ? 64 : 0)); } }
        /// <summary>
        /// Reads true only when variants (bit 4) and bit 7 are both set. The setter changes only
        /// bit 7, so setting it true has no visible effect while variants are off.
        /// </summary>
        public bool _MandatoryVariant { get { return (_Flags & 16+128) == 16+128 ; } set { _Flags = ((_Flags & ~128) | ((value) ? 128 : 0)); } }
        /// <summary>
        /// Stored inverted: a clear bit 8 means mandatory. The getter also needs serial or batch to
        /// be on, so it is false for items without either, whatever bit 8 holds. Setting the value
        /// to true clears bit 8.
        /// </summary>
        public bool _MandatorySerialBatch { get { return (_Flags & 256) == 0 && (_Flags & 96)!=0;  } set { _Flags = ((_Flags & ~256) | ((value) ? 0 : 256)); } }
        /// <summary>
        /// Same inverted scheme as above, using bit 9 for marking.
        /// </summary>
        public bool _MandatorySerialBatchMarking { get { return (_Flags & 512) == 0 && (_Flags & 96) != 0; } set { _Flags = ((_Flags & ~512) | ((value) ? 0 : 512)); } }
        /// <summary>
        /// Stored inverted in bit 10, so an item with the bit clear, as after the constructor, is
        /// included in discounts.
        /// </summary>
        public bool _IncludeInDiscount { get { return (_Flags & 1024) == 0; } set { _Flags = ((_Flags & ~1024) | ((value) ? 0 : 1024)); } }
        public bool _BOMCostOfLines { get { return (_Flags & 2048) != 0; } set { _Flags = ((_Flags & ~2048) | ((value) ? 2048 : 0)); } }
        /// <summary>
        /// Stored inverted in bit 12 and only meaningful for item type 2; for any other type the
        /// getter returns false. Because the constructor sets bit 12, a new item reads false until
        /// this is set to true.
        /// </summary>
        public bool _ItemIncludedInBOM { get { return (_Flags & 4096) == 0 && _ItemType == 2; } set { _Flags = ((_Flags & ~4096) | ((value) ? 0 : 4096)); } }        
        public bool _HideInSales { get { return (_Flags & 8192) != 0; } set { _Flags = ((_Flags & ~8192) | ((value) ? 8192 : 0)); } }
        public bool _HideInPurchase { get { return (_Flags & 16384) != 0; } set { _Flags = ((_Flags & ~16384) | ((value) ? 16384 : 0)); } }
        /// <summary>
        /// Two-bit enum in bits 16–17. The setter masks the value with 3 and shifts it into place
        /// without touching bits 15 or 18.
        /// </summary>
        public UseAlternativeItem _UseAlternative { get { return (UseAlternativeItem)((_Flags >> 16) & 3); } set { _Flags = ((_Flags & ~(3 << 16)) | (((int)value & 3) << 16)); } }

        #region Virtual fields

       
        /// <summary>
        /// Cost value divided by quantity, rounded to 2 decimals, and 0 when the quantity is zero
        /// so there is no division by zero. Example: a cost value of 100 and a quantity of 3 give
        /// 33.33.
        /// </summary>
        public double _AverageCost
        {
            get
            {
                return (_Qty == 0) ? 0 : System.Math.Round(_CostValue / _Qty, 2);
            }
        }

        #endregion
        /// <summary>
        /// Powers of ten from 10^0 to 10^10. Index 3 (1000) scales fractional prices, and index
        /// min(_Decimals, 10) scales the quantities in the stream.
        /// </summary>
        public static long[] DecimalFactor = new long[] { 1L, 10L, 100L, 1000L, 10000L, 100000L, 1000000L, 10000000L, 100000000L, 1000000000L, 10000000000L };

        #region Streaming
        /// <summary>
        /// Writes the item so that loadFields with the same version reads it back. SaveVersion
        /// decides which fields exist. w.clientParm2 holds the previously written item, and this
        /// method replaces it with the current one from format 8 on.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // The header is written unconditionally. Before format 8, the item type travels here
            // instead of behind a mask bit.
            w.writeNum(_RowId);
            w.write(_Item);
            w.write(_Name);
            if (SaveVersion < 8)
            {
                w.writeByte(_ItemType);
            }
            w.writeNum(_Flags);
            // Before format 7, the quantity is written raw here. Later formats write it scaled
            // near the end.
            if (SaveVersion <7)
            {
                w.write(_Qty);
            }
            // fieldMask records which optional fields follow, using the bits in Fields. classMask2
            // holds four newer fields, and its presence is flagged by bit 59 of fieldMask.
            long fieldMask=0;
            int classMask2 = 0;
            if (_CostValue != 0)
                fieldMask |= 0x01;

            // The previous item written to this writer, if any. Fields that equal its values are
            // omitted, and the reader copies them from its own previous item instead.
            InvItem cachedItem = w.clientParm2 as InvItem;

            // A zero price is omitted. A whole price sets the plain bit and is written as is. A
            // fractional price, as judged by StreamingManager.HasDecimals, sets the 1000 bit and
            // is written multiplied by 1000; for example, 12.5 is written as 12500 and read with
            // readMoney(r, 1000).
            if (_CostPrice.GetValueOrDefault() != 0)
            {
                if (StreamingManager.HasDecimals(_CostPrice.GetValueOrDefault()))
                    fieldMask |= Fields._CostPrice1000;
                else 
                    fieldMask |= 0x02;
            }
            if (_SalesPrice1.GetValueOrDefault() != 0)
            {
                if (StreamingManager.HasDecimals(_SalesPrice1.GetValueOrDefault()))
                    fieldMask |= Fields._SalesPrice1000;
                else 
                    fieldMask |= 0x04;
            }

            if (_SalesPrice2.GetValueOrDefault() != 0)
            {
                if (StreamingManager.HasDecimals(_SalesPrice2.GetValueOrDefault()))
                    fieldMask |= Fields._SalesPrice2_1000;
                else
                    fieldMask |= 0x08;
            }
            if (_SalesPrice3.GetValueOrDefault() != 0)
            {
                if (StreamingManager.HasDecimals(_SalesPrice3.GetValueOrDefault()))
                    fieldMask |= Fields._SalesPrice3_1000;
                else
                    fieldMask |= 0x10;
            }
            if (_PurchasePrice.GetValueOrDefault() != 0)
            {
                if (StreamingManager.HasDecimals(_PurchasePrice.GetValueOrDefault()))
                    fieldMask |= Fields._PurchasePrice1000;
                else
                    fieldMask |= 0x08000000;
            }

            // These fields are flagged whenever they are set, with no comparison against the
            // previous item, and loadFields resets them to null or 0 when their bit is absent.
            if (_TariffNumber != null)
                fieldMask |= 0x40000000;
            if (_CountryOfOrigin != 0)
                fieldMask |= 0x80000000;
            if (AttachmentFlags != 0)
                fieldMask |= 0x0400000000;

            // The shifts and literals here equal the named Fields constants, for example 1 << 11
            // is _Weight and 0x2000000 is _EAN.
            if (_Weight.GetValueOrDefault() != 0)
                fieldMask |= 1 << 11;
            if (_Volume.GetValueOrDefault() != 0)
                fieldMask |= 1 << 12;
            if (_MinStockLevel.GetValueOrDefault() != 0)
                fieldMask |= 1 << 13;
            if (_MaxStockLevel.GetValueOrDefault() != 0)
                fieldMask |= 1 << 14;
            if (_PurchaseQty.GetValueOrDefault() != 0)
                fieldMask |= 1 << 15;
            if (_EAN != null)
                fieldMask |= 0x2000000;
            if (_StockPosition != null)
                fieldMask |= 0x4000000;
            if (_SalesQty.GetValueOrDefault() != 0)
                fieldMask |= 0x20000000;
            if (_AlternativeItem != null)
                fieldMask |= 0x010000000000;

            // Delta branch. A field is flagged whenever it differs from the previous item,
            // including a change to null or 0. For strings, != compares values, not references.
            if (cachedItem != null)
            {
                if (_Currency1 != cachedItem._Currency1)
                    fieldMask |= 0x20;
                if (_Currency2 != cachedItem._Currency2)
                    fieldMask |= 0x40;
                if (_Currency3 != cachedItem._Currency3)
                    fieldMask |= 0x80;
                if (_Dim1 != cachedItem._Dim1)
                    fieldMask |= 16L * 0x1000;
                if (_Dim2 != cachedItem._Dim2)
                    fieldMask |= 16L * 0x2000;
                if (_Dim3 != cachedItem._Dim3)
                    fieldMask |= 16L * 0x4000;
                if (_Dim4 != cachedItem._Dim4)
                    fieldMask |= 16L * 0x8000;
                if (_Dim5 != cachedItem._Dim5)
                    fieldMask |= 16L * 0x10000;
                if (_Group != cachedItem._Group)
                    fieldMask |= Fields._Group;
                if (_Decimals != cachedItem._Decimals)
                    fieldMask |= 1 << 10;
                if (_ItemType != cachedItem._ItemType)
                    fieldMask |= Fields._ItemType;
                if (_Unit != cachedItem._Unit)
                    fieldMask |= 1 << 9;
                if (_PurchaseCurrency != cachedItem._PurchaseCurrency)
                    fieldMask |= Fields._PurchaseCurrency;
                if (_StandardVariant != cachedItem._StandardVariant)
                    fieldMask |= Fields._StandardVariant;
                if (_Cartons != cachedItem._Cartons)
                    fieldMask |= 1 << 8;
                if (_DiscountGroup != cachedItem._DiscountGroup)
                    fieldMask |= Fields._DiscountGroup;
                if (_BrandGroup != cachedItem._BrandGroup)
                    fieldMask |= Fields._BrandGroup;
                if (_CategoryGroup != cachedItem._CategoryGroup)
                    fieldMask |= Fields._CategoryGroup;
                if (_PurchaseAccount != cachedItem._PurchaseAccount)
                    fieldMask |= 16L * 0x040000;
                if (_PrCategory != cachedItem._PrCategory)
                    fieldMask |= 16L * 0x080000;
                if (_PayrollCategory != cachedItem._PayrollCategory)
                    fieldMask |= 16L * 0x0100000;
                // When the warehouse changes, the location is sent too unless the warehouse is now
                // null, or the location is null in both items. When only the location changes, it
                // is sent only while a warehouse is set. Example: moving from W1/L1 to W2/L1 sets
                // both bits. This matches loadFields, which copies the previous location only
                // while a warehouse is present and clears it otherwise.
                if (_Warehouse != cachedItem._Warehouse)
                {
                    if (_Warehouse == null || (_Location == null && _Location == cachedItem._Location))
                        fieldMask |= 0x100000000;
                    else
                        fieldMask |= 0x100000000 + 0x200000000;
                }
                else  if (_Location != cachedItem._Location && _Warehouse != null)
                    fieldMask |= 0x200000000;
                if (_DutyGroup != cachedItem._DutyGroup)
                    fieldMask |= Fields._DutyGroup;
                // The statistics group exists from format 11 on and travels in classMask2 bit
                // 0x04.
                if (_StatisticsGroup != cachedItem._StatisticsGroup && SaveVersion >= 11)
                    classMask2 |= 0x04;
            }
            else
            {
                // There is no previous item, so the reader's previous item is a fresh default
                // InvItem. Only values that differ from those defaults need flagging, except the
                // group, which is always written so the reader never inherits one.
                fieldMask |= Fields._Group;
                if (_Dim1 != null)
                    fieldMask |= 16L * 0x1000;
                if (_Dim2 != null)
                    fieldMask |= 16L * 0x2000;
                if (_Dim3 != null)
                    fieldMask |= 16L * 0x4000;
                if (_Dim4 != null)
                    fieldMask |= 16L * 0x8000;
                if (_Dim5 != null)
                    fieldMask |= 16L * 0x10000;
                if (_Decimals != 0)
                    fieldMask |= 1 << 10;
                if (_Unit != 0)
                    fieldMask |= 1 << 9;
                // Here an empty warehouse counts as absent. The location is sent only alongside a
                // warehouse.
                if (!string.IsNullOrEmpty(_Warehouse))
                {
                    fieldMask |= 0x100000000;
                    if (!string.IsNullOrEmpty(_Location))
                        fieldMask |= 0x200000000;
                }
                if (_Currency1 != 0)
                    fieldMask |= 0x20;
                if (_Currency2 != 0)
                    fieldMask |= 0x40;
                if (_Currency3 != 0)
                    fieldMask |= 0x80;
                if (_PurchaseCurrency != 0)
                    fieldMask |= Fields._PurchaseCurrency;
                // The item type is behind a mask bit only from format 8 on. Older formats already
                // wrote it in the header.
                if (_ItemType != 0 && SaveVersion >= 8)
                    fieldMask |= Fields._ItemType;
                if (_StandardVariant != null)
                    fieldMask |= Fields._StandardVariant;
                if (_Cartons != 0)
                    fieldMask |= 1 << 8;
                // The discount group is written inside the format-7 block at the end, so it is
                // flagged only from format 7 on.
                if (_DiscountGroup != null && SaveVersion >= 7)
                    fieldMask |= Fields._DiscountGroup;
                if (_BrandGroup != null)
                    fieldMask |= Fields._BrandGroup;
                if (_CategoryGroup != null)
                    fieldMask |= Fields._CategoryGroup;
                if (_PurchaseAccount != null)
                    fieldMask |= 16L * 0x040000;
                if (_PrCategory != null)
                    fieldMask |= 16L * 0x080000;
                if (_PayrollCategory != null)
                    fieldMask |= 16L * 0x0100000;
                if (_DutyGroup != null)
                    fieldMask |= Fields._DutyGroup;
                if (_StatisticsGroup != null && SaveVersion >= 11)
                    classMask2 |= 0x04;
            }

            // Fields that exist only from format 7 on. Bits 53–58 are written as numeric shifts
            // equal to _Photo through _UNSPSC.
            if (SaveVersion >= 7)
            {
                if (_qtyOnStock != 0d || _qtyOrdered != 0d || _qtyReserved != 0d)
                    fieldMask |= Fields._qtyOnStock;
                if (_UpdatedAt != DateTime.MinValue)
                    fieldMask |= Fields._UpdatedAt;
                if (_UnitGroup != null)
                    fieldMask |= Fields._UnitGroup;
                if (_LastCounted.HasValue())
                    fieldMask |= Fields._LastCounted;
                if (_PurchaseMin.GetValueOrDefault() != 0)
                    fieldMask |= Fields._PurchaseMin;
                if (_DeliveryTime.GetValueOrDefault() != 0)
                    fieldMask |= Fields._DeliveryTime;
                if (_Photo.GetValueOrDefault() != 0)
                    fieldMask |= 1L << 53;
                if (_URL.GetValueOrDefault() != 0)
                    fieldMask |= 1L << 54;
                if (_ProdCatalogItem.GetValueOrDefault() != 0)
                    fieldMask |= 1L << 55;
                // The intra unit exists only from format 10 on.
                if (_IntraUnit != 0 && SaveVersion >= 10)
                    fieldMask |= 1L << 56;
                if (_InvoiceAttachment.GetValueOrDefault() != 0)
                    fieldMask |= 1L << 57;
                if (_UNSPSC.GetValueOrDefault() != 0)
                    fieldMask |= 1L << 58;
                // classMask2 bits are 0x01 supplier item id and 0x02 net weight (format 11), 0x04
                // statistics group (format 11) and 0x08 last movement (format 12).
                if (_SupplierItemId != null && SaveVersion >= 11)
                    classMask2 |= 0x01;
                if (_NetWeight != 0 && SaveVersion >= 11)
                    classMask2 |= 0x02;
                if (_LastMovement.HasValue() && SaveVersion >= 12)
                    classMask2 |= 0x08;
            }

            // Bit 59 tells the reader that a second mask follows immediately after fieldMask.
            if (classMask2 != 0)
                fieldMask |= Fields._ClassMask2;

            w.writeNum(fieldMask);

            if (classMask2 != 0)
                w.writeNum(classMask2);

            #region fields
            // From here on, the write order must match loadFields exactly. Both sides test the
            // same bits in the same sequence, and any reordering shifts every later read.
            if ((fieldMask & InvItem.Fields._ItemType) != 0)
                w.writeByte(_ItemType);
            if ((fieldMask & InvItem.Fields._EAN) != 0)
                w.writeNotNullStr(_EAN);
            if ((fieldMask & InvItem.Fields._StockPosition) != 0)
                w.writeNotNullStr(_StockPosition);
            if ((fieldMask & InvItem.Fields._TariffNumber) != 0)
                w.writeNotNullStr(_TariffNumber);
            // The supplier item id sits between the tariff number and the attachment flags, keyed
            // on classMask2 rather than fieldMask.
            if ((classMask2 & 0x01) != 0)
                w.writeNotNullStr(_SupplierItemId);
            if ((fieldMask & InvItem.Fields._AttachmentFlags) != 0)
                w.writeByte(AttachmentFlags);
            if ((fieldMask & InvItem.Fields._UpdatedAt) != 0)
                StreamingManager.writeSmallDateTime(_UpdatedAt, w);
            if ((fieldMask & InvItem.Fields._Photo) != 0)
                w.writeNum(_Photo.GetValueOrDefault());
            if ((fieldMask & InvItem.Fields._URL) != 0)
                w.writeNum(_URL.GetValueOrDefault());
            if ((fieldMask & InvItem.Fields._ProdCatalogItem) != 0)
                w.writeNum(this._ProdCatalogItem.GetValueOrDefault());
            if ((fieldMask & InvItem.Fields._IntraUnit) != 0)
                w.writeNum(this._IntraUnit);
            if ((fieldMask & InvItem.Fields._InvoiceAttachment) != 0)
                w.writeNum(_InvoiceAttachment.GetValueOrDefault());
            if ((fieldMask & InvItem.Fields._UNSPSC) != 0)
                w.writeNum(_UNSPSC.GetValueOrDefault());
            if ((fieldMask & InvItem.Fields._CostValue) != 0)
                Streaming.writeMoney(_CostValue, w);
            // The last movement date follows the cost value, keyed on classMask2 bit 0x08.
            if ((classMask2 & 0x08) != 0)
                Streaming.writeSmallDate(this._LastMovement, w);

            // Only one of the plain and 1000 bits is ever set for a price, so the else branch
            // writes the scaled value exactly when the price has decimals.
            if ((fieldMask & InvItem.Fields._CostPrice) != 0)
                Streaming.writeMoney(_CostPrice, w);
            else if ((fieldMask & InvItem.Fields._CostPrice1000) != 0)
                Streaming.writeMoney(_CostPrice.GetValueOrDefault() * InvItem.DecimalFactor[3], w);

            if ((fieldMask & InvItem.Fields._SalesPrice1) != 0)
                Streaming.writeMoney(_SalesPrice1, w);
            else if ((fieldMask & InvItem.Fields._SalesPrice1000) != 0)
                Streaming.writeMoney(_SalesPrice1.GetValueOrDefault() * InvItem.DecimalFactor[3], w);

            if ((fieldMask & InvItem.Fields._SalesPrice2) != 0)
                Streaming.writeMoney(_SalesPrice2, w);
            else if ((fieldMask & InvItem.Fields._SalesPrice2_1000) != 0)
                Streaming.writeMoney(_SalesPrice2.GetValueOrDefault() * InvItem.DecimalFactor[3], w);

            if ((fieldMask & InvItem.Fields._SalesPrice3) != 0)
                Streaming.writeMoney(_SalesPrice3, w);
            else if ((fieldMask & InvItem.Fields._SalesPrice3_1000) != 0)
                Streaming.writeMoney(_SalesPrice3.GetValueOrDefault() * InvItem.DecimalFactor[3], w);

            if ((fieldMask & InvItem.Fields._Currency1) != 0)
                w.writeByte(_Currency1.GetValueOrDefault());
            if ((fieldMask & InvItem.Fields._Currency2) != 0)
                w.writeByte(_Currency2.GetValueOrDefault());
            if ((fieldMask & InvItem.Fields._Currency3) != 0)
                w.writeByte(_Currency3.GetValueOrDefault());
            if ((fieldMask & InvItem.Fields._PurchasePrice) != 0)
                Streaming.writeMoney(_PurchasePrice, w);
            else if ((fieldMask & InvItem.Fields._PurchasePrice1000) != 0)
                Streaming.writeMoney(_PurchasePrice.GetValueOrDefault() * InvItem.DecimalFactor[3], w);

            if ((fieldMask & InvItem.Fields._PurchaseCurrency) != 0)
                w.writeByte(_PurchaseCurrency.GetValueOrDefault());
            if ((fieldMask & InvItem.Fields._SalesQty) != 0)
                Streaming.writeMoney(_SalesQty.GetValueOrDefault(), w);
            // Net weight, weight and cartons are scaled by 1000, and volume by 100 from format 10
            // on. The reader divides by the same factors.
            if ((classMask2 & 0x02) != 0)
                StreamingManager.writeDouble(this._NetWeight * 1000, w);
            if ((fieldMask & InvItem.Fields._Weight) != 0)
            {
                if (SaveVersion >= 10)
                    StreamingManager.writeDouble(_Weight * 1000, w);
                else
                    w.writeNum(NumberConvert.ToLong(_Weight * 1000));
            }
            if ((fieldMask & InvItem.Fields._Volume) != 0)
            {
                if (SaveVersion >= 10)
                    StreamingManager.writeDouble(_Volume * 100, w);
                else
                    Streaming.writeMoney(_Volume, w);
            }
            if ((fieldMask & InvItem.Fields._MinStockLevel) != 0)
                Streaming.writeMoney(_MinStockLevel.GetValueOrDefault(), w);
            if ((fieldMask & InvItem.Fields._MaxStockLevel) != 0)
                Streaming.writeMoney(_MaxStockLevel.GetValueOrDefault(), w);
            if ((fieldMask & InvItem.Fields._PurchaseQty) != 0)
                Streaming.writeMoney(_PurchaseQty.GetValueOrDefault(), w);
            if ((fieldMask & InvItem.Fields._PurchaseMin) != 0)
                Streaming.writeMoney(_PurchaseMin.GetValueOrDefault(), w);
            if ((fieldMask & InvItem.Fields._Cartons) != 0)
            {
                if (SaveVersion >= 10)
                    StreamingManager.writeDouble(_Cartons * 1000, w);
                else
                    w.writeNum(NumberConvert.ToLong(_Cartons * 1000));
            }
            if ((fieldMask & InvItem.Fields._LastCounted) != 0)
                Streaming.writeSmallDate(_LastCounted, w);
            // The delivery time is packed into one byte by InvPurchaseAccount.SetDeliveryTime, and
            // loadFields unpacks it with GetDeliveryTime.
            if ((fieldMask & InvItem.Fields._DeliveryTime) != 0)
                w.writeByte(InvPurchaseAccount.SetDeliveryTime(_DeliveryTime));
            // The unit enum and the decimal count are written as single bytes.
            if ((fieldMask & InvItem.Fields._Unit) != 0)
                w.writeByte((byte)_Unit);
            if ((fieldMask & InvItem.Fields._Decimals) != 0)
                w.writeByte(_Decimals);
            if ((fieldMask & InvItem.Fields._Dim1) != 0)
                w.write(_Dim1);
            if ((fieldMask & InvItem.Fields._Dim2) != 0)
                w.write(_Dim2);
            if ((fieldMask & InvItem.Fields._Dim3) != 0)
                w.write(_Dim3);
            if ((fieldMask & InvItem.Fields._Dim4) != 0)
                w.write(_Dim4);
            if ((fieldMask & InvItem.Fields._Dim5) != 0)
                w.write(_Dim5);
            if ((fieldMask & InvItem.Fields._StandardVariant) != 0)
                w.write(_StandardVariant);
            if ((fieldMask & InvItem.Fields._PurchaseAccount) != 0)
                w.write(_PurchaseAccount);
            if ((fieldMask & InvItem.Fields._PrCategory) != 0)
                w.write(_PrCategory);
            if ((fieldMask & InvItem.Fields._PayrollCategory) != 0)
                w.write(_PayrollCategory);
            if ((fieldMask & InvItem.Fields._CountryOfOrigin) != 0)
                w.writeByte((byte)_CountryOfOrigin);
            if ((fieldMask & InvItem.Fields._Warehouse) != 0)
                w.write(_Warehouse);
            if ((fieldMask & InvItem.Fields._Location) != 0)
                w.write(_Location);
            if ((fieldMask & InvItem.Fields._AlternativeItem) != 0)
                w.write(_AlternativeItem);

            // The group comes last among the mask-driven fields that exist before format 7.
            if ((fieldMask & InvItem.Fields._Group) != 0)
                w.write(_Group);
            // The quantity is always written from format 7 on, as a long scaled by
            // 10^min(_Decimals, 10). Example: 12.34 with 2 decimals becomes 1234. The reader has
            // already received or inherited _Decimals by this point, so it knows the same factor.
            if (SaveVersion >= 7)
            {
                int s = Math.Min(10, (int)_Decimals);
                long decimalFactor = InvItem.DecimalFactor[s];
                w.writeNum(NumberConvert.ToLong(_Qty * decimalFactor));
                // The three stock quantities use the same scale as the quantity and always appear
                // as a trio.
                if ((fieldMask & InvItem.Fields._qtyOnStock) != 0)
                {
                    w.writeNum(NumberConvert.ToLong(_qtyOnStock * decimalFactor));
                    w.writeNum(NumberConvert.ToLong(_qtyOrdered * decimalFactor));
                    w.writeNum(NumberConvert.ToLong(_qtyReserved * decimalFactor));
                }

                if ((fieldMask & InvItem.Fields._DiscountGroup) != 0)
                    w.write(_DiscountGroup);
                if ((fieldMask & InvItem.Fields._BrandGroup) != 0)
                    w.write(_BrandGroup);
                if ((fieldMask & InvItem.Fields._CategoryGroup) != 0)
                    w.write(_CategoryGroup);
                // The unit group is followed by its sales and purchase unit bytes. All three share
                // one bit.
                if ((fieldMask & InvItem.Fields._UnitGroup) != 0)
                {
                    w.write(this._UnitGroup);
                    w.writeByte((byte)this._SalesUnit);
                    w.writeByte((byte)this._PurchaseUnit);
                }
                if ((fieldMask & InvItem.Fields._DutyGroup) != 0)
                    w.write(_DutyGroup);
                if ((classMask2 & 0x04) != 0)
                    w.write(_StatisticsGroup);
             }

            // From format 8 on, this item becomes the comparison base for the next item written to
            // the same writer, mirroring the last step of loadFields.
            if (SaveVersion >= 8)
                w.clientParm2 = this;

            // The company id is taken from the writer before UserFieldDef is called, since the
            // field definitions are looked up by company.
            _CompanyId = w.CompanyId;
            // A parsed row is packed against the current field definitions and its buffer is
            // released after writing. If packing returns null, a single zero byte is written.
            // Without a parsed row, the raw bytes are written back as they were read.
            if (userFields != null)
            {
                var uManager = userFields.PackFieldsInStreamingManager(UserFieldDef());
                if (uManager != null)
                {
                    w.writeBytes(uManager);
                    uManager.Release();
                }
                else
                    w.writeByte0();
            }
            else
                Streaming.writeBytes(_CustomFields, w);

#endregion
        }

        /// <summary>
        /// Reads what saveFields wrote with the same version. Formats outside 6–12 go to
        /// VersionException.Exit. Absent fields are either reset to defaults or copied from the
        /// previous item, depending on whether saveFields compares that field to the previous item.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion < 6 || SavedWithVersion > 12)
                Torlatec.Common.VersionException.Exit(this, SavedWithVersion);

            // The company id must be set first, because the cache lookup below and the later
            // user-field lookups use it.
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            // The previous item from this reader, or a default item when this is the first one.
            // This matches the writer's no-previous branch.
            var lastItem = (r.clientParm2 as InvItem) ?? new InvItem();
            // A cached copy of the same row, or this object if there is none. Its existing values
            // are handed to readString and readBytes along with the stream.
            var cachedItem = Company.GetRecordFromCache(_CompanyId, typeof(InvItem), _RowId) as InvItem ?? this;
            // The last argument is the maximum string length: 40 for the item and 1000 for the
            // name.
            _Item = Streaming.readString(r, cachedItem._Item, 40);
            _Name = Streaming.readString(r, cachedItem._Name, 1000);
            if (SavedWithVersion < 8)
            {
                _ItemType = r.readByte();
            }
            _Flags = (int)r.readNum();
            if (SavedWithVersion < 7)
            {
                _Qty = r.readDouble();          
            }
            int classMask2 = 0;

            long fieldMask = r.readNum();

            if ((fieldMask & Fields._ClassMask2) != 0)
                classMask2 = (int)r.readNum();

            #region fields
            // For formats below 8, the header already supplied the item type, so an absent bit
            // keeps that value. From format 8 on, an absent bit means it equals the previous
            // item's.
            if ((fieldMask & Fields._ItemType) != 0)
                _ItemType = r.readByte();
            else if (SavedWithVersion >= 8)
                _ItemType = lastItem._ItemType;

            // These fields are not delta-coded, so an absent bit resets them to null or 0.
            if ((fieldMask & InvItem.Fields._EAN) != 0)
                _EAN = Streaming.readString(r, cachedItem._EAN, 20);
            else
                _EAN = null;
            if ((fieldMask & InvItem.Fields._StockPosition) != 0)
                _StockPosition = Streaming.readString(r, cachedItem._StockPosition, 30);
            else
                _StockPosition = null;
            if ((fieldMask & InvItem.Fields._TariffNumber) != 0)
                _TariffNumber = Streaming.readString(r, cachedItem._TariffNumber, 12);
            else
                _TariffNumber = null;
            if ((classMask2 & 0x01) != 0)
                _SupplierItemId = Streaming.readString(r, cachedItem._SupplierItemId, 100);
            else
                _SupplierItemId = null;
            if ((fieldMask & InvItem.Fields._AttachmentFlags) != 0)
                this.AttachmentFlags = r.readByte();
            else
                this.AttachmentFlags = 0;
            if ((fieldMask & InvItem.Fields._UpdatedAt) != 0)
                _UpdatedAt = StreamingManager.readSmallDateTime(r);
            else
                _UpdatedAt = DateTime.MinValue;
            if ((fieldMask & InvItem.Fields._Photo) != 0)
                _Photo = (int)r.readNum();
            else
                _Photo = 0;
            if ((fieldMask & InvItem.Fields._URL) != 0)
                this._URL = (short)r.readNum();
            else
                _URL = 0;
            if ((fieldMask & InvItem.Fields._ProdCatalogItem) != 0)
                this._ProdCatalogItem = (int)r.readNum();
            else
                _ProdCatalogItem = 0;
            if ((fieldMask & InvItem.Fields._IntraUnit) != 0)
                _IntraUnit = (int)r.readNum();
            else
                _IntraUnit = 0;
            if ((fieldMask & InvItem.Fields._InvoiceAttachment) != 0)
                _InvoiceAttachment = (short)r.readNum();
            else
                _InvoiceAttachment = 0;
            if ((fieldMask & InvItem.Fields._UNSPSC) != 0)
                _UNSPSC = (int)r.readNum();
            else
                _UNSPSC = 0;

            if ((fieldMask & InvItem.Fields._CostValue) != 0)
                _CostValue = Streaming.readMoney(r);
            else
                _CostValue = 0;
            if ((classMask2 & 0x08) != 0)
                _LastMovement = Streaming.readSmallDate(r);

            if ((fieldMask & InvItem.Fields._CostPrice) != 0)
                _CostPrice = Streaming.readMoney(r);
            else if ((fieldMask & InvItem.Fields._CostPrice1000) != 0)
                _CostPrice = Streaming.readMoney(r, 1000);
            else
                _CostPrice = 0;

            if ((fieldMask & InvItem.Fields._SalesPrice1) != 0)
                _SalesPrice1 = Streaming.readMoney(r);
            else if ((fieldMask & InvItem.Fields._SalesPrice1000) != 0)
                _SalesPrice1 = Streaming.readMoney(r, 1000);
            else
                _SalesPrice1 = 0;

            if ((fieldMask & InvItem.Fields._SalesPrice2) != 0)
                _SalesPrice2 = Streaming.readMoney(r);
            else if ((fieldMask & InvItem.Fields._SalesPrice2_1000) != 0)
                _SalesPrice2 = Streaming.readMoney(r, 1000);
            else
                _SalesPrice2 = 0;

            if ((fieldMask & InvItem.Fields._SalesPrice3) != 0)
                _SalesPrice3 = Streaming.readMoney(r);
            else if ((fieldMask & InvItem.Fields._SalesPrice3_1000) != 0)
                _SalesPrice3 = Streaming.readMoney(r, 1000);
            else
                _SalesPrice3 = 0;

            // Currencies are delta-coded, so an absent bit copies the previous item's value.
            if ((fieldMask & InvItem.Fields._Currency1) != 0)
                _Currency1 = Streaming.readByteNull(r);
            else
                _Currency1 = lastItem._Currency1;

            if ((fieldMask & InvItem.Fields._Currency2) != 0)
                _Currency2 = Streaming.readByteNull(r);
            else
                _Currency2 = lastItem._Currency2;
            if ((fieldMask & InvItem.Fields._Currency3) != 0)
                _Currency3 = Streaming.readByteNull(r);
            else
                _Currency3 = lastItem._Currency3;
            if ((fieldMask & InvItem.Fields._PurchasePrice) != 0)
                _PurchasePrice = Streaming.readMoney(r);
            else if ((fieldMask & InvItem.Fields._PurchasePrice1000) != 0)
                _PurchasePrice = Streaming.readMoney(r, 1000);
            else
                _PurchasePrice = 0;

            if ((fieldMask & InvItem.Fields._PurchaseCurrency) != 0)
                _PurchaseCurrency = Streaming.readByteNull(r);
            else
                _PurchaseCurrency = lastItem._PurchaseCurrency;

            if ((fieldMask & InvItem.Fields._SalesQty) != 0)
                _SalesQty = Streaming.readMoney32Null(r);
            else
                _SalesQty = 0;
            if ((classMask2 & 0x02) != 0)
                _NetWeight = StreamingManager.readDouble(r) / 1000;
            else
                _NetWeight = 0;
            // Weight, and cartons below, are stored times 1000: a double from format 10 on, an
            // integer before. Volume is stored times 100 as a double from format 10, or as money
            // before.
            if ((fieldMask & InvItem.Fields._Weight) != 0)
            {
                if (SavedWithVersion >= 10)
                    _Weight = StreamingManager.readDouble(r) / 1000;
                else
                    _Weight = (double)r.readNum() / 1000;
            }
            else
                _Weight = 0;
            if ((fieldMask & InvItem.Fields._Volume) != 0)
            {
                if (SavedWithVersion >= 10)
                    _Volume = StreamingManager.readDouble(r) / 100;
                else
                    _Volume = Streaming.readMoney(r);
            }
            else
                _Volume = 0;
            if ((fieldMask & InvItem.Fields._MinStockLevel) != 0)
                _MinStockLevel = Streaming.readMoney(r);
            else
                _MinStockLevel = 0;
            if ((fieldMask & InvItem.Fields._MaxStockLevel) != 0)
                _MaxStockLevel = Streaming.readMoney(r);
            else
                _MaxStockLevel = 0;
            if ((fieldMask & InvItem.Fields._PurchaseQty) != 0)
                _PurchaseQty = Streaming.readMoney(r);
            else
                _PurchaseQty = 0;

            if ((fieldMask & InvItem.Fields._PurchaseMin) != 0)
                _PurchaseMin = Streaming.readMoney(r);
            else
                _PurchaseMin = 0;

            if ((fieldMask & InvItem.Fields._Cartons) != 0)
            {
                if (SavedWithVersion >= 10)
                    _Cartons = StreamingManager.readDouble(r) / 1000;
                else
                    _Cartons = (double)r.readNum() / 1000;
            }
            else
                _Cartons = lastItem._Cartons;
            if ((fieldMask & InvItem.Fields._LastCounted) != 0)
                _LastCounted = Streaming.readSmallDate(r);
            else
                _LastCounted = DateTime.MinValue;
            if ((fieldMask & InvItem.Fields._DeliveryTime) != 0)
                _DeliveryTime = InvPurchaseAccount.GetDeliveryTime(r.readByte());
            else
                _DeliveryTime = 0;
            if ((fieldMask & InvItem.Fields._Unit) != 0)
                _Unit = (ItemUnit)r.readByte();
            else
                _Unit = lastItem._Unit;
            if ((fieldMask & InvItem.Fields._Decimals) != 0)
                _Decimals = r.readByte();
            else
                _Decimals = lastItem._Decimals;
            // Dimension, variant, account, category and group keys are read through ReadKeyStr
            // with the type they refer to, and copied from the previous item when absent.
            if ((fieldMask & InvItem.Fields._Dim1) != 0)
                _Dim1 = (string)Streaming.ReadKeyStr(r, typeof(GLDimType1));
            else
                _Dim1 = lastItem._Dim1;
            if ((fieldMask & InvItem.Fields._Dim2) != 0)
                _Dim2 = (string)Streaming.ReadKeyStr(r, typeof(GLDimType2));
            else
                _Dim2 = lastItem._Dim2;
            if ((fieldMask & InvItem.Fields._Dim3) != 0)
                _Dim3 = (string)Streaming.ReadKeyStr(r, typeof(GLDimType3));
            else
                _Dim3 = lastItem._Dim3;
            if ((fieldMask & InvItem.Fields._Dim4) != 0)
                _Dim4 = (string)Streaming.ReadKeyStr(r, typeof(GLDimType4));
            else
                _Dim4 = lastItem._Dim4;
            if ((fieldMask & InvItem.Fields._Dim5) != 0)
                _Dim5 = (string)Streaming.ReadKeyStr(r, typeof(GLDimType5));
            else
                _Dim5 = lastItem._Dim5;
            if ((fieldMask & InvItem.Fields._StandardVariant) != 0)
                _StandardVariant = (string)Streaming.ReadKeyStr(r, typeof(InvStandardVariant));
            else
                _StandardVariant = lastItem._StandardVariant;
            if ((fieldMask & InvItem.Fields._PurchaseAccount) != 0)
                _PurchaseAccount = (string)Streaming.ReadKeyStr(r, typeof(Creditor));
            else
                _PurchaseAccount = lastItem._PurchaseAccount;
            if ((fieldMask & InvItem.Fields._PrCategory) != 0)
                _PrCategory = (string)Streaming.ReadKeyStr(r, typeof(PrCategory));
            else
                _PrCategory = lastItem._PrCategory;
            if ((fieldMask & InvItem.Fields._PayrollCategory) != 0)
                _PayrollCategory = (string)Streaming.ReadKeyStr(r, typeof(EmpPayrollCategory));
            else
                _PayrollCategory = lastItem._PayrollCategory;
            // The country of origin is not delta-coded. When the bit is absent, it becomes
            // CountryCode.Unknown.
            if ((fieldMask & InvItem.Fields._CountryOfOrigin) != 0)
                _CountryOfOrigin = (CountryCode)r.readByte();
            else
                _CountryOfOrigin = CountryCode.Unknown;
            if ((fieldMask & InvItem.Fields._Warehouse) != 0)
                _Warehouse = (string)Streaming.ReadKeyStr(r, typeof(InvWarehouse));
            else
                _Warehouse = lastItem._Warehouse;
            // Follows the writer's warehouse/location rule: an explicit location is read, an
            // inherited warehouse keeps the previous location, and no warehouse means no location.
            if ((fieldMask & InvItem.Fields._Location) != 0)
                _Location = Streaming.readString(r, cachedItem._Location, 20);
            else if (_Warehouse != null)
                _Location = lastItem._Location;
            else
                _Location = null;
            if ((fieldMask & InvItem.Fields._AlternativeItem) != 0)
                _AlternativeItem = Streaming.readString(r, cachedItem._AlternativeItem, 40);
            else
                _AlternativeItem = null;
            if ((fieldMask & InvItem.Fields._Group) != 0)
                _Group = (string)Streaming.ReadKeyStr(r, typeof(InvGroup));
            else
                _Group = lastItem._Group;

            if (SavedWithVersion >= 7)
            {

                // _Decimals has already been read or inherited above, so the factor here matches
                // the one the writer used. Example: 1234 with 2 decimals gives 12.34.
                int s = Math.Min(10, (int)_Decimals);
                double decimalFactor = InvItem.DecimalFactor[s];
                _Qty = r.readNum() / decimalFactor;
                if ((fieldMask & InvItem.Fields._qtyOnStock) != 0)
                {
                    _qtyOnStock = r.readNum() / decimalFactor;
                    _qtyOrdered = r.readNum() / decimalFactor;
                    _qtyReserved = r.readNum() / decimalFactor;
                }
                else
                {
                    _qtyOnStock = 0d;
                    _qtyOrdered = 0d;
                    _qtyReserved = 0d;
                }

                if ((fieldMask & InvItem.Fields._DiscountGroup) != 0)
                    _DiscountGroup = (string)Streaming.ReadKeyStr(r, typeof(InvDiscountGroup));
                else
                    _DiscountGroup = lastItem._DiscountGroup;

                if ((fieldMask & InvItem.Fields._BrandGroup) != 0)
                    _BrandGroup = (string)Streaming.ReadKeyStr(r, typeof(InvBrandGroup));
                else
                    _BrandGroup = lastItem._BrandGroup;

                if ((fieldMask & InvItem.Fields._CategoryGroup) != 0)
                    _CategoryGroup = (string)Streaming.ReadKeyStr(r, typeof(InvCategoryGroup));
                else
                    _CategoryGroup = lastItem._CategoryGroup;

                // Without the unit group bit, the sales and purchase units fall back to
                // ItemUnit.None rather than to the previous item's values.
                if ((fieldMask & InvItem.Fields._UnitGroup) != 0)
                {
                    this._UnitGroup = (string)Streaming.ReadKeyStr(r, typeof(InvUnitGroup));
                    this._SalesUnit = (ItemUnit)r.readByte();
                    this._PurchaseUnit = (ItemUnit)r.readByte();
                }
                else
                {
                    this._UnitGroup = null;
                    this._SalesUnit = ItemUnit.None;
                    this._PurchaseUnit = ItemUnit.None;
                }

                if ((fieldMask & InvItem.Fields._DutyGroup) != 0)
                    _DutyGroup = (string)Streaming.ReadKeyStr(r, typeof(InvDutyGroup));
                else
                    _DutyGroup = lastItem._DutyGroup;
                if ((classMask2 & 0x04) != 0)
                    _StatisticsGroup = (string)Streaming.ReadKeyStr(r, typeof(InvStatisticsGroup));
                else
                    _StatisticsGroup = lastItem._StatisticsGroup;

            }

            #endregion


            // The raw user-field bytes are read last, matching their position in saveFields.
            // hasAttached reports whether readBytes flagged attached data.
            _CustomFields = Streaming.readBytes(cachedItem._CustomFields, r, out var hasAttached);

            // The non-short-circuit & evaluates both operands. The cached parsed row is reused
            // only outside internal use and when attached data was flagged; otherwise the row is
            // dropped so it is reparsed from the new bytes.
            if (!r.InternalUse & hasAttached)
                userFields = cachedItem.userFields;
            else
                userFields = null;

            // From format 8 on, this item becomes the base for the next read. Older formats keep
            // the existing base, which is a fresh default item when the reader had none.
            r.clientParm2 = (SavedWithVersion >= 8) ? (object)this : lastItem;
        }

        #region Fields
        /// <summary>
        /// Bit positions of fieldMask. They are part of the stream format, so a bit must not be
        /// renumbered or reused. Several literals in saveFields equal these, for example 16L *
        /// 0x1000 is _Dim1 (1 &lt;&lt; 16) and 0x0400000000 is _AttachmentFlags (1 &lt;&lt; 34).
        /// </summary>
        static class Fields
        {
            public const long _CostValue = 0x01;
            public const long _CostPrice = 0x02;
            public const long _SalesPrice1 = 0x04;
            public const long _SalesPrice2 = 0x08;
            public const long _SalesPrice3 = 0x10;
            public const long _Currency1 = 0x20;
            public const long _Currency2 = 0x40;
            public const long _Currency3 = 0x80;
            public const long _Cartons = 1L << 8;
            public const long _Unit = 1L << 9;
            public const long _Decimals = 1L << 10;
            public const long _Weight = 1L << 11;
            public const long _Volume = 1L << 12;
            public const long _MinStockLevel = 1L << 13;
            public const long _MaxStockLevel = 1L << 14;
            public const long _PurchaseQty = 1L << 15;
            public const long _Dim1 = 1L << 16;
            public const long _Dim2 = 1L << 17;
            public const long _Dim3 = 1L << 18;
            public const long _Dim4 = 1L << 19;
            public const long _Dim5 = 1L << 20;
            public const long _StandardVariant = 1L << 21;
            public const long _PurchaseAccount = 1L << 22;
            public const long _PrCategory = 1L << 23;
            public const long _PayrollCategory = 1L << 24;
            public const long _EAN = 1L << 25;
            public const long _StockPosition = 1L << 26;
            public const long _PurchasePrice = 1L << 27;
            public const long _PurchaseCurrency = 1L << 28;
            public const long _SalesQty = 1L << 29;
            public const long _TariffNumber = 1L << 30;
            public const long _CountryOfOrigin = 1L << 31;
            public const long _Warehouse = 1L << 32;
            public const long _Location = 1L << 33;
            public const long _AttachmentFlags = 1L << 34;
            /// <summary>
            /// Bits 35–39 mark prices written multiplied by 1000. Each is exclusive with the plain
            /// bit for the same price.
            /// </summary>
            public const long _CostPrice1000 = 1L << 35;
            public const long _SalesPrice1000 = 1L << 36;
            public const long _SalesPrice2_1000 = 1L << 37;
            public const long _SalesPrice3_1000 = 1L << 38;
            public const long _PurchasePrice1000 = 1L << 39;
            public const long _AlternativeItem = 1L << 40;
            public const long _qtyOnStock = 1L << 41;
            public const long _DiscountGroup = 1L << 42;
            public const long _UpdatedAt = 1L << 43;
            public const long _BrandGroup = 1L << 44;
            public const long _CategoryGroup = 1L << 45;
            public const long _UnitGroup = 1L << 46;
            public const long _DutyGroup = 1L << 47;
            public const long _LastCounted = 1L << 48;
            public const long _PurchaseMin = 1L << 49;
            public const long _DeliveryTime = 1L << 50;
            public const long _Group = 1L << 51;
            public const long _ItemType = 1L << 52;
            public const long _Photo = 1L << 53;
            public const long _URL = 1L << 54;
            public const long _ProdCatalogItem = 1L << 55;
            public const long _IntraUnit = 1L << 56;
            public const long _InvoiceAttachment = 1L << 57;
            public const long _UNSPSC = 1L << 58;
            /// <summary>
            /// Set only when the second mask is nonzero. Its presence makes the reader read one
            /// more number right after fieldMask.
            /// </summary>
            public const long _ClassMask2 = 1L << 59;
        }
        #endregion

#endregion

#region UserData

        /// <summary>
        /// Prefers the parsed row. Failing that, it parses the raw bytes through UserField, which
        /// also caches the row. With neither, it returns null.
        /// </summary>
        public object GetUserFieldIdx(int index)
        {
            if (userFields == null)
            {
                if (_CustomFields != null)
                    return UserField[index];
                return null;
            }
            return userFields[index];
        }

        public Int64 GetUserFieldInt64(int index)
        {
            // The typed getters pass the parsed row, a row parsed from the raw bytes, or null when
            // the item has no user data. What a null row yields is decided by the
            // TableFieldDataRow helpers.
            return TableFieldDataRow._getInt64(userFields ?? (_CustomFields != null ? UserField : null), index);
        }

        public DateTime GetUserFieldDateTime(int index)
        {
            return TableFieldDataRow._getDateTime(userFields ?? (_CustomFields != null ? UserField : null), index);
        }
        public DateTime? GetUserFieldDateTimeNull(int index)
        {
            return TableFieldDataRow._getDateTimeNull(userFields ?? (_CustomFields != null ? UserField : null), index);
        }
        public Double GetUserFieldDouble(int index)
        {
            return TableFieldDataRow._getDouble(userFields ?? (_CustomFields != null ? UserField : null), index);
        }
        public Single GetUserFieldSingle(int index)
        {
            return TableFieldDataRow._getSingle(userFields ?? (_CustomFields != null ? UserField : null), index);
        }
        public Boolean GetUserFieldBoolean(int index)
        {
            return TableFieldDataRow._getBoolean(userFields ?? (_CustomFields != null ? UserField : null), index);
        }
        public string GetUserFieldString(int index)
        {
            return TableFieldDataRow._getString(userFields ?? (_CustomFields != null ? UserField : null), index);
        }

        /// <summary>
        /// The name-based overloads resolve the index for this company and class id, then delegate
        /// to the index-based versions.
        /// </summary>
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
        public Double GetUserFieldDouble(string Name)
        {
            return GetUserFieldDouble(GetUserFieldIndex(Name));
        }
        public Single GetUserFieldSingle(string Name)
        {
            return GetUserFieldSingle(GetUserFieldIndex(Name));
        }
        public Boolean GetUserFieldBoolean(string Name)
        {
            return GetUserFieldBoolean(GetUserFieldIndex(Name));
        }
        public string GetUserFieldString(string Name)
        {
            return GetUserFieldString(GetUserFieldIndex(Name));
        }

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
        public void SetUserFieldDouble(string Name, Double value)
        {
            SetUserFieldDouble(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldSingle(string Name, Single value)
        {
            SetUserFieldSingle(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldBoolean(string Name, Boolean value)
        {
            SetUserFieldBoolean(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldString(string Name, string value)
        {
            SetUserFieldString(GetUserFieldIndex(Name), value);
        }

        /// <summary>
        /// With no parsed row and no raw bytes, writing the default value (0 here) is skipped, so
        /// no empty row is created. Any other value goes through UserField, which creates the row
        /// on first use.
        /// </summary>
        public void SetUserFieldInt64(int index, Int64 value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }

        /// <summary>
        /// Same rule as SetUserFieldInt64, with DateTime.MinValue as the default that is skipped.
        /// </summary>
        public void SetUserFieldDateTime(int index, DateTime value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != DateTime.MinValue || _CustomFields != null)
                UserField.setValue(index, value);
        }
        /// <summary>
        /// Same rule, with null as the default that is skipped.
        /// </summary>
        public void SetUserFieldDateTimeNull(int index, DateTime? value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != null || _CustomFields != null)
                UserField.setValue(index, value);
        }
        /// <summary>
        /// Same rule, with 0 as the default for Double and Single.
        /// </summary>
        public void SetUserFieldDouble(int index, Double value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0d || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldSingle(int index, Single value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0f || _CustomFields != null)
                UserField.setValue(index, value);
        }
        /// <summary>
        /// Same rule, with false as the default that is skipped.
        /// </summary>
        public void SetUserFieldBoolean(int index, Boolean value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != false || _CustomFields != null)
                UserField.setValue(index, value);
        }
        /// <summary>
        /// Same rule, but both null and the empty string count as the default and are skipped.
        /// </summary>
        public void SetUserFieldString(int index, string value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (!string.IsNullOrEmpty(value) || _CustomFields != null)
                UserField.setValue(index, value);
        }

        public int UserFieldTableId()
        {
            return CLASSID;
        }

        public IEnumerable<Torlatec.Script.parser.UserDefinedField> UserFields { get { return UserFieldDef(); } }

        /// <summary>
        /// The definitions are looked up by _CompanyId. Before SetMaster, a load or a save has set
        /// it, the lookup uses company 0.
        /// </summary>
        public TableField[] UserFieldDef()
        {
            return TableFieldDataRow.GetFieldDef(_CompanyId, CLASSID);
        }

        public int GetUserFieldIndex(string Name)
        {
            return TableField.GetUserFieldIndex(_CompanyId, CLASSID, Name);
        }

        /// <summary>
        /// Reading by name goes through UserField, so it creates a parsed row even when the item
        /// has no user data.
        /// </summary>
        public object GetUserField(string Name)
        {
            return TableField.GetUserField(_CompanyId, CLASSID, UserField, Name);
        }

        /// <summary>
        /// Like GetUserField, this forces the parsed row to exist and reports back whatever
        /// TableField.SetUserField returns.
        /// </summary>
        public bool SetUserField(string Name, object value)
        {
            return TableField.SetUserField(_CompanyId, CLASSID, UserField, Name, value);
        }

        /// <summary>
        /// Unlike the typed setters, this always materialises the row, even when writing a default
        /// value.
        /// </summary>
        public void SetUserFieldIdx(int index, object value)
        {
            UserField[index] = value;
        }

        /// <summary>
        /// Replaces the parsed row with one built from the given values. _CustomFields is left as
        /// it is, but the new row takes precedence on reads and on save.
        /// </summary>
        public void SetUserFields(object[] Values)
        {
            userFields = new TableFieldDataRow(Values);
        }

        /// <summary>
        /// Lazily parses _CustomFields with the company and class id on first read and caches the
        /// result. JsonIgnore keeps Newtonsoft.Json from serializing this property.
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
        #endregion

        public Type BaseEntityType() { return typeof(InvItem); }

        /// <summary>
        ///     Associated company id
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        /// <summary>
        ///     Associated row id
        /// </summary>
        public int RowId { get { return _RowId; } set { _RowId = value; } }

        /// <summary>
        /// Replaces every packed flag at once, including bit 12, which the constructor sets.
        /// </summary>
        public void SetFlags(int Flags)
        {
            this._Flags = Flags;
        }

        /// <summary>
        /// Clearing userFields forces the next access to reparse from the new bytes. Otherwise the
        /// old parsed row would keep winning on reads and on save.
        /// </summary>
        public void SetCustomFields(byte[] _CustomFields)
        {
            this._CustomFields = _CustomFields;
            userFields = null;
        }
    }
}
