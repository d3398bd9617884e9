using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;
using System.Runtime.CompilerServices;
using Torlatec.Common;
using System.Linq;

namespace Torlatec.Common.Utility
{
    public static class NumberConvert
    {
        public const int Max2Decimals = 1;
        public const int IgnoreSpace = 2;

        public static bool IsDigit(char ch)
        {
            return ch >= '0' && ch <= '9';
        }

        public static StringBuilder AppendBuilder(this StringBuilder sb, StringBuilder Val)
        {
            for (int n = 0; n < Val.Length; n++)
                sb.Append(Val[n]);
            return sb;
        }

        public static StringBuilder Join(this StringBuilder sb, string separator, IList<string> values)
        {
            for (int n = 0; n < values.Count; n++)
            {
                if (n > 0)
                    sb.Append(separator);
                sb.Append(values[n]);
            }
            return sb;
        }

        /// <summary>
        /// Appends each value followed by the separator, then cuts the last separator off through
        /// Length, so the sequence is enumerated once; an empty sequence appends nothing.
        /// </summary>
        public static StringBuilder Join(this StringBuilder sb, string separator, IEnumerable<string> values)
        {
            bool any = false;
            foreach (var val in values)
            {
                sb.Append(val).Append(separator);
                any = true;
            }
            if (any)
                sb.Length -= separator.Length;
            return sb;
        }

        public static StringBuilder Fill(this StringBuilder sb, int Size, char Ch)
        {
            return sb.Append(Ch, Size);
        }

        /// <summary>
        /// Writes Ch enough times to make the total Size, then Str; a Str longer than Size is
        /// appended whole. Example: "42", 5, '0' appends "00042".
        /// </summary>
        public static StringBuilder PadLeft(this StringBuilder sb, string Str, int Size, char Ch)
        {
            Size = Size - Str.Length;
            while (Size-- > 0)
                sb.Append(Ch);
            return sb.Append(Str);
        }

        public static StringBuilder PadRight(this StringBuilder sb, string Str, int Size, char Ch)
        {
            sb.Append(Str);
            Size -= Str.Length;
            while (Size-- > 0)
                sb.Append(Ch);
            return sb;
        }

        /// <summary>
        /// The nullable overloads return null for no value; all of them format with the invariant
        /// culture, so output does not depend on the current culture.
        /// </summary>
        public static string ToString(int? n)
        {
            return n.HasValue ? ToString((long)n) : null;
        }

        public static string ToString(long? n)
        {
            return n.HasValue ? ToString(n.Value) : null;
        }

        public static string ToString(long n)
        {
            return n.ToString(CultureInfo.InvariantCulture);
        }

        public static string ToStringNull(long n)
        {
            return n == 0 ? null : ToString(n);
        }

        public static string ToString(int n)
        {
            return ToString((long)n);
        }

        /// <summary>
        /// The cast makes the call bind to the TextWriter overload; without it this method would
        /// call itself forever.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ToStream(StreamWriter st, long n) { ToStream((TextWriter)st, n); }

        public static void ToStream(TextWriter st, long n) { st.Write(ToString(n)); }

        /// <summary>
        /// DateTime.TryParse uses the current culture; text it rejects, including null, yields
        /// DateTime.MinValue.
        /// </summary>
        public static DateTime ToDate(this string s)
        {
            if (DateTime.TryParse(s, out DateTime dt))
                return dt;
            return DateTime.MinValue;
        }

        /// <summary>
        /// Rounds half away from zero (2.5 to 3, -2.5 to -3). With RoundTo100, the 50.5 offset and
        /// truncating division give hundreds: 149.4 becomes 199, then 100, while 150 becomes 200
        /// and -150 becomes -200.
        /// </summary>
        public static long ToLong(double pl, bool RoundTo100)
        {
            if (pl > 0)
            {
                if (!RoundTo100)
                    return (long)(pl + 0.5);
                return ((long)(pl + 50.5) / 100) * 100;
            }
            if (pl == 0) return 0;
            if (!RoundTo100)
                return (long)(pl - 0.5);
            return ((long)(pl - 50.5) / 100) * 100;
        }

        public static long ToLong(float pl)
        {
            if (pl > 0)
                return (long)(pl + 0.5f);
            if (pl == 0f)
                return 0;
            return (long)(pl - 0.5f);
        }

        public static long ToLong(double pl)
        {
            if (pl > 0)
                return (long)(pl + 0.5);
            if (pl == 0)
                return 0;
            return (long)(pl - 0.5);
        }

