/*
 * Converts a row of user-defined field values, kept in _data as one object per column, to and from
 * a compact byte form. The form is a leading byte of 16, the column count, and then for each
 * column a type tag followed by its value, with tag 0 for an empty column. Decoding uses the
 * company's field definitions to turn each tag into the value the field expects and resolves
 * reference row ids to key strings. It also reuses each field's LastValue, so equal values in
 * successive rows share one object. Encoding has two paths: one follows the field types and can
 * store references as row ids, the other follows each value's runtime type when no definitions are
 * given. Zero, false and empty text are written as empty columns and decode as null.
 */
using System;
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.ClientTools.DataModel;

namespace Torlatec.DataModel
{
    public partial class TableFieldDataRow : TableFieldDataRowBase
    {
        public static bool NoSaveRowId;

        public static TableField[] GetFieldDef(int CompanyId, int TableId)
        {
            // A company id of 0 falls back to Company.LastCompany. An unknown company yields null
            // definitions, and decoding then uses the buffer's own column count.
            if (CompanyId == 0)
                return (Company.LastCompany?.GetUserField(TableId));
            else
                return (Company.Get(CompanyId)?.GetUserField(TableId));
        }

        public TableFieldDataRow(byte[] buf, int CompanyId, int TableId)
        {
            // A null buffer leaves _data unchanged.
            if (buf != null)
                UnpackFields(buf, GetFieldDef(CompanyId, TableId));
        }

        /// <summary>
        /// Keeps a reference to the given array without copying it, so later changes to that array
        /// show in this row.
        /// </summary>
        public TableFieldDataRow(object[] Values)
        {
            _data = Values;
        }

        /// <summary>
        /// Replaces _data with the decoded columns. The result is null when the buffer does not
        /// start in this format.
        /// </summary>
        void UnpackFields(byte[] buf, TableField[] Fields)
        {
            _data = UnpackFieldsObject(Fields, buf);
        }

        /// <summary>
        /// Returns null for a null buffer or a wrong header. Otherwise the array has one slot per
        /// field definition, or one per stored column when no definitions are given.
        /// </summary>
        public static object[] UnpackFieldsObject(TableField[] Fields, byte[] buf)
        {
            if (buf == null)
                return null;

