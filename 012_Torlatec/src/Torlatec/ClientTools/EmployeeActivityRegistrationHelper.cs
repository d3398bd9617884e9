/*
 * Turns a time entry, given as a date range plus daily start and end times, into per-day employee
 * registration lines, and computes totals for such entries. The two BreakActivityLine factory
 * methods build their lines from GetDateList, which lists every date in the range, and return them
 * in a helper instance as lists to insert or update. CalculateTotalTime works out the matching
 * total without building any lines. GetActivitiesByDateRange picks the lines of one period and
 * splits those that cross midnight into one line per day. GetDistinctListWithSumHours sums each
 * day's work into ActivityModel values, counting overlaps once and taking off pauses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;

namespace Torlatec.ClientTools
{
    public class EmployeeActivityRegistrationHelper
    {
        /// <summary>
        /// These lists are filled only by the factory methods below. BreakActivityLineForNew leaves
        /// UpdateList null, so callers must check it before use.
        /// </summary>
        public List<EmployeeRegistrationLineClient> InsertList { get; private set; }
        public List<EmployeeRegistrationLineClient> UpdateList { get; private set; }
        public List<EmployeeRegistrationLineClient> DeleteList { get; private set; }

        /// <summary>
        /// Splits one entry into per-day lines for insertion. If start is before end, every date
        /// gets its own same-day line. Otherwise each line runs overnight from one date to the
        /// next, one line for every date but the last. Returns null when either date has zero ticks. When the
        /// times are equal and there is only one date, InsertList is empty.
        /// </summary>
        public static EmployeeActivityRegistrationHelper BreakActivityLineForNew(DateTime startDate, DateTime endDate, TimeSpan startTime, TimeSpan endTime, string activity, string text, Employee master)
        {
            //If empty date time return null
            if (startDate.Ticks == 0 || endDate.Ticks == 0)
                return null;

            List<EmployeeRegistrationLineClient> insertList = new List<EmployeeRegistrationLineClient>();
            //Get a list of date range.
            var dateList = GetDateList(startDate, endDate);
            // Only the Hours and Minutes of each TimeSpan are added, so seconds are dropped.
            // Example: 08:30 to 16:00 over Mon to Wed gives three lines of 7.5 hours, each on its
            // own date.
            if (startTime < endTime)
            {
                for (int counter = 0; counter < dateList.Count; counter++)
                {
                    var emplActivityLine = new EmployeeRegistrationLineClient();
                    emplActivityLine.SetMaster(master);
                    emplActivityLine.FromTime = dateList[counter].Date.AddHours(startTime.Hours).AddMinutes(startTime.Minutes);
                    emplActivityLine.ToTime = dateList[counter].Date.AddHours(endTime.Hours).AddMinutes(endTime.Minutes);
                    emplActivityLine.Qty = (emplActivityLine.ToTime - emplActivityLine.FromTime).TotalHours;
                    emplActivityLine.Activity = activity;
                    emplActivityLine.Text = text;
                    insertList.Add(emplActivityLine);
                }
            }
            else if (startTime > endTime || (dateList.Count > 1 && startTime == endTime))
            {
                // Each pass runs from one date to the next. Four dates give three lines, day1 to
                // day2, day2 to day3 and day3 to day4.
                for (int counter = 0; counter < dateList.Count - 1; counter++)
                {
                    var emplActivityLine = new EmployeeRegistrationLineClient();
                    emplActivityLine.SetMaster(master);
                    emplActivityLine.FromTime = dateList[counter].Date.AddHours(startTime.Hours).AddMinutes(startTime.Minutes);
                    // This line ends on the following day.
                    emplActivityLine.ToTime = dateList[counter + 1].Date.AddHours(endTime.Hours).AddMinutes(endTime.Minutes);
                    // Example: 22:00 to 06:00 over Mon to Wed gives Mon 22:00 to Tue 06:00 and Tue
                    // 22:00 to Wed 06:00, Qty 8 each. Equal start and end times give 24-hour
                    // lines.
                    emplActivityLine.Qty = (emplActivityLine.ToTime - emplActivityLine.FromTime).TotalHours;
                    emplActivityLine.Activity = activity;
                    emplActivityLine.Text = text;
                    insertList.Add(emplActivityLine);
                }
            }
            return new EmployeeActivityRegistrationHelper { InsertList = insertList };
        }

        /// <summary>
        /// Works like BreakActivityLineForNew, but the first line is written into a copy of
        /// sourceActivityLine and returned in UpdateList, and any further lines go to InsertList.
        /// Returns null when no line can be built, that is when there is only one date and the
        /// start time is not before the end time.
        /// </summary>
        public static EmployeeActivityRegistrationHelper BreakActivityLineForModify(EmployeeRegistrationLineClient sourceActivityLine, DateTime startDate, DateTime endDate, TimeSpan startTime, TimeSpan endTime, string activity, string text, Employee master)
        {
            //If empty date time return null
            if (startDate.Ticks == 0 || endDate.Ticks == 0)
                return null;

            List<EmployeeRegistrationLineClient> insertList = new List<EmployeeRegistrationLineClient>();

            //Get a list of date range.
            var dateList = GetDateList(startDate, endDate);
            /* make a clone to avoid any references to the source line */
            EmployeeRegistrationLineClient clonedSource = new EmployeeRegistrationLineClient();
            // The fields are copied into a new object, so the caller's line is never changed.
            // SetMaster is called only on the new lines, never on the clone.
            StreamingManager.Copy(sourceActivityLine, clonedSource);
            if (startTime < endTime)
            {
                for (int counter = 0; counter < dateList.Count; counter++)
                {
                    // The first date rewrites the clone, which goes to UpdateList, and later dates
                    // become new lines in InsertList. With one date, InsertList stays empty.
                    if (counter == 0)
                    {
                        clonedSource.FromTime = dateList[counter].Date.AddHours(startTime.Hours).AddMinutes(startTime.Minutes);
                        clonedSource.ToTime = dateList[counter].Date.AddHours(endTime.Hours).AddMinutes(endTime.Minutes);
                        clonedSource.Activity = activity;
                        clonedSource.Text = text;
                        clonedSource.Qty = (clonedSource.ToTime - clonedSource.FromTime).TotalHours;
                    }
                    else
                    {
                        var newEntityLine = new EmployeeRegistrationLineClient();
                        newEntityLine.SetMaster(master);
                        newEntityLine.FromTime = dateList[counter].Date.AddHours(startTime.Hours).AddMinutes(startTime.Minutes);
                        newEntityLine.ToTime = dateList[counter].Date.AddHours(endTime.Hours).AddMinutes(endTime.Minutes);
                        newEntityLine.Qty = (newEntityLine.ToTime - newEntityLine.FromTime).TotalHours;
                        newEntityLine.Activity = activity;
                        newEntityLine.Text = text;
                        insertList.Add(newEntityLine);
                    }
                }

                var updateList = new List<EmployeeRegistrationLineClient>() { clonedSource };

                return new EmployeeActivityRegistrationHelper() { InsertList = insertList, UpdateList = updateList };
            }
            else if (dateList.Count > 1 && startTime >= endTime)
            {
                for (int counter = 0; counter < dateList.Count - 1; counter++)
                {
                    if (counter == 0)
                    {
                        clonedSource.FromTime = dateList[counter].Date.AddHours(startTime.Hours).AddMinutes(startTime.Minutes);
                        // This line ends on the second date, and the else branch starts there.
                        clonedSource.ToTime = dateList[counter + 1].Date.AddHours(endTime.Hours).AddMinutes(endTime.Minutes);
                        clonedSource.Activity = activity;
                        clonedSource.Text = text;
                        clonedSource.Qty = (clonedSource.ToTime - clonedSource.FromTime).TotalHours;
                    }
                    else
                    {
                        var newEntityLine = new EmployeeRegistrationLineClient();
                        newEntityLine.SetMaster(master);
                        newEntityLine.FromTime = dateList[counter].Date.AddHours(startTime.Hours).AddMinutes(startTime.Minutes);
                        newEntityLine.ToTime = dateList[counter + 1].Date.AddHours(endTime.Hours).AddMinutes(endTime.Minutes);
                        newEntityLine.Qty = (newEntityLine.ToTime - newEntityLine.FromTime).TotalHours;
                        newEntityLine.Activity = activity;
                        newEntityLine.Text = text;
                        insertList.Add(newEntityLine);
                    }
                }

                var updateList = new List<EmployeeRegistrationLineClient>() { clonedSource };

                return new EmployeeActivityRegistrationHelper() { InsertList = insertList, UpdateList = updateList };
            }
            return null;
        }

        /// <summary>
        /// Lists the dates from startDate up to endDate inclusive, stepping one day at a time and
        /// keeping startDate's time of day. Full DateTimes are compared, so Mon 10:00 to Wed 09:00
        /// gives only Mon and Tue. A startDate after endDate gives an empty list.
        /// </summary>
        private static List<DateTime> GetDateList(DateTime startDate, DateTime endDate)
        {
            var list = new List<DateTime>();
            while (startDate <= endDate)
            {
                list.Add(startDate);
                startDate = startDate.AddDays(1);
            }
            return list;
        }

        public static TimeSpan CalculateTotalTime(DateTime? startDate, DateTime? endDate, TimeSpan? startTimeHHMM, TimeSpan? endTimeHHMM)
        {
            // Any null argument, or a start date after the end date, yields TimeSpan.Zero. Unlike
            // the Break methods, this uses the full TimeSpans, seconds included.
            if (startDate.HasValue && startDate.HasValue && endDate.HasValue && endDate.HasValue && startDate <= endDate && startTimeHHMM.HasValue && startTimeHHMM.HasValue && endTimeHHMM.HasValue && endTimeHHMM.HasValue)
            {
                TimeSpan totalTime = TimeSpan.Zero;

                if (startDate.Value == endDate.Value && startTimeHHMM.Value < endTimeHHMM.Value)
                {
                    totalTime = endTimeHHMM.Value - startTimeHHMM.Value;
                }
                else
                {
                    //Get the date list for which we want to check total time.
                    var dateList = GetDateList(startDate.Value, endDate.Value);
                    // Reached when the dates differ, or when the times do not run forward on a
                    // single date. Equal times count a full 24 hours for every date but the last,
                    // so three dates give 48 hours.
                    if (startTimeHHMM.Value < endTimeHHMM.Value)
                    {
                        // The daily span is multiplied by the number of dates: 08:00 to 16:00 over
                        // three dates gives 24 hours.
                        totalTime = TimeSpan.FromTicks(dateList.Count * (endTimeHHMM.Value.Ticks - startTimeHHMM.Value.Ticks));
                    }
                    else if (startTimeHHMM.Value > endTimeHHMM.Value)
                    {
                        // The overnight span runs from startTime to endTime on the next day and is
                        // counted once for every date but the last. Example: 22:00 to 06:00 over
                        // three dates gives 8 hours times 2, which is 16 hours. A single date
                        // gives zero.
                        DateTime minTime = startDate.Value.Add(startTimeHHMM.Value);
                        DateTime maxTime = startDate.Value.AddDays(1).Add(endTimeHHMM.Value);
                        if (DateTime.Compare(maxTime, minTime) > 0)
                        {
                            totalTime = TimeSpan.FromTicks((maxTime.Ticks - minTime.Ticks) * (dateList.Count - 1));
                        }
                    }
                    else
                        totalTime = new TimeSpan((dateList.Count - 1) * 24, 0, 0);
                }
                return totalTime;
            }
            return TimeSpan.Zero;
        }

        /// <summary>
        /// Filter all activity's based on date range
        /// </summary>
        public static List<EmployeeRegistrationLineClient> GetActivitiesByDateRange(DateTime startDateOfWeek, DateTime endDateOfWeek, List<EmployeeRegistrationLineClient> allActivities)
        {
            List<EmployeeRegistrationLineClient> activitiesDateRanges = new List<EmployeeRegistrationLineClient>();
            try
            {
                if (allActivities.Count > 0)
                {
                    // Only the start date is compared, and both ends of the range count, so a line
                    // starting on endDateOfWeek is kept even if it ends later. The result is
                    // sorted by FromTime.
                    List<EmployeeRegistrationLineClient> activitiesByDateRanges = allActivities.Where(x => x.FromTime.Date >= startDateOfWeek.Date && x.FromTime.Date <= endDateOfWeek.Date).OrderBy(x => x.FromTime).ToList();
                    if (activitiesByDateRanges != null && activitiesByDateRanges.Count > 0)
                    {
                        // Because the lines are cloned, the splitting below changes copies, never
                        // the caller's lines.
                        activitiesDateRanges = (StreamingManager.Clone(activitiesByDateRanges) as IEnumerable<EmployeeRegistrationLineClient>).ToList();
                        List<EmployeeRegistrationLineClient> totalTimesInBetweenTask = new List<EmployeeRegistrationLineClient>();
                        foreach (EmployeeRegistrationLineClient item in activitiesDateRanges)
                        {
                            // This counts calendar days, not 24-hour periods, so Mon 22:00 to Tue
                            // 06:00 gives 1.
                            int totalDaysInBetween = (item.ToTime.Date - item.FromTime.Date).Days;
                            if (totalDaysInBetween != 0)
                            {
                                var ToTime = item.ToTime;
                                var fromTime = item.FromTime.Date;
                                var nextDateItem = fromTime.AddDays(1);
                                // The original line is cut at the midnight after its start date,
                                // and each further day gets its own copy below.
                                item.ToTime = nextDateItem;
                                for (int dayCounter = 1; dayCounter <= totalDaysInBetween; dayCounter++)
                                {
                                    EmployeeRegistrationLineClient emplActivityLine = new EmployeeRegistrationLineClient();
                                    StreamingManager.Copy(item, emplActivityLine);
                                    // Split lines start one second after midnight. The last one
                                    // ends at the original end time and the others at the
                                    // following midnight. Example: Mon 22:00 to Wed 06:00 becomes
                                    // Mon 22:00 to Tue 00:00, Tue 00:00:01 to Wed 00:00, and Wed
                                    // 00:00:01 to Wed 06:00.
                                    if (nextDateItem.AddSeconds(1).Date == ToTime.Date)
                                    {
                                        emplActivityLine.FromTime = nextDateItem.AddSeconds(1);
                                        emplActivityLine.ToTime = ToTime;
                                    }
                                    else
                                    {
                                        emplActivityLine.FromTime = nextDateItem.AddSeconds(1);
                                        emplActivityLine.ToTime = nextDateItem.AddDays(1);
                                    }
                                    totalTimesInBetweenTask.Add(emplActivityLine);
                                    nextDateItem = nextDateItem.AddDays(1);
                                }
                            }
                        }
                        // Split lines are appended after the sorted ones, so the result is no
                        // longer ordered by FromTime. They are not checked against the range
                        // either.
                        activitiesDateRanges.AddRange(totalTimesInBetweenTask);
                    }
                }
            }
            catch
            {
            }
            // Any exception is swallowed. A null allActivities, or a failure part way through,
            // returns an empty or partly built list instead of throwing.
            return activitiesDateRanges;
        }

        /// <summary>
        /// Return list of dates and amount of work.
        /// </summary>
        public static List<ActivityModel> GetDistinctListWithSumHours(List<EmployeeRegistrationLineClient> weeklyActivities)
        {
            // Lines are grouped by their start date only, so a line that crosses midnight counts
            // wholly on its start day. Groups come out in the order their dates first appear.
            var listDateWiseActivities = weeklyActivities.GroupBy(item => item.FromTime.Date);
            List<ActivityModel> distinctList = new List<ActivityModel>();

            foreach (var dateWiseActivity in listDateWiseActivities)
            {
                double totalMinutes = 0;
                DateTime previousToTime = DateTime.MinValue;
                // Sorted by start time, previousToTime marks the end of the time already counted,
                // so overlapping time counts once. Example: 08:00 to 12:00 and 11:00 to 13:00 give
                // 240 plus 60, which is 300 minutes, not 360.
                foreach (EmployeeRegistrationLineClient item in dateWiseActivity.OrderBy(x => x.FromTime))
                {
                    if (item.Activity != InternalType.Pause.ToString())
                    {
                        // Overlapping time and not include overlapping time.
                        if (previousToTime < item.FromTime) { previousToTime = item.FromTime; }
                        if (previousToTime < item.ToTime)
                        {
                            totalMinutes += (item.ToTime - previousToTime).TotalMinutes;
                            previousToTime = item.ToTime;
                        }
                    }
                }
                // Pause lines are left out of the sweep above, and their full lengths are summed
                // here, including any overlaps between them.
                var breakTime = dateWiseActivity.Where(x => x.Activity == InternalType.Pause.ToString()).Sum(x => (x.ToTime - x.FromTime).TotalMinutes);
                // Work never drops below zero: 30 minutes of work with a 45-minute pause gives 0.
                var totalWorkingHoursMinutes = (totalMinutes > breakTime) ? (totalMinutes - breakTime) : 0;
                // AmountOfWork holds minutes, rounded up, so 270.2 minutes become 271.
                distinctList.Add(new ActivityModel() { Date = dateWiseActivity.Key, AmountOfWork = Math.Ceiling(totalWorkingHoursMinutes) });
            }
            return distinctList;
        }
    }

    /// <summary>
    /// Holds one day's total from GetDistinctListWithSumHours: Date is the day and AmountOfWork is
    /// that day's work in minutes.
    /// </summary>
    public struct ActivityModel
    {
        public DateTime Date { get; set; }
        public double AmountOfWork { get; set; }

        /// <summary>
        /// Maps the English DayOfWeek name to an AppEnums.Weekdays index, takes that entry's label
        /// and localizes it.
        /// </summary>
        public string WeekDay { get { return Localization.lookup(AppEnums.Weekdays.Label(AppEnums.Weekdays.IndexOf(Date.DayOfWeek.ToString()))); } }

        public bool IsDefault()
        {
            // The default comparer compares every field of the struct. This is true only when Date
            // is DateTime's default and AmountOfWork is 0.
            return EqualityComparer<ActivityModel>.Default.Equals(this, default(ActivityModel));
        }
    }
}
