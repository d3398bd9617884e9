/*
 * Binds a debtor packing shipment line to client views. The plain values Model, Weight and Text
 * are passed through. The packaging category, type, waste sorting, rate level and consumer are
 * kept as enums in base fields and shown as display strings from matching AppEnums lists. Every
 * property is declared with new, so code holding a base-typed reference reaches any base member of
 * the same name rather than these wrappers. Every setter raises a change notice under the property
 * name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.DataModel;
namespace Torlatec.ClientTools.DataModel
{
    public class DebtorPackingShipmentLineClient : Torlatec.DataModel.DebtorPackingShipmentLine, System.ComponentModel.INotifyPropertyChanged
    {
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.DebtorPackingShipmentModel))]
        [Display(Name = "Configuration", ResourceType = typeof(Torlatec.ClientTools.DataModel.ProjectTransClientText))]
        new public string Model
        {
            get { return _Model; }
            set { _Model = value; NotifyPropertyChanged("Model"); }
        }

        /// <summary>
        /// N4 shows four decimals even while editing: a weight of 2.34567 appears as 2.3457, while
        /// the stored double keeps its full value.
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:N4}", ApplyFormatInEditMode = true)]
        [Display(Name = "Weight", ResourceType = typeof(Torlatec.ClientTools.DataModel.InvPackagingProductText))]
        new public double Weight
        {
            get { return _Weight; }
            set { _Weight = value; NotifyPropertyChanged("Weight"); }
        }

        [AppEnum(EnumName = "PackagingCategory")]
        [Required]
        [Display(Name = "PackagingCategory", ResourceType = typeof(InvPackagingProductText))]
        new public string Category
        {
            // The getter casts the enum to byte and takes that position in the display list; the
            // setter does the reverse with IndexOf, so enum numbers must match list positions.
            // There is no null check or change check here, so every write notifies.
            get { return AppEnums.PackagingCategory.ToString((byte)_Category); }
            set { _Category = (InvPackagingCategoryEnum)AppEnums.PackagingCategory.IndexOf(value); NotifyPropertyChanged("Category"); }
        }

        [AppEnum(EnumName = "PackagingType")]
        [Display(Name = "Type", ResourceType = typeof(InvPackagingProductText))]
        new public string PackagingType
        {
            get { return AppEnums.PackagingType.ToString((byte)_Packaging); }
            set { _Packaging = (InvPackagingType)AppEnums.PackagingType.IndexOf(value); NotifyPropertyChanged("PackagingType"); }
        }

        [AppEnum(EnumName = "PackagingWasteSortingType")]
        [Required]
        [Display(Name = "WasteSorting", ResourceType = typeof(InvPackagingProductText))]        
        new public string WasteSorting
        {
            get { return AppEnums.PackagingWasteSortingType.ToString((byte)_WasteSorting); }
            set { _WasteSorting = (InvPackagingWasteSortingType)AppEnums.PackagingWasteSortingType.IndexOf(value); NotifyPropertyChanged("WasteSorting"); }
        }

        [AppEnum(EnumName = "PackagingRateLevel")]
        [Display(Name = "PackagingRateLevel", ResourceType = typeof(InvPackagingProductText))]
        new public string PackagingRateLevel
        {
            get { return AppEnums.PackagingRateLevel.ToString((byte)_PackagingRateLevel); }
            set { _PackagingRateLevel = (InvPackagingRateLevel)AppEnums.PackagingRateLevel.IndexOf(value); NotifyPropertyChanged("PackagingRateLevel"); }
        }

        [Display(Name = "Text", ResourceType = typeof(GLDailyJournalText))]
        new public string Text
        {
            get { return _Text; }
            set { _Text = value; NotifyPropertyChanged("Text"); }
        }

        [AppEnum(EnumName = "InvPackagingConsumer")]
        [Display(Name = "PackagingConsumer", ResourceType = typeof(InvPackagingProductText))]
        new public string PackagingConsumer
        {
            // PackagingConsumer is backed by the base field _PaymentGrouping and is converted
            // through the InvPackagingConsumer list.
            get { return AppEnums.InvPackagingConsumer.ToString((byte)_PaymentGrouping); }
            set { _PaymentGrouping = (Torlatec.DataModel.PackagingConsumer)AppEnums.InvPackagingConsumer.IndexOf(value); NotifyPropertyChanged("PackagingConsumer"); }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            var p = PropertyChanged;
            if (p != null) p(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
