/* This file is is needed when an API retrieve double and we want to keep x.yyyy, rather than x.yyy000
 * */

using System;
using Torlatec.Common.Utility;

namespace Torlatec.ClientTools
{
    /// <summary>
    /// Wraps a double so that printing shows only the decimals the value actually has, between two
    /// and five, while still comparing, converting and doing arithmetic like a plain double.
    /// </summary>
    public struct PriceDouble : IComparable, IComparable<PriceDouble>, IEquatable<PriceDouble>, IFormattable, IConvertible
    {
        /// <summary>
        /// Holds the whole value. A default instance holds 0, which both ToString overloads print
        /// as an empty string.
        /// </summary>
        public double _val;

        public PriceDouble(double value)
        {
            this._val = value;
        }

        #region Methods

        /// <summary>
        /// Unboxes the argument straight to PriceDouble, so passing null or any other type throws
        /// instead of returning a result.
        /// </summary>
        public int CompareTo(object obj)
        {
            double val = ((PriceDouble)obj)._val;
            if (_val > val)
                return 1;
            if (_val < val)
                return -1;
            return 0;
        }

        public int CompareTo(PriceDouble obj)
        {
            double val = ((PriceDouble)obj)._val;
            if (_val > val)
                return 1;
            if (_val < val)
                return -1;
            return 0;
        }

