using System;

namespace Torlatec.Common.Utility
{
    /// <summary>
    /// Packs a date as year*384 + (month-1)*32 + day, with 2010 as year zero. Dates from 2010 on
    /// are positive; earlier dates are stored as the bitwise complement of a month/day offset
    /// counted backwards from Dec 31, so they are negative.
    /// </summary>
    public class SmallDate
    {
        #region Static members
        /// <summary>
        /// Pack a DateTime to a 2 byte short
        /// </summary>
        /// <param name="d">DateTime-value</param>
        /// <returns>DateTime packed as a 2 byte short</returns>
        public static short Pack(DateTime d)
        {
            // Years past 2094 are clamped to 2094 and years before 1926 to 1926, keeping month and
            // day; 384 = 12 months * 32 day slots.
            int year = d.Year - 2010;
            if (year >= 0)
            {
                if (year <= 84)
                    return (short)((year * 32 * 12) + ((d.Month - 1) << 5) + d.Day);
                else
                    return (short)((84 * 32 * 12) + ((d.Month - 1) << 5) + d.Day);
            }
            else
            {
                if (year >= -84)
                {
                    // Example: 15 March 2009 gives year -1, so 384 + (9<<5) + 16 = 688, and ~688 =
                    // -689.
                    int negativeOfs = ((-year) * 32 * 12);
                    int restOfs = ((12 - d.Month) << 5) + (31 - d.Day);
                    return (short)~(negativeOfs + restOfs);
                }
                else
                {
                    // Year 1 (DateTime.MinValue) packs to 0, which Unpack and AddDays treat as
                    // empty.
                    if (year == -2009)
                        return 0;

                    int negativeOfs = 84 * 32 * 12;
                    int restOfs = ((12 - d.Month) << 5) + (31 - d.Day);
                    return (short)~(negativeOfs + restOfs);
                }
            }
        }

        /// <summary>
        /// Unpack a Date from a 2 byte short. Support invalid dates.<br/>
        /// All invalid dates like Feb. or April 31'th will be normalized to a valid date.<br/>
        /// Feb.31 will be normalized to March 2'th.
        /// </summary>
        /// <param name="date">Date packed as a 2 byte short</param>
        /// <returns>Date returned as a DateTime</returns>
        public static DateTime Unpack(short? date)
        {
            // A null value unpacks as 0, which gives DateTime.MinValue.
            return Unpack(date.GetValueOrDefault());
        }

        /// <summary>
        /// Unpack a Date from a 2 byte short. Support invalid dates.<br/>
        /// All invalid dates like Feb. or April 31'th will be normalized to a valid date.<br/>
        /// Feb.31 will be normalized to March 2'th.
        /// </summary>
        /// <param name="date">Date packed as a 2 byte short</param>
        /// <returns>Date returned as a DateTime</returns>
        public static DateTime Unpack(short date)
        {
            int adate = date;
            if (adate > 0)
            {
                int year = adate / 384;
                int month = (adate - (year * 384)) >> 5;
                // The uint cast also rejects a negative month; out-of-range values fall through to
                // MinValue.
                if ((uint)month <= 11)
                {
                    int day = adate - (year * 384) - (month << 5);
                    // Day 0 is raised to 1. Days above 28 are clamped to the month's real length,
                    // so Feb 31 becomes Feb 28 or 29, not March.
                    if (day <= 28)
                        return new DateTime(year + 2010, month + 1, Math.Max(day,1));
                    else if (month == 1) // February
                    {
                        // Divisible-by-4 test only; that is exact for every year this format can
                        // hold (1926..2094), since 2000 is a leap year.
                        bool isLeap = ((year + 2010) & 3) == 0;
                        if (isLeap)
                            return new DateTime(year + 2010, 2, 29);
                        else
                            return new DateTime(year + 2010, 2, 28);
                    }
                    else if (day <= 30)
                        return new DateTime(year + 2010, month + 1, day);
                    else
                    {
                        switch (month)
                        {
                            case 3: // April
                            case 5: // June
                            case 8: // September
                            case 10: // November 
                                return new DateTime(year + 2010, month + 1, 30);

                            default:
                                return new DateTime(year + 2010, month + 1, 31);
                        }
                    }
                }
            }
            if (adate < 0)
            {
                // Reverses the complement used by Pack, giving the non-negative backward offset.
                adate = ~adate; // fast negative
                int year = adate / 384;
                int month = 12 - ((adate - (year * 384)) >> 5);
                if (month > 0 && month <= 12)
                {
                    // Day is stored as 31 - day, so an offset of 0 is day 31.
                    int day = 31 - (adate - (year * 384) - ((12 - month) << 5));
                    if (day <= 28)
                        return new DateTime(2010 - year, month, Math.Max(day,1));
                    else if (month == 2) // February
                    {
                        bool isLeap = ((2010 - year) & 3) == 0;
                        if (isLeap)
                            return new DateTime(2010 - year, 2, 29);
                        else
                            return new DateTime(2010 - year, 2, 28);
                    }
                    else if (day <= 30)
                        return new DateTime(2010 - year, month, day);
                    else
                    {
                        switch (month)
                        {
                            case 4: // April
                            case 6: // June
                            case 9: // September 
                            case 11: // November 
                                return new DateTime(2010 - year, month, 30);

                            default:
                                return new DateTime(2010 - year, month, 31);
                        }
                    }
                }
            }
            // Reached for 0 and for any value whose month field is outside 1..12.
            return DateTime.MinValue;
        }

