/*
 * Exposes a job record from the admin API to client views, re-declaring base members with new so
 * each carries a localized Display label from JobInfoClientText. Only State is writable, and its
 * setter raises PropertyChanged; the other properties return base fields unchanged. CompanyRef
 * resolves the owning company from CompanyId through Global.
 */
using System.ComponentModel.DataAnnotations;
using Melleza.API.Admin;
using Torlatec.ClientTools.Util;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    public class JobInfoClientText
    {
        public static string JobId { get { return Localization.lookup("JobId"); } }
        public static string ErrorCount { get { return Localization.lookup("NumberOfErrors"); } }
        public static string State { get { return Localization.lookup("Status"); } }
        public static string OnHold { get { return Localization.lookup("OnHold"); } }
        public static string UserId { get { return Localization.lookup("UserId"); } }
        public static string Running { get { return Localization.lookup("Running"); } }
    }

    /// <summary>
    /// These members hide rather than override, so code holding a JobInfo reference still reaches
    /// the base members, not these.
    /// </summary>
    public class JobsInfoClient : JobInfo, System.ComponentModel.INotifyPropertyChanged
    {
        [Display(Name = "JobId", ResourceType = typeof(JobInfoClientText))]
        public new int JobId { get { return _JobId; } }

        [Display(Name = "ErrorCount", ResourceType = typeof(JobInfoClientText))]
        public new int NumberOfErrors { get { return numberOfErrors; } }

        [Display(Name = "State", ResourceType = typeof(JobInfoClientText))]
        public new JobState State { get { return _State; } set { _State = value; NotifyPropertyChanged("State"); } }

        [Display(Name = "OnHold", ResourceType = typeof(JobInfoClientText))]
        public new bool OnHold { get { return onHold; } }

        [Display(Name = "Running", ResourceType = typeof(JobInfoClientText))]
        public new bool Running { get { return running; } }

        /// <summary>
        /// The only label given as a literal string without a ResourceType, so it is not localized.
        /// </summary>
        [Display(Name = "Can run")]
        public new bool CanRun { get { return canrun; } }

        [Display(Name = "UserId", ResourceType = typeof(JobInfoClientText))]
        public new int Uid { get { return _Uid; } }

        [Display(Name = "CompanyId", ResourceType = typeof(CompanyClientText))]
        public new int CompanyId { get { return _CompanyId; } }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the instance itself, so calculated-field lookups read these properties directly.
        /// </summary>
        public new object CalculatedFields { get { return this; } }

        /// <summary>
        /// JsonIgnore keeps this looked-up reference out of Newtonsoft.Json output. It is resolved
        /// again from CompanyId on every read.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }
}
