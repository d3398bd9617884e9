/*
 * Presents per-queue job statistics from the admin API with localized column labels.
 * JobsQueueClientText builds most headings by formatting the JobsObj text with a second looked-up
 * word, and JobsQueueClient exposes the base counters as read-only properties. Two values are
 * derived on read: Average divides the spent total by the run count, and LastRun turns an unset
 * time into null and any other into local time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Melleza.API.Admin;
using Torlatec.ClientTools.Util;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    public class JobsQueueClientText
    {
        /// <summary>
        /// The JobsObj text serves as a format string whose {0} receives the localized word. The
        /// five job headings therefore share one pattern and differ only in that word.
        /// </summary>
        public static string JobName { get { return string.Format(Localization.lookup("JobsObj"), Localization.lookup("Name")); } }
        public static string JobsCompleted { get { return string.Format(Localization.lookup("JobsObj"), Localization.lookup("Completed")); } }
        public static string JobsCreated { get { return string.Format(Localization.lookup("JobsObj"), Localization.lookup("Created")); } }
        public static string JobsAborted { get { return string.Format(Localization.lookup("JobsObj"), Localization.lookup("Aborted")); } }
        public static string JobsWaiting { get { return string.Format(Localization.lookup("JobsObj"), Localization.lookup("Waiting")); } }
        public static string CompanyRunning { get { return Localization.lookup("CompanyRunning"); } }
        public static string JobId { get { return Localization.lookup("JobId"); } }
        public static string LastRun { get { return Localization.lookup("LastRun"); } }
        public static string TimeSpend { get { return Localization.lookup("TimeSpend"); } }
        public static string TotalCount { get { return Localization.lookup("Count"); } }
        public static string Average { get { return Localization.lookup("Average"); } }
        /// <summary>
        /// The lower-case property name matches the nRunning Display Name below; the key looked up
        /// is "Running".
        /// </summary>
        public static string nRunning { get { return Localization.lookup("Running"); } }
    }

    public class JobsQueueClient : JobQueueInfo
    {
        [Display(Name = "JobName", ResourceType =typeof(JobsQueueClientText))]
        public new string Name { get { return _Name; } }

        [Display(Name = "JobsCompleted", ResourceType = typeof(JobsQueueClientText))]
        public new int JobsCompleted { get { return _JobsCompleted; } }

        [Display(Name = "JobsAborted", ResourceType = typeof(JobsQueueClientText))]
        public new int JobsAborted { get { return _JobsAborted; } }

        [Display(Name = "JobsWaiting", ResourceType = typeof(JobsQueueClientText))]
        public new int JobsWaiting { get { return _JobsWaiting; } }

        [Display(Name = "TimeSpend", ResourceType = typeof(JobsQueueClientText))]
        public int TimeSpend { get { return _MsSpend; } }

        [Display(Name = "TotalCount", ResourceType = typeof(JobsQueueClientText))]
        public int TotalCount { get { return _TotalCount; } }

        /// <summary>
        /// Returns 0 when no runs are counted instead of dividing by zero. Otherwise, for example,
        /// 1500 spent over 4 runs gives 375.0. The cast to double keeps the fraction, so 10 over 4
        /// gives 2.5 rather than 2.
        /// </summary>
        [Display(Name = "Average", ResourceType = typeof(JobsQueueClientText))]
        public double Average { get { return _TotalCount == 0 ? 0d : ((double)_MsSpend / _TotalCount); } }

        [Display(Name = "CompanyRunning", ResourceType = typeof(JobsQueueClientText))]
        public int CompanyRunning { get { return _CompanyRunning; } }

        [Display(Name = "JobId", ResourceType = typeof(JobsQueueClientText))]
        public int JobId { get { return _JobId; } }

        [Display(Name = "nRunning", ResourceType = typeof(JobsQueueClientText))]
        public int nRunning { get { return _nRunning; } }

        /// <summary>
        /// DateTime.MinValue marks a queue that has never run and becomes null, leaving an empty
        /// cell. Other values go through ToLocalTime, which treats a value of unspecified kind as
        /// UTC.
        /// </summary>
        [Display(Name = "LastRun", ResourceType = typeof(JobsQueueClientText))]
        public DateTime? LastRun { get { return (_LastRun != DateTime.MinValue) ? _LastRun.ToLocalTime() : (DateTime?)null; } }

        [Display(Name = "JobsCreated", ResourceType = typeof(JobsQueueClientText))]
        public int JobsCreated { get { return _JobsCreated; } }
    }
}
