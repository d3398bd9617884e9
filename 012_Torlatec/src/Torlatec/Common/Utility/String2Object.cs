/*
 * Converts text into a value of a requested type for a fixed set of primitive, numeric, bool and
 * DateTime types. Parse dispatches on the type; numbers go through TryParse or NumberConvert and
 * yield null when parsing fails. Dates come either from a digit-style string, normalized and read
 * with the configured DateFormat, or from a keyword such as today, month, endmonth, year or
 * endyear, and the result is returned as ticks rather than as a DateTime.
 */
namespace Torlatec.Common.Utility
{
    using System.Globalization;
    using System;

    public static class String2Object
    {
        public static string normalizeDateString(string text, DateFormat df)
        {
            // Only all-digit text of length 6 or 8 is changed; for example 12345678 becomes
            // 1234-56-78 under ymd, and 123456 becomes 12-34-56.
            if (text.Length == 6 || text.Length == 8)
            {
                foreach (var c in text)
                    if (c < '0' || c > '9')
                        return text;
                // The later dash is inserted first so the earlier insert position stays valid.
                var pos = (df == DateFormat.ymd && text.Length == 8) ? 6 : 4;
                text = text.Insert(pos, "-");
                text = text.Insert(pos - 2, "-");
            }
            return text;
        }

        public static object Parse(string text, Type type)
        {
            // An empty string becomes null rather than an empty value.
            if (type == typeof(string))
                return (text == string.Empty) ? null : (object)text;

            if (type == typeof(byte))
            {
                // Nullable byte and short do not match these branches and fall to the final else,
                // which returns the text unchanged.
                if (byte.TryParse(text, out byte byteRes))
                    return byteRes;
            }
            else if (type == typeof(short))
            {
                if (short.TryParse(text, out short int16Res))
                    return int16Res;
            }
            else if (type == typeof(int) || type == typeof(int?))
            {
                if (int.TryParse(text, out int intRes))
                    return intRes;
            }
            else if (type == typeof(long) || type == typeof(long?))
            {
                if (long.TryParse(text, out long longRes))
                    return longRes;
            }
            else if (type == typeof(Double) || type == typeof(Double?))
            {
                var d = NumberConvert.ToDouble(text);
                if (!Double.IsNaN(d))
                    return d;
            }

            else if (type == typeof(DateTime) || type == typeof(DateTime?))
            {
                DateTime dt;
                // Reading text[0] requires a non-empty string.
                var c = text[0];
                // Digits and any character whose lower case sorts before 'a', such as punctuation,
                // take the numeric-format path.
                if (c >= '0' && c <= '9' || Char.ToLower(c) < 'a')
                {
                    dt = StringSplit.DateParse(normalizeDateString(text, DateFormat.FromSettings), DateFormat.FromSettings);
                    // A parsed value with a time of day is converted to UTC and moved forward by
                    // one minute; a date-only value is kept as parsed.
                    if (dt != DateTime.MinValue && dt.TimeOfDay != TimeSpan.Zero)
                        dt = (DateTime)dt.ToUniversalTime().AddMinutes(1);
                }
                else
                {
                    CompareInfo textCompare = CultureInfo.InvariantCulture.CompareInfo;
                    if (textCompare.IsPrefix(text, "today", CompareOptions.IgnoreCase))
                    {
                        // The second argument to NumberConvert.ToInt equals the keyword's length
                        // here and in the branches below, so text such as today-1 gives an offset
                        // of -1 days.
                        dt = DateTime.Now.Date.AddDays(NumberConvert.ToInt(text, 5));
                    }
                    else if (textCompare.IsPrefix(text, "month", CompareOptions.IgnoreCase))
                    {
                        var start = DateTime.Now.Date;
                        start = start.AddDays(1 - start.Day);
                        dt = start.AddMonths((int)NumberConvert.ToInt(text, 5));
                    }
                    else if (textCompare.IsPrefix(text, "endmonth", CompareOptions.IgnoreCase))
                    {
                        var end = DateTime.Now.Date;
                        // Steps back to the first day of the current month, adds months, then steps
                        // back one day, so endmonth0 is the end of the current month.
                        end = end.AddDays(1 - end.Day);
                        dt = end.AddMonths(1 + (int)NumberConvert.ToInt(text, 8)).AddDays(-1);
                    }
                    else if (textCompare.IsPrefix(text, "year", CompareOptions.IgnoreCase))
                    {
                        // year yields January 1 and endyear below yields December 31 of the
                        // current year plus the offset.
                        dt = new DateTime(DateTime.Now.Year + (int)NumberConvert.ToInt(text, 4), 1, 1);
                    }
                    else if (textCompare.IsPrefix(text, "endyear", CompareOptions.IgnoreCase))
                    {
                        dt = new DateTime(DateTime.Now.Year + (int)NumberConvert.ToInt(text, 7), 12, 31);
                    }
                    else
                    {
                        // Any other word falls back to today's local date.
                        dt = DateTime.Now.Date;
                    }
                }
                // The DateTime branch returns a long tick count, not a DateTime.
                return dt.Ticks;
            }
            else if (type == typeof(bool))
                return text == "1" ? true : string.Compare(text, "true", StringComparison.OrdinalIgnoreCase) == 0;

            else if (type == typeof(float))
            {
                var res = NumberConvert.ToFloat(text);
                if (!float.IsNaN(res))
                    return res;
            }
            else
                return text;

            // Reached only when a numeric or float parse fails.
            return null;
        }
    }
}
