/*
 * Binds Webpage records to editable views. WebpageClient wraps each inherited field in a property
 * that stores the value and raises PropertyChanged, with Display captions resolved by key through
 * WebpageClientText. Language is translated both ways between its stored enum value and a name
 * held in AppEnums.Language. PageClientSort orders Webpage objects by line number and then by
 * RowId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using Torlatec.Common.Attributes;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.ClientTools.Util;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Each read performs a fresh Localization lookup; nothing is cached in this class.
    /// </summary>
    public class WebpageClientText
    {
        public static string LineNumber { get { return Torlatec.ClientTools.Localization.lookup("LineNumber"); } }
        public static string StartDate { get { return Torlatec.ClientTools.Localization.lookup("StartDate"); } }
        public static string EndDate { get { return Torlatec.ClientTools.Localization.lookup("EndDate"); } }
        public static string MaxShow { get { return Torlatec.ClientTools.Localization.lookup("MaxShow"); } }
        public static string ShowFirstMonth { get { return Torlatec.ClientTools.Localization.lookup("ShowFirstMonth"); } }
        public static string ShowLastMonth { get { return Torlatec.ClientTools.Localization.lookup("ShowLastMonth"); } }
        public static string Likes { get { return Torlatec.ClientTools.Localization.lookup("Likes"); } }
        public static string NoLikes { get { return Torlatec.ClientTools.Localization.lookup("NoLikes"); } }
        public static string Description { get { return Torlatec.ClientTools.Localization.lookup("Description"); } }
        public static string Url { get { return Torlatec.ClientTools.Localization.lookup("Url"); } }
        public static string Standard { get { return Torlatec.ClientTools.Localization.lookup("Standard"); } }
        public static string Accountant { get { return Torlatec.ClientTools.Localization.lookup("Accountant"); } }
        public static string Reseller { get { return Torlatec.ClientTools.Localization.lookup("Reseller"); } }
        public static string Distributor { get { return Torlatec.ClientTools.Localization.lookup("Distributor"); } }
        public static string Active { get { return Torlatec.ClientTools.Localization.lookup("Active"); } }
        public static string Language { get { return Torlatec.ClientTools.Localization.lookup("Language"); } }
    }
    /// <summary>
    /// Implements only the non-generic IComparer, so it suits sorts that take object comparers;
    /// arguments that are not Webpage instances throw InvalidCastException on the casts below.
    /// </summary>
    public class PageClientSort : System.Collections.IComparer
    {
        public int Compare(object _x, object _y)
        {
            var y = (Webpage)_y;
            var x = (Webpage)_x;

            // Line numbers are floats, so fractional values sort between whole ones: 1.5 against 2
            // returns -1. If either value is NaN, both tests fail and the order falls through to
            // RowId.
            float result = x._LineNumber;
            var yndx = y._LineNumber;
            if (result > yndx) return 1;
            if (result < yndx) return -1;

            // Equal line numbers order by ascending RowId; for example, RowIds 7 and 4 return 3,
            // which puts the second record first.
            return x.RowId - y.RowId;
        }
    }

    /// <summary>
    /// Every setter below follows one pattern: it assigns the inherited field and then notifies
    /// with the property name as a literal string, so renaming a property means updating its string
    /// too.
    /// </summary>
    public class WebpageClient : Webpage, INotifyPropertyChanged
    {
        [Display(Name = "LineNumber", ResourceType = typeof(WebpageClientText))]
        public float LineNumber
        {
            get { return _LineNumber; }
            set
            {
                _LineNumber = value;
                // This string must match the property name exactly, or bindings on LineNumber will
                // not refresh.
                NotifyPropertyChanged("LineNumber");
            }
        }
        /// <summary>
        /// No check keeps StartDate before EndDate; the two setters accept any pair of values
        /// independently.
        /// </summary>
        [Display(Name = "StartDate", ResourceType = typeof(WebpageClientText))]
        public DateTime StartDate
        {
            get { return _StartDate; }
            set
            {
                _StartDate = value;
                NotifyPropertyChanged("StartDate");
            }
        }

        [Display(Name = "EndDate", ResourceType = typeof(WebpageClientText))]
        public DateTime EndDate
        {
            get { return _EndDate; }
            set
            {
                _EndDate = value;
                NotifyPropertyChanged("EndDate");
            }
        }

        [Display(Name = "MaxShow", ResourceType = typeof(WebpageClientText))]
        public int MaxShow
        {
            get { return _MaxShow; }
            set
            {
                _MaxShow = value;
                NotifyPropertyChanged("MaxShow");
            }
        }

        [Display(Name = "ShowFirstMonth", ResourceType = typeof(WebpageClientText))]
        public int ShowFirstMonth
        {
            get { return _ShowFirstMonth; }
            set
            {
                _ShowFirstMonth = value;
                NotifyPropertyChanged("ShowFirstMonth");
            }
        }

        [Display(Name = "ShowLastMonth", ResourceType = typeof(WebpageClientText))]
        public int ShowLastMonth
        {
            get { return _ShowLastMonth; }
            set
            {
                _ShowLastMonth = value;
                NotifyPropertyChanged("ShowLastMonth");
            }
        }

        [Display(Name = "Likes", ResourceType = typeof(WebpageClientText))]
        public int Likes
        {
            get { return _Likes; }
            set
            {
                _Likes = value;
                NotifyPropertyChanged("Likes");
            }
        }

        [Display(Name = "NoLikes", ResourceType = typeof(WebpageClientText))]
        public int NoLikes
        {
            get { return _NoLikes; }
            set
            {
                _NoLikes = value;
                NotifyPropertyChanged("NoLikes");
            }
        }

        [Display(Name = "Description", ResourceType = typeof(WebpageClientText))]
        public string Description
        {
            get { return _Description; }
            set
            {
                _Description = value;
                NotifyPropertyChanged("Description");
            }
        }

        [Display(Name = "Url", ResourceType = typeof(WebpageClientText))]
        public string Url
        {
            get { return _Url; }
            set
            {
                _Url = value;
                NotifyPropertyChanged("Url");
            }
        }

        /// <summary>
        /// Standard, Accountant, Reseller and Distributor are independent flags; setting one leaves
        /// the others unchanged.
        /// </summary>
        [Display(Name = "Standard", ResourceType = typeof(WebpageClientText))]
        public bool Standard
        {
            get { return _Standard; }
            set
            {
                _Standard = value;
                NotifyPropertyChanged("Standard");
            }
        }

        [Display(Name = "Accountant", ResourceType = typeof(WebpageClientText))]
        public bool Accountant
        {
            get { return _Accountant; }
            set
            {
                _Accountant = value;
                NotifyPropertyChanged("Accountant");
            }
        }
        [Display(Name = "Reseller", ResourceType = typeof(WebpageClientText))]
        public bool Reseller
        {
            get { return _Reseller; }
            set
            {
                _Reseller = value;
                NotifyPropertyChanged("Reseller");
            }
        }

        [Display(Name = "Distributor", ResourceType = typeof(WebpageClientText))]
        public bool Distributor
        {
            get { return _Distributor; }
            set
            {
                _Distributor = value;
                NotifyPropertyChanged("Distributor");
            }
        }

        [Display(Name = "Active", ResourceType = typeof(WebpageClientText))]
        public bool Active
        {
            get { return _Active; }
            set
            {
                _Active = value;
                NotifyPropertyChanged("Active");
            }
        }

        [AppEnum(EnumName = "Language"), Display(Name = "Language", ResourceType = typeof(WebpageClientText))]
        public string Language
        {
            // Converts the stored enum to its integer and asks AppEnums.Language for the matching
            // name.
            get { return AppEnums.Language.ToString((int)_Language); }
            // A null assignment is ignored and raises no notification. Otherwise, whatever IndexOf
            // returns for the name is cast to Language, the inverse of the getter's ToString
            // lookup, so both calls must map names and numbers the same way for a value to
            // round-trip.
            set { if (value == null) return; _Language = (Torlatec.Common.Language)AppEnums.Language.IndexOf(value); NotifyPropertyChanged("Language"); }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
          // The null-conditional call reads the event once; with no subscribers nothing happens.
          PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        }
    }
}
