/*
 * A client wrapper for an e-delivery setting record exposes the stored fields as bindable
 * properties. Id is marked as the identity field, ParentId as the master link and TableId as the
 * key. TypeVersion and DocumentType are read-only texts looked up from app enums by the stored
 * value. Property and Format fall back to defaults when no override is stored. Each setter stores
 * its value and then raises PropertyChanged under the property's own name.
 */
using System;
using Torlatec.ClientTools;
using Torlatec.Common;
using Torlatec.DataModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.ClientTools.Util;
using Torlatec.ClientTools.DataModel;

namespace Torlatec.WindowsAPI.ClientTools.DataModel.DC
{
    [ClientTable(LabelKey = "EDeliverySetting")]
    public class EDeliverySettingClient : EDeliverySetting, INotifyPropertyChanged
    {
        [Common.IdField]
        public int Id
        {
            get => _Id;
            set
            {
                _Id = value;
                NotifyPropertyChanged("Id");
            }
        }

        [Common.MasterField]
        public int ParentId
        {
            get => _ParentId;
            set
            {
                _ParentId = value;
                NotifyPropertyChanged("ParentId");
            }
        }
        /// <summary>
        /// Read-only, so the tag name can only come from the base record.
        /// </summary>
        [Display(Name = "Name", ResourceType = typeof(GLTableText))]
        public string TagName { get => _TagName; }

        [AppEnum(EnumName = "EDeliveryTypeVersion")]
        [Display(Name = "Version")]
        public string TypeVersion { get => AppEnums.EDeliveryTypeVersion.ToString((int)_TypeVersion); }

        [AppEnum(EnumName = "EDeliveryDocumentType")]
        [Display(Name = "DocumentUseFor", ResourceType = typeof(CompanyDocumentLayoutText))]
        public string DocumentType { get => AppEnums.EDeliveryDocumentType.ToString((int)_DocumentType); }

        [Display(Name = "TableNo", ResourceType = typeof(TableFieldsText))] 
        [Key] 
        public int TableId { get => _TableId; set { _TableId = value; NotifyPropertyChanged("TableId"); } }

        [Display(Name = "Property", ResourceType = typeof(TableFieldsText))]
        public string Property
        {
            // An override wins when it is set; assigning null makes later reads return
            // _DefaultProperty again.
            get => _Property ?? _DefaultProperty;
            set
            {
                _Property = value;
                NotifyPropertyChanged("Property");
            }
        }

        [Display(Name = "Format", ResourceType = typeof(PaymentFormatText))]
        public string Format
        {
            // Same fallback as Property: a null override means the default format is shown.
            get => _Format ?? _DefaultFormat;
            set
            {
                _Format = value;
                NotifyPropertyChanged("Format");
            }
        }

        [Display(Name = "Change", ResourceType = typeof(GLTableText))] 
        public bool IsEditable { get => _IsEditable; }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            // The null-conditional invoke makes this a no-op when nothing is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the instance itself, so its own properties serve as the calculated fields.
        /// </summary>
        public object CalculatedFields => this;
    }
}
