/*
 * Packs a date and time into one unsigned 32-bit value and unpacks it again, and does arithmetic
 * on packed values. The upper 15 bits hold a day number built as year offset from BaseYear times
 * 384 plus zero-based month times 32 plus day, and the lower 17 bits hold seconds since midnight.
 * SecondsDif and AddSeconds work on the bits directly when the date part is unchanged and
 * otherwise go through Unpack and Pack.
 */
using System;

namespace Torlatec.Common.Utility
{
    public class SmallDateTime
    {
        internal const int BaseYear = 2010;

        public static int MSDif(int Tick1, int Tick2)
        {
            // requires that Milliseconds is always positive, and that diff is closer than 24 days (+-12.4 day), handle corner issue here
            long mydif = ((long)((uint)Tick1) - ((uint)Tick2));
            // Both ticks are widened through uint, so a small gap across the sign boundary of int
            // still yields a small difference here.
            if (mydif > -268435455L && mydif < 268435455L)
                return (int)mydif;

            if (Tick1 >= Tick2)
                return Tick1 - Tick2;

            int dif = Tick2 - Tick1;
            if (dif < 100000000) // less than 100 seconds
                return dif;
            else
                return Int32.MaxValue - dif; // turnover time
        }

        public static int SecondsDif(uint first, uint second)
        {
            // The bits above the low 17 form the date, so equal dates let the seconds-of-day
            // fields be subtracted directly.
            if ((first & 0xfffe0000) == (second & 0xfffe0000)) // Are udøkkelige dele like
                return ((int)(first & 0x0001ffff) - ((int)(second & 0x0001ffff)));
            else
                return (int)Unpack(first).Subtract(Unpack(second)).TotalSeconds;
        }

        public static uint AddSeconds(uint compactDate, int seconds)
        {
            var sec = (int)(compactDate & 0x0001ffff) + seconds;
            // 24 * 60 * 60 is 86400, so the sum stays on the same day only within 0 to 86399 and
            // the date bits can be kept.
            if (sec >= 0 && sec < 24 * 60 * 60)
                return (compactDate & 0xfffe0000) | (uint)sec;
            else
                return SmallDateTime.Pack(SmallDateTime.Unpack(compactDate).AddSeconds(seconds));
        }

        /// <summary>
        /// Pack DateTime to a 4 byte unsigned integer
        /// </summary>
        /// <param name="d">DateTime d</param>
        /// <returns>SmallDateTime 32-bit version of the DateTime, 0 if outside range</returns>
        public static uint Pack(DateTime d)
        {
            // Year offsets 0 to 84 give at most 84 * 384 + 11 * 32 + 31 = 32639 as the day number,
            // which fits in the 15 bits left after shifting by 17.
            int year = d.Year - BaseYear;
            if (year >= 0 && year < 85)
                return (uint)(((year * 32 * 12) + ((d.Month - 1) << 5) + d.Day) << 17) +
                             (((uint)d.Hour * 60 * 60) + ((uint)d.Minute * 60) + (uint)d.Second);

            // Zero marks out of range, and Unpack maps zero back to DateTime.MinValue.
            return 0;
        }

        /// <summary>
        /// Unpack a SmallDateTime to DateTime
        /// </summary>
        /// <param name="compactDate">32-bit SmallDateTime</param>
        /// <returns>DateTime, returns DateTime.MinValue if the value is not a valid date</returns>
        public static DateTime Unpack(uint compactDate)
        {
            if (compactDate != 0)
            {
                int year, month, day, hour, minute, second;
                uint d = compactDate >> 17;
                int ss = (int)(compactDate & 0x0001ffff);

                year = ((int)d) / 384;
                month = (((int)d) - (year * 384)) / 32;
                day = ((int)d) - year * 384 - month * 32;

                hour = ss / (60 * 60);
                minute = (ss - hour * (60 * 60)) / 60;
                second = ss - hour * 60 * 60 - minute * 60;

                // Day 0 or a day past the month's end passes these checks, so the DateTime
                // constructor throws and the catch below turns it into DateTime.MinValue.
                if ((uint)hour < 24 && (uint)minute < 60 && (uint)second < 60 && (uint)month < 12 && (uint)day <= 31)
                {
                    try
                    {
                        return new DateTime(year + BaseYear, month + 1, day, hour, minute, second);
                    }
                    catch { }
                }
                return DateTime.MinValue;
            }
            return DateTime.MinValue;
        }

        public static int Seconds(uint compactDate)
        {
            return ((int)(compactDate & 0x0001ffff));
        }

        public static int Year(uint compactDate)
        {
            uint d = compactDate >> 17;
            // Returns the offset from BaseYear, not the calendar year that Unpack gives.
            return ((int)d / 384);
        }

        public static int Month(uint compactDate)
        {
            uint d = compactDate >> 17;
            int year = ((int)d) / 384;
            int month = (((int)d) - (year * 384)) / 32;
            return month + 1;
        }

        /// <summary>
        /// Splits the fields without validating them and returns the seconds since midnight; Year
        /// is calendar-based and Month is one-based.
        /// </summary>
        public static int Unpack(uint compactDate, out int Year, out int Month, out int Day)
        {
            int yearMonth = (int)(compactDate >> 17);

            int years = yearMonth / 384;
            int months = (yearMonth - years * 384) / 32;
            int days = yearMonth - years * 384 - months * 32;

            Day = days;
            Month = months + 1;
            Year = years + BaseYear;

            return ((int)(compactDate & 0x0001ffff));
        }

        public static uint Utc
        {
            // Current UTC time in packed form, or 0 once the year leaves the range Pack supports.
            get { return Pack(DateTime.UtcNow); }
        }
    }
}