        /// <summary>
        /// Both ',' and '.' act as the decimal point here; NaN passes through as NaN, and null or
        /// empty text gives 0.
        /// </summary>
        public static float ToFloat(this string str)
        {
            var d = ToDoubleNoThousandSeperator(str);
            if (!double.IsNaN(d))
                return (float)d;
            return Single.NaN;
        }

        public static long ToInt(this string str)
        {
            if (str != null)
            {
                var len = str.Length;
                if (len != 0)
                    return ToInt(str, 0, len);
            }
            return 0;
        }

        public static long ToInt(this string str, int offset)
        {
            return ToInt(str, offset, str.Length - offset);
        }

        /// <summary>
        /// Reads len characters from offset as ASCII decimal digits. A '-' or '+' is accepted only
        /// while no nonzero digit has been read, and a second '-' gives 0. Both ',' and '.' are
        /// skipped, so "1,234" and "12.34" both give 1234. Leading spaces are skipped, and any
        /// other character gives 0.
        /// </summary>
        public static long ToInt(string str, int offset, int len)
        {
            len = len + offset;

            bool negative = false;
            long nValue = 0;
            while (offset < len)
            {
                var ch = (int)str[offset++];
                if (ch >= 48 && ch <= 57)
                    nValue = nValue * 10 + (ch - 48);
                else if (ch == 45)
                {
                    if (negative || nValue > 0)
                        return 0;
                    negative = true;
                }
                else if (ch == 43)
                {
                    if (negative || nValue > 0)
                        return 0;

                }
                else if (ch == 32)
                {
                    if (nValue != 0)
                    {
                        while (++offset < len && str[offset] == ' ')
                        {
                        }
                        if (offset < len)
                            return 0;
                    }
                }
                else if (ch == 46 || ch == 44)
                {

                }
                else
                    return 0;
            }
            return negative ? -nValue : nValue;
        }

        /// <summary>
        /// Rounds to six decimals through ToLong(float), so 0.1f gives 0.1 rather than
        /// 0.10000000149011612; 1f is returned directly.
        /// </summary>
        public static double ToDouble(float value)
        {
            if (value == 1f)
                return 1;
            return (ToLong(value * 1000000) / 1000000d);
        }

        public static double ToDouble(this string str)
        {
            int decimals;
            return ToDouble(str, 2, '\0', out decimals);
        }

        /// <summary>
        /// Same parser with no flags; pass ',' or '.' as decimalPoint to fix which one is decimal.
        /// </summary>
        public static double ToDouble(string str, char decimalPoint, out int decimals)
        {
            return ToDouble(str, 0, decimalPoint, out decimals);
        }

