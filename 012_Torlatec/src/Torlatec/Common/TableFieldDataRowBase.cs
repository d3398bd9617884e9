/*
 * Stores one row of field values as a sparse object array indexed by field number, with typed
 * getters and setters around it. Every getter returns its type's default (0, false,
 * DateTime.MinValue or null) when the array is missing, the index is negative or past the end, or
 * the slot is null. The numeric and date getters also return the default when the IConvertible
 * conversion fails. The setValue overloads store that same default as a null slot, so an unset
 * field and one set to its default read back alike. The static underscore helpers accept a null
 * row and fall back to the same defaults.
 */
using System;

namespace Torlatec.Common
{
    public class TableFieldDataRowBase
    {
        /// <summary>
        /// Grows to index + 10 when a value is written past its end, so its Length is capacity, not
        /// the number of fields set.
        /// </summary>
        public object[] _data;

        public object this[int index]
        {
            // Casting to uint turns a negative index into a value above any Length (-1 becomes
            // 4294967295), so one comparison rejects both negative and too-large indices.
            get { return _data == null || (uint)index >= (uint)_data.Length ? null : _data[index]; }
            // Unlike setValue, the indexer stores values as given, so a 0 or false is kept in the
            // slot; only null clears it.
            set
            {
                if (_data == null || (uint)index >= (uint)_data.Length)
                {
                    // Writing null, or using a negative index, past the end changes nothing;
                    // otherwise the array grows, e.g. index 5 on an empty row gives length 15.
                    if (value == null || index < 0)
                        return;
                    Array.Resize(ref _data, index + 10);
                }
                _data[index] = value;
            }
        }

        /// <summary>
        /// Includes the unused padding: after one write at index 5 on an empty row this is 15.
        /// </summary>
        public int Count { get { return _data == null ? 0 : _data.Length; } }

        public static long _getInt64(TableFieldDataRowBase fields, int index) { return fields?.getInt64(index) ?? 0; }

        public long getInt64(int index)
        {
            if (_data == null || (uint)index >= (uint)_data.Length)
                return 0;
            object val = _data[index];
            if (val != null)
            {
                // A stored double is converted by Convert's rules, which round rather than
                // truncate; a value that is not IConvertible or cannot convert falls through to 0.
                try { return ((IConvertible)val).ToInt64(null); }
                catch { }
            }
            return 0;
        }

        public static DateTime _getDateTime(TableFieldDataRowBase fields, int index) { return fields?.getDateTime(index) ?? DateTime.MinValue; }
        /// <summary>
        /// Goes through _getDateTime, so a null row, a missing slot, an unconvertible value and a
        /// stored MinValue all become null.
        /// </summary>
        public static DateTime? _getDateTimeNull(TableFieldDataRowBase fields, int index)
        {
            var val = _getDateTime(fields, index);
            return (val == DateTime.MinValue) ? null : (DateTime?)val;
        }

