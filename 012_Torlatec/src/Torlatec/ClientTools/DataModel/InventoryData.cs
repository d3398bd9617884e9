/*
 * Supplies the client-side labels for duty settings and a bindable duty group record.
 * InvDutyGroupClient wraps the stored group code and name, raises PropertyChanged when either is
 * set, and takes its labels from InvDutyClientText and InvGroupText through Display attributes.
 */
using System;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Each getter looks up its label again on every access; several combine two keys instead of
    /// mapping to one.
    /// </summary>
    public class InvDutyClientText
    {
        public static string DutyGroup { get { return Torlatec.ClientTools.Localization.lookup("DutyGroup"); } }
        public static string DutyAccount { get { return Torlatec.ClientTools.Localization.lookup("DutyAccount"); } }
        public static string DutyCalculation { get { return Torlatec.ClientTools.Localization.lookup("DutyCalculation"); } }
        public static string DutyShowOnInvoice { get { return Torlatec.ClientTools.Localization.lookup("ShowOnInvoice"); } }
        public static string Sales { get { return Torlatec.ClientTools.Localization.lookup("Sales"); } }
        public static string Purchase { get { return Torlatec.ClientTools.Localization.lookup("Purchase"); } }
        public static string ValidFrom { get { return Torlatec.ClientTools.Localization.lookup("ValidFrom"); } }
        public static string ValidTo { get { return Torlatec.ClientTools.Localization.lookup("ValidTo"); } }
        public static string DeliveryDate { get { return Torlatec.ClientTools.Localization.lookup("DeliveryDate"); } }
        public static string IncludeInCostprice { get { return Torlatec.ClientTools.Localization.lookup("IncludeInCostprice"); } }
        /// <summary>
        /// Fills the "UseOBJ" pattern with the localized item sales price label.
        /// </summary>
        public static string PriceFromItem { get { return string.Format(Torlatec.ClientTools.Localization.lookup("UseOBJ"), Torlatec.ClientTools.Localization.lookup("ItemSalesPrice")); } }
        public static string SalesAccount { get { return Torlatec.ClientTools.Localization.lookup("SalesAccount"); } }
        /// <summary>
        /// Joins two localized words with a space rather than using one lookup key.
        /// </summary>
        public static string SalesGroup { get { return Torlatec.ClientTools.Localization.lookup("Sales") + " " + Torlatec.ClientTools.Localization.lookup("Group"); } }
    }

    [ClientTable(LabelKey = "DutyGroups")]
    public class InvDutyGroupClient : InvDutyGroup, INotifyPropertyChanged
    {
        /// <summary>
        /// Key of the group, limited to 20 characters; Name below allows 40.
        /// </summary>
        [StringLength(20)]
        [Display(Name = nameof(InvDutyClientText.DutyGroup), ResourceType = typeof(InvDutyClientText))]
        [Key]
        [Required]
        public string DutyGroup { get { return _DutyGroup; } set { _DutyGroup = value; NotifyPropertyChanged(nameof(DutyGroup)); } }
        [StringLength(40)]
        [Display(Name = nameof(Name), ResourceType = typeof(InvGroupText))]
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged(nameof(Name)); } }

        #region Property Changes Notification
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(String propertyName)
        {
            // Does nothing when no handler is attached.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        [JsonIgnore]
        public object CalculatedFields { get { return this; } }

        [JsonIgnore]
        [Reporting]
        public Torlatec.ClientTools.DataModel.CompanyClient CompanyRef
        {
            get { return Global.CompanyRef(CompanyId); }
        }
    }
}