            var stream = new Unistream(buf);
            int b = stream.readByte();
            // Both packers below write 16 as the first byte.
            if (b != 16)
                return null;
            int CompanyId = 0;
            object[] Columns;
            // With definitions, the stored count is cut to the number of fields. A buffer of 8
            // columns read with 5 fields decodes only the first 5; read with 7 fields, columns 6
            // and 7 stay null.
            var count = (int)stream.readNum();
            if (Fields != null)
            {
                Columns = new object[Fields.Length];
                if (count > Fields.Length)
                    count = Fields.Length;
                // Reference lookups for every column use the company of the first field.
                if (count > 0)
                    CompanyId = Fields[0].CompanyId;
            }
            else
                Columns = new object[count];
            // Any exception inside the loop is caught, and the columns decoded up to that point
            // are returned.
            try
            {
                TableField fld = null;
                // Stays 255 when there are no definitions, so none of the typed branches below
                // match and values are boxed as read.
                int FieldType = 255;
                double d; float f; long l; string s; DateTime dt;
                // The field's cached previous value; a matching read returns this same object.
                object lastValue = null;
                for (int i = 0; i < count; i++)
                {
                    // Tag 0 leaves the column null. A negative result ends decoding and leaves the
                    // remaining columns null.
                    b = stream.readByteCheck();
                    if (b == 0)
                        continue;
                    if (b < 0)
                        break;
                    if (Fields != null)
                    {
                        // Definitions and stored columns are matched by position.
                        fld = Fields[i];
                        lastValue = fld.LastValue;
                        FieldType = fld.fieldtype;
                    }
                    object o;
                    switch (b)
                    {
                        case StreamingType.String:
                            s = stream.readString(lastValue as string);
                            // A string such as "#42" in a reference field is a row id that did not
                            // resolve when it was written. If row 42 is found now, the column
                            // holds that row's key string instead.
                            if (fld != null && fld._RefTable != null && s != null && s.Length > 1 && s[0] == '#')
                            {
                                fld.SetTableType();
                                if (fld._RefTableType != typeof(object))
                                {
                                    l = s.ToInt(1);
                                    if (l > 0)
                                    {
                                        var Ref = ClientHelper.GetRefForceLoad(CompanyId, fld._RefTableType, (int)l);
                                        if (Ref != null)
                                        {
                                            o = Ref.KeyStr;
                                            break;
                                        }
                                    }
                                }
                            }
                            // String and enum fields keep the text as LastValue, which is passed
                            // to readString for the next row.
                            if (FieldType == DataType.String || FieldType == DataType.Enum)
                                fld.LastValue = s;
                            o = s;
                            break;
                        case StreamingType.Enum:
                            // Enum tags need a field definition to build the instance.
                            o = fld.GetInstance(stream);
                            break;
                        case StreamingType.EnumInt:
                            o = fld.GetInstance((int)stream.readNum());
                            // b is compared with FieldType after the switch; relabelling it as
                            // Enum marks the value as already converted.
                            b = StreamingType.Enum;
                            break;
                        case StreamingType.TrueFlag:
                            o = IdObject.get(true);
                            break;
                        case StreamingType.Money:
                            // Money holds hundredths as an integer: a stored 1250 reads as 12.5.
                            d = stream.readNum() / 100d;
                            if (FieldType == DataType.Money || FieldType == DataType.Amount)
                            {
                                // If the value equals the field's LastValue, the cached object is
                                // reused; otherwise the newly boxed value becomes the new
                                // LastValue.
                                if (lastValue != null && (double)lastValue == d)
                                    o = lastValue;
                                else
                                    fld.LastValue = o = IdObject.get(d);
                            }
                            else
                                o = IdObject.get(d);
                            break;
                        case StreamingType.Int:
                        case StreamingType.Integer:
                            l = stream.readNum();
                            // Integer tags are cached the same way as money.
                            if (FieldType == DataType.Int || FieldType == DataType.Integer)
                            {
                                if (lastValue != null && (long)lastValue == l)
                                    o = lastValue;
                                else
                                    fld.LastValue = o = IdObject.get(l);
                            }
                            else if (FieldType == DataType.Enum)
                            {
                                // In an enum field an integer is the enum's index, as the typed
                                // packer writes it when the company saves row ids for references.
                                o = fld.GetInstance((int)l);
                                b = StreamingType.Enum;
                            }
                            else
                                o = IdObject.get(l);
                            break;
                        case StreamingType.Amount:
                            // Amount holds the full double; the packers use it for values that are
                            // not whole hundredths.
                            d = stream.readDouble();
                            if (FieldType == DataType.Amount || FieldType == DataType.Money)
                            {
                                if (lastValue != null && (double)lastValue == d)
                                    o = lastValue;
                                else
                                    fld.LastValue = o = IdObject.get(d);
                            }
                            else
                                o = IdObject.get(d);
                            break;
                        case StreamingType.Float:
                            // Floats are cached only for float fields.
                            f = stream.readSingle();
                            if (FieldType == DataType.Float)
                            {
                                if (lastValue != null && (float)lastValue == f)
                                    o = lastValue;
                                else
                                    fld.LastValue = o = IdObject.get(f);
                            }
                            else
                                o = IdObject.get(f);
                            break;
                        case StreamingType.Date:
                            // Date holds only a day, in small-date form.
                            dt = StreamingManager.readSmallDate(stream);
                            if (FieldType == DataType.Date || FieldType == DataType.DateTime)
                            {
                                if (lastValue != null && (DateTime)lastValue == dt)
                                    o = lastValue;
                                else
                                    fld.LastValue = o = IdObject.get(dt);
                            }
                            else
                                o = IdObject.get(dt);
                            break;
                        case StreamingType.DateTime:
                            l = stream.readInt64();
                            // Ticks outside DateTime's range would make the constructor throw, so
                            // such a column becomes null instead.
                            if (l >= DateTime.MinValue.Ticks && l <= DateTime.MaxValue.Ticks)
                            {
                                // The packers store UTC ticks. A DateTime built from ticks has
                                // unspecified kind, which ToLocalTime treats as UTC, so the value
                                // comes back in local time.
                                dt = (new DateTime(l)).ToLocalTime();
                                if (FieldType == DataType.DateTime || FieldType == DataType.Date)
                                {
                                    if (lastValue != null && (DateTime)lastValue == dt)
                                        o = lastValue;
                                    else
                                        fld.LastValue = o = IdObject.get(dt);
                                }
                                else
                                    o = IdObject.get(dt);
                            }
                            else
                                o = null;
                            break;
                        case StreamingType.Ref:
                            // A Ref holds a row id. If the row resolves in the referenced table,
                            // the column gets that row's key string.
                            l = stream.readNum();
                            if (fld != null && fld._RefTable != null)
                            {
                                fld.SetTableType();
                                if (fld._RefTableType != typeof(object))
                                {
                                    var Ref = ClientHelper.GetRefForceLoad(CompanyId, fld._RefTableType, (int)l);
                                    if (Ref != null)
                                    {
                                        o = Ref.KeyStr;
                                        b = StreamingType.String;
                                        break;
                                    }
                                }
                            }
                            // An unresolved id stays as text such as "#42", which both the String
                            // case above and the typed packer recognise later. An id of 0 or below
                            // gives null.
                            b = StreamingType.String;
                            if (l > 0)
                                o = "#" + NumberConvert.ToString(l);
                            else
                                o = null;
                            break;
                        case StreamingType.RefString:
                            // RefString holds a row id followed by the key string as it was at
                            // write time.
                            l = stream.readNum();
                            if (fld != null && fld._RefTable != null)
                            {
                                fld.SetTableType();
                                if (fld._RefTableType != typeof(object))
                                {
                                    var Ref = ClientHelper.GetRefForceLoad(CompanyId, fld._RefTableType, (int)l);
                                    if (Ref != null)
                                    {
                                        o = Ref.KeyStr;
                                        b = StreamingType.String;
                                        // The stored key string must still be read past to keep
                                        // the stream aligned, even though the current key is used.
                                        stream.SkipString();
                                        break;
                                    }
                                }
                            }
                            b = StreamingType.String;
                            // The row was not found, so the stored key string is used.
                            o = stream.readString();
                            break;
                        default:
                            o = null;
                            // An unknown tag stops decoding. The columns read so far are returned
                            // and the rest stay null.
                            return Columns;
                    }
                    Columns[i] = o;
                    if (fld != null)
                    {
                        // A deleted field or an empty value leaves the column null.
                        if (!fld._Delete && o != null)
                        {
                            // A tag that differs from the field's type means the stored value must
                            // be converted to that type, for instance text stored in a field that
                            // is now an integer field.
                            if (FieldType != b)
                            {
                                switch (FieldType)
                                {
                                    case DataType.String:
                                        o = o.ToString();
                                        break;
                                    case DataType.Enum:
                                        // An integer is taken as the enum index, and anything else
                                        // as the enum's name after trimming.
                                        if (o is long)
                                            o = fld.GetInstance((int)((long)o));
                                        else
                                            o = fld.GetInstance(o.ToString().Trim());
                                        break;
                                    case DataType.Bool:
                                        s = o.ToString().Trim();
                                        // Text "1", or "true" in any case, gives true. Other text
                                        // gives true only if it occurs in _Format after the first
                                        // character; otherwise the column is null.
                                        if (s == "1" || String.Compare(s, "true", StringComparison.OrdinalIgnoreCase) == 0)
                                            o = IdObject.get(true);
                                        else if (fld._Format != null)
                                        {
                                            if (fld._Format.IndexOf(s, StringComparison.OrdinalIgnoreCase) > 0)
                                                o = IdObject.get(true);
                                            else
                                                o = null;
                                        }
                                        else
                                            o = null;
                                        break;
                                    case DataType.Int:
                                    case DataType.Integer:
                                        // A value with an integer tag needs no conversion.
                                        if (b == DataType.Int || b == DataType.Integer)
                                            break;
                                        // Text that converts to 0 gives null, matching how zero is
                                        // packed.
                                        l = o.ToString().ToInt();
                                        if (l != 0)
                                            o = IdObject.get(l);
                                        else
                                            o = null;
                                        break;
                                    case DataType.Money:
                                    case DataType.Amount:
                                        if (b != StreamingType.Amount && b != StreamingType.Money)
                                        {
                                            // The parsed value is kept as a plain double rather
                                            // than through IdObject. Zero or unparsable text gives
                                            // null.
                                            if (Double.TryParse(o.ToString(), out d))
                                            {
                                                if (d != 0)
                                                    o = d;
                                                else
                                                    o = null;
                                            }
                                            else
                                                o = null;
                                        }
                                        break;
                                    case DataType.Float:
                                        // NaN or 0 gives null.
                                        f = o.ToString().ToFloat();
                                        if (!float.IsNaN(f) && f != 0)
                                            o = f;
                                        else
                                            o = null;
                                        break;
                                    case DataType.Date:
                                    case DataType.DateTime:
                                        if (b != StreamingType.Date && b != StreamingType.DateTime)
                                        {
                                            // Text that yields DateTime.MinValue counts as no date
                                            // and gives null.
                                            dt = o.ToString().ToDate();
                                            if (dt != DateTime.MinValue)
                                                o = dt;
                                            else
                                                o = null;
                                        }
                                        break;
                                    default:
                                        // Field types not listed here clear the column.
                                        o = null;
                                        break;
                                }
                                Columns[i] = o;
                            }
                        }
                        else
                            Columns[i] = null;
                    }
                }
            }
            catch (Exception)
            {
            }
            return Columns;
        }

