/*
 * Represents one charge row tied to a markup group and a category, keyed by its row id. Each
 * setter writes the matching base field and then raises PropertyChanged for the bound view.
 * ChargeType is shown as localized PctChargeType text, and assigning that text converts it back
 * into the stored enum by position.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "CategoryCharge")]
    public class PrStandardCategoryChargeClient : PrStandardCategoryCharge, INotifyPropertyChanged
    {
        /// <summary>
        /// PrimaryKeyId reads the RowId property but writes the _RowId field, and it raises the
        /// change under its own name.
        /// </summary>
        [Display(Name = "RowId", ResourceType = typeof(VouchersClientText))]
        [Key]
        public int PrimaryKeyId
        {
            get { return RowId; }
            set { _RowId = value; NotifyPropertyChanged("PrimaryKeyId"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(PrStandard))]
        [Display(Name = "PrStandard", ResourceType = typeof(PrStandardCategoryText))]
        [Required]
        [Key]
        public string PrStandard
        {
            get { return _PrStandard; }
            set { _PrStandard = value; NotifyPropertyChanged("PrStandard"); }
        }
        [ForeignKey(ForeignKeyTable = typeof(PrCategory))]
        [Display(Name = "PrCategory", ResourceType = typeof(PrStandardCategoryText))]
        [Required]
        [Key]
        public string PrCategory
        {
            get { return _PrCategory; }
            // CategoryName is computed from _PrCategory on every read, so a category change must
            // also raise it.
            set { _PrCategory = value; NotifyPropertyChanged("PrCategory"); NotifyPropertyChanged("CategoryName"); }
        }
        [Display(Name = "CategoryName", ResourceType = typeof(PrCategoryText)), NoSQL]
        public string CategoryName { get { return ClientHelper.GetName(this.CompanyId, typeof(PrCategory), _PrCategory); } }

        /// <summary>
        /// The Name field is shown under the "Comment" caption.
        /// </summary>
        [Display(Name = "Comment", ResourceType = typeof(PrStandardCategoryText))]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; NotifyPropertyChanged("Name"); }
        }
        [Display(Name = "Value", ResourceType = typeof(PrStandardCategoryText))]
        public double Value
        {
            get { return _Value; }
            set { _Value = value; NotifyPropertyChanged("Value"); }
        }

        [AppEnum(EnumName = "PctChargeType"), Display(Name = "ChargeType", ResourceType = typeof(PrStandardCategoryText))]
        public string ChargeType
        {
            // The integer value of _ChargeType is used as an index into the PctChargeType text
            // list. For example, a stored value of 1 shows the second entry.
            get { return AppEnums.PctChargeType.ToString((int)_ChargeType); }
            set
            {
                // A null assignment is ignored, so the previous charge type stays in place.
                if (value == null) return;
                // The position of the text in the PctChargeType list becomes the enum value. This
                // only works while the order of that list matches the order of
                // PrCategoryChargeType.
                _ChargeType = (PrCategoryChargeType)AppEnums.PctChargeType.IndexOf(value);
                RefreshChartType();
            }
        }

        /// <summary>
        /// Raises ChargeType only; the setter calls it after storing the new value. Because it is
        /// public, other code can use it to make a bound view re-read the displayed text.
        /// </summary>
        public void RefreshChartType()
        {
            NotifyPropertyChanged("ChargeType");
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            // The null-conditional call means raising a change with no subscribers does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public object CalculatedFields { get { return this; } }

        [JsonIgnore, Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(this.CompanyId); } }
        [JsonIgnore, Reporting]
        public PrCategoryClient PrCategoryRef { get { return ClientHelper.GetRefClient<PrCategoryClient>(this.CompanyId, typeof(PrCategory), _PrCategory); } }
    }
}
