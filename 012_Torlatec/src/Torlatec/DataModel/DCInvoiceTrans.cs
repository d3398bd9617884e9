/*
 * Holds one trade document line (item, quantities, prices, discounts, dimensions, variants,
 * serial/batch data) and streams it to and from a compact binary form. saveFields builds a bit
 * header that says which fields follow, then writes them in a fixed order; loadFields reads the
 * same header and must follow the same order exactly. Writer and reader each keep the previous
 * line in clientParm, so a line repeats only the fields that differ from the line before it, and
 * each call ends by storing itself there. The amount members work out line totals from price,
 * quantity, discounts and VAT part, and fall back to entered amounts when the price-based total is
 * zero. The small classes at the end give each order kind its class id, type code and master
 * entity type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public class DCInvoiceTrans : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        /// <summary>
        /// Returned by ClassId(); each entity class in this file declares its own.
        /// </summary>
        public const int CLASSID = 240;

        /// <summary>
        /// Filled by loadFields from the numbers in the stream; saveFields takes the numbers from
        /// InvoiceSerieBatchLst instead, so nothing here is written back.
        /// </summary>
        public List<string> _SerieBatchNumbers;

        public double _QtyOrdered;
        public double _QtyInvoiced;
        public string _UserItemNumber;
        protected int _CompanyId;
        public string _Item;
        public string _DCAccount;
        public string _Vat;
        public DateTime _Date;
        public int _LineNumber;
        /// <summary>
        /// Bit set behind the flag properties below; it is saved as a single byte, so only the low
        /// eight bits reach the stream.
        /// </summary>
        public Int16 _Flags;
        public double _Qty;
        public double _CostValue;
        public double _Price;
        public double _PriceCur;
        public double _PriceVatPart;
        public double _AmountEntered;
        public double _AmountEnteredCur;
        public byte _Week;
        public DateTime _DateOnOrder;
        public ItemUnit _Unit;
        protected byte _Currency;
        public byte _MovementType;
        public double _DiscountPct;
        /// <summary>Discount per. unit amount in currency.</summary>
        public double _Discount;
        /// <summary>End discount in %</summary>
        public double _EndDiscountPct;

        public int _InvoiceRowId;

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
        public string _Dim1;
        public string _Dim2;
        public string _Dim3;
        public string _Dim4;
        public string _Dim5;
        public DateTime _ExpectedDate;

        public double _Remaining;
        public string _Note;
        public string _ReferenceNumber;
        /// <summary>
        /// Opaque user-field bytes, streamed as they are under header bit 32 and reset to null on
        /// load when that bit is clear.
        /// </summary>
        protected byte[] _CustomFields;
        protected TableFieldDataRow userFields;

        /// <summary>
        /// When non-null on save, the records are written along with their count and each record's
        /// number; on load the array itself is read back only from streams of version 10 or later.
        /// </summary>
        public InvSerieBatch[] InvoiceSerieBatchLst;

        // all properties to easy get / set the flags
        public bool _NoItemUpdate => (_Flags & 1) != 0; // ReadOnly
        /// <summary>
        /// The low three bits (1, 2, 4) have getters only, so they change only through _Flags
        /// directly or through a load.
        /// </summary>
        public bool _Imported => (_Flags & 2) != 0; // ReadOnly
        public bool _CostRestated => (_Flags & 4) != 0;  // ReadOnly
        /// <summary>
        /// Each settable flag clears its bit and then ORs it back in when true; e.g. _Flags 5 with
        /// _PartOfBOM = true becomes (5 &amp; ~8) | 8 = 13, and setting it false again gives 5.
        /// </summary>
        public bool _PartOfBOM
        {
            get => (_Flags & 8) != 0; // R/W
            set => _Flags = (byte)((_Flags & ~8) | (value ? 8 : 0));
        }
        public bool _ShowBOMPart
        {
            get => (_Flags & 16) != 0; // R/W
            set => _Flags = (byte)((_Flags & ~16) | (value ? 16 : 0));
        }
        public bool _HasSeriaBatch
        {
            get => (_Flags & 32) != 0; // R/W
            set => _Flags = (byte)((_Flags & ~32) | (value ? 32 : 0));
        }
        public bool _Subtotal
        {
            get => (_Flags & 64) != 0; // R/W
            set => _Flags = (byte)((_Flags & ~64) | (value ? 64 : 0));
        }
        /// <summary>
        /// Bit 128 is the rounding switch that the amount methods below pass to GLVat.Round.
        /// </summary>
        public bool _RoundTo100
        {
            get => (_Flags & 128) != 0; // R/W
            set => _Flags = (byte)((_Flags & ~128) | (value ? 128 : 0));
        }

        public Type BaseEntityType()
        {
            return typeof(DCInvoiceTrans);
        }

        /// <summary>
        /// saveFields always writes the newest layout (tagged quantity, variant count, batch list),
        /// which loadFields reads from version 12 on.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            // Returns 12 whatever the client API version, which is also the highest version
            // loadFields accepts.
            return 12;
        }

        public int ClassId()
        {
            return CLASSID;
        }

        /// <summary>
        /// Lines with a line number compare by that number alone, so two separate objects with the
        /// same number are equal; when both numbers are zero, a line equals only itself.
        /// </summary>
        public override bool Equals(object obj)
        {
            var tra = obj as DCInvoiceTrans;
            if (tra != null && (tra._LineNumber != 0 || _LineNumber != 0))
                return _LineNumber == tra._LineNumber;
            return this == tra;
        }

        public override int GetHashCode()
        {
            // Matches Equals: equal numbered lines share a number, and unnumbered lines all hash
            // to 0 and fall back to reference equality.
            return _LineNumber;
        }

        /// <summary>
        /// The header goes first, then the optional fields in an order that loadFields mirrors.
        /// Reordering a write, or adding one without a matching read, shifts every later field for
        /// the reader.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // The previous line written on this writer. When present, the key and dimension fields
            // are flagged only if they differ, and loadFields copies the unflagged ones from its
            // own previous line.
            var cli = w.clientParm as DCInvoiceTrans;
            long hdr;
            if (cli != null)
            {
                hdr = 0;
                if (_Item != cli._Item)
                    hdr |= 1L << 0;
                if (_DCAccount != cli._DCAccount)
                    hdr |= 1L << 1;
                if (_Vat != cli._Vat)
                    hdr |= 1L << 2;
                if (_Date != cli._Date)
                    hdr |= 1L << 3;
                if (_InvoiceRowId != cli._InvoiceRowId)
                    hdr |= 1L << 6;
                if (!StreamingManager.equal(_Text, cli._Text))
                    hdr |= 1L << 7;
                if (_DiscountPct != cli._DiscountPct)
                    hdr |= 1L << 10;
                if (_Currency != cli._Currency)
                    hdr |= 1L << 11;
                if (_EndDiscountPct != cli._EndDiscountPct)
                    hdr |= 1L << 13;
                if (_Unit != cli._Unit)
                    hdr |= 1L << 21;
                // Warehouse (bit 15) and variants (bit 14) are never compared with the previous
                // line, so both are always written in delta mode.
                hdr |= (1L << 14) | (1L << 15);
                if (_Dim1 != cli._Dim1)
                    hdr |= 1L << 22;
                if (_Dim2 != cli._Dim2)
                    hdr |= 1L << 23;
                if (_Dim3 != cli._Dim3)
                    hdr |= 1L << 24;
                if (_Dim4 != cli._Dim4)
                    hdr |= 1L << 25;
                if (_Dim5 != cli._Dim5)
                    hdr |= 1L << 26;
                if (_Employee != cli._Employee)
                    hdr |= 1L << 27;
                if (_Project != cli._Project)
                    hdr |= 1L << 33;
                if (_Flags != cli._Flags)
                    hdr |= 1L << 36;
                }
            else
            {
                // For the first line on this writer there is nothing to copy from, so a fixed mask
                // flags the full set of always-sent fields; the project is added only when it has
                // a value.
                hdr = 0x100FE0FCFFL;
                if (Streaming.HasValue(_Project))
                    hdr |= 1L << 33;
                // Fills a missing movement type from the type code of the concrete class, which
                // changes the object being saved.
                if (_MovementType == 0)
                    _MovementType = __DCType();
            }

            // Whole quantities use the compact integer form (bit 8) and others a double (bit 9).
            // For example, 3 sets bit 8 and 2.5 sets bit 9; no value sets neither, and the loader
            // then leaves _Qty as it was.
            if (Streaming.HasValue(_Qty))
            {
                if (!StreamingManager.HasDecimals(_Qty))
                    hdr |= 1L << 8;
                else
                    hdr |= 1L << 9;
            }
            if (Streaming.HasValue(_PriceVatPart))
                hdr |= 1L << 16;

            // Fields added in later stream versions are flagged only when the target version knows
            // them, so an older reader never meets their bits.
            if (SaveVersion >= 5)
            {
                if (Streaming.HasValue(_DateOnOrder))
                    hdr |= 1L << 17;
                if (Streaming.HasValue(_Week))
                    hdr |= 1L << 18;
                if (Streaming.HasValue(_AmountEntered))
                    hdr |= 1L << 19;
            }

            if (SaveVersion >= 7)
            {
                if (Streaming.HasValue(_AmountEnteredCur))
                    hdr |= 1L << 20;
                if (_Note != null)
                    hdr |= 1L << 28;
                if (Streaming.HasValue(_ExpectedDate))
                    hdr |= 1L << 31;
                if (InvoiceSerieBatchLst != null)
                    hdr |= 1L << 29;
                if (_CustomFields != null)
                    hdr |= 1L << 32;
                // A non-zero price is flagged so it is written multiplied by 1000 below; a zero
                // price is still written, just unscaled.
                if (_Price != 0)
                    hdr |= 1L << 34;
                if (_PriceCur != 0)
                    hdr |= 1L << 35;
                if (Streaming.HasValue(_Remaining))
                    hdr |= 1L << 37;
                if (_QtyOrdered != 0)
                    hdr |= 1L << 38;
                if (_QtyInvoiced != 0)
                    hdr |= 1L << 39;
                if (_UserItemNumber != null)
                    hdr |= 1L << 40;
                if (_ReferenceNumber != null)
                    hdr |= 1L << 42;

                if (Streaming.HasValue(_Discount))
                    hdr |= 1L << 43;
            }

            StreamingManager.writeNum(hdr, w);
            if ((hdr & (1L << 8)) != 0)
                StreamingManager.writeNum((long)Streaming.GetValueOrDefault(_Qty), w);
            else if ((hdr & (1L << 9)) != 0)
                StreamingManager.writeDouble(Streaming.GetValueOrDefault(_Qty), w);
            if ((hdr & (1L << 36)) != 0)
                w.write((byte)_Flags);
            if ((hdr & (1L << 11)) != 0)
                w.writeByte(Streaming.GetValueOrDefault(_Currency));
            if ((hdr & (1L << 10)) != 0)
                Streaming.writeMoney(Streaming.GetValueOrDefault(_DiscountPct), w);
            if ((hdr & (1L << 13)) != 0)
                Streaming.writeMoney(Streaming.GetValueOrDefault(_EndDiscountPct), w);
            if ((hdr & (1L << 16)) != 0)
                Streaming.writeMoney(Streaming.GetValueOrDefault(_PriceVatPart), w);
            if ((hdr & (1L << 17)) != 0)
                Streaming.writeSmallDate(Streaming.GetValueOrDefault(_DateOnOrder), w);
            if ((hdr & (1L << 18)) != 0)
                w.write(Streaming.GetValueOrDefault(_Week));
            if ((hdr & (1L << 19)) != 0)
                Streaming.writeMoney(Streaming.GetValueOrDefault(_AmountEntered), w);
            if ((hdr & (1L << 20)) != 0)
                Streaming.writeMoney(Streaming.GetValueOrDefault(_AmountEnteredCur), w);
            if ((hdr & (1L << 43)) != 0)
                Streaming.writeMoney(Streaming.GetValueOrDefault(_Discount), w);

            // The currency price has no presence bit. It is written whenever the line has a
            // currency, and the loader makes the same choice from the currency it has just read,
            // so currency must stay ahead of this in both methods.
            if (_Currency > 0)
            {
                // Scaled by 1000 when bit 35 is set; e.g. 12.345 goes out as 12345, and the loader
                // passes 1000 to readMoney for the same bit.
                if ((hdr & (1L << 35)) != 0)
                    Streaming.writeMoney(_PriceCur * 1000, w);
                else
                    Streaming.writeMoney(_PriceCur, w);
            }
            if ((hdr & (1L << 0)) != 0)
                Streaming.writeString(_Item, w);
            if ((hdr & (1L << 1)) != 0)
                Streaming.writeString(_DCAccount, w);
            if ((hdr & (1L << 2)) != 0)
                Streaming.writeString(_Vat, w);
            if ((hdr & (1L << 15)) != 0)
            {
                // An empty warehouse goes out as one null string with no location; the loader
                // reads a location only when the warehouse it reads back is non-null.
                if (!string.IsNullOrEmpty(_Warehouse))
                {
                    Streaming.writeString(_Warehouse, w);
                    Streaming.writeString(_Location, w);
                }
                else
                    Streaming.writeString(null, w);
            }
            if ((hdr & (1L << 14)) != 0)
            {
                // The count is the position of the highest set variant, so gaps are kept: with
                // only variants 1 and 3 set, the count is 3 and variant 2 is written as null.
                int variants;
                if (_Variant5 != null)
                    variants = 5;
                else if (_Variant4 != null)
                    variants = 4;
                else if (_Variant3 != null)
                    variants = 3;
                else if (_Variant2 != null)
                    variants = 2;
                else if (_Variant1 != null)
                    variants = 1;
                else
                    variants = 0;
                w.write((byte)variants);
                if (variants >= 1)
                {
                    Streaming.writeString(_Variant1, w);
                    if (variants >= 2)
                    {
                        Streaming.writeString(_Variant2, w);
                        if (variants >= 3)
                        {
                            Streaming.writeString(_Variant3, w);
                            if (variants >= 4)
                            {
                                Streaming.writeString(_Variant4, w);
                                if (variants >= 5)
                                    Streaming.writeString(_Variant5, w);
                            }
                        }
                    }
                }
            }
            if ((hdr & (1L << 27)) != 0)
                Streaming.writeString(_Employee, w);
            if ((hdr & (1L << 22)) != 0)
                Streaming.writeString(_Dim1, w);
            if ((hdr & (1L << 23)) != 0)
                Streaming.writeString(_Dim2, w);
            if ((hdr & (1L << 24)) != 0)
                Streaming.writeString(_Dim3, w);
            if ((hdr & (1L << 25)) != 0)
                Streaming.writeString(_Dim4, w);
            if ((hdr & (1L << 26)) != 0)
                Streaming.writeString(_Dim5, w);
            if ((hdr & (1L << 33)) != 0)
                Streaming.writeString(_Project, w);

            if ((hdr & (1L << 21)) != 0)
                w.write((byte)_Unit);
            if ((hdr & (1L << 3)) != 0)
                Streaming.writeSmallDate(_Date, w);
            if ((hdr & (1L << 6)) != 0)
                w.writeNum(_InvoiceRowId);
            if ((hdr & (1L << 7)) != 0)
                Streaming.writeString(_Text, w);

            if ((hdr & (1L << 28)) != 0)
                Streaming.writeString(_Note, w);

            if ((hdr & (1L << 29)) != 0)
            {
                // The full batch records go first, then the count and each record's _Number;
                // loadFields reads them in that order but puts the numbers into
                // _SerieBatchNumbers.
                w.ToStream(InvoiceSerieBatchLst, false);
                StreamingManager.writeNum(InvoiceSerieBatchLst.Count(), w);
                foreach (var rec in InvoiceSerieBatchLst)
                    Streaming.writeString(rec._Number, w);
            }
            if ((hdr & (1L << 31)) != 0)
                Streaming.writeSmallDate(_ExpectedDate, w);
            if ((hdr & (1L << 32)) != 0)
                Streaming.writeBytes(_CustomFields, w);

            // Line number, cost value and price have no header bits and are written for every
            // line.
            StreamingManager.writeNum(_LineNumber, w);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_CostValue), w);
            if ((hdr & (1L << 34)) != 0)
                Streaming.writeMoney(_Price * 1000, w);
            else
                Streaming.writeMoney(_Price, w);

            if ((hdr & (1L << 37)) != 0)
                StreamingManager.writeDouble(Streaming.GetValueOrDefault(_Remaining), w);
            if ((hdr & (1L << 38)) != 0)
                StreamingManager.writeDouble(_QtyOrdered, w);
            if ((hdr & (1L << 39)) != 0)
                StreamingManager.writeDouble(_QtyInvoiced, w);
            if ((hdr & (1L << 40)) != 0)
                w.write(_UserItemNumber);
            if ((hdr & (1L << 42)) != 0)
                w.write(_ReferenceNumber);

            // Becomes the comparison base for the next line written on this writer.
            w.clientParm = this;
        }

        /// <summary>
        /// Needs the same previous-line state the writer used. Fields whose bit is clear are copied
        /// from r.clientParm, while fields with no such fallback (quantity, VAT part, dates, week,
        /// entered amounts, discount, note, remaining) keep whatever this object already held.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Streams outside versions 1 to 12 are rejected before anything is read.
            if (SavedWithVersion < 1 || SavedWithVersion > 12)
                VersionException.Exit(this, SavedWithVersion);
            // Taken straight from the reader, so it skips the write-once rule of the CompanyId
            // setter.
            _CompanyId = r.CompanyId;
            var cli = r.clientParm as DCInvoiceTrans;

            var hdr = r.readNum();
            if ((hdr & (1L << 8)) != 0)
                _Qty = r.readNum();
            else if ((hdr & (1L << 9)) != 0)
            {
                // Version 12 changed the double encoding, so the read method has to match the
                // version that wrote the line.
                if (SavedWithVersion >= 12)
                    _Qty = StreamingManager.readDouble(r);
                else
                    _Qty = r.readDouble();
            }
            if ((hdr & (1L << 36)) != 0)
                _Flags = r.readByte();
            else
                _Flags = cli._Flags;
            if ((hdr & (1L << 11)) != 0)
                _Currency = Streaming.readByteNull(r);
            else
                _Currency = cli._Currency;
            if ((hdr & (1L << 10)) != 0)
                _DiscountPct = Streaming.readMoney16Null(r);
            else
                _DiscountPct = cli._DiscountPct;
            if ((hdr & (1L << 13)) != 0)
                _EndDiscountPct = Streaming.readMoney16Null(r);
            else
                _EndDiscountPct = cli._EndDiscountPct;
            if ((hdr & (1L << 16)) != 0)
                _PriceVatPart = Streaming.readMoney32Null(r);
            if ((hdr & (1L << 17)) != 0)
                _DateOnOrder = Streaming.readSmallDateNull(r);
            if ((hdr & (1L << 18)) != 0)
                _Week = Streaming.readByteNull(r);
            if ((hdr & (1L << 19)) != 0)
                _AmountEntered = Streaming.readMoneyNull(r);
            if ((hdr & (1L << 20)) != 0)
                _AmountEnteredCur = Streaming.readMoneyNull(r);
            if ((hdr & (1L << 43)) != 0)
                _Discount = Streaming.readMoney32Null(r);
            if (_Currency > 0)
            {
                if ((hdr & (1L << 35)) != 0)
                    _PriceCur = Streaming.readMoney(r, 1000);
                else
                    _PriceCur = Streaming.readMoney(r);
            }

            if ((hdr & (1L << 0)) != 0)
                _Item = Streaming.ReadKeyStr(r, typeof(InvItem));
            else
                _Item = cli._Item;
            if ((hdr & (1L << 1)) != 0)
                _DCAccount = r.readString();
            else
                _DCAccount = cli._DCAccount;
            if ((hdr & (1L << 2)) != 0)
                _Vat = Streaming.ReadKeyStr(r, typeof(GLVat));
            else
                _Vat = cli._Vat;
            if ((hdr & (1L << 15)) != 0)
            {
                _Warehouse = Streaming.ReadKeyStr(r, typeof(InvWarehouse));
                if (_Warehouse != null)
                    _Location = r.readString();
            }
            else
            {
                _Warehouse = cli._Warehouse;
                _Location = cli._Location;
            }
            if ((hdr & (1L << 14)) != 0)
            {
                int variants;
                // Streams before version 12 carry no count byte and always hold exactly two
                // variants.
                if (SavedWithVersion >= 12)
                    variants = r.readByte();
                else
                    variants = 2;
                if (variants >= 1)
                {
                    _Variant1 = Streaming.ReadKeyStr(r, typeof(InvVariant1));
                    if (variants >= 2)
                    {
                        _Variant2 = Streaming.ReadKeyStr(r, typeof(InvVariant2));
                        if (variants >= 3)
                        {
                            _Variant3 = Streaming.ReadKeyStr(r, typeof(InvVariant3));
                            if (variants >= 4)
                            {
                                _Variant4 = Streaming.ReadKeyStr(r, typeof(InvVariant4));
                                if (variants >= 5)
                                    _Variant5 = Streaming.ReadKeyStr(r, typeof(InvVariant5));
                            }
                        }
                    }
                }
            }
            else
            {
                _Variant1 = cli._Variant1; _Variant2 = cli._Variant2; _Variant3 = cli._Variant3; _Variant4 = cli._Variant4; _Variant5 = cli._Variant5;
            }
            if ((hdr & (1L << 27)) != 0)
                _Employee = r.readString();
            else
                _Employee = cli._Employee;
            if ((hdr & (1L << 22)) != 0)
                _Dim1 = r.readString();
            else
                _Dim1 = cli._Dim1;
            if ((hdr & (1L << 23)) != 0)
                _Dim2 = r.readString();
            else
                _Dim2 = cli._Dim2;
            if ((hdr & (1L << 24)) != 0)
                _Dim3 = r.readString();
            else
                _Dim3 = cli._Dim3;
            if ((hdr & (1L << 25)) != 0)
                _Dim4 = r.readString();
            else
                _Dim4 = cli._Dim4;
            if ((hdr & (1L << 26)) != 0)
                _Dim5 = r.readString();
            else
                _Dim5 = cli._Dim5;
            // Only the project checks for a previous line, because the first line sets bit 33 only
            // when a project exists.
            if ((hdr & (1L << 33)) != 0)
                _Project = Streaming.ReadKeyStr(r, typeof(Project));
            else if (cli != null)
                _Project = cli._Project;

            if ((hdr & (1L << 21)) != 0)
                _Unit = (Torlatec.DataModel.ItemUnit)r.readByte();
            else
                _Unit = cli._Unit;
            userFields = null;

            if ((hdr & (1L << 3)) != 0)
                _Date = Streaming.readSmallDate(r);
            else
                _Date = cli._Date;
            if ((hdr & (1L << 6)) != 0)
                _InvoiceRowId = (int)r.readNum();
            else
                _InvoiceRowId = cli._InvoiceRowId;
            if ((hdr & (1L << 7)) != 0)
                _Text = r.readString();
            else
                _Text = cli._Text;

            if ((hdr & (1L << 28)) != 0)
                _Note = r.readString();

            if ((hdr & (1L << 29)) != 0)
            {
                // Streams older than version 10 hold only the count and the numbers, with no batch
                // records before them.
                if (SavedWithVersion >= 10)
                    InvoiceSerieBatchLst = (InvSerieBatch[])r.ToArray(typeof(InvSerieBatch));
                var cnt = (int)r.readNum();
                _SerieBatchNumbers = new List<string>(cnt);
                // The pre-decrement loop reads exactly cnt strings; a count of 0 reads none and
                // leaves an empty list.
                while ((--cnt) >= 0)
                    _SerieBatchNumbers.Add(r.readString());
            }
            if ((hdr & (1L << 31)) != 0)
                _ExpectedDate = Streaming.readSmallDateNull(r);

            if ((hdr & (1L << 32)) != 0)
                _CustomFields = Streaming.readBytes(r);
            else
                _CustomFields = null;

            // Read unconditionally, mirroring the three fixed writes at the end of saveFields.
            _LineNumber = (int)r.readNum();
            _CostValue = Streaming.readMoneyNull(r);
            if ((hdr & (1L << 34)) != 0)
                _Price = Streaming.readMoney(r, 1000);
            else
                _Price = Streaming.readMoney(r);

            if ((hdr & (1L << 37)) != 0)
                _Remaining = StreamingManager.readDouble(r);
            // Unlike most optional fields, these last four reset to zero or null when their bit is
            // clear instead of keeping old values.
            if ((hdr & (1L << 38)) != 0)
                _QtyOrdered = StreamingManager.readDouble(r);
            else
                _QtyOrdered = 0;
            if ((hdr & (1L << 39)) != 0)
                _QtyInvoiced = StreamingManager.readDouble(r);
            else
                _QtyInvoiced = 0;
            if ((hdr & (1L << 40)) != 0)
                _UserItemNumber = r.readString();
            else
                _UserItemNumber = null;
            if ((hdr & (1L << 42)) != 0)
                _ReferenceNumber = r.readString();
            else
                _ReferenceNumber = null;
            r.clientParm = this;
        }

        /// <summary>
        /// Get NetAmount of the invoice lines
        /// </summary>
        public double _NetAmount()
        {
            double amount;

            // The per-unit discount is in currency, so when there is a currency price it is
            // applied as a fraction of that price. For example, Price 100, Qty 2, Discount 10 and
            // PriceCur 200 give 100 * 2 * (1 - 10/200) = 190.
            if (_Discount != 0)
            {
                if (_PriceCur != 0)
                    amount = _Price * _Qty * (1 - _Discount / _PriceCur);
                else
                    amount = (_Price - _Discount) * _Qty;
            }
            else
                amount = _Price * _Qty;

            if (amount != 0)
            {
                // Line discount and end discount are applied together. For example, 190 with 10%
                // and 5% gives 190 * 90 * 95 / 10000 = 162.45, which is then rounded according to
                // the RoundTo100 flag.
                if (_DiscountPct != 0 || _EndDiscountPct != 0)
                    amount = amount * (100 - _DiscountPct) * (100 - _EndDiscountPct) / 10000;

                return GLVat.Round(amount, (_Flags & 128) != 0);
            }
            // A zero price total falls back to the entered amount, reduced only by the end
            // discount; e.g. 200 with a 5% end discount gives Round(190).
            if (_EndDiscountPct == 0)
                return _AmountEntered;

            return GLVat.Round(_AmountEntered * (100 - _EndDiscountPct) / 100, (_Flags & 128) != 0);
        }

        /// <summary>
        /// Gross line amount. It starts like _NetAmount but adds the VAT part and applies only the
        /// line discount percent, not the end discount.
        /// </summary>
        public double _InvoiceAmount()
        {
            double amount;

            if(_Discount!=0)
            {
                if(_PriceCur!=0)
                    amount = _Price * _Qty * (1 - _Discount/ _PriceCur);
                else
                    amount = (_Price - _Discount) * _Qty;
            }
            else
                amount = _Price * _Qty;

            if (amount != 0)
            {
                // The VAT part is added per unit before multiplying by quantity; e.g. Price 100,
                // VAT part 25, Qty 2 and no discounts give 250.
                if(_PriceVatPart !=0)
                {
                    if (_PriceCur != 0)
                        amount = (_Price * (1 - _Discount / _PriceCur) + _PriceVatPart) * _Qty;
                    else
                        amount = (_Price + _PriceVatPart - _Discount) * _Qty;
                }
                if (_DiscountPct != 0)
                    amount = amount * (100 - _DiscountPct) / 100;
                
                return GLVat.Round(amount, (_Flags & 128) != 0);
            }
            // The fallback adds the VAT part once to the entered amount, not once per unit.
            return _AmountEntered + _PriceVatPart;
        }

        /// <summary>
        /// Currency counterpart: the discount is subtracted from the currency price directly,
        /// because it is already in currency.
        /// </summary>
        public double _InvoiceAmountCur()
        {
            if (_PriceCur != 0)
            {
                var amount = (_PriceCur - _Discount) * _Qty;
                if (amount != 0)
                {
                    if(_PriceVatPart !=0)
                        amount = (_PriceCur + _PriceVatPart - _Discount) * _Qty;
                    if (_DiscountPct != 0)
                        amount = amount * (100 - _DiscountPct) / 100;

                    return GLVat.Round(amount, (_Flags & 128) != 0);
                }
            }
            // Reached when there is no currency price or when its total is zero.
            return _AmountEnteredCur + _PriceVatPart;
        }

        /// <summary>
        /// Get the invoice amount of the order line.
        /// </summary>
        public double _Amount
        {
            get
            {
                double amount;
                // Same price-and-discount start as _NetAmount, but only the line discount percent
                // is applied afterwards.
                if(_Discount != 0)
                {
                    if (_PriceCur != 0)
                        amount = _Price * _Qty * (1 - _Discount / _PriceCur);
                    else
                        amount = (_Price - _Discount) * _Qty;
                }
                else
                    amount = _Price * _Qty;
                if (amount != 0)
                {
                    if (_DiscountPct != 0)
                        amount = amount * (100 - _DiscountPct) / 100;

                    return GLVat.Round(amount, (_Flags & 128) != 0);
                }

                // With a currency set, a zero price total gives 0 rather than the entered amount;
                // _AmountCur returns the currency entered amount in that case.
                if (_Currency != 0)
                    return 0;

                return _AmountEntered;
            }
        }

        /// <summary>
        /// Get the invoice amount of the order line.
        /// </summary>
        public double _AmountCur
        {
            get
            {
                if (_PriceCur != 0)
                {
                    double amount = (_PriceCur - _Discount) * _Qty;
                    if (amount != 0)
                    {
                        if (_DiscountPct != 0)
                            amount = amount * (100 - _DiscountPct) / 100;

                        // Rounded without the RoundTo100 flag, unlike the amounts in the home
                        // currency.
                        return GLVat.Round(amount);
                    }
                }

                // Mirror of _Amount: without a currency there is no currency entered amount to
                // fall back to.
                if (_Currency == 0)
                    return 0;

                return _AmountEnteredCur;
            }
        }

        /// <summary>
        /// Get the invoice amount net of the order line.
        /// </summary>
        public double _AmountNet
        {
            get
            {
                // Applies the end discount to the already rounded _Amount and rounds again; e.g.
                // 180 with 5% gives 171.
                if (_EndDiscountPct != 0)
                    return GLVat.Round((100 - _EndDiscountPct) * _Amount / 100, (_Flags & 128) != 0);
                return _Amount;
            }
        }

        /// <summary>
        /// Get the invoice amount net of the order line.
        /// </summary>
        public double _AmountCurNet
        {
            get
            {
                // Uses the flag-free rounding, like _AmountCur.
                if (_EndDiscountPct != 0)
                    return GLVat.Round((100 - _EndDiscountPct) * _AmountCur / 100);
                return _AmountCur;
            }
        }


        #region DebtorQuery
        /// <summary>
        /// Takes effect only while the id is still 0; later assignments are ignored.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        /// <summary>
        /// Type code that saveFields uses to fill an unset movement type; this base returns 0, and
        /// the order classes below each return their own code from 1 to 7.
        /// </summary>
        public virtual byte __DCType()
        {
            return 0;
        }
        #endregion

        public DCInvoiceTrans() { }
        
        /// <summary>
        /// Null for currency 0; otherwise the stored byte cast to the enum.
        /// </summary>
        public Currencies? CurrencyEnum
        {
            get
            {
                if (_Currency > 0)
                    return (Currencies)_Currency;
                return null;
            }
        }

        public long _MarkingId { get { return ((long)SmallDate.Pack(_Date) << 32) + _LineNumber; } }
    }

    /// <summary>
    /// Each order class pairs a class id with a type code and the master entity type returned by
    /// GetMaster; here the code is 7 and the master is Creditor.
    /// </summary>
    public class InvTransferOrder : DCOrder, TorlatecChildEntity
    {
        public const int CLASSID = 381;

        public override byte __DCType()
        {
            return 7;
        }

        public Type BaseEntityType()
        {
            return typeof(InvTransferOrder);
        }
        public Type GetMaster()
        {
            return typeof(Creditor);
        }
    }

    /// <summary>
    /// Same pattern, with type code 6 and Project as master.
    /// </summary>
    public class ProjectInvoiceProposal : DCOrder, TorlatecChildEntity
    {
        public const int CLASSID = 203;

        public override byte __DCType()
        {
            return 6;
        }

        public Type BaseEntityType()
        {
            return typeof(ProjectInvoiceProposal);
        }
        public Type GetMaster()
        {
            return typeof(Project);
        }
    }
    /// <summary>
    /// Type code 5, also mastered by Project.
    /// </summary>
    public class ProjectReservation : DCOrder, TorlatecChildEntity
    {
        public const int CLASSID = 204;

        public override byte __DCType()
        {
            return 5;
        }

        public Type BaseEntityType()
        {
            return typeof(ProjectReservation);
        }
        public Type GetMaster()
        {
            return typeof(Project);
        }
    }
    /// <summary>
    /// Type code 4, with the item type as master.
    /// </summary>
    public class ProductionOrder : DCOrder, TorlatecChildEntity
    {
        public const int CLASSID = 205;

        public override byte __DCType()
        {
            return 4;
        }

        public Type BaseEntityType()
        {
            return typeof(ProductionOrder);
        }
        public Type GetMaster()
        {
            return typeof(InvItem);
        }
    }

    /// <summary>
    /// Type code 3, mastered by Debtor.
    /// </summary>
    public class DebtorOffer : DCOrder, TorlatecChildEntity
    {
        public const int CLASSID = 73;

        public override byte __DCType()
        {
            return 3;
        }

        public Type BaseEntityType()
        {
            return typeof(DebtorOffer);
        }
        public Type GetMaster()
        {
            return typeof(Debtor);
        }
    }

    /// <summary>
    /// Type code 2, mastered by Creditor.
    /// </summary>
    public class CreditorOrder : DCOrder, TorlatecChildEntity
    {
        public const int CLASSID = 72;

        public override byte __DCType()
        {
            return 2;
        }

        public Type BaseEntityType()
        {
            return typeof(CreditorOrder);
        }
        public Type GetMaster()
        {
            return typeof(Creditor);
        }
    }

    /// <summary>
    /// Type code 1, mastered by Debtor.
    /// </summary>
    public class DebtorOrder : DCOrder, TorlatecChildEntity
    {
        public const int CLASSID = 71;

        public override byte __DCType()
        {
            return 1;
        }

        public Type BaseEntityType()
        {
            return typeof(DebtorOrder);
        }
        public Type GetMaster()
        {
            return typeof(Debtor);
        }
    }
}