        /// <summary>
        /// Calculate the date difference in days. Start and End dates could be invalid. 
        /// </summary>
        /// <param name="StartDate">SmallDate for start date</param>
        /// <param name="EndDate">SmallDate for end date</param>
        /// <returns>date difference in days</returns>
        public static int DaysDiff(short StartDate, short EndDate)
        {
            // The fast path only handles positive values. Masking off the day bits compares year
            // and month; equal gives a plain day difference. A difference of exactly 32 means the
            // following month of the same year.
            if (StartDate > 0)
            {
                int diff = (EndDate & 0xFFE0) - (StartDate & 0xFFE0);
                if (diff == 0)
                    return (EndDate & 31) - (StartDate & 31);
                if (diff == 32)
                {
                    int year = StartDate / 384;
                    int month = (StartDate - (year * 384)) >> 5;
                    // Example: Jan 30 to Feb 2 2012 gives 31 - 30 + 2 = 3.
                    return DateTime.DaysInMonth(year + 2010, month + 1) - (StartDate & 31) + (EndDate & 31);
                }
            }
            // Negative values, and months further apart, fall back to a full DateTime subtraction;
            // the result is truncated to whole days.
            return (int)(Unpack(EndDate) - Unpack(StartDate)).TotalDays;
        }

        /// <summary>
        /// Calculate the date difference in months. Start and End dates could be invalid. 
        /// </summary>
        /// <param name="StartDate">SmallDate for start date</param>
        /// <param name="EndDate">SmallDate for end date</param>
        /// <returns>date difference in months</returns>
        public static int MonthsDiff(short StartDate, short EndDate)
        {
            // With positive values, shifting out the day leaves year*12 + month-1, so the
            // difference counts months across years.
            if (StartDate > 0  &&  EndDate > 0)
                return (EndDate >> 5) - (StartDate >> 5);

            var d1 = Unpack(EndDate);
            var d2 = Unpack(StartDate);
            return (d1.Year * 12 + d1.Month) - (d2.Year * 12 + d2.Month);
        }

        /// <summary>
        /// Get the day of the month of a SmallDate
        /// </summary>
        /// <param name="Date">SmallDate to work with</param>
        /// <returns>Day of the month for a SmallDate</returns>
        public static int Day(short Date)
        {
            if (Date > 0)
                return Date & 31;

            // For negative values the day field holds 31 - day.
            var nd = ~Date;
            return 31 - (nd & 31);
        }

        /// <summary>
        /// Get the year of the SmallDate
        /// </summary>
        /// <param name="Date">SmallDate to work with</param>
        /// <returns>Year of the SmallDate</returns>
        public static int Year(short Date)
        {
            // ~Date / 384 gives the number of years back from 2010.
            return ((Date >= 0) ? Date / 384 : -(~Date / 384)) + 2010;
        }

        /// <summary>
        /// Get the Month of a SmallDate
        /// </summary>
        /// <param name="Date">SmallDate to work with</param>
        /// <returns>The month of SmallDate</returns>
        public static int Month(short Date)
        {
            if (Date > 0)
            {
                int year = Date / 384;
                return ((Date - (year * 384)) >> 5) + 1;
            }
            else
            {
                int nd = ~Date;
                int year = nd / 384;
                return 12 - ((nd - (year * 384)) >> 5);
            }
        }

        #region Miscellaneous functions