        /// <summary>
        /// Scans from the last character to the first, adding each digit at its place value
        /// (nTenValue), so the digits right of a separator are known when it is met. A separator
        /// judged to be the decimal point moves those digits to nLeadValue, their place value to
        /// nDivisor and their count to decimals, and the integer part is then built afresh.
        /// Example: "1,234.5" gives fraction 5 over 10 and integer 1234. Null or empty text gives
        /// 0.
        /// </summary>
        public static double ToDouble(string str, int Flags, char decimalPoint, out int decimals)
        {
            decimals = 0;
            if (str == null)
                return 0;
            if (str.Length == 0)
                return 0;

            bool negative = false;
            int detectNegative = 0;
            bool hasEndDecimals = false;
            int decCount = 0;
            long nLeadValue = 0;
            long nDivisor = 1;
            long nValue = 0;
            long nTenValue = 1;
            int strLength = str.Length;
            int endIndex = strLength;
            int len = endIndex;
            while (--len >= 0)
            {
                var ch = (int)str[len];
                if (ch >= 48 && ch <= 57)
                {
                    nValue = nValue + (ch - 48) * nTenValue;
                    // Digits exceeding 2^60 - 1 make the result NaN.
                    if (nValue > (1L << 60) - 1)
                        return Double.NaN;
                    nTenValue = nTenValue * 10;
                    decCount++;
                }
                else if (ch == '-')
                {
                    // detectNegative holds the index of the sign last seen. A sign at index 0
                    // leaves it 0, which the final check accepts, so "5-" and "1-2" give NaN.
                    if (detectNegative != 0)
                        return Double.NaN;
                    detectNegative = len;
                    negative = true;
                }
                else if (ch == 44 || ch == 46)
                {
                    if (detectNegative != 0)
                        return Double.NaN;

                    if (decimalPoint != 0)
                    {
                        if (ch == decimalPoint)
                        {
                            if (hasEndDecimals)
                                return Double.NaN;
                        }
                        else
                            hasEndDecimals = true;
                    }
                    if (!hasEndDecimals)
                    {
                        // With automatic detection, a separator followed by exactly three digits
                        // is ambiguous. If more than three characters precede it and Max2Decimals
                        // is off, it is a thousands separator when the same character appears
                        // further left ("1,234,567"), else a decimal point ("1234.567"). Otherwise
                        // the current culture decides: "1,234" is 1234 where the decimal separator
                        // is '.'.
                        if (decimalPoint == 0 && decCount == 3)
                        {
                            if (len > 3 && ((Flags & Max2Decimals) == 0))
                            {
                                for (int i = 0; i < len; i++)
                                    if (ch == str[i])
                                    {
                                        hasEndDecimals = true;
                                        break;
                                    }
                            }
                            else
                                hasEndDecimals = ch != NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0];
                            decimals = 0;
                        }
                        if (!hasEndDecimals)
                        {
                            hasEndDecimals = true;
                            decimals = decCount;
                            nLeadValue = nValue;
                            nDivisor = nTenValue;
                            nValue = 0;
                            decCount = 0;
                            nTenValue = 1;
                        }
                    }
                    else if ((endIndex - len) != 4)
                        return double.NaN;
                    endIndex = len;
                }
                else if (ch == 160 || ch == 32)
                {
                    // Trailing spaces, ordinary or non-breaking, are dropped by shortening
                    // strLength and endIndex, so "1,234 " still passes the group check.
                    if ((len + 1) == strLength)
                    {
                        strLength--;
                        endIndex = strLength;
                    }
                    else if ((Flags & IgnoreSpace) == 0)
                    {
                        if (detectNegative != 0 && detectNegative != len + 1)
                            return Double.NaN;
                        detectNegative = 0;
                        while (--len >= 0 && (ch = str[len]) == ' ')
                        {
                        }
                        if (len >= 0)
                        {
                            if (ch == '-' && negative)
                            {
                                negative = true;
                                detectNegative = len;
                            }
                            else
                                return Double.NaN;
                        }
                    }
                }
                else if (ch == 43)
                {
                    if (detectNegative != 0)
                        return Double.NaN;
                    detectNegative = len;
                }
                else if (ch == 'E')
                {
                    double dval;
                    if (double.TryParse(str, out dval))
                        return dval;
                    return double.NaN;
                }
                else
                    return double.NaN;
            }
            if (detectNegative != 0)
                return Double.NaN;

            // Without a nonzero fraction, the integer part is returned directly: "3.00" gives 3,
            // and decimals still reports 2.
            if (nLeadValue == 0)
                return !negative ? nValue : -nValue;

            decCount = decimals;
            double retValue;
            // Small parts are combined in integers before one division: "1.05" gives (1 * 100 + 5)
            // / 100. When both parts are large, nValue * nDivisor could overflow a long, so the
            // fraction is divided separately and the sum is rounded to the parsed digit count, at
            // most 15.
            if (nDivisor <= 10000L || nValue <= 10000L)
                retValue = (nValue * nDivisor + nLeadValue) / (double)nDivisor;
            else
                retValue = Math.Round(nValue + (nLeadValue / (double)nDivisor), Math.Min(decCount, 15));
            return negative ? -retValue : retValue;
        }

        public static double ToDoubleNoThousandSeperator(this string str)
        {
            int dec;
            return ToDoubleNoThousandSeperator(str, out dec);
        }

