/*
 * Provides a bindable company main-menu record. CompanyMainMenuClientText returns labels from
 * Localization.lookup, and the Display attributes point to it through ResourceType.
 * CompanyMainMenuClient wraps the base _Name and _Menu fields in properties that raise
 * PropertyChanged on every assignment, even when the value is unchanged.
 */
using System;
using Torlatec.Common;
using Torlatec.DataModel;
using System.ComponentModel.DataAnnotations;

namespace Torlatec.ClientTools.DataModel
{
    public class CompanyMainMenuClientText
    {
        public static string Name { get { return Torlatec.ClientTools.Localization.lookup("Name"); } }
        public static string Menu { get { return Torlatec.ClientTools.Localization.lookup("Menu"); } }
    }

    public class CompanyMainMenuClient : CompanyMainMenu, System.ComponentModel.INotifyPropertyChanged
    {
        [Display(Name = "Name", ResourceType = typeof(CompanyMainMenuClientText))]
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }

        [Display(Name = "Menu", ResourceType = typeof(CompanyMainMenuClientText))]
        public string Menu { get { return _Menu; } set { _Menu = value; NotifyPropertyChanged("Menu"); } }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Nothing is raised while no handler is attached; the name passed must match a property
        /// name for bound views to refresh.
        /// </summary>
        public void NotifyPropertyChanged(String propertyName) { if (PropertyChanged != null) PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName)); }
    }
}
