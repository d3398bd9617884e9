namespace Torlatec.DataModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Linq;
    using Torlatec.Common;
    using Torlatec.Common.Utility;
    /// <summary>
    /// Inventory Trans.
    /// </summary>
    public class InvTrans : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public const int CLASSID = 24;
        #region Constructor
        /// <summary>
        /// Constructor for InvTrans. 
        /// </summary>
        public InvTrans() { }
        #endregion

        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            this._CompanyId = MasterEntity.CompanyId;
        }

        /// <summary>
        /// Specifies the type of movement of an Item
        /// </summary>
        public InvMovementType MovementTypeEnum
        {
            get { return (InvMovementType)_MovementType; }
            set { _MovementType = (byte)value; }
        }

        /// <summary>
        /// Specifies whether the item should be updated or not after the transaction record has been inserted
        /// </summary>
        public bool _NoItemUpdate { get { return (_Flags & 1) != 0; } set { _Flags = (short)((_Flags & ~1) | (value ? 1 : 0)); } }

        /// <summary>
        /// Specifies whether the transacation is imported from an external file. 
        /// Use this flag carefully and only for importing.
        /// </summary>
        public bool _Imported { get { return (_Flags & 2) != 0; } set { _Flags = (short)((_Flags & ~2) | (value ? 2 : 0)); } }

        /// <summary>
        /// Specifies whether the item cost is restated.
        /// </summary>
        public bool _CostRestated { get { return (_Flags & 4) != 0; } }

        /// <summary>
        /// Specifies whether the item forms part of a bill of material (BOM) and should be included when the new cost of the BOM is calculated.
        /// </summary>
        public bool _PartOfBOM { get { return (_Flags & 8) != 0; } set { _Flags = (short)((_Flags & ~8) | (value ? 8 : 0)); } }

        /// <summary>
        /// Specifies whether the item should be explicitly shown within the BOM.
        /// </summary>
        public bool _ShowBOMPart { get { return (_Flags & 16) != 0; } set { _Flags = (short)((_Flags & ~16) | (value ? 16 : 0)); } }

        /// <summary>
        /// Specifies whether there are serial, batch or FLI numbers for an item.
        /// </summary>
        public bool _HasSeriaBatch { get { return (_Flags & 32) != 0; } set { _Flags = (short)((_Flags & ~32) | (value ? 32 : 0)); } }

        /// <summary>
        /// Specifies that the item has operations which do not change the amount owned and creates/shows a subtotal in the document.
        /// </summary>
        public bool _Subtotal { get { return (_Flags & 64) != 0; } set { _Flags = (short)((_Flags & ~64) | (value ? 64 : 0)); } }

        /// <summary>
        /// Specifies whether the amount/total amount should be rounded to whole 100.
        /// </summary>
        public bool _RoundTo100 { get { return (_Flags & 128) != 0; } set { _Flags = (short)((_Flags & ~128) | (value ? 128 : 0)); } }

        /// <summary>
        /// Specifies whether the cost has been posted.
        /// </summary>
        public bool _CostPosted { get { return (_Flags & 256) != 0; } set { _Flags = (short)((_Flags & ~256) | (value ? 256 : 0)); } }

        /// <summary>
        /// Specifies whether BOM Header, text or total should be invisible. Only part of BOM should be visble.
        /// </summary>
        public bool _InvisibleBOM { get { return (_Flags & CLASSID) == 8; } }

        public int Version(int ClientAPIVersion) { return (ClientAPIVersion < 67) ? 9 : (ClientAPIVersion < 68) ? 10 : ClientAPIVersion < 77 ? 11 : 12; }

        public int ClassId() { return CLASSID; }

        public override bool Equals(object obj)
        {
            var line = obj as InvTrans;
            if (line != null)
                if (line._LineNumber != 0 || this._LineNumber != 0)
                    return this._LineNumber == line._LineNumber;
                else
                    return ReferenceEquals(this, line);
            else
                return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return this._LineNumber;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            long mask;
            var compareWith = w.clientParm as InvTrans;
            if (compareWith != null)
            {
                mask = 0; // the fields that has changed must be set
                if (this._Item != compareWith._Item) mask |= (1L << 0);
                if (this._DCAccount != compareWith._DCAccount) mask |= (1L << 1);
                if (this._Vat != compareWith._Vat) mask |= (1L << 2);
                if (this._Date != compareWith._Date) mask |= (1L << 3);
                if (this._OrderNumber != compareWith._OrderNumber) mask |= (1L << 4);
                if (this._InvoiceNumber != compareWith._InvoiceNumber) mask |= (1L << 5);
                if (this._InvoiceRowId != compareWith._InvoiceRowId) mask |= (1L << 6);
                if (!StreamingManager.equal(this._Text, compareWith._Text)) mask |= (1L << 7);
                if (this._DiscountPct != compareWith._DiscountPct) mask |= (1L << 10);
                if (this._Currency != compareWith._Currency) mask |= (1L << 11);
                if (this._MovementType != compareWith._MovementType) mask |= (1L << 12);
                if (this._EndDiscountPct != compareWith._EndDiscountPct) mask |= (1L << 13);
                if (this._Unit != compareWith._Unit) mask |= (1L << 21);
                mask |= (1L << 14) | (1L << 15);
                if (this._Dim1 != compareWith._Dim1) mask |= (1L << 22);
                if (this._Dim2 != compareWith._Dim2) mask |= (1L << 23);
                if (this._Dim3 != compareWith._Dim3) mask |= (1L << 24);
                if (this._Dim4 != compareWith._Dim4) mask |= (1L << 25);
                if (this._Dim5 != compareWith._Dim5) mask |= (1L << 26);
                if (this._Employee != compareWith._Employee) mask |= (1L << 27);
                if (this._Project != compareWith._Project) mask |= (1L << 33);
                if (this._Flags != compareWith._Flags) mask |= (1L << 36);
                if (this._Task != compareWith._Task) mask |= (1L << 44);
                if (this._WorkSpace != compareWith._WorkSpace) mask |= (1L << 46);
                if (this._PrCategory != compareWith._PrCategory) mask |= (1L << 50);
                if (this._PostingAccount != compareWith._PostingAccount) mask |= (1L << 51);
            }
            else
            {
                mask = 0x07E0FCFFL;
                mask |= (1 << 27); // bit(Employee);
                if (this._Project != null)
                {
                    mask |= (1L << 33);
                    if (this._Task != null)
                        mask |= (1L << 44);
                    if (this._WorkSpace != null)
                        mask |= (1L << 46);
                    if (this._PrCategory != null)
                        mask |= (1L << 50);
                }
                if (this._PostingAccount != null)
                    mask |= (1L << 51);

                mask |= (1L << 36);

                if (this._MovementType == 0)
                    this._MovementType = this.__DCType();
            }
            // non default values
            if (this._Qty != 0)
            {
                if (!StreamingManager.HasDecimals(this._Qty))
                    mask |= 1 << 8;
                else
                    mask |= 1 << 9;
            }
            if (this._PriceVatPart != 0)
                mask |= 1 << 16;
            if (this._DateOnOrder.HasValue())
                mask |= 1 << 17;
            if (this._Week != 0)
                mask |= 1 << 18;
            if (this._AmountEntered != 0)
                mask |= 1 << 19;
            if (this._AmountEnteredCur != 0)
                mask |= 1 << 20;

            if (_Note != null)
                mask |= 1 << 28;
            if (this._JournalPostedId != 0)
                mask |= 1 << 30;
            if (this._ExpectedDate.HasValue())
                mask |= 1L << 31;

            if (InvoiceSerieBatchLst != null)
                mask |= 1L << 29;

            if (_CustomFields != null || userFields != null)
                mask |= 1L << 32;

            if (this._Price != 0)
                mask |= 1L << 34;          //_Price is stored in 1000 Not cents
            if (this._PriceCur != 0)
                mask |= 1L << 35;          //_PriceCur is stored in 1000 Not cents
            if (this._Remaining != 0)
                mask |= 1L << 37;          //_Remaining is double
            if (this._QtyOrdered != 0)
                mask |= 1L << 38;          //_QtyOrdered is double
            if (this._QtyInvoiced != 0)
                mask |= 1L << 39;          //_QtyInvoiced is double
            if (SaveVersion >= 11)
            {
                if (_UserItemNumber != null)
                    mask |= 1L << 40;      //_UserItemNumber is string
                if (this._InvJournalPostedId != 0)
                    mask |= 1L << 41;      //_InvJournalPostedId is not null
            }
            if (_ReferenceNumber != null)
                mask |= 1L << 42;          //_ReferenceNumber is not null

            if (this._Discount != 0)
                mask |= 1L << 43;          //_Discount is not null

            if (this._EAN != null)
                mask |= 1L << 45;

            if (this._Item != null)
            {
                if (this._InvoiceGuid != Guid.Empty)
                    mask |= 1L << 47;
                if (this._WWWGuid != Guid.Empty)
                    mask |= 1L << 48;
                if (this._PhotoGuid != Guid.Empty)
                    mask |= 1L << 49;
                if (this._UnitGroup != null)
                    mask |= 1L << 52;
                if (this._DeliveryTime != 0)
                    mask |= 1L << 53;
            }
            w.writeNum(mask);

            if ((mask & (1L << 8)) != 0)
            {
                w.writeNum((long)this._Qty);
            }
            else if ((mask & (1L << 9)) != 0)
            {
                if (SaveVersion >= 12)
                    StreamingManager.writeDouble(this._Qty, w);
                else
                    w.write(this._Qty);
            }

            if ((mask & (1L << 12)) != 0)
                w.writeByte(this._MovementType);
            if ((mask & (1L << 36)) != 0)
                StreamingManager.writeShortId(_Flags, w);
            if ((mask & (1L << 11)) != 0)
                w.writeByte(this._Currency);
            if ((mask & (1L << 10)) != 0)
                Streaming.writeMoney(this._DiscountPct, w);
            if ((mask & (1L << 13)) != 0)
                Streaming.writeMoney(this._EndDiscountPct, w);
            if ((mask & (1L << 16)) != 0)
                Streaming.writeMoney(this._PriceVatPart, w);
            if ((mask & (1L << 17)) != 0)
                Streaming.writeSmallDate(this._DateOnOrder, w);
            if ((mask & (1L << 18)) != 0)
                w.writeByte(this._Week);
            if ((mask & (1L << 19)) != 0)
                Streaming.writeMoney(this._AmountEntered, w);
            if ((mask & (1L << 20)) != 0)
                Streaming.writeMoney(this._AmountEnteredCur, w);
            if ((mask & (1L << 43)) != 0)
                Streaming.writeMoney(this._Discount, w);
            if ((mask & (1L << 45)) != 0)
                w.write(this._EAN);
            if ((mask & (1L << 47)) != 0)
                StreamingManager.write(_InvoiceGuid, w);
            if ((mask & (1L << 48)) != 0)
                StreamingManager.write(_WWWGuid, w);
            if ((mask & (1L << 49)) != 0)
                StreamingManager.write(_PhotoGuid, w);

            if (this._Currency > 0)
            {
                if ((mask & (1L << 35)) != 0)
                    Streaming.writeMoney(this._PriceCur * 1000, w);
                else
                    Streaming.writeMoney(this._PriceCur, w);
            }
            if ((mask & 1) != 0)
                w.write(this._Item);
            if ((mask & (1L << 1)) != 0)
                w.write(this._DCAccount);
            if ((mask & (1L << 2)) != 0)
                w.write(this._Vat);
            if ((mask & (1L << 15)) != 0)
            {
                if (!string.IsNullOrEmpty(_Warehouse))
                {
                    w.write(this._Warehouse);
                    w.write(this._Location);
                }
                else
                    w.writeByte0();
            }
            if ((mask & (1L << 14)) != 0)
            {
                int no;
                if (this._Variant5 != null) no = 5;
                else if (this._Variant4 != null) no = 4;
                else if (this._Variant3 != null) no = 3;
                else if (this._Variant2 != null) no = 2;
                else if (this._Variant1 != null) no = 1;
                else
                    no = 0;
                if (SaveVersion >= 12)
                    w.writeByte((byte)no);
                else
                    no = 2;
                if (no >= 1)
                {
                    w.write(this._Variant1);
                    if (no >= 2)
                    {
                        w.write(this._Variant2);
                        if (no >= 3)
                        {
                            w.write(this._Variant3);
                            if (no >= 4)
                            {
                                w.write(this._Variant4);
                                if (no >= 5)
                                    w.write(this._Variant5);
                            }
                        }
                    }
                }
            }
            if ((mask & (1L << 27)) != 0)
                w.write(this._Employee);
            if ((mask & (1L << 22)) != 0)
                w.write(this._Dim1);
            if ((mask & (1L << 23)) != 0)
                w.write(this._Dim2);
            if ((mask & (1L << 24)) != 0)
                w.write(this._Dim3);
            if ((mask & (1L << 25)) != 0)
                w.write(this._Dim4);
            if ((mask & (1L << 26)) != 0)
                w.write(this._Dim5);
            if ((mask & (1L << 33)) != 0)
                w.write(this._Project);
            if ((mask & (1L << 44)) != 0)
                w.write(this._Task);
            if ((mask & (1L << 46)) != 0)
                w.write(this._WorkSpace);
            if ((mask & (1L << 50)) != 0)
                w.write(this._PrCategory);
            if ((mask & (1L << 51)) != 0)
                w.write(this._PostingAccount);
            if ((mask & (1L << 52)) != 0)
                w.write(this._UnitGroup);
            if ((mask & (1L << 21)) != 0)
                w.writeByte((byte)this._Unit);
            if ((mask & (1L << 53)) != 0)
                w.writeByte(InvPurchaseAccount.SetDeliveryTime(this._DeliveryTime));
            if ((mask & (1L << 3)) != 0)
                Streaming.writeSmallDate(this._Date, w);
            if ((mask & (1L << 4)) != 0)
                w.writeNum(this._OrderNumber);
            if ((mask & (1L << 5)) != 0)
                w.writeNum(this._InvoiceNumber);
            if ((mask & (1L << 6)) != 0)
                w.writeNum(this._InvoiceRowId);
            if ((mask & (1L << 7)) != 0)
                w.write(this._Text);
            if ((mask & (1L << 28)) != 0)
                w.writeNotNullStr(this._Note);
            if ((mask & (1L << 29)) != 0)
            {
                if (SaveVersion >= 10)
                    w.ToStream(this.InvoiceSerieBatchLst, false);
                w.writeNum(this.InvoiceSerieBatchLst.Count());
                foreach (var r in this.InvoiceSerieBatchLst)
                {
                    w.write(r._Number);
                }
            }
            if ((mask & (1L << 30)) != 0)
                w.writeNum(this._JournalPostedId);
            if ((mask & (1L << 41)) != 0)
                w.writeNum(this._InvJournalPostedId);
            if ((mask & (1L << 31)) != 0)
                Streaming.writeSmallDate(this._ExpectedDate, w);
            if ((mask & (1L << 32)) != 0)
            {
                var fdr = userFields?.PackFieldsInStreamingManager(UserFieldDef());
                if (fdr != null)
                {
                    w.writeBytes(fdr);
                    fdr.Release();
                }
                else
                    Streaming.writeBytes(_CustomFields, w);
            }
            w.writeNum(this._LineNumber);
            w.writeNum(this._CostValueCent);

            if ((mask & (1L << 34)) != 0)
                Streaming.writeMoney(this._Price * 1000, w);
            else
                Streaming.writeMoney(this._Price, w);

            if ((mask & (1L << 37)) != 0)
            {
                if (SaveVersion >= 12)
                    StreamingManager.writeDouble(this._Remaining, w);
                else
                    w.write(this._Remaining);
            }
            if ((mask & (1L << 38)) != 0)
            {
                if (SaveVersion >= 12)
                    StreamingManager.writeDouble(this._QtyOrdered, w);
                else
                    w.write(this._QtyOrdered);
            }
            if ((mask & (1L << 39)) != 0)
            {
                if (SaveVersion >= 12)
                    StreamingManager.writeDouble(this._QtyInvoiced, w);
                else
                    w.write(this._QtyInvoiced);
            }
            if ((mask & (1L << 40)) != 0)
                w.writeNotNullStr(this._UserItemNumber);
            if ((mask & (1L << 42)) != 0)
                w.writeNotNullStr(this._ReferenceNumber);
            w.clientParm = this;
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion < 9 || SavedWithVersion > 12) VersionException.Exit(this, SavedWithVersion);
            this._CompanyId = r.CompanyId;
            var compareWith = r.clientParm as InvTrans ?? this;

            var mask = r.readNum();
            if ((mask & (1L << 8)) != 0)
            {
                this._Qty = r.readNum();
            }
            else if ((mask & (1L << 9)) != 0)
            {
                if (SavedWithVersion >= 12)
                    this._Qty = StreamingManager.readDouble(r);
                else
                    this._Qty = r.readDouble();
            }
            else
                this._Qty = 0;

            if ((mask & (1L << 12)) != 0)
                this._MovementType = r.readByte();
            else
                this._MovementType = compareWith._MovementType;

            if ((mask & (1L << 36)) != 0)
                this._Flags = StreamingManager.readShortId(r);
            else
                this._Flags = compareWith._Flags;

            if ((mask & (1L << 11)) != 0)
                this._Currency = r.readByteNull();
            else
                this._Currency = compareWith._Currency;
            if ((mask & (1L << 10)) != 0)
                this._DiscountPct = r.readMoney16Null();
            else
                this._DiscountPct = compareWith._DiscountPct;
            if ((mask & (1L << 13)) != 0)
                this._EndDiscountPct = r.readMoney16Null();
            else
                this._EndDiscountPct = compareWith._EndDiscountPct;
            if ((mask & (1L << 16)) != 0)
                this._PriceVatPart = r.readMoney32Null();
            else
                this._PriceVatPart = 0;
            if ((mask & (1L << 17)) != 0)
                this._DateOnOrder = r.readSmallDateNull();
            else
                this._DateOnOrder = DateTime.MinValue;
            if ((mask & (1L << 18)) != 0)
                this._Week = r.readByteNull();
            else
                this._Week = 0;
            if ((mask & (1L << 19)) != 0)
                this._AmountEntered = r.readMoneyNull();
            else
                this._AmountEntered = 0;
            if ((mask & (1L << 20)) != 0)
                this._AmountEnteredCur = r.readMoneyNull();
            else
                this._AmountEnteredCur = 0;
            if ((mask & (1L << 43)) != 0)
                this._Discount = r.readMoney32Null();
            else
                this._Discount = 0;
            if ((mask & (1L << 45)) != 0)
                this._EAN = r.readString();
            else
                this._EAN = null;
            if ((mask & (1L << 47)) != 0)
                this._InvoiceGuid = r.GetGuid();
            if ((mask & (1L << 48)) != 0)
                this._WWWGuid = r.GetGuid();
            if ((mask & (1L << 49)) != 0)
                this._PhotoGuid = r.GetGuid();

            if (this._Currency > 0)
            {
                if ((mask & (1L << 35)) != 0)
                    this._PriceCur = r.readMoney(1000);
                else
                    this._PriceCur = r.readMoney();
            }
            else
                this._PriceCur = 0;
            if ((mask & (1L << 0)) != 0)
                this._Item = r.ReadKeyStr(typeof(InvItem));
            else
                this._Item = compareWith._Item;
            if ((mask & (1L << 1)) != 0)
            {
                if (this._MovementType == 1 || this._MovementType == 10)
                    this._DCAccount = r.ReadKeyStr(typeof(Debtor));
                else if (this._MovementType == 2)
                    this._DCAccount = r.ReadKeyStr(typeof(Creditor));
                else
                    this._DCAccount = r.readString();
            }
            else
                this._DCAccount = compareWith._DCAccount;
            if ((mask & (1L << 2)) != 0)
                this._Vat = r.ReadKeyStr(typeof(GLVat));
            else
                this._Vat = compareWith._Vat;
            if ((mask & (1L << 15)) != 0)
            {
                this._Warehouse = r.ReadKeyStr(typeof(InvWarehouse));
                this._Location = this._Warehouse != null ? r.readString(this._Location) : null;
            }
            else
            {
                this._Warehouse = compareWith._Warehouse;
                this._Location = compareWith._Location;
            }
            if ((mask & (1L << 14)) != 0)
            {
                _Variant1 = _Variant2 = _Variant3 = _Variant4 = _Variant5 = null;

                var no = SavedWithVersion < 12 ? 2 : r.readByte();
                if (no >= 1)
                {
                    this._Variant1 = r.ReadKeyStr(typeof(InvVariant1));
                    if (no >= 2)
                    {
                        this._Variant2 = r.ReadKeyStr(typeof(InvVariant2));
                        if (no >= 3)
                        {
                            this._Variant3 = r.ReadKeyStr(typeof(InvVariant3));
                            if (no >= 4)
                            {
                                this._Variant4 = r.ReadKeyStr(typeof(InvVariant4));
                                if (no >= 5)
                                    this._Variant5 = r.ReadKeyStr(typeof(InvVariant5));
                            }
                        }
                    }
                }
            }
            else
            {
                this._Variant1 = compareWith._Variant1;
                this._Variant2 = compareWith._Variant2;
                this._Variant3 = compareWith._Variant3;
                this._Variant4 = compareWith._Variant4;
                this._Variant5 = compareWith._Variant5;
            }

            if ((mask & (1L << 27)) != 0)
                this._Employee = r.ReadKeyStr(typeof(Employee));
            else
                this._Employee = compareWith._Employee;
            if ((mask & (1L << 22)) != 0)
                this._Dim1 = r.ReadKeyStr(typeof(GLDimType1));
            else
                this._Dim1 = compareWith._Dim1;
            if ((mask & (1L << 23)) != 0)
                this._Dim2 = r.ReadKeyStr(typeof(GLDimType2));
            else
                this._Dim2 = compareWith._Dim2;
            if ((mask & (1L << 24)) != 0)
                this._Dim3 = r.ReadKeyStr(typeof(GLDimType3));
            else
                this._Dim3 = compareWith._Dim3;
            if ((mask & (1L << 25)) != 0)
                this._Dim4 = r.ReadKeyStr(typeof(GLDimType4));
            else
                this._Dim4 = compareWith._Dim4;
            if ((mask & (1L << 26)) != 0)
                this._Dim5 = r.ReadKeyStr(typeof(GLDimType5));
            else
                this._Dim5 = compareWith._Dim5;
            if ((mask & (1L << 33)) != 0)
                this._Project = r.ReadKeyStr(typeof(Project));
            else
                this._Project = compareWith._Project;

            if ((mask & (1L << 44)) != 0)
                this._Task = r.readString();
            else
                this._Task = compareWith._Task;

            if ((mask & (1L << 46)) != 0)
                this._WorkSpace = r.ReadKeyStr(typeof(PrWorkSpace));
            else
                this._WorkSpace = compareWith._WorkSpace;
            if ((mask & (1L << 50)) != 0)
                this._PrCategory = r.ReadKeyStr(typeof(PrCategory));
            else
                this._PrCategory = compareWith._PrCategory;

            if ((mask & (1L << 51)) != 0)
                this._PostingAccount = r.ReadKeyStr(typeof(GLAccount));
            else
                this._PostingAccount = compareWith._PostingAccount;

            if ((mask & (1L << 52)) != 0)
                this._UnitGroup = r.ReadKeyStr(typeof(InvUnitGroup));
            else
                this._UnitGroup = null;

            if ((mask & (1L << 21)) != 0)
                this._Unit = (ItemUnit)r.readByte();
            else
                this._Unit = compareWith._Unit;
            if ((mask & (1L << 53)) != 0)
                this._DeliveryTime = InvPurchaseAccount.GetDeliveryTime(r.readByte());
            else
                this._DeliveryTime = 0;

            userFields = null;
            if ((mask & (1L << 3)) != 0)
                _Date = r.readSmallDate();
            else
                _Date = compareWith._Date;

            if ((mask & (1L << 4)) != 0)
                this._OrderNumber = r.readNum32Null();
            else
                this._OrderNumber = compareWith._OrderNumber;
            if ((mask & (1L << 5)) != 0)
                this._InvoiceNumber = r.readNum32Null();
            else
                this._InvoiceNumber = compareWith._InvoiceNumber;
            if ((mask & (1L << 6)) != 0)
                this._InvoiceRowId = r.readNum32Null();
            else
                this._InvoiceRowId = compareWith._InvoiceRowId;

            if ((mask & (1L << 7)) != 0)
                this._Text = r.readString();
            else
                this._Text = compareWith._Text;
            if ((mask & (1L << 28)) != 0)
                _Note = r.readString();
            else
                _Note = null;
            if ((mask & (1L << 29)) != 0)
            {
                if (SavedWithVersion >= 10)
                    this.InvoiceSerieBatchLst = (InvSerieBatch[])r.ToArray(typeof(InvSerieBatch));

                var Snos = (int)r.readNum();
                if ((uint)Snos <= 10000)
                {
                    this._SerieBatchNumbers = new List<string>(Snos);
                    while (--Snos >= 0)
                        this._SerieBatchNumbers.Add(r.readString());
                }
                else
                    throw new ZenmeTor.Service.TorlatecException("Too menu Serial Numbers in list: " + Torlatec.Common.Utility.NumberConvert.ToString(Snos));
            }
            else
            {
                this.InvoiceSerieBatchLst = null;
                this._SerieBatchNumbers = null;
            }
            if ((mask & (1L << 30)) != 0)
                this._JournalPostedId = r.readNum32Null();
            else
                this._JournalPostedId = 0;
            if ((mask & (1L << 41)) != 0)
                this._InvJournalPostedId = r.readNum32Null();
            else
                this._InvJournalPostedId = 0;
            if ((mask & (1L << 31)) != 0)
                this._ExpectedDate = r.readSmallDateNull();
            else
                this._ExpectedDate = DateTime.MinValue;
            if ((mask & (1L << 32)) != 0)
                this._CustomFields = r.readBytes();
            else
                this._CustomFields = null;

            this._LineNumber = (int)r.readNum();
            this._CostValueCent = r.readNum();

            if ((mask & (1L << 34)) != 0)
                this._Price = r.readMoney(1000);
            else
                this._Price = r.readMoney();
            if ((mask & (1L << 37)) != 0)
            {
                if (SavedWithVersion >= 12)
                    this._Remaining = StreamingManager.readDouble(r);
                else
                    this._Remaining = r.readDouble();
            }
            else
                this._Remaining = 0.0;
            if ((mask & (1L << 38)) != 0)
            {
                if (SavedWithVersion >= 12)
                    this._QtyOrdered = StreamingManager.readDouble(r);
                else
                    this._QtyOrdered = r.readDouble();
            }
            else
                this._QtyOrdered = 0.0;
            if ((mask & (1L << 39)) != 0)
            {
                if (SavedWithVersion >= 12)
                    this._QtyInvoiced = StreamingManager.readDouble(r);
                else
                    this._QtyInvoiced = r.readDouble();
            }
            else
                this._QtyInvoiced = 0.0;
            if ((mask & (1L << 40)) != 0)
                this._UserItemNumber = r.readString();
            else
                this._UserItemNumber = null;
            if ((mask & (1L << 42)) != 0)
                this._ReferenceNumber = r.readString();
            else
                this._ReferenceNumber = null;

            r.clientParm = this;
        }
        public List<string> _SerieBatchNumbers;
        public double _QtyOrdered;
        public double _QtyInvoiced;
        public string _UserItemNumber;
        public string _EAN;
        protected int _CompanyId;
        public string _Item;
        public string _DCAccount;
        public string _Vat;
        public DateTime _Date;
        public int _LineNumber;
        public short _Flags;
        public double _Qty;
        public long _CostValueCent;
        public double _Price;
        public double _PriceCur;
        public double _PriceVatPart;
        public double _AmountEntered;
        public double _AmountEnteredCur;
        public byte _Week;
        public DateTime _DateOnOrder;
        public ItemUnit _Unit;
        public byte _Currency;
        public byte _MovementType;
        public double _DiscountPct;
        public double _Discount;
        public double _EndDiscountPct;
        public int _OrderNumber;
        public int _InvoiceNumber;
        public int _InvoiceRowId;
        public int _JournalPostedId;
        public int _InvJournalPostedId;
        public string _Text;
        public string _Variant1;
        public string _Variant2;
        public string _Variant3;
        public string _Variant4;
        public string _Variant5;
        public string _Warehouse;
        public string _Location;
        public string _Employee;
        public string _Project;
        public string _Task;
        public string _WorkSpace;
        public string _PrCategory;
        public string _PostingAccount;
        public string _UnitGroup;
        public string _Dim1;
        public string _Dim2;
        public string _Dim3;
        public string _Dim4;
        public string _Dim5;
        public int _DeliveryTime;
        public DateTime _ExpectedDate;
        public double _Remaining;
        public string _Note;
        public string _ReferenceNumber;
        
        public Guid _WWWGuid;
        public Guid _PhotoGuid;
        public Guid _InvoiceGuid;

        private byte[] _CustomFields;
        public InvSerieBatch[] InvoiceSerieBatchLst;

        #region Get fields
        public double _CostValue
        {
            get { return (double)this._CostValueCent / 100; }
            set { this._CostValueCent = Torlatec.Common.Utility.NumberConvert.ToLong(value * 100); }
        }


        public Currencies? CurrencyEnum { get { return this._Currency > 0 ? (Currencies)this._Currency : (Currencies?)null; } }

        public void SetCustomFields(byte[] _CustomFields)
        {
            this._CustomFields = _CustomFields;
            this.userFields = null;
        }

        public bool HasCustomFields()
        {
            return _CustomFields != null;
        }
        #endregion

        #region Custom methods.

        public double _InvoiceNetAmount()
        {
            double val;
            if (this._PriceCur == 0)
                val = _Qty * (this._Price + this._PriceVatPart - this._Discount);
            else if (this._Discount == 0)
                val = _Qty * _Price * (1 + _PriceVatPart / _PriceCur);
            else
                val = _Qty * _Price * (1 + (_PriceVatPart - _Discount) / _PriceCur);
            if (val != 0)
            {
                if (this._DiscountPct != 0 || this._EndDiscountPct != 0)
                    val = val * (100 - this._DiscountPct) * (100 - this._EndDiscountPct) / 10000;
                return GLVat.Round(val, (this._Flags & 128) != 0);
            }
            if (this._AmountEnteredCur == 0)
            {
                if (this._EndDiscountPct == 0)
                    return this._AmountEntered + this._PriceVatPart;
                else
                    return GLVat.Round((this._AmountEntered + this._PriceVatPart) * (100 - this._EndDiscountPct) / 100, (this._Flags & 128) != 0);
            }
            else
            {
                if (this._EndDiscountPct == 0)
                    return GLVat.Round(this._AmountEntered + this._PriceVatPart * this._AmountEntered / this._AmountEnteredCur, (this._Flags & 128) != 0);
                else
                    return GLVat.Round((this._AmountEntered + this._PriceVatPart * this._AmountEntered / this._AmountEnteredCur) * (100 - this._EndDiscountPct) / 100, (this._Flags & 128) != 0);
            }
        }

        public double _NetAmount()
        {
            double val;
            if (this._PriceCur == 0)
                val = _Qty * (this._Price - this._Discount);
            else if (this._Discount == 0)
                val = _Qty * _Price;
            else
                val = _Qty * _Price * (1 - _Discount / _PriceCur);
            if (val != 0)
            {
                if (this._DiscountPct != 0 || this._EndDiscountPct != 0)
                    val = val * (100 - this._DiscountPct) * (100 - this._EndDiscountPct) / 10000;
                return GLVat.Round(val, (this._Flags & 128) != 0);
            }
            if (this._AmountEnteredCur == 0)
            {
                if (this._EndDiscountPct == 0)
                    return this._AmountEntered + 0;
                else
                    return GLVat.Round(this._AmountEntered * (100 - this._EndDiscountPct) / 100, (this._Flags & 128) != 0);
            }
            else
            {
                if (this._EndDiscountPct == 0)
                    return GLVat.Round(this._AmountEntered, (this._Flags & 128) != 0);
                else
                    return GLVat.Round(this._AmountEntered * (100 - this._EndDiscountPct) / 100, (this._Flags & 128) != 0);
            }
        }

        public double _GrossAmount()
        {
            var val = _Price * _Qty;
            if (val != 0)
                return GLVat.Round(val, (this._Flags & 128) != 0);
            return this._AmountEntered;
        }

        public double _InvoiceAmount()
        {
            if (this._AmountEntered == 0)
            {
                double val = (this._Price + this._PriceVatPart - this._Discount) * _Qty;
                if (this._DiscountPct != 0)
                    val = val * (100 - this._DiscountPct) / 100;
                return GLVat.Round(val, (this._Flags & 128) != 0);
            }
            else
                return this._AmountEntered + this._PriceVatPart;
        }

        #endregion

        #region SQL functions

        public double _Amount
        {
            get
            {
                if (this._AmountEntered == 0 && this._AmountEnteredCur == 0)
                {
                    double val;
                    if (this._PriceCur == 0)
                        val = _Qty * (this._Price + this._PriceVatPart - this._Discount);
                    else if (this._Discount == 0)
                        val = _Qty * _Price * (1 + _PriceVatPart / _PriceCur);
                    else
                        val = _Qty * _Price * (1 + (_PriceVatPart - _Discount) / _PriceCur);
                    if (this._DiscountPct != 0)
                        val = val * (100 - this._DiscountPct) / 100;
                    return GLVat.Round(val, (this._Flags & 128) != 0);
                }
                else
                {
                    if (this._PriceVatPart == 0 || this._AmountEnteredCur == 0)
                        return this._AmountEntered + this._PriceVatPart;
                    else
                        return GLVat.Round(this._AmountEntered + this._PriceVatPart * this._AmountEntered / this._AmountEnteredCur, (this._Flags & 128) != 0);
                }
            }
        }

        public double _AmountCur
        {
            get
            {
                if (this._PriceCur != 0)
                {
                    double val = (this._PriceCur + this._PriceVatPart - this._Discount) * _Qty;
                    if (this._DiscountPct != 0)
                        val = val * (100 - this._DiscountPct) / 100;
                    return GLVat.Round(val, (this._Flags & 128) != 0);
                }
                else if (this._Currency != 0)
                    return this._AmountEnteredCur + this._PriceVatPart;
                return 0;
            }
        }

        public double _AmountNet
        {
            get
            {
                if (this._AmountEntered == 0 && this._AmountEnteredCur == 0)
                {
                    double val;
                    if (this._Discount == 0)
                        val = this._Price * _Qty;
                    else if (this._PriceCur != 0)
                        val = _Qty * _Price * (1 - this._Discount * this._PriceCur / (this._PriceCur + this._PriceVatPart) / this._PriceCur);
                    else if (this._Price != 0)
                        val = _Qty * _Price * (1 - this._Discount / (this._Price + this._PriceVatPart));
                    else
                        val = 0;
                    if (this._DiscountPct != 0)
                        val = val * (100 - this._DiscountPct) / 100;
                    if (this._EndDiscountPct == 0)
                        return GLVat.Round(val, (this._Flags & 128) != 0);
                    else
                        return GLVat.Round((100 - this._EndDiscountPct) * val / 100, (this._Flags & 128) != 0);
                }
                else
                {
                    if (this._PriceVatPart == 0)
                        if (this._EndDiscountPct == 0)
                            return this._AmountEntered;
                        else
                            return GLVat.Round(this._AmountEntered * (100 - this._EndDiscountPct) / 100, (this._Flags & 128) != 0);
                    else if (this._AmountEnteredCur != 0)
                        if (this._EndDiscountPct == 0)
                            return GLVat.Round(this._AmountEntered + this._PriceVatPart * this._AmountEntered / this._AmountEnteredCur, (this._Flags & 128) != 0);
                        else
                            return GLVat.Round((this._AmountEntered + this._PriceVatPart * this._AmountEntered / this._AmountEnteredCur) * (100 - this._EndDiscountPct) / 100, (this._Flags & 128) != 0);
                    return 0;
                }
            }
        }

        public double _AmountCurNet
        {
            get
            {
                if (this._EndDiscountPct != 0)
                    return GLVat.Round((100 - this._EndDiscountPct) * this._AmountCur / 100);
                else
                    return this._AmountCur;
            }
        }
        #endregion

        #region Get/Set UserField
        public object GetUserFieldIdx(int index)
        {
            return this.userFields != null ? this.userFields[index] : (this._CustomFields != null ? UserField[index] : null);
        }

        public long GetUserFieldInt64(int index)
        {
            var dr = this.userFields ?? (this._CustomFields != null ? this.UserField : null);
            return TableFieldDataRowBase._getInt64(dr, index);
        }

        public DateTime GetUserFieldDateTime(int index)
        {
            var dr = this.userFields ?? (this._CustomFields != null ? this.UserField : null);
            return TableFieldDataRowBase._getDateTime(dr, index);
        }

        public DateTime? GetUserFieldDateTimeNull(int index)
        {
            var dr = this.userFields ?? (this._CustomFields != null ? this.UserField : null);
            return TableFieldDataRowBase._getDateTimeNull(dr, index);
        }

        public double GetUserFieldDouble(int index)
        {
            var dr = this.userFields ?? (this._CustomFields != null ? this.UserField : null);
            return TableFieldDataRowBase._getDouble(dr, index);
        }

        public float GetUserFieldSingle(int index)
        {
            var dr = this.userFields ?? (this._CustomFields != null ? this.UserField : null);
            return TableFieldDataRowBase._getSingle(dr, index);
        }

        public bool GetUserFieldBoolean(int index)
        {
            var dr = this.userFields ?? (this._CustomFields != null ? this.UserField : null);
            return TableFieldDataRowBase._getBoolean(dr, index);
        }

        public string GetUserFieldString(int index)
        {
            var dr = this.userFields ?? (this._CustomFields != null ? this.UserField : null);
            return TableFieldDataRowBase._getString(dr, index);
        }

        public long GetUserFieldInt64(string Name)
        {
            return this.GetUserFieldInt64(this.GetUserFieldIndex(Name));
        }

        public DateTime GetUserFieldDateTime(string Name)
        {
            return this.GetUserFieldDateTime(this.GetUserFieldIndex(Name));
        }

        public DateTime? GetUserFieldDateTimeNull(string Name)
        {
            return this.GetUserFieldDateTimeNull(this.GetUserFieldIndex(Name));
        }

        public double GetUserFieldDouble(string Name)
        {
            return this.GetUserFieldDouble(this.GetUserFieldIndex(Name));
        }

        public float GetUserFieldSingle(string Name)
        {
            return this.GetUserFieldSingle(this.GetUserFieldIndex(Name));
        }

        public bool GetUserFieldBoolean(string Name)
        {
            return this.GetUserFieldBoolean(this.GetUserFieldIndex(Name));
        }

        public string GetUserFieldString(string Name)
        {
            return this.GetUserFieldString(this.GetUserFieldIndex(Name));
        }

        public void SetUserFieldInt64(string Name, long value)
        {
            this.SetUserFieldInt64(this.GetUserFieldIndex(Name), value);
        }

        public void SetUserFieldDateTime(string Name, DateTime value)
        {
            this.SetUserFieldDateTime(this.GetUserFieldIndex(Name), value);
        }

        public void SetUserFieldDateTimeNull(string Name, DateTime? value)
        {
            this.SetUserFieldDateTimeNull(this.GetUserFieldIndex(Name), value);
        }

        public void SetUserFieldDouble(string Name, double value)
        {
            this.SetUserFieldDouble(this.GetUserFieldIndex(Name), value);
        }

        public void SetUserFieldSingle(string Name, float value)
        {
            this.SetUserFieldSingle(this.GetUserFieldIndex(Name), value);
        }

        public void SetUserFieldBoolean(string Name, bool value)
        {
            this.SetUserFieldBoolean(this.GetUserFieldIndex(Name), value);
        }

        public void SetUserFieldString(string Name, string value)
        {
            this.SetUserFieldString(this.GetUserFieldIndex(Name), value);
        }

        public void SetUserFieldInt64(int index, long value)
        {
            if (this.userFields != null)
                this.userFields.setValue(index, value);
            else if (value != 0 || this._CustomFields != null)
                this.UserField.setValue(index, value);
        }

        public void SetUserFieldDateTime(int index, DateTime value)
        {
            if (this.userFields != null)
                this.userFields.setValue(index, value);
            else if (value != DateTime.MinValue || this._CustomFields != null)
                this.UserField.setValue(index, value);
        }

        public void SetUserFieldDateTimeNull(int index, DateTime? value)
        {
            if (this.userFields != null)
                this.userFields.setValue(index, value);
            else if (value.HasValue || this._CustomFields != null)
                this.UserField.setValue(index, value);
        }

        public void SetUserFieldDouble(int index, double value)
        {
            if (this.userFields != null)
                this.userFields.setValue(index, value);
            else if (value != 0 || this._CustomFields != null)
                this.UserField.setValue(index, value);
        }

        public void SetUserFieldSingle(int index, float value)
        {
            if (this.userFields != null)
                this.userFields.setValue(index, value);
            else if (value != 0 || this._CustomFields != null)
                this.UserField.setValue(index, value);
        }

        public void SetUserFieldBoolean(int index, bool value)
        {
            if (this.userFields != null)
                this.userFields.setValue(index, value);
            else if (value || this._CustomFields != null)
                this.UserField.setValue(index, value);
        }

        public void SetUserFieldString(int index, string value)
        {
            if (this.userFields != null)
                this.userFields.setValue(index, value);
            else if ((value != null && value != string.Empty) || this._CustomFields != null)
                this.UserField.setValue(index, value);
        }

        public int UserFieldTableId() { return DCOrderLine.ClassIdUserfields(__DCType()); }

        public IEnumerable<Torlatec.Script.parser.UserDefinedField> UserFields { get { return this.UserFieldDef(); } }

        public TableField[] UserFieldDef()
        {
            return TableFieldDataRow.GetFieldDef(_CompanyId, DCOrderLine.ClassIdUserfields(__DCType()));
        }

        public int GetUserFieldIndex(string Name)
        {
            return TableField.GetUserFieldIndex(_CompanyId, DCOrderLine.ClassIdUserfields(__DCType()), Name);
        }

        public object GetUserField(string Name)
        {
            return TableField.GetUserField(_CompanyId, DCOrderLine.ClassIdUserfields(__DCType()), this.UserField, Name);
        }

        public bool SetUserField(string Name, object value)
        {
            return TableField.SetUserField(_CompanyId, DCOrderLine.ClassIdUserfields(__DCType()), this.UserField, Name, value);
        }

        public void SetUserFieldIdx(int index, object value)
        {
            this.UserField[index] = value;
        }

        public void SetUserFields(object[] Values)
        {
            this.userFields = new TableFieldDataRow(Values);
            this._CustomFields = null;
        }

        private TableFieldDataRow userFields;
#if !SILVERLIGHT
        [Newtonsoft.Json.JsonIgnoreAttribute]
#endif
        public TableFieldDataRow UserField
        {
            get
            {
                if (this.userFields == null)
                {
                    var invType = __DCType();
                    if (invType == 1 || invType == 2 || invType == 8 || invType == 9)
                    {
                        this.userFields = new TableFieldDataRow(_CustomFields, _CompanyId, DCOrderLine.ClassIdUserfields(invType));
                    }
                    this._CustomFields = null;
                }
                return this.userFields;
            }
            set
            {
                userFields = value;
            }
        }
        #endregion
        public long _MarkingId
        {
            get
            {
                return (((long)SmallDate.Pack(this._Date)) << 32) + this._LineNumber;
            }
        }
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public virtual byte __DCType() { return 0; }
        public virtual Type BaseEntityType() { return typeof(InvTrans); }
    }
}