        /// <summary>
        /// Calculate the first day of the given Month. Date could be Invalid.
        /// </summary>
        /// <param name="Date">SmallDate to calculate from</param>
        /// <returns>Start date of month as a SmallDate</returns>
        public static short StartMonth(short Date)
        {
            if (Date > 0)
                return (short)((Date & (-1 - 31)) + 1);

            int day = Day(Date);
            if (day == 1)
                return Date;
            return AddDays(Date, 1 - day);
        }

        /// <summary>
        /// Calculate the last day of the given Month. Date could be Invalid.<br/>
        /// Example: Feb.31 2010, will return the last day of Feb. 2010
        /// </summary>
        /// <param name="Date">SmallDate to calculate from</param>
        /// <returns>Last date of month as a SmallDate</returns>
        public static short EndMonth(short Date)
        {
            if (Date > 0)
            {
                int dayInMonth = DaysInMonth(Date);
                // Replaces the day bits with the month length, so an invalid day such as Feb 31
                // still ends on Feb 28 or 29.
                return (short)((Date & (-1 - 31)) + dayInMonth);
            }
            // Negative values go through DateTime to avoid the reversed day layout.
            var date = Unpack(Date);
            var start = date.AddDays(1 - date.Day);
            var end = start.AddMonths(1).AddDays(-1);
            return Pack(end);
        }

        /// <summary>
        /// Calculate the days in a month. Date could be Invalid
        /// </summary>
        /// <param name="Date">SmallDate to calculate from</param>
        /// <returns>Number of days in the month as int</returns>
        public static int DaysInMonth(short Date)
        {
            int month = Month(Date);
            switch (month)
            {
                case 2: // February
                    return DateTime.DaysInMonth(Year(Date), 2);

                case 4: // April
                case 6: // June
                case 9: // September 
                case 11: // November 
                    return 30;

                default:
                    return 31;
            }
        }

        /// <summary>
        /// Add months to a SmallDate. Date <br/>
        /// If day of Date is below 28 all versions of the above methods work. <br/>
        /// If day of Date is equals or above 28 there is a greater performance gain by using Unpack and normal DateTime functions.<br/>
        /// </summary>
        /// <param name="Date">SmallDate to start with</param>
        /// <param name="Count">Number of months</param>
        /// <returns>The new date resulting in the addition as a SmalDate</returns>
        public static short AddMonth(short Date, int Count)
        {
            if (Date > 0 && Count >= 0)
            {
                // Adding Count*32 moves the month field; each 12 months carry into the year
                // because 12*32 = 384.
                var newDate = (short)(Date + (Count << 5));

                // Days below 28 exist in every month, so no clamping is needed.
                if ((Date & 31) < 28)
                    return newDate;

                int daysInNewMonth = DaysInMonth(newDate);
                int daysInMonth = DaysInMonth(Date);
                if ((Date & 31) < daysInMonth && (newDate & 31) <= daysInNewMonth)
                    return newDate;

                // A day past the new month's length, or a start already on the last day, snaps to
                // the new month's last day. Example: Jan 31 plus 1 month gives Feb 28 or 29.
                return (short)((newDate & (-1 << 5)) + daysInNewMonth);
            }
            // Negative dates or counts take the DateTime path. Adding months to the next day and
            // stepping back one day keeps month ends on month ends.
            var date = Unpack(Date);
            if (date.Day < DateTime.DaysInMonth(date.Year, date.Month))
                return Pack(date.AddMonths(Count));
            var start = date.AddDays(1);
            var end = start.AddMonths(Count);
            var entOfMonth = end.AddDays(-1);
            return Pack(entOfMonth);
        }

        /// <summary>
        /// Add Days to a Date. Date could be invalid.
        /// </summary>
        /// <param name="Date">SmallDate to start from</param>
        /// <param name="days">Number of days to add. Could be negative</param>
        /// <returns>A new date from the added days as a SmallDate</returns>
        public static short AddDays(short Date, int days)
        {
            if (days == 0)
                return Date;

            if (Date > 0)
            {
                int day = (Date & 31) + days;
                // Moving within days 1..28 of a positive date cannot leave the month, so plain
                // addition is exact.
                if (day >= 1 && day <= 28)
                    return (short)(Date + days);
            }
            else if (Date == 0)
                return 0;

            var date = Unpack(Date);
            return Pack(date.AddDays(days));
        }

        #endregion
        #endregion
    }
}