        public bool Equals(PriceDouble obj)
        {
            // Compares the doubles exactly, with no tolerance. For example, 0.1 + 0.2 is not equal
            // to 0.3.
            return obj._val == this._val;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is PriceDouble))
                return false;
            return ((PriceDouble)obj)._val == this._val;
        }

        public override string ToString()
        {
            // Zero prints as an empty string (see the final return), not as "0.00".
            if (_val != 0)
            {
                string format = "N2";
                double val = _val;
                // Only the magnitude is formatted, so -1.5 prints as "1.50", the same as 1.5.
                if (_val < 0)
                    val = -_val;
                // The fraction is scaled to five decimals and rounded to a whole number, so only
                // the first five decimals decide the format. Example: 1.25 gives 25000, which is
                // divisible by 1000, so N2 stays and prints "1.25"; 1.2345 gives 23450, not
                // divisible by 100, so N4 prints "1.2345".
                Int64 decimals = NumberConvert.ToLong((val - Math.Floor(val)) * (double)100000);
                if ((decimals % 1000) != 0)
                {
                    format = "N3";
                    if ((decimals % 100) != 0)
                    {
                        format = "N4";
                        // For example, 1.23456 scales to 23456. That is not divisible by 1000, 100
                        // or 10, so the format ends at N5 and prints "1.23456".
                        if ((decimals % 10) != 0)
                            format = "N5";
                    }
                }

                // N formats add culture-specific group separators, so 1234.5 prints as "1,234.50"
                // under an English culture.
                return val.ToString(format);
            }
            return string.Empty;
        }

        /// <summary>
        /// Widens only formats whose second character is '2', such as "N2" or "F2". Others,
        /// including null, go straight to double formatting. For example, "F2" with 3.125 gives
        /// 12500, which is not divisible by 1000 but is divisible by 100, so the format becomes
        /// "N3" and prints "3.125". The sign is kept here.
        /// </summary>
        public string ToString(string format, IFormatProvider fp)
        {
            var val = _val;
            if (val != 0)
            {
                if (format != null && format.Length >= 2 && format[1] == '2')
                {
                    // Truncate leaves a negative fraction for negative values, so -1.25 gives
                    // -25000. The remainder checks only test for non-zero, so they work the same
                    // for either sign.
                    Int64 decimals = NumberConvert.ToLong((val - Math.Truncate(val)) * (double)100000);
                    if ((decimals % 1000) != 0)
                    {
                        format = "N3";
                        if ((decimals % 100) != 0)
                        {
                            format = "N4";
                            if ((decimals % 10) != 0)
                                format = "N5";
                        }
                    }
                }
                return val.ToString(format, fp);
            }
            return String.Empty;
        }
        #endregion

        #region Operators
        /// <summary>
        /// The two implicit conversions let a PriceDouble and a double be mixed freely in
        /// expressions and assignments.
        /// </summary>
        public static implicit operator PriceDouble(double value) { return new PriceDouble(value); }
        public static implicit operator double(PriceDouble value) { return value._val; }
        public static bool operator ==(PriceDouble d1, PriceDouble d2) { return d1._val == d2._val; }
        public static bool operator !=(PriceDouble d1, PriceDouble d2) { return d1._val != d2._val; }
        public static bool operator >=(PriceDouble d1, PriceDouble d2) { return d1._val >= d2._val; }
        public static bool operator <=(PriceDouble d1, PriceDouble d2) { return d1._val <= d2._val; }
        public static bool operator >(PriceDouble d1, PriceDouble d2) { return d1._val > d2._val; }
        public static bool operator <(PriceDouble d1, PriceDouble d2) { return d1._val < d2._val; }
        public static PriceDouble operator +(PriceDouble d1, PriceDouble d2) { return new PriceDouble(d1._val + d2._val); }
        public static PriceDouble operator -(PriceDouble d1, PriceDouble d2) { return new PriceDouble(d1._val - d2._val); }
        public static PriceDouble operator *(PriceDouble d1, PriceDouble d2) { return new PriceDouble(d1._val * d2._val); }
        /// <summary>
        /// Follows double rules, so dividing by zero gives infinity or NaN rather than throwing.
        /// </summary>
        public static PriceDouble operator /(PriceDouble d1, PriceDouble d2) { return new PriceDouble(d1._val / d2._val); }
        #endregion

        #region IConvertible
        public bool ToBoolean(IFormatProvider provider)
        {
            // Any non-zero value, NaN included, converts to true.
            return (_val == 0) ? false : true;
        }

        public byte ToByte(IFormatProvider provider)
        {
            return (byte)_val;
        }

        public char ToChar(IFormatProvider provider)
        {
            return (char)_val;
        }

        public DateTime ToDateTime(IFormatProvider provider)
        {
            // Treats the value as a tick count, with the fraction dropped.
            return new DateTime((long)_val);
        }

        public decimal ToDecimal(IFormatProvider provider)
        {
            return new Decimal(_val);
        }

        public double ToDouble(IFormatProvider provider)
        {
            return _val;
        }

        public short ToInt16(IFormatProvider provider)
        {
            // Casts truncate toward zero: 2.9 gives 2, and -2.9 gives -2.
            return (Int16)_val;
        }

        public int ToInt32(IFormatProvider provider)
        {
            return (Int32)_val;
        }

        public long ToInt64(IFormatProvider provider)
        {
            // Unlike the other integer conversions, which cast directly, this one goes through the
            // same NumberConvert.ToLong helper that the formatting code uses.
            return NumberConvert.ToLong(_val);
        }

        public sbyte ToSByte(IFormatProvider provider)
        {
            return (sbyte)_val;
        }

        public float ToSingle(IFormatProvider provider)
        {
            return (float)_val;
        }

        public string ToString(IFormatProvider provider)
        {
            return _val.ToString(provider);
        }

        public UInt16 ToUInt16(IFormatProvider provider)
        {
            return (UInt16)_val;
        }

        public UInt32 ToUInt32(IFormatProvider provider)
        {
            return (UInt32)_val;
        }

        public UInt64 ToUInt64(IFormatProvider provider)
        {
            return (UInt64)_val;
        }

        public TypeCode GetTypeCode()
        {
            // Reporting Double makes Convert and similar callers treat the value as a double.
            return TypeCode.Double;
        }

        public object ToType(Type conversionType, IFormatProvider provider)
        {
            return Convert.ChangeType(_val, conversionType, provider);
        }
        #endregion

        /// <summary>
        /// Hashes the integer part only, so 1.2 and 1.7 share hash 1. Equal values always get equal
        /// hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)_val;
        }
    }
}
