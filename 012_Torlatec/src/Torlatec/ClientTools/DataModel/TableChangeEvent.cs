/*
 * Presents a table change notification record to the client UI. TableChangeEventClientText
 * supplies the localized captions that the Display attributes name, and TableChangeEventClient
 * wraps the base record's fields as bindable properties. Editable setters write the underlying
 * field and then raise PropertyChanged with the property's own name. The error message and last
 * event time are read-only.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;

namespace Torlatec.ClientTools.DataModel
{
    public class TableChangeEventClientText
    {
        public static string Job { get { return Localization.lookup("Job"); } }
        public static string Url { get { return Localization.lookup("Url"); } }
        public static string Argument { get { return Localization.lookup("Argument"); } }
        public static string Table { get { return Localization.lookup("Table"); } }
        public static string HasError { get { return Localization.lookup("HasError"); } }
        public static string ErrorMessage { get { return Localization.lookup("Error") + " " + Localization.lookup("Message"); } }
        public static string PostMethod { get { return Localization.lookup("PostMethod"); } }
        public static string LastEvent { get { return Localization.lookup("Last"); } }
    }

    [ClientTable(LabelKey = "ChangeNotification")]
    public class TableChangeEventClient : Torlatec.DataModel.TableChangeEvent, INotifyPropertyChanged
    {
        /// <summary>
        /// Unlike the other setters, this one raises no change notification.
        /// </summary>
        public int TableId { get { return _TableId; } set { _TableId = value; } }

        [StringLength(300)]
        [Display(Name = nameof(TableChangeEventClientText.Url), ResourceType = typeof(TableChangeEventClientText))]
        public string Url
        {
            get { return _Url; }
            set { _Url = value; NotifyPropertyChanged("Url"); }
        }

        [StringLength(300)]
        [Display(Name = nameof(TableChangeEventClientText.Argument), ResourceType = typeof(TableChangeEventClientText))]
        public string Argument
        {
            get { return _Arg; }
            set { _Arg = value; NotifyPropertyChanged("Argument"); }
        }

        [Display(Name = nameof(TableChangeEventClientText.HasError), ResourceType = typeof(TableChangeEventClientText))]
        public bool HasError
        {
            get { return _HasError; }
            set { _HasError = value; NotifyPropertyChanged("HasError"); }
        }

        [Display(Name = nameof(TableChangeEventClientText.ErrorMessage), ResourceType = typeof(TableChangeEventClientText))]
        public string ErrorMessage { get { return _ErrorMessage;}}

        [Display(Name = nameof(TableChangeEventClientText.Job), ResourceType = typeof(TableChangeEventClientText))]
        public string Job
        {
            get { return _Job; }
            set { _Job = value; NotifyPropertyChanged("Job"); }
        }

        [Display(Name = nameof(TableChangeEventClientText.PostMethod), ResourceType = typeof(TableChangeEventClientText))]
        public PostMethod UsePost
        {
            // The base record stores a bool: true maps to POST and false to GET. Setting any value
            // other than POST stores false.
            get { return _UsePost ? PostMethod.POST : PostMethod.GET; }
            set { _UsePost = (value == PostMethod.POST); NotifyPropertyChanged("UsePost"); }
        }

        [Display(Name = nameof(TableChangeEventClientText.LastEvent), ResourceType = typeof(TableChangeEventClientText))]
        public DateTime LastEvent { get { return _LastEvent.ToLocalTime(); } }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public, so callers can raise a change for any property. The null check skips the call
        /// when nothing is subscribed.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
