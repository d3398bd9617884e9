/*
 * Editable client rows for unit conversion: InvUnitGroupClient is a group with an optional fixed
 * unit, and InvUnitGroupLineClient is a conversion factor between two units of a group, linked
 * back through UnitGroupRef. Units appear as names from the ItemUnit app enum and are stored as
 * byte indexes. Every setter raises PropertyChanged, and the line's factor and unit setters also
 * refresh the derived FromTo and ToFrom texts.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.DataModel;
using Torlatec.ClientTools;
using ZenmeTor.DebtorCreditor;
using Torlatec.Common;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "UnitConversion")]
    public class InvUnitGroupClient : InvUnitGroup, INotifyPropertyChanged
    {
        [StringLength(20), Display(Name = "Group", ResourceType = typeof(InvGroupText)), Key, Required]
        public string Group { get { return _UnitGroup; } set { _UnitGroup = value; NotifyPropertyChanged("Group"); } }

        [StringLength(40), Display(Name = "Name", ResourceType = typeof(InvGroupText))]
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }

        /// <summary>
        /// Unit 0 means no fixed unit and shows as null; a null or empty name stores 0 and any
        /// other name stores its index in the ItemUnit enum. Together with Group it is marked as a
        /// key.
        /// </summary>
        [AppEnum(EnumName = "ItemUnit"), Display(Name = "FromUnit", ResourceType = typeof(InvGroupText)), Key]
        public string FixedUnit { get { return _FixedUnit > 0 ? AppEnums.ItemUnit.ToString((int)_FixedUnit) : null; } set { _FixedUnit = (Torlatec.DataModel.ItemUnit)((byte)(string.IsNullOrEmpty(value) ? 0 : AppEnums.ItemUnit.IndexOf(value))); NotifyPropertyChanged("FixedUnit"); } }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public object CalculatedFields { get { return this; } }

        [JsonIgnore, Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }

    [ClientTable(LabelKey = "UnitConversionList")]
    public class InvUnitGroupLineClient : InvUnitGroupLine, INotifyPropertyChanged
    {
        [Display(Name = "Group", ResourceType = typeof(InvGroupText)), Key, Required]
        public string UnitGroup { get { return _UnitGroup; } set { _UnitGroup = value; NotifyPropertyChanged("UnitGroup"); } }

        [Price]
        [Display(Name = "Factor", ResourceType = typeof(InvGroupText)), Required]
        public double Factor { get { return _Factor; } set { _Factor = value; NotifyPropertyChanged("Factor"); updateCalc(); } }

        /// <summary>
        /// UnitGroup, FromUnit and ToUnit together form the line's key; either unit setter also
        /// refreshes the derived texts.
        /// </summary>
        [AppEnum(EnumName = "ItemUnit"), Display(Name = "FromUnit", ResourceType = typeof(InvGroupText)), Key]
        public string FromUnit { get { return AppEnums.ItemUnit.ToString(_FromUnit); } set { _FromUnit = (byte)AppEnums.ItemUnit.IndexOf(value); NotifyPropertyChanged("FromUnit"); updateCalc(); } }

        [AppEnum(EnumName = "ItemUnit"), Display(Name = "ToUnit", ResourceType = typeof(InvGroupText)), Key]
        public string ToUnit { get { return AppEnums.ItemUnit.ToString(_ToUnit); } set { _ToUnit = (byte)AppEnums.ItemUnit.IndexOf(value); NotifyPropertyChanged("ToUnit"); updateCalc(); } }

        /// <summary>
        /// Raises change events for both derived texts, since they have no setters of their own to
        /// notify.
        /// </summary>
        private void updateCalc()
        {
            NotifyPropertyChanged("FromTo");
            NotifyPropertyChanged("ToFrom");
        }

        [NoSQL]
        [Display(Name = "FromTo", ResourceType = typeof(InvGroupText))]
        public string FromTo { get { return (Factor != 0d) ? "1 " + FromUnit + " = " + System.Convert.ToString(Factor) + " " + ToUnit : null; } }

        [NoSQL, Display(Name = "ToFrom", ResourceType = typeof(InvGroupText))]
        public string ToFrom { get { return (Factor != 0d) ? "1 " + ToUnit + " = " + System.Convert.ToString(1 / Factor) + " " + FromUnit : null; } }

        [JsonIgnore, Reporting]
        public InvUnitGroupClient UnitGroupRef { get { return ClientHelper.GetRefClient<InvUnitGroupClient>(CompanyId, typeof(InvUnitGroup), this._UnitGroup); } }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public object CalculatedFields { get { return this; } }

        [JsonIgnore, Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }
}
