/*
 * Holds one inventory journal line and converts it to and from a compact binary record. saveFields
 * first builds a 64-bit attribute mask, with one bit per optional or compactly encoded column, and
 * writes it. It then writes only the columns whose bits are set. loadFields reads that mask and
 * walks the same columns in the same order, resetting absent ones to null, zero or MinValue.
 * Version picks the record format (6 to 8) from the client API version and both methods branch on
 * it, so the write and read sequences, and the bit numbers in saveFields' constants and
 * loadFields' literals, must be changed together.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class InvJournalLine : TorlatecChildEntity
    {
        public const int CLASSID = 25;
        /// <summary>
        /// Set from the master in SetMaster, from the reader in loadFields, and through the
        /// CompanyId setter only while it is still 0.
        /// </summary>
        internal int _CompanyId;
        /// <summary>
        /// RowId of the owning InvJournal; 0 means no master, which is what MasterIsSet tests.
        /// </summary>
        internal int _JournalId;
        /// <summary>
        /// Identity used by Equals and GetHashCode; 0 means the line has no row id yet.
        /// </summary>
        protected internal int _RowId;

// Columns

        public InvMovementType _MovementType;
        /// <summary>
        /// Bits 0, 1 and 2 back _ReportAsFinished, _ReportAsFinishedDeep and _OnHold; the byte is
        /// only serialised when nonzero.
        /// </summary>
        public byte _Flags;
        public DateTime _Date;
        /// <summary>
        /// Stored only together with a _SerieBatch and only in format 8.
        /// </summary>
        public DateTime _Expire;
        public string _Item;
        public double _LineNumber;
        public double _Qty;
        public double _Price;
        /// <summary>
        /// Null is saved with neither cost-price bit and loads back as null, so a cost price of 0
        /// is kept distinct from no cost price.
        /// </summary>
        public double? _CostPrice;
        public double? _CostValue;
        public string _Dim1;
        public string _Dim2;
        public string _Dim3;
        public string _Dim4;
        public string _Dim5;
        /// <summary>
        /// The five To dimensions are only saved for Production movements or movement types ordered
        /// at or after TransferProduction.
        /// </summary>
        public string _Dim1To;
        public string _Dim2To;
        public string _Dim3To;
        public string _Dim4To;
        public string _Dim5To;
        public string _EAN;
        public string _SerieBatch;
        public string _Text;
        public string _ReferenceNumber;
        public string _Note;
        /// <summary>
        /// Variants are only saved when at least one is non-null and _Item is non-empty.
        /// </summary>
        public string _Variant1;
        public string _Variant2;
        public string _Variant3;
        public string _Variant4;
        public string _Variant5;
        public string _Warehouse;
        public string _Location;
        public string _OffsetAccount;
        public string _Account;
        /// <summary>
        /// Saved only for Debtor or Creditor movements; on load the movement type decides whether
        /// the key is resolved as a Debtor or a Creditor.
        /// </summary>
        public string _DCAccount;
        public string _Employee;
        public string _WarehouseTo;
        public string _LocationTo;

        #region Methods
        public bool MasterIsSet()
        {
            return _JournalId != 0;
        }
        public Type GetMaster()
        {
            return typeof(InvJournal);
        }
        /// <summary>
        /// The company id is taken from any master, but the journal id only when the master is an
        /// InvJournal; RowId is then cleared, so the line has no identity under its new journal.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            var master = MasterEntity as InvJournal;
            if (master != null)
            {
                this._JournalId = master.RowId;
                this._RowId = 0;
            }
        }
        public Type BaseEntityType()
        {
            return typeof(InvJournalLine);
        }

        /// <summary>
        /// If either side has a nonzero RowId, only the row ids are compared, so a saved line never
        /// equals an unsaved one. When both are 0, or obj is not an InvJournalLine, the result
        /// falls back to this == _obj.
        /// </summary>
        public override bool Equals(object obj)
        {
            var _obj = obj as InvJournalLine;
            if (_obj != null && (_obj._RowId != 0 || _RowId != 0))
               return _RowId == _obj._RowId;
            return this == _obj;
        }
        /// <summary>
        /// Matches Equals: lines equal by RowId share a hash, and all lines without a row id hash
        /// to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return _RowId;
        }

        /// <summary>
        /// For example, client API 76 gets format 6, 80 gets format 7 and 83 or higher gets format
        /// 8.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 77)
                return 6;
            if (ClientAPIVersion < 83)
                return 7;
            return 8;
        }
        public int ClassId() { return CLASSID; }

        /// <summary>
        /// Writes the mask, JournalId and RowId, then the fixed and optional columns in the exact
        /// order loadFields reads them; SaveVersion only changes number encodings, the Expire date
        /// and the variant count byte.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // Bits 20 to 23 mark numbers that are stored without decimals or scaled. Price and
            // CostPrice each use a pair of bits, with neither bit set when the value is 0 or null.
            const long _Qty_no_decimals = (1L << 21);
            const long _Price_decimals = (1L << 22);
            const long _Price_no_decimals = 1L << 0;
            const long _CostPrice_decimals = (1L << 23);
            const long _CostPrice_no_decimals = 1L << 1;
            const long _LineNumber_no_decimals = (1L << 20);

            const long _CostValue = 1L << 2;
            const long _OffsetAccount = 1L << 3;
            const long _Account = 1L << 4;
            const long _Warehouse = 1L << 5;
            const long _Location = 1L << 6;
            const long _Variant1 = 1L << 7;
            const long _EAN = 1L << 8;
            const long _SerieBatch = 1L << 9;
            const long _Dim1 = 1L << 10;
            const long _Dim2 = 1L << 11;
            const long _Dim3 = 1L << 12;
            const long _Dim4 = 1L << 13;
            const long _Dim5 = 1L << 14;
            const long _DCAccount = 1L << 15;  // DebitorAccount or Creditor
            const long _Employee = 1L << 16;
            const long _Text = 1L << 17;
            const long _WarehouseTo = 1L << 18;
            const long _LocationTo = 1L << 19;

            const long _Dim1To = 1L << 26;
            const long _Dim2To = 1L << 27;
            const long _Dim3To = 1L << 28;
            const long _Dim4To = 1L << 29;
            const long _Dim5To = 1L << 30;

            const long _Flags = 1L << 24;
            const long _ReferenceNumber = 1L << 25;
            const long _Note = 1L << 31;

            var attributes = 0L;
            // A whole quantity such as 5 sets bit 21 and is written as the integer 5; 2.5 clears
            // it and is written as a double.
            if (!StreamingManager.HasDecimals(_Qty))
                attributes |= _Qty_no_decimals;
            // A zero price sets no bit, writes nothing, and loadFields restores it as 0.
            if (_Price != 0D)
            {
                if (StreamingManager.HasDecimals(_Price))
                    attributes |= _Price_decimals;
                else
                    attributes |= _Price_no_decimals;
            }
            if (_CostPrice != null)
            {
                if (StreamingManager.HasDecimals(_CostPrice.Value))
                    attributes |= _CostPrice_decimals;
                else 
                    attributes |= _CostPrice_no_decimals;
            }
            if (!StreamingManager.HasDecimals(_LineNumber))
                attributes |= _LineNumber_no_decimals;

            if (this._CostValue != null)
                attributes |= _CostValue;
            if (this._OffsetAccount != null)
                attributes |= _OffsetAccount;
            if (this._Account != null)
                attributes |= _Account;
            // Empty warehouse strings are treated like null and load back as null. A location is
            // only kept when its warehouse is, because it is written inside the warehouse block.
            if (!string.IsNullOrEmpty(this._Warehouse))
            {
                attributes |= _Warehouse;
                if (!string.IsNullOrEmpty(this._Location))
                    attributes |= _Location;
            }
            if (!string.IsNullOrEmpty(this._WarehouseTo))
            {
                attributes |= _WarehouseTo;
                if (!string.IsNullOrEmpty(this._LocationTo))
                    attributes |= _LocationTo;
            }
            // A single bit covers all five variants; the count written later tells the reader how
            // many follow.
            if ((this._Variant1 != null || _Variant2 != null || _Variant3 != null || _Variant4 != null || _Variant5 != null) && !string.IsNullOrEmpty(_Item))
                attributes |= _Variant1;
            if (this._Flags != 0)
                attributes |= _Flags;
            if (this._ReferenceNumber != null)
                attributes |= _ReferenceNumber;
            if (this._Note != null)
                attributes |= _Note;

            if (this._Text != null)
                attributes |= _Text;
            if (this._EAN != null)
                attributes |= _EAN;
            if (this._SerieBatch != null)
                attributes |= _SerieBatch;

            if (this._Dim1 != null)
                attributes |= _Dim1;
            if (this._Dim2 != null)
                attributes |= _Dim2;
            if (this._Dim3 != null)
                attributes |= _Dim3;
            if (this._Dim4 != null)
                attributes |= _Dim4;
            if (this._Dim5 != null)
                attributes |= _Dim5;
            // A leftover _DCAccount on any other movement type is not saved.
            if (this._DCAccount != null && (_MovementType == InvMovementType.Debtor || _MovementType == InvMovementType.Creditor))
                attributes |= _DCAccount;
            if (this._Employee != null)
                attributes |= _Employee;

            // The >= test depends on the numeric order of the InvMovementType values.
            if (_MovementType == InvMovementType.Production || _MovementType >= InvMovementType.TransferProduction)
            {
                if (this._Dim1To != null)
                    attributes |= _Dim1To;
                if (this._Dim2To != null)
                    attributes |= _Dim2To;
                if (this._Dim3To != null)
                    attributes |= _Dim3To;
                if (this._Dim4To != null)
                    attributes |= _Dim4To;
                if (this._Dim5To != null)
                    attributes |= _Dim5To;
            }

            // The three header numbers are written unconditionally and read back first, in this
            // order, by loadFields.
            w.writeNum(attributes);
            w.writeNum(_JournalId);
            w.writeNum(_RowId);

            // Format 7 and later use StreamingManager.writeDouble, format 6 a plain double;
            // loadFields mirrors both.
            if ((attributes & _LineNumber_no_decimals) != 0)
                w.writeNum((long)_LineNumber);
            else
            {
                if (SaveVersion >= 7) StreamingManager.writeDouble(_LineNumber, w);
                else if (SaveVersion >= 6) w.write(_LineNumber);
                else w.write((float)_LineNumber); // old float
            }

            // in all cases this field is always required, also if its is a MovementType.TransferProduction, and only Raw will be replaced later
            w.writeByte((byte)_MovementType);
            Streaming.writeSmallDate(_Date, w);

            if ((attributes & _Qty_no_decimals) != 0)
                w.writeNum((long)_Qty);
            else
            {
                if (SaveVersion >= 7) StreamingManager.writeDouble(_Qty, w);
                else w.write(_Qty);
            }
                
            // A price with decimals is multiplied by 1000 first, so 12.345 is passed to writeMoney
            // as 12345; loadFields reads it with readMoney(r, 1000) when bit 22 is set.
            if ((attributes & _Price_no_decimals) != 0)
                Streaming.writeMoney(_Price, w);
            else if ((attributes & _Price_decimals) != 0)
                Streaming.writeMoney(_Price * 1000D, w);
            // CostPrice follows the same scheme with bits 1 and 23; GetValueOrDefault is reached
            // only when a bit was set, so the value is not null here.
            if ((attributes & _CostPrice_no_decimals) != 0)
                Streaming.writeMoney(_CostPrice.GetValueOrDefault(), w);
            else if ((attributes & _CostPrice_decimals) != 0)
                Streaming.writeMoney(_CostPrice.GetValueOrDefault() * 1000D, w);
            if ((attributes & _CostValue) != 0)
                Streaming.writeMoney(this._CostValue.GetValueOrDefault(), w);
            if ((attributes & _EAN) != 0)
                Streaming.writeString(this._EAN, w);
            // Before format 8 the expire date is dropped even when a serial or batch is present.
            if ((attributes & _SerieBatch) != 0)
            {
                Streaming.writeString(this._SerieBatch, w);
                if (SaveVersion >= 8)
                    Streaming.writeSmallDate(Streaming.GetValueOrDefault(_Expire), w);
            }
            if ((attributes & _Text) != 0)
                w.writeNotNullStr(this._Text);
            if ((attributes & _Flags) != 0)
                w.writeByte(Streaming.GetValueOrDefault(this._Flags));
            if ((attributes & _ReferenceNumber) != 0)
                w.writeNotNullStr(this._ReferenceNumber);
            if ((attributes & _Note) != 0)
                w.writeNotNullStr(this._Note);
            // The item key is written for every line, outside the mask.
            Streaming.writeString(_Item, w);
            if ((attributes & _OffsetAccount) != 0)
                Streaming.writeString(this._OffsetAccount, w);
            if ((attributes & _Account) != 0)
                Streaming.writeString(this._Account, w);
            if ((attributes & _DCAccount) != 0)
                Streaming.writeString(this._DCAccount, w);
            if ((attributes & _Employee) != 0)
                Streaming.writeString(this._Employee, w);
            if ((attributes & _Dim1) != 0)
                Streaming.writeString(this._Dim1, w);
            if ((attributes & _Dim2) != 0)
                Streaming.writeString(this._Dim2, w);
            if ((attributes & _Dim3) != 0)
                Streaming.writeString(this._Dim3, w);
            if ((attributes & _Dim4) != 0)
                Streaming.writeString(this._Dim4, w);
            if ((attributes & _Dim5) != 0)
                Streaming.writeString(this._Dim5, w);
            if ((attributes & _Dim1To) != 0)
                w.writeNotNullStr(this._Dim1To);
            if ((attributes & _Dim2To) != 0)
                w.writeNotNullStr(this._Dim2To);
            if ((attributes & _Dim3To) != 0)
                w.writeNotNullStr(this._Dim3To);
            if ((attributes & _Dim4To) != 0)
                w.writeNotNullStr(this._Dim4To);
            if ((attributes & _Dim5To) != 0)
                w.writeNotNullStr(this._Dim5To);
            if ((attributes & _Warehouse) != 0)
            {
                Streaming.writeString(this._Warehouse, w);
                if ((attributes & _Location) != 0)
                    Streaming.writeString(this._Location, w);
            }
            if ((attributes & _WarehouseTo) != 0)
            {
                w.writeNotNullStr(this._WarehouseTo);
                if ((attributes & _LocationTo) != 0)
                    w.writeNotNullStr(this._LocationTo);
            }
            // The count is the highest non-null variant index. With Variant1 and Variant3 set and
            // Variant2 null, the count is 3 and Variant2 is still written in its slot.
            if ((attributes & _Variant1) != 0)
            {
                int NoOfVariants;
                if (_Variant5 != null)
                    NoOfVariants = 5;
                else if (_Variant4 != null)
                    NoOfVariants = 4;
                else if (_Variant3 != null)
                    NoOfVariants = 3;
                else if (_Variant2 != null)
                    NoOfVariants = 2;
                else if (this._Variant1 != null)
                    NoOfVariants = 1;
                else
                    NoOfVariants = 0;
                // Formats before 7 have no count byte and always carry exactly Variant1 and
                // Variant2, so variants 3 to 5 are not saved there.
                if (SaveVersion >= 7)
                    w.writeByte((byte)NoOfVariants);
                else
                    NoOfVariants = 2;

                if (NoOfVariants >= 1)
                {
                    Streaming.writeString(this._Variant1, w);
                    if (NoOfVariants >= 2)
                    {
                        Streaming.writeString(_Variant2, w);
                        if (NoOfVariants >= 3)
                        {
                            Streaming.writeString(_Variant3, w);
                            if (NoOfVariants >= 4)
                            {
                                Streaming.writeString(_Variant4, w);
                                if (NoOfVariants >= 5)
                                    Streaming.writeString(_Variant5, w);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Formats outside 6 to 8 go to VersionException.Exit. Every column whose bit is clear is
        /// explicitly reset, so reusing an instance does not keep values from an earlier load.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion < 6 || SavedWithVersion > 8)
                VersionException.Exit(this, SavedWithVersion);

            this._CompanyId = r.CompanyId;
            var attributes = r.readNum();
            this._JournalId = (int)r.readNum();  // important that only set here, no other place
            this._RowId = (int)r.readNum();
            // The literal bit numbers here must match the named constants in saveFields; for
            // example, 20 is _LineNumber_no_decimals.
            if ((attributes & (1L << 20)) != 0)
                this._LineNumber = r.readNum();
            else
            {
                if (SavedWithVersion >= 7) _LineNumber = StreamingManager.readDouble(r);
                else _LineNumber = r.readDouble();
            }
            // Read before the account keys, because the DCAccount key type further down depends on
            // it.
            this._MovementType = (InvMovementType)r.readByte();
            this._Date = Streaming.readSmallDate(r);
            if ((attributes & (1L << 21)) != 0)
                _Qty = r.readNum();
            else
            {
                if (SavedWithVersion >= 7) _Qty = StreamingManager.readDouble(r);
                else _Qty = r.readDouble();
            }
            // Bit 0 means an unscaled price and bit 22 a price stored times 1000; with neither bit
            // set the price is 0.
            if ((attributes & (1L << 0)) != 0)
                _Price = Streaming.readMoney(r);
            else if ((attributes & (1L << 22)) != 0)
                _Price = Streaming.readMoney(r, 1000);
            else
                _Price = 0D;
            if ((attributes & (1L << 1)) != 0)
                _CostPrice = Streaming.readMoney(r);
            else if ((attributes & (1L << 23)) != 0)
                _CostPrice = Streaming.readMoney(r, 1000);
            else
                _CostPrice = null;
            if ((attributes & (1L << 2)) != 0)
                _CostValue = Streaming.readMoney(r);
            else
                _CostValue = null;
            if ((attributes & (1L << 8)) != 0)
                this._EAN = Streaming.readStringClientOrg(r, this._EAN, 20);
            else
                this._EAN = null;
            if ((attributes & (1L << 9)) != 0)
            {
                this._SerieBatch = Streaming.readStringClientOrg(r, this._SerieBatch, 40);
                // A format 7 record with a serial or batch leaves _Expire at whatever value the
                // instance already held.
                if (SavedWithVersion >= 8)
                    this._Expire = Streaming.readSmallDateNull(r);
            }
            else
            {
                this._SerieBatch = null;
                this._Expire = DateTime.MinValue;
            }
            if ((attributes & (1L << 17)) != 0)
                this._Text = Streaming.readStringClientOrg(r, this._Text, 60);
            else
                this._Text = null;
            if ((attributes & (1L << 24)) != 0)
                this._Flags = r.readByte();
            else
                this._Flags = 0;
            if ((attributes & (1L << 25)) != 0)
                this._ReferenceNumber = Streaming.readStringClientOrg(r, this._ReferenceNumber, 20);
            else
                this._ReferenceNumber = null;
            if ((attributes & (1L << 31)) != 0)
                this._Note = Streaming.readStringClientOrg(r, this._Note, 1000);
            else
                this._Note = null;
            // Always present, matching the unconditional write in saveFields.
            this._Item = Streaming.ReadKeyStr(r, typeof(InvItem));
            if ((attributes & (1L << 3)) != 0)
                this._OffsetAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            else
                this._OffsetAccount = null;
            if ((attributes & (1L << 4)) != 0)
                this._Account = Streaming.ReadKeyStr(r, typeof(GLAccount));
            else
                this._Account = null;
            // Only Debtor selects the Debtor key type; every other movement type resolves the key
            // as a Creditor.
            if ((attributes & (1L << 15)) != 0)
                this._DCAccount = Streaming.ReadKeyStr(r, (_MovementType == InvMovementType.Debtor) ? typeof(Debtor) : typeof(Creditor)); // we need not include Cust and Supp
            else
                this._DCAccount = null;
            if ((attributes & (1L << 16)) != 0)
                this._Employee = Streaming.ReadKeyStr(r, typeof(Employee));
            else
                this._Employee = null;
            if ((attributes & (1L << 10)) != 0)
                this._Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1));
            else
                this._Dim1 = null;
            if ((attributes & (1L << 11)) != 0)
                this._Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2));
            else
                this._Dim2 = null;
            if ((attributes & (1L << 12)) != 0)
                this._Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));
            else
                this._Dim3 = null;
            if ((attributes & (1L << 13)) != 0)
                this._Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4));
            else
                this._Dim4 = null;
            if ((attributes & (1L << 14)) != 0)
                this._Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));
            else
                this._Dim5 = null;
            if ((attributes & (1L << 26)) != 0)
                this._Dim1To = Streaming.ReadKeyStr(r, typeof(GLDimType1));
            else
                this._Dim1To = null;
            if ((attributes & (1L << 27)) != 0)
                this._Dim2To = Streaming.ReadKeyStr(r, typeof(GLDimType2));
            else
                this._Dim2To = null;
            if ((attributes & (1L << 28)) != 0)
                this._Dim3To = Streaming.ReadKeyStr(r, typeof(GLDimType3));
            else
                this._Dim3To = null;
            if ((attributes & (1L << 29)) != 0)
                this._Dim4To = Streaming.ReadKeyStr(r, typeof(GLDimType4));
            else
                this._Dim4To = null;
            if ((attributes & (1L << 30)) != 0)
                this._Dim5To = Streaming.ReadKeyStr(r, typeof(GLDimType5));
            else
                this._Dim5To = null;
            // Bit 6 is only honoured inside the warehouse block, matching the nesting in
            // saveFields.
            if ((attributes & (1L << 5)) != 0)
            {
                this._Warehouse = Streaming.ReadKeyStr(r, typeof(InvWarehouse));
                if ((attributes & (1L << 6)) != 0)
                    this._Location = r.readString(this._Location);
                else
                    this._Location = null;
            }
            else
            {
                this._Warehouse = null;
                this._Location = null;
            }
            if ((attributes & (1L << 18)) != 0)
            {
                this._WarehouseTo = Streaming.ReadKeyStr(r, typeof(InvWarehouse));
                if ((attributes & (1L << 19)) != 0)
                    this._LocationTo = r.readString(this._LocationTo);
                else
                    this._LocationTo = null;
            }
            else
            {
                this._WarehouseTo = null;
                this._LocationTo = null;
            }
            // Variants beyond the stored count are set to null; format 6 records always supply
            // two.
            if ((attributes & (1L << 7)) != 0)
            {
                int NoOfVariants;
                if (SavedWithVersion >= 7)
                    NoOfVariants = r.readByte();
                else
                    NoOfVariants = 2;
                if (NoOfVariants >= 1)
                    this._Variant1 = Streaming.ReadKeyStr(r, typeof(InvVariant1));
                else
                    this._Variant1 = null;
                if (NoOfVariants >= 2)
                    this._Variant2 = Streaming.ReadKeyStr(r, typeof(InvVariant2));
                else
                    this._Variant2 = null;
                if (NoOfVariants >= 3)
                    this._Variant3 = Streaming.ReadKeyStr(r, typeof(InvVariant3));
                else
                    this._Variant3 = null;
                if (NoOfVariants >= 4)
                    this._Variant4 = Streaming.ReadKeyStr(r, typeof(InvVariant4));
                else
                    this._Variant4 = null;
                if (NoOfVariants >= 5)
                    this._Variant5 = Streaming.ReadKeyStr(r, typeof(InvVariant5));
                else
                    this._Variant5 = null;
            }
            else
                this._Variant1 = this._Variant2 = this._Variant3 = this._Variant4 = this._Variant5 = null;
        }

        /// <summary>
        /// Price times quantity divided by 100 and rounded to 2 places; for example, price 250 and
        /// qty 3 give 7.5.
        /// </summary>
        public double _Amount { get { return Math.Round((_Price * _Qty) / 100, 2); } }

        /// <summary>
        /// Write-once: after the company id is nonzero, further sets are ignored.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }

        public InvJournalLine() { }

        /// <summary>
        /// Each setter clears its bit and then ORs in the new value; for example, _Flags 5 means
        /// finished and on hold, but not finished deep.
        /// </summary>
        public bool _ReportAsFinished { get { return (_Flags & 1) != 0; } set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } }
        public bool _ReportAsFinishedDeep { get { return (_Flags & 2) != 0; } set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); } }
        public bool _OnHold { get { return (_Flags & 4) != 0; } set { _Flags = (byte)((_Flags & ~4) | (value ? 4 : 0)); } }

        /// <summary>
        /// Sets the journal id without SetMaster's company copy and RowId reset.
        /// </summary>
        public void SetJournalId(int id) { this._JournalId = id; }
        public int JournalId { get { return _JournalId; } }

        public int RowId { get { return _RowId; } set { _RowId = value; } }
        #endregion
    }
}
