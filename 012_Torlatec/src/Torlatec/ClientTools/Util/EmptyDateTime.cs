/*
 * Wraps a DateTime so that dates up to noon on 1 January 1900 print as empty text, while
 * comparison and equality still use the full stored value.
 */
using System;

namespace Torlatec.ClientTools.Util
{
    public struct EmptyDateTime : IComparable, IComparable<EmptyDateTime>, IEquatable<EmptyDateTime>, IFormattable
    {
        /// <summary>
        /// A default instance holds DateTime.MinValue, so it prints as an empty string.
        /// </summary>
        public DateTime date;

        public EmptyDateTime(DateTime dateTime)
        {
            this.date = dateTime;
        }

        public int CompareTo(object obj)
        {
            // Throws if obj is null or not an EmptyDateTime; returns a positive number when this
            // date is later, 0 when equal and a negative number when earlier.
            var d = ((EmptyDateTime)obj).date;
            return date.Ticks.CompareTo(d.Ticks);
        }

        public int CompareTo(EmptyDateTime other)
        {
            return date.Ticks.CompareTo(other.date.Ticks);
        }

        public bool Equals(EmptyDateTime other)
        {
            return other.date.Equals(date);
        }

        public override string ToString()
        {
            if (SqlServerValidDateTime)
                return (date.ToString(System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern));
            return string.Empty;
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            // The format argument is not used; the text always uses the current culture's short
            // date pattern.
            var d = date.ToString(System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern);
            if (SqlServerValidDateTime)
                return Convert.ToString(d, formatProvider);
            return string.Empty;
        }

        private bool SqlServerValidDateTime
        {
            // Strictly later: exactly 1900-01-01 12:00 prints empty, while 12:00:01 that day
            // prints.
            get { return date > new DateTime(1900, 1, 1, 12, 0, 0); }
        }
    }
}
