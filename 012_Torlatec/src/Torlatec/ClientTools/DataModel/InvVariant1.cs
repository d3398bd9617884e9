/*
 * Support types for item variants: a comparer that orders variant records, a set of localized
 * captions used as the resource type for Display attributes, and the editable client row for
 * first-level variants. InvVariantSort orders by _LineNumber and then by variant code.
 * InvVariantClientsText looks each caption up on every access, so the texts follow the current
 * localization, and InvVariant1Client raises PropertyChanged from each setter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.DataModel;
using Torlatec.ClientTools;
using Torlatec.Common;

namespace Torlatec.ClientTools.DataModel
{
    public class InvVariantSort : System.Collections.IComparer
    {
        public int Compare(Object _x, Object _y)
        {
            var x = (Torlatec.DataModel.InvVariant)_x;
            var y = (Torlatec.DataModel.InvVariant)_y;

            if (x._LineNumber > y._LineNumber)
                return 1;

            if (x._LineNumber < y._LineNumber)
                return -1;

            return String.Compare(x._Variant, y._Variant);
        }
    }

    /// <summary>
    /// Static captions for the Display attributes of variant properties; nothing is cached, and
    /// each getter calls the localization lookup again.
    /// </summary>
    public class InvVariantClientsText
    {
        public static string Variant { get { return Torlatec.ClientTools.Localization.lookup("Variant"); } }
        /// <summary>
        /// The numbered captions append the digit straight onto the localized Variant text, so a
        /// lookup result of X gives X1 through X5.
        /// </summary>
        public static string Variant1 { get { return Torlatec.ClientTools.Localization.lookup("Variant") + "1"; } }
        public static string Variant2 { get { return Torlatec.ClientTools.Localization.lookup("Variant") + "2"; } }
        public static string Variant3 { get { return Torlatec.ClientTools.Localization.lookup("Variant") + "3"; } }
        public static string Variant4 { get { return Torlatec.ClientTools.Localization.lookup("Variant") + "4"; } }
        public static string Variant5 { get { return Torlatec.ClientTools.Localization.lookup("Variant") + "5"; } }
        public static string VariantNames { get { return Torlatec.ClientTools.Localization.lookup("VariantNames"); } }
        public static string Name { get { return Torlatec.ClientTools.Localization.lookup("Name"); } }
        public static string Code { get { return Torlatec.ClientTools.Localization.lookup("Code"); } }
        /// <summary>
        /// Nvariants uses the generic Count text rather than a key of its own.
        /// </summary>
        public static string Nvariants { get { return Torlatec.ClientTools.Localization.lookup("Count"); } }
        public static string StandardVariant { get { return Torlatec.ClientTools.Localization.lookup("StandardVariant"); } }
        /// <summary>
        /// Formats as the localized Name, a period and a space, then the localized Variant with the
        /// number, so lookups returning Name and Variant give "Name. Variant1".
        /// </summary>
        public static string Variant1Name { get { return String.Format("{0}. {1}1", Torlatec.ClientTools.Localization.lookup("Name"), Torlatec.ClientTools.Localization.lookup("Variant")); } }
        public static string Variant2Name { get { return String.Format("{0}. {1}2", Torlatec.ClientTools.Localization.lookup("Name"), Torlatec.ClientTools.Localization.lookup("Variant")); } }
        public static string Variant3Name { get { return String.Format("{0}. {1}3", Torlatec.ClientTools.Localization.lookup("Name"), Torlatec.ClientTools.Localization.lookup("Variant")); } }
        public static string Variant4Name { get { return String.Format("{0}. {1}4", Torlatec.ClientTools.Localization.lookup("Name"), Torlatec.ClientTools.Localization.lookup("Variant")); } }
        public static string Variant5Name { get { return String.Format("{0}. {1}5", Torlatec.ClientTools.Localization.lookup("Name"), Torlatec.ClientTools.Localization.lookup("Variant")); } }
        public static string AllowAllCombinations { get { return Localization.lookup("AllowAllCombinations"); } }
        
    }

    [ClientTable(LabelKey = "ItemVariants")]
    public class InvVariant1Client : InvVariant1, INotifyPropertyChanged
    {
        /// <summary>
        /// The variant code is the required key, limited to 20 characters, while Name allows up to
        /// 100.
        /// </summary>
        [StringLength(20), Display(Name = "Variant", ResourceType = typeof(InvVariantClientsText)), Key, Required]
        public string Variant { get { return _Variant; } set { _Variant = value; NotifyPropertyChanged("Variant"); } }

        [StringLength(100), Display(Name = "Name", ResourceType = typeof(InvVariantClientsText))]
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Protected here, so only this class and its subclasses raise the event, whereas the unit
        /// group rows expose it publicly.
        /// </summary>
        protected void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
