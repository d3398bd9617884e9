/*
 * Binds one eDeliveryMapping row: a composite key of Group, TagId and TableId, plus the Property
 * name it maps to. Every setter raises PropertyChanged with the property's own name. Two read-only
 * properties resolve the referenced mapping group and tag through ClientHelper.GetRefClient using
 * CompanyId. They are left out of JSON and marked for reporting.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "eDeliveryMapping")]
    public class eDeliveryMappingClient : Torlatec.DataModel.eDeliveryMapping, INotifyPropertyChanged
    {
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.eDeliveryMappingGroup))]
        [DisplayAttribute(Name = "Group", ResourceType = typeof(DCGroupText)), Key]
        public string Group { get { return _Group; } set { _Group = value; NotifyPropertyChanged("Group"); } }

        [DisplayAttribute(Name = "eDeliveryTag", ResourceType = typeof(eDeliveryMappingText)), Key]
        public int TagId { get { return _Tag; } set { _Tag = value; NotifyPropertyChanged("TagId"); } }

        [DisplayAttribute(Name = "TableId", ResourceType = typeof(UserDocsClientText)), Key]
        public int TableId { get { return _TableId; } set { _TableId = value; NotifyPropertyChanged("TableId"); } }

        [DisplayAttribute(Name = "Field", ResourceType = typeof(UserProfileText))]
        public string Property { get { return _Property; } set { _Property = value; NotifyPropertyChanged("Property"); } }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public eDeliveryMappingGroupClient eDeliveryMappingGroup
        {
            // Looks up the group by its string key _Group within this row's CompanyId. The type is
            // passed both as the generic argument and as a Type argument.
            get { return ClientHelper.GetRefClient<eDeliveryMappingGroupClient>(CompanyId, typeof(eDeliveryMappingGroupClient), _Group); }
        }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public eDeliveryTagTypeClient eDeliveryTag
        {
            // Uses the integer _Tag as the key for the tag-type lookup.
            get { return ClientHelper.GetRefClient<eDeliveryTagTypeClient>(CompanyId, typeof(eDeliveryTagTypeClient), _Tag); }
        }

        /// <summary>
        /// Returns the row itself, so calculated fields are read from the same object's properties.
        /// </summary>
        public object CalculatedFields { get { return this; } }
    }
}