        public static double ToDoubleNoThousandSeperator(string str, out int decimals)
        {
            decimals = 0;
            if (str == null || str.Length == 0)
                return 0;

            bool negative = false;
            bool hasDecimal = false;
            long decimalValue = 0;
            long divisor = 1;
            int decLen = 0;
            int decLast = 0;
            long nValue = 0;

            int i = 0;
            while (i < str.Length)
            {
                var ch = str[i++];
                if (ch >= '0' && ch <= '9')
                {
                    var val = ch - '0';
                    if (hasDecimal)
                    {
                        decimalValue = decimalValue * 10 + val;
                        divisor *= 10;
                        decLen++;
                        if (val != 0)
                            decLast = decLen;
                    }
                    else
                    {
                        nValue = nValue * 10 + val;
                        if (nValue > (1L << 60) - 1)
                            return double.NaN;
                    }
                }
                else if (ch == '-')
                {
                    if (negative || nValue > 0)
                        return Double.NaN;

                    negative = true;
                }
                else if (ch == ',' || ch == '.')
                {
                    if (hasDecimal)
                        return double.NaN;

                    hasDecimal = true;
                }
                else if (ch == 160 || ch == 32)
                {
                    if (nValue != 0 || divisor > 1)
                    {
                        while (++i < str.Length && str[i] == ' ')
                        {
                        }
                        if (i < str.Length)
                            return double.NaN;
                    }
                }
                else if (ch == '+')
                {
                    if (negative || nValue > 0)
                        return Double.NaN;
                }
                else if (ch == 'E')
                {
                    double dval;
                    if (double.TryParse(str, out dval))
                        return dval;
                    return double.NaN;
                }
                else
                    return double.NaN;
            }
            if (decimalValue == 0)
                return !negative ? nValue : -nValue;

            decimals = decLast;
            double retValue;
            if (divisor <= 10000L || nValue <= 10000L)
                retValue = (nValue * divisor + decimalValue) / (double)divisor;
            else
                retValue = Math.Round(nValue + (decimalValue / (double)divisor), Math.Min(decLast, 15));
            return negative ? -retValue : retValue;
        }

        /// <summary>
        /// Null and empty text return true; only ASCII '0' to '9' pass.
        /// </summary>
        public static bool HasOnlyNumbers(string str)
        {
            if (str != null)
            {
                for (int i = 0; i < str.Length; i++)
                {
                    var ch = (int)str[i];
                    if (ch < 48 || ch > 57)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Concatenates every ASCII digit and ignores the rest: "12-34 a5" gives 12345.
        /// </summary>
        public static long GetOnlyNumbers(string str)
        {
            long nValue = 0;
            if (str != null)
            {
                for (int i = 0; i < str.Length; i++)
                {
                    var ch = (int)str[i];
                    if (ch >= 48 && ch <= 57)
                        nValue = ch - 48 + nValue * 10;
                }
            }
            return nValue;
        }

        /// <summary>
        /// Strips every leading '0', so "007" gives "7" and "000" gives an empty string.
        /// </summary>
        public static string TrimLeft0(string str)
        {
            if (str == null) return null;

            int i = 0;
            while (i < str.Length && str[i] == '0') i++;

            if (i != 0)
                return str.Substring(i);

            return str;
        }

        /// <summary>
        /// Text of up to 18 characters holds at most 18 digits, which fit in a long, so it is read
        /// left to right. Spaces and '-' are ignored, and any other non-digit sets HasLetters
        /// without stopping the scan: "12a3" gives 123.
        /// </summary>
        public static long GetOnlyNumbers(string str, out bool HasLetters)
        {
            HasLetters = false;
            if (str == null)
                return 0;

            long nValue = 0;
            if (str.Length <= 18)
            {
                for (int i = 0; i < str.Length; i++)
                {
                    var ch = (int)str[i];
                    if (ch >= 48 && ch <= 57)
                        nValue = ch - 48 + nValue * 10;
                    else
                    {
                        switch (ch)
                        {
                            case ' ':
                            case '-':
                                break;
                            default:
                                HasLetters = true;
                                break;
                        }
                    }
                }
            }
            else
            {
                // Longer text is read from the right and stops at the 18th digit, setting
                // HasLetters: "12345678901234567890" gives 345678901234567890.
                long multiplier = 1;
                for (int i = str.Length; --i >= 0;)
                {
                    var ch = (int)str[i];
                    if (ch >= 48 && ch <= 57)
                    {
                        nValue += (ch - 48) * multiplier;
                        multiplier *= 10;
                        if (multiplier == 1000000000000000000L)
                        {
                            HasLetters = true;
                            break;
                        }
                    }
                    else
                    {
                        switch (ch)
                        {
                            case ' ':
                            case '-':
                                break;
                            default:
                                HasLetters = true;
                                break;
                        }
                    }
                }
            }
            return nValue;
        }

        /// <summary>
        /// Rounds to whole cents half away from zero, then puts '.' before the last two digits and
        /// any '-' in front, whatever the culture: 1234.5 gives "1234.50", 0.07 gives "0.07" and
        /// -0.5 gives "-0.50".
        /// </summary>
        public static string FormatAmount(double d)
        {
            var cents = ToLong(d * 100);
            var sign = cents < 0 ? "-" : "";
            var val = ToString(Math.Abs(cents));
            if (val.Length > 2)
                return sign + val.Insert(val.Length - 2, ".");
            else if (val.Length > 1)
                return sign + "0." + val;
            else
                return sign + "0.0" + val;
        }
    }
}