        /// <summary>
        /// Returns null when no column has data. Otherwise the filled writer is turned into bytes
        /// and finished by ToByteArrayAndExit(0).
        /// </summary>
        public byte[] PackFields(TableField[] Fields)
        {
            return PackFieldsInStreamingManager(Fields)?.ToByteArrayAndExit(0);
        }

        public StreamingManagerReuse PackFieldsInStreamingManager(TableField[] Fields)
        {
            // Without field definitions, each value is encoded by its runtime type.
            if (Fields == null)
                return PackFieldsInStreamingManager();

            var cold = _data;
            if (cold == null)
                return null;
            // Trailing null columns are dropped. Data [5, null, null] with three fields gives
            // length 1, and the reader then leaves the missing columns null.
            int len = Math.Min(cold.Length, Fields.Length);
            for (; len > 0 && cold[len - 1] == null; len--) ;
            if (len == 0)
                return null;
            int CompanyId = Fields[0].CompanyId;
            bool HasData = false;
            // Storing references as row ids is a company setting. Company.Get is called on the
            // first field's company id and its result is used directly.
            bool SaveRowIdForReference = Company.Get(CompanyId).SaveRowIdForReference;
            var writer = Torlatec.Common.StreamingManagerReuse.Create();
            // The leading 16 and the column count are what UnpackFieldsObject checks first.
            writer.writeByte(16);
            writer.writeNum(len);
            for (int i = 0; i < len; i++)
            {
                var fld = Fields[i];
                var value = cold[i];
                if (value == null)
                {
                    // Tag 0 marks an empty column.
                    writer.writeByte0();
                    continue;
                }
                long l;
                switch (fld.fieldtype)
                {
                    case DataType.String:
                        var s = value.ToString();
                        // Empty text is stored as an empty column.
                        if (s.Length == 0)
                            writer.writeByte0();
                        else if (fld._RefTable != null & SaveRowIdForReference)
                        {
                            fld.SetTableType();
                            var t = fld._RefTableType;
                            // References to these order, offer, reservation and proposal tables,
                            // and fields whose table type resolves to object, are kept as text.
                            if (t != typeof(object) && 
                                        t != typeof(DebtorOrder) && t != typeof(DebtorOffer) && t != typeof(CreditorOrder) &&
                                        t != typeof(ProductionOrder) && t != typeof(ProjectReservation) && t != typeof(ProjectInvoiceProposal))
                            {
                                // Looks up the row by key string. If it is found, its row id is
                                // written instead of the text.
                                var IdKey = ClientHelper.GetRefForceLoad(CompanyId, t, s);
                                if (IdKey != null) 
                                {
                                    HasData = true;
                                    // Rows whose ClassId is 61 are written as RefString, with the
                                    // key string after the id. The reader falls back to that
                                    // string when the id no longer resolves.
                                    if (IdKey.ClassId() != 61) 
                                        writer.writeByte(StreamingType.Ref);
                                    else
                                        writer.writeByte(StreamingType.RefString);
                                    writer.writeNum(IdKey.RowId);
                                    if (IdKey.ClassId() == 61)
                                        writer.write(IdKey.KeyStr);
                                    continue;
                                }
                                else if (s[0] == '#')
                                {
                                    // Text such as "#42" came from a reference that did not
                                    // resolve when it was read. If row 42 exists now, it is
                                    // written as a reference again.
                                    l = s.ToInt(1);
                                    if (l > 0)
                                    {
                                        var Ref = ClientHelper.GetRefForceLoad(CompanyId, fld._RefTableType, (int)l);
                                        if (Ref != null)
                                        {
                                            HasData = true;
                                            if (Ref.ClassId() != 61) 
                                                writer.writeByte(StreamingType.Ref);
                                            else
                                            {
                                                writer.writeByte(StreamingType.RefString);
                                            }
                                            writer.writeNum(Ref.RowId);
                                            if (Ref.ClassId() == 61)
                                                writer.write(Ref.KeyStr);
                                            continue;
                                        }
                                    }
                                }
                            }
                            // A reference that cannot be resolved is stored as plain text.
                            writer.writeByte(StreamingType.String);
                            writer.writeNotNullStr(s);
                            HasData = true;
                        }
                        else
                        {
                            writer.writeByte(StreamingType.String);
                            writer.writeNotNullStr(s);
                            HasData = true;
                        }
                        break;
                    case DataType.Enum:
                        s = value.ToString();
                        if (s.Length == 0)
                            writer.writeByte0();
                        else
                        {
                            // With row ids saved, a known enum value is written as its integer
                            // index under an Int tag, and the reader turns it back into the enum
                            // instance.
                            if (SaveRowIdForReference)
                            {
                                // A negative result means the text is not a known enum value, so
                                // it is stored as text.
                                var x = fld.GetInstanceInt(s);
                                if (x >= 0)
                                {
                                    writer.writeByte(StreamingType.Int);
                                    writer.writeNum(x);
                                    HasData = true;
                                    break;
                                }
                            }
                            writer.writeByte(StreamingType.String);
                            writer.writeNotNullStr(s);
                            HasData = true;
                        }
                        break;
                    case DataType.Bool:
                        // Only true is written. False, and text other than "1" or "true", become
                        // an empty column that reads back as null.
                        if (value is bool)
                        {
                            if ((bool)value)
                            {
                                writer.writeByte(StreamingType.TrueFlag);
                                HasData = true;
                            }
                            else
                                writer.writeByte0();
                        }
                        else
                        {
                            s = value.ToString();
                            if (s == "1" || String.Compare(s, "true", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                writer.writeByte(StreamingType.TrueFlag);
                                HasData = true;
                            }
                            else
                                writer.writeByte0();
                        }
                        break;
                    case DataType.Int:
                    case DataType.Integer:
                        // Boxed integer types are widened to long; any other value is converted
                        // from its text.
                        if (value is long)
                            l = (long)value;
                        else if (value is int)
                            l = (int)value;
                        else if (value is short)
                            l = (short)value;
                        else if (value is byte)
                            l = (byte)value;
                        else
                            l = value.ToString().ToInt();
                        // Zero is written as an empty column and reads back as null.
                        if (l != 0)
                        {
                            writer.writeByte(StreamingType.Int);
                            writer.writeNum(l);
                            HasData = true;
                        }
                        else
                            writer.writeByte0();
                        break;
                    case DataType.Money:
                        double d;
                        // The amount may come from any boxed numeric type or from text.
                        if (value is double)
                            d = (double)value;
                        else if (value is long)
                            d = (long)value;
                        else if (value is int)
                            d = (int)value;
                        else if (value is short)
                            d = (short)value;
                        else if (value is byte)
                            d = (byte)value;
                        else
                            d = value.ToString().ToDouble();
                        if (!double.IsNaN(d) && d != 0)
                        {
                            // writeMoney stores the value in hundredths, and the reader divides by
                            // 100.
                            writer.writeByte(StreamingType.Money);
                            StreamingManager.writeMoney(d, writer);
                            HasData = true;
                        }
                        else
                            writer.writeByte0();
                        break;
                    case DataType.Amount:
                        if (value is double)
                            d = (double)value;
                        else
                            d = value.ToString().ToDoubleNoThousandSeperator();
                        if (!double.IsNaN(d) && d != 0)
                        {
                            // A whole number of hundredths is sent in Money form: 12.5 gives 1250,
                            // written as Money 1250. For 12.345 the product 1234.5 is not whole,
                            // so the full double goes out as Amount.
                            var dd = d * 100;
                            l = (long)dd;
                            if (l == dd)
                            {
                                writer.writeByte(StreamingType.Money);
                                writer.writeNum(l);
                            }
                            else
                            {
                                writer.writeByte(StreamingType.Amount);
                                writer.write(d);
                            }
                            HasData = true;
                        }
                        else
                            writer.writeByte0();
                        break;
                    case DataType.Float:
                        float f;
                        if (value is float)
                            f = (float)value;
                        else
                            f = value.ToString().ToFloat();
                        if (!float.IsNaN(f) && f != 0)
                        {
                            writer.writeByte(StreamingType.Float);
                            writer.write(f);
                            HasData = true;
                        }
                        else
                            writer.writeByte0();
                        break;
                    case DataType.Date:
                        DateTime dt;
                        // Accepts a DateTime, a nullable DateTime, a packed small date held in a
                        // short, or parseable text. Anything else counts as no date.
                        if (value is DateTime)
                            dt = (DateTime)value;
                        else if (value is DateTime?)
                            dt = ((DateTime?)value).Value;
                        else if (value is short)
                            dt = Torlatec.Common.Utility.SmallDate.Unpack((short)value);
                        else if (!DateTime.TryParse(value.ToString(), out dt))
                            dt = DateTime.MinValue;
                        if (dt != DateTime.MinValue)
                        {
                            writer.writeByte(StreamingType.Date);
                            // Written in small-date form and read back by the Date case of the
                            // decoder.
                            Streaming.writeSmallDate(dt, writer);
                            HasData = true;
                        }
                        else
                            writer.writeByte0();
                        break;
                    case DataType.DateTime:
                        // Same input forms as for Date.
                        if (value is DateTime)
                            dt = (DateTime)value;
                        else if (value is DateTime?)
                            dt = ((DateTime?)value).Value;
                        else if (value is short)
                            dt = Torlatec.Common.Utility.SmallDate.Unpack((short)value);
                        else if (!DateTime.TryParse(value.ToString(), out dt))
                            dt = DateTime.MinValue;
                        if (dt != DateTime.MinValue)
                        {
                            writer.writeByte(StreamingType.DateTime);
                            // Stored as UTC ticks; the decoder converts them back to local time.
                            writer.write(dt.ToUniversalTime().Ticks);
                            HasData = true;
                        }
                        else
                            writer.writeByte0();
                        break;
                }
            }
            // With every column empty the writer is released and null is returned, so a row of
            // only zeros, false and empty text stores nothing.
            if (!HasData)
            {
                writer.Release();
                return null;
            }
            // The caller receives the writer and must finish it, as PackFields does.
            return writer;
        }

        /// <summary>
        /// Uses the same header, the same empty-column rules and the same null result as the typed
        /// overload, but chooses each tag from the value's runtime type.
        /// </summary>
        public StreamingManagerReuse PackFieldsInStreamingManager()
        {
            var cold = _data;
            if (cold == null)
                return null;
            int len = cold.Length;
            // Trailing nulls are dropped as in the typed overload.
            for (; len > 0 && cold[len - 1] == null; len--) ;
            if (len == 0)
                return null;
            bool HasData = false;
            var writer = Torlatec.Common.StreamingManagerReuse.Create();
            writer.writeByte(16);
            writer.writeNum(len);
            for (int i = 0; i < len; i++)
            {
                var value = cold[i];
                if (value == null)
                {
                    writer.writeByte0();
                }
                else if (value is bool)
                {
                    if ((bool)value)
                    {
                        writer.writeByte(StreamingType.TrueFlag);
                        HasData = true;
                    }
                    else
                        writer.writeByte0();
                }
                else if (value is long || value is int || value is short || value is byte)
                {
                    // Any boxed integer type is written under an Int tag.
                    long l = System.Convert.ToInt64(value);
                    if (l != 0)
                    {
                        writer.writeByte(StreamingType.Int);
                        writer.writeNum(l);
                        HasData = true;
                    }
                    else
                        writer.writeByte0();
                }
                else if (value is double)
                {
                    var d = (double)value;
                    if (!double.IsNaN(d) && d != 0)
                    {
                        // Whole numbers go as Money through writeMoney, and fractions as a full
                        // double under Amount: 3.0 is written as Money, 3.25 as Amount.
                        if (d != Math.Round(d))
                        {
                            writer.writeByte(StreamingType.Amount);
                            writer.write(d);
                        }
                        else
                        {
                            writer.writeByte(StreamingType.Money);
                            StreamingManager.writeMoney(d, writer);
                        }
                        HasData = true;
                    }
                    else
                        writer.writeByte0();
                }
                else if (value is float)
                {
                    var f = (float)value;
                    if (!float.IsNaN(f) && f != 0)
                    {
                        writer.writeByte(StreamingType.Float);
                        writer.write(f);
                        HasData = true;
                    }
                    else
                        writer.writeByte0();
                }
                else if (value is DateTime)
                {
                    var date = (DateTime)value;
                    if (date != DateTime.MinValue)
                    {
                        // A time of exactly midnight is stored as a plain Date; any other time is
                        // stored as UTC ticks under DateTime. A value at midnight therefore reads
                        // back through the Date case.
                        if (date.TimeOfDay == TimeSpan.Zero)
                        {
                            writer.writeByte(StreamingType.Date);
                            Streaming.writeSmallDate(date, writer);
                        }
                        else
                        {
                            writer.writeByte(StreamingType.DateTime);
                            writer.write(date.ToUniversalTime().Ticks);
                        }
                        HasData = true;
                    }
                    else
                        writer.writeByte0();
                }
                else if (value is DateTime?)
                {
                    // A nullable DateTime follows the same rules.
                    var date = ((DateTime?)value).Value;
                    if (date != DateTime.MinValue)
                    {
                        if (date.TimeOfDay == TimeSpan.Zero)
                        {
                            writer.writeByte(StreamingType.Date);
                            Streaming.writeSmallDate(date, writer);
                        }
                        else
                        {
                            writer.writeByte(StreamingType.DateTime);
                            writer.write(date.ToUniversalTime().Ticks);
                        }
                        HasData = true;
                    }
                    else
                        writer.writeByte0();
                }
                else
                {
                    // Everything else, enums included, is stored as its text. Empty text becomes
                    // an empty column.
                    var s = value.ToString();
                    if (s.Length == 0)
                        writer.writeByte0();
                    else
                    {
                        writer.writeByte(StreamingType.String);
                        writer.writeNotNullStr(s);
                        HasData = true;
                    }
                }
            }
            // As in the typed overload, a row with no data releases the writer and returns null.
            if (!HasData)
            {
                writer.Release();
                return null;
            }
            return writer;
        }
    }
}