        public DateTime getDateTime(int index)
        {
            if (_data == null || (uint)index >= (uint)_data.Length)
                return DateTime.MinValue;
            object val = _data[index];
            if (val != null)
            {
                try { return ((IConvertible)val).ToDateTime(null); }
                catch { }
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Matches _getDateTimeNull for an existing row: MinValue is treated as no date.
        /// </summary>
        public DateTime? getDateTimeNull(int index)
        {
            if (_data == null || (uint)index >= (uint)_data.Length)
                return null;
            object val = _data[index];
            if (val == null)
                return null;
            try
            {
                var dim = ((IConvertible)val).ToDateTime(null);
                if (dim != DateTime.MinValue)
                    return dim;
            }
            catch { }
            return null;
        }

        public static double _getDouble(TableFieldDataRowBase fields, int index) { return fields?.getDouble(index) ?? 0; }

        public double getDouble(int index)
        {
            if (_data == null || (uint)index >= (uint)_data.Length)
                return 0;
            object val = _data[index];
            if (val != null)
            {
                try { return ((IConvertible)val).ToDouble(null); }
                catch { }
            }
            return 0;
        }

        public static float _getSingle(TableFieldDataRowBase fields, int index) { return fields?.getSingle(index) ?? 0; }

        public float getSingle(int index)
        {
            if (_data == null || (uint)index >= (uint)_data.Length)
                return 0;
            object val = _data[index];
            if (val != null)
            {
                try { return ((IConvertible)val).ToSingle(null); }
                catch { }
            }
            return 0;
        }

        public static bool _getBoolean(TableFieldDataRowBase fields, int index) { return fields?.getBoolean(index) ?? false; }

        /// <summary>
        /// A non-null value that cannot be converted counts as true: a string such as "yes" makes
        /// ToBoolean throw and the catch returns true, while "False" or 0 gives false.
        /// </summary>
        public bool getBoolean(int index)
        {
            if (_data == null || (uint)index >= (uint)_data.Length)
                return false;
            object val = _data[index];
            if (val == null)
                return false;
            try
            {
                return ((IConvertible)val).ToBoolean(null);
            }
            catch
            {
                return true;
            }
        }

        public static string _getString(TableFieldDataRowBase fields, int index) { return fields?.getString(index); }

        public string getString(int index)
        {
            // Any stored type is returned through its own ToString, so a number stored by setValue
            // reads back as text.
            return _data == null || (uint)index >= (uint)_data.Length ? null : _data[index]?.ToString();
        }

        /// <summary>
        /// Zero clears an existing slot and never grows the array. Any other value grows the array
        /// to index + 10 if needed and is stored boxed, and a negative index is ignored. NaN is not
        /// equal to 0, so it is stored.
        /// </summary>
        public void setValue(int index, double value)
        {
            if (value == 0)
            {
                if (_data == null || (uint)index >= (uint)_data.Length)
                    return;
                _data[index] = null;
            }
            else if (index >= 0)
            {
                if (_data == null || (uint)index >= (uint)_data.Length)
                    Array.Resize(ref _data, index + 10);
                _data[index] = value;
            }
        }

        public void setValue(int index, long value)
        {
            if (value == 0)
            {
                if (_data == null || (uint)index >= (uint)_data.Length)
                    return;
                _data[index] = null;
            }
            else if (index >= 0)
            {
                if (_data == null || (uint)index >= (uint)_data.Length)
                    Array.Resize(ref _data, index + 10);
                _data[index] = value;
            }
        }

        public void setValue(int index, float value)
        {
            if (value == 0)
            {
                if (_data == null || (uint)index >= (uint)_data.Length)
                    return;
                _data[index] = null;
            }
            else if (index >= 0)
            {
                if (_data == null || (uint)index >= (uint)_data.Length)
                    Array.Resize(ref _data, index + 10);
                _data[index] = value;
            }
        }

        /// <summary>
        /// DateTime.MinValue plays the role of zero here, as it does in the date getters.
        /// </summary>
        public void setValue(int index, DateTime value)
        {
            if (value == DateTime.MinValue)
            {
                if (_data == null || (uint)index >= (uint)_data.Length)
                    return;
                _data[index] = null;
            }
            else if (index >= 0)
            {
                if (_data == null || (uint)index >= (uint)_data.Length)
                    Array.Resize(ref _data, index + 10);
                _data[index] = value;
            }
        }

        /// <summary>
        /// Both null and MinValue clear the slot, so this overload and setValue(DateTime) leave the
        /// same contents.
        /// </summary>
        public void setValue(int index, DateTime? value)
        {
            if (value == null || value.Value == DateTime.MinValue)
            {
                if (_data == null || (uint)index >= (uint)_data.Length)
                    return;

                _data[index] = null;
            }
            else if (index >= 0)
            {
                if (_data == null || (uint)index >= (uint)_data.Length)
                    Array.Resize(ref _data, index + 10);

                _data[index] = value.Value;
            }
        }

        /// <summary>
        /// false clears the slot, so this overload only ever stores true.
        /// </summary>
        public void setValue(int index, bool value)
        {
            if (!value)
            {
                if (_data == null || (uint)index >= (uint)_data.Length)
                    return;
                _data[index] = null;
            }
            else if (index >= 0)
            {
                if (_data == null || (uint)index >= (uint)_data.Length)
                    Array.Resize(ref _data, index + 10);
                _data[index] = value;
            }
        }

        /// <summary>
        /// An empty string clears the slot like null, so getString returns null, not "", for it.
        /// </summary>
        public void setValue(int index, string value)
        {
            if (value == null || value.Length == 0)
            {
                if (_data == null || (uint)index >= (uint)_data.Length)
                    return;
                _data[index] = null;
            }
            else if (index >= 0)
            {
                if (_data == null || (uint)index >= (uint)_data.Length)
                    Array.Resize(ref _data, index + 10);
                _data[index] = value;
            }
        }

        /// <summary>
        /// Only null clears here; a boxed 0 or false passed as object is stored as is.
        /// </summary>
        public void setValue(int index, object value)
        {
            if (value == null)
            {
                if (_data == null || (uint)index >= (uint)_data.Length)
                    return;
                _data[index] = null;
            }
            else if (index >= 0)
            {
                if (_data == null || (uint)index >= (uint)_data.Length)
                    Array.Resize(ref _data, index + 10);
                _data[index] = value;
            }
        }
    }
}
