/*
 * Exposes a payroll category record to the client as bindable properties over the base class's
 * underscore fields. Each setter writes its field and raises PropertyChanged so bound views
 * refresh. EmpPayrollCategoryText supplies the localized column captions, which the Display
 * attributes find by property name through their ResourceType. Enum-backed columns are shown as
 * strings and converted through the AppEnums lists in both directions. Name columns and Ref
 * objects are not stored: each read resolves them through ClientHelper from CompanyId and the
 * matching key field, so the setter of each such key also notifies its derived name.
 */
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.ClientTools;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System.ComponentModel;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Caption source for the Display attributes. A DisplayAttribute with a ResourceType reads the
    /// public static property whose name matches its Name, so renaming one of these properties
    /// detaches every attribute that names it. Each getter calls Localization.lookup on every read,
    /// with no caching. Several captions use a key that differs from the property name, such as
    /// Number reading PayrollCategory and PayrollType reading SalaryType.
    /// </summary>
    public class EmpPayrollCategoryText
    {
        public static string Number { get { return Torlatec.ClientTools.Localization.lookup("PayrollCategory"); } }
        public static string Name { get { return Torlatec.ClientTools.Localization.lookup("Name"); } }
        public static string ExternCode { get { return Torlatec.ClientTools.Localization.lookup("ExternalPayType"); } }
        public static string Rate { get { return Torlatec.ClientTools.Localization.lookup("Rate"); } }
        public static string PayrollType { get { return Torlatec.ClientTools.Localization.lookup("SalaryType"); } }
        public static string CostPrice { get { return Torlatec.ClientTools.Localization.lookup("CostPrice"); } }
        public static string SalesPrice { get { return Torlatec.ClientTools.Localization.lookup("SalesPrice"); } }
        public static string InvoiceText { get { return Torlatec.ClientTools.Localization.lookup("InvoiceText"); } }
        /// <summary>
        /// The only caption returned as a fixed literal instead of a lookup, so it reads the same
        /// in every language.
        /// </summary>
        public static string ATP { get { return "ATP"; } }

        public static string InternalProject { get { return Torlatec.ClientTools.Localization.lookup("InternalProject"); } }
        /// <summary>
        /// Reuses the generic Name key, so the internal project name column carries the same
        /// caption as the category name.
        /// </summary>
        public static string InternalProjectName { get { return Torlatec.ClientTools.Localization.lookup("Name"); } }
        public static string InternalType { get { return Torlatec.ClientTools.Localization.lookup("InternalType"); } }
        public static string Factor { get { return Torlatec.ClientTools.Localization.lookup("Factor"); } }
    }

    [ClientTable(LabelKey = "PayrollCategories")]
    public class EmpPayrollCategoryClient : EmpPayrollCategory, INotifyPropertyChanged
    {
        /// <summary>
        /// Reads and writes the row number field. The setter casts to short, which in the default
        /// unchecked context keeps only the low 16 bits: assigning 40000 stores -25536. This
        /// property and Number both carry Key.
        /// </summary>
        [Display(Name = "RowId", ResourceType = typeof(VouchersClientText))]
        [Key]
        public int PrimaryKeyId { get { return _RowNo; } set { _RowNo = (short)value; NotifyPropertyChanged("PrimaryKeyId"); } }

        [StringLength(20), Display(Name = "Number", ResourceType = typeof(EmpPayrollCategoryText)), Required, Key]
        public string Number { get { return _Number; } set { _Number = value; NotifyPropertyChanged("Number"); } }
        [StringLength(40), Display(Name = "Name", ResourceType = typeof(EmpPayrollCategoryText))]
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }
        [StringLength(10), Display(Name = "ExternCode", ResourceType = typeof(EmpPayrollCategoryText))]
        public string ExternCode { get { return _ExternCode; } set { _ExternCode = value; NotifyPropertyChanged("ExternCode"); } }
        [StringLength(60), Display(Name = "InvoiceText", ResourceType = typeof(EmpPayrollCategoryText))]
        public string InvoiceText { get { return _InvoiceText; } set { _InvoiceText = value; NotifyPropertyChanged("InvoiceText"); } }

        /// <summary>
        /// Setting the item also notifies ItemName, because that column is derived from the same
        /// field and would otherwise keep showing the previous item's name.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvItem))]
        [Display(Name = "ItemNumber", ResourceType = typeof(DCOrderText))]
        public string Item { get { return this._Item; } set { _Item = value; NotifyPropertyChanged("Item"); NotifyPropertyChanged("ItemName"); } }
        /// <summary>
        /// Not a stored column. Each read looks up the name by CompanyId and the current item key.
        /// </summary>
        [Display(Name = "ItemName", ResourceType = typeof(InvTransText))]
        [NoSQL]
        public string ItemName { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.InvItem), this._Item); } }

        /// <summary>
        /// Stored as the ItemUnit enum but shown as text. The getter maps the enum's integer value
        /// to its name in AppEnums.ItemUnit, and the setter maps a name back to its index and casts
        /// that index to the enum. A round trip therefore holds only while the list positions match
        /// the enum values.
        /// </summary>
        [AppEnum(EnumName = "ItemUnit")]
        [Display(Name = "Unit", ResourceType = typeof(InventoryText))]
        public string Unit { get { return AppEnums.ItemUnit.ToString((int)_Unit); } set { _Unit = (Torlatec.DataModel.ItemUnit)AppEnums.ItemUnit.IndexOf(value); NotifyPropertyChanged("Unit"); } }

        [Display(Name = "SalesPrice", ResourceType = typeof(EmpPayrollCategoryText))]
        public double SalesPrice { get { return _SalesPrice; } set { _SalesPrice = value; NotifyPropertyChanged("SalesPrice"); } }
        [Display(Name = "Rate", ResourceType = typeof(EmpPayrollCategoryText))]
        public double Rate { get { return _Rate; } set { _Rate = value; NotifyPropertyChanged("Rate"); } }
        [Display(Name = "ATP", ResourceType = typeof(EmpPayrollCategoryText))]
        public bool ATP { get { return _ATP; } set { _ATP = value; NotifyPropertyChanged("ATP"); } }


        /// <summary>
        /// Unlike Unit, a null value leaves the stored type unchanged, yet PropertyChanged is still
        /// raised.
        /// </summary>
        [AppEnum(EnumName = "PayrollType")]
        [Display(Name = "PayrollType", ResourceType = typeof(EmpPayrollCategoryText))]
        public string PayrollType { get { return AppEnums.PayrollType.ToString((int)_PayrollType); } set { if (value != null) _PayrollType = (Torlatec.DataModel.PayrollType)AppEnums.PayrollType.IndexOf(value); NotifyPropertyChanged("PayrollType"); } }

        /// <summary>
        /// Changing the category also notifies CategoryName, which is resolved from this key.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.PrCategory))]
        [Display(Name = "PrCategory", ResourceType = typeof(ProjectTransClientText))]
        public string PrCategory { get { return _PrCategory; } set { _PrCategory = value; NotifyPropertyChanged("PrCategory"); NotifyPropertyChanged("CategoryName"); } }

        [Display(Name = "CategoryName", ResourceType = typeof(PrCategoryText))]
        [NoSQL]
        public string CategoryName { get { return ClientHelper.GetNameKey(CompanyId, typeof(Torlatec.DataModel.PrCategory), _PrCategory); } }

        [Display(Name = "Invoiceable", ResourceType = typeof(ProjectTransClientText))]
        public bool Invoiceable { get { return _Invoiceable; } set { _Invoiceable = value; NotifyPropertyChanged("Invoiceable"); } }

        /// <summary>
        /// Also notifies InternalProjectName, since that name is read from this key.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Project))]
        [Display(Name = "InternalProject", ResourceType = typeof(EmpPayrollCategoryText))]
        public string InternalProject { get { return _InternalProject; } set { _InternalProject = value; NotifyPropertyChanged("InternalProject"); NotifyPropertyChanged("InternalProjectName"); } }
        [Display(Name = "InternalProjectName", ResourceType = typeof(EmpPayrollCategoryText))]
        [NoSQL]
        public string InternalProjectName { get { return ClientHelper.GetNameKey(CompanyId, typeof(Torlatec.DataModel.Project), _InternalProject); } }

        /// <summary>
        /// The setter ignores null and raises PropertyChanged only when the mapped value differs
        /// from the stored one, so assigning the current name again raises no notification.
        /// </summary>
        [AppEnum(EnumName = "InternalType")]
        [Display(Name = "InternalType", ResourceType = typeof(EmpPayrollCategoryText))]
        public string InternalType
        {
            get { return AppEnums.InternalType.ToString((int)_InternalType); }
            set
            {
                if (value == null)
                    return;
                var newVal = (Torlatec.DataModel.InternalType)AppEnums.InternalType.IndexOf(value);
                if (newVal != _InternalType)
                {
                    _InternalType = newVal;
                    NotifyPropertyChanged("InternalType");
                }
            }
        }

        [Display(Name = "Factor", ResourceType = typeof(EmpPayrollCategoryText))]
        public double Factor { get { return _Factor; } set { _Factor = value; NotifyPropertyChanged("Factor"); } }

        [Display(Name = "Blocked", ResourceType = typeof(DCAccountText))]
        public bool Blocked { get { return _Blocked; } set { _Blocked = value; NotifyPropertyChanged("Blocked"); } }

        /// <summary>
        /// The five dimension properties map to the base fields _Dim1 to _Dim5 and differ only in
        /// the dimension table their key points at.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType1))]
        public string Dimension1 { get { return _Dim1; } set { _Dim1 = value; NotifyPropertyChanged("Dimension1"); } }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType2))]
        public string Dimension2 { get { return _Dim2; } set { _Dim2 = value; NotifyPropertyChanged("Dimension2"); } }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType3))]
        public string Dimension3 { get { return _Dim3; } set { _Dim3 = value; NotifyPropertyChanged("Dimension3"); } }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType4))]
        public string Dimension4 { get { return _Dim4; } set { _Dim4 = value; NotifyPropertyChanged("Dimension4"); } }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType5))]
        public string Dimension5 { get { return _Dim5; } set { _Dim5 = value; NotifyPropertyChanged("Dimension5"); } }

        /// <summary>
        /// Reference objects for reporting, resolved on every read from CompanyId and the key
        /// field. JsonIgnore keeps Newtonsoft from serializing them with the row.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public InvItemClient InvItem { get { return ClientHelper.GetRefClient<InvItemClient>(this.CompanyId, typeof(Torlatec.DataModel.InvItem), this._Item); } }
        [JsonIgnore]
        [Reporting]
        public PrCategoryClient PrCategoryRef { get { return ClientHelper.GetRefClient<PrCategoryClient>(this.CompanyId, typeof(Torlatec.DataModel.PrCategory), this._PrCategory); } }
        [JsonIgnore]
        [Reporting]
        public ProjectClient ProjectRef { get { return ClientHelper.GetRefClient<ProjectClient>(this.CompanyId, typeof(Torlatec.DataModel.Project), this._InternalProject); } }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Checks for subscribers first, so raising a change on an object with no listeners does
        /// nothing instead of throwing.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName) { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        /// <summary>
        /// Returns the row itself, so anything reached through CalculatedFields is these same
        /// properties.
        /// </summary>
        public object CalculatedFields { get { return this; } }
        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }
}
