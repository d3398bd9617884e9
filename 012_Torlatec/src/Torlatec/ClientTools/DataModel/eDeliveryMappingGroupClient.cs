/*
 * Binds an eDeliveryMappingGroup row whose DocVersion and DocType enums are shown as localized
 * strings through AppEnums. GetTableAndProperties builds the tables and fields that can be picked
 * when mapping a document. It starts from DebtorInvoiceClient for invoices and credit notes and
 * takes every property typed as a TorlatecBaseEntity, then lists each table's fields that carry a
 * DisplayAttribute. It also includes the company's user fields through
 * Global.GetTableWithUserFields. The result is cached in static fields and keyed by company id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "eDeliveryMappingGroup")]
    public class eDeliveryMappingGroupClient : Torlatec.DataModel.eDeliveryMappingGroup, INotifyPropertyChanged
    {
        /// <summary>
        /// This cache is static, so it is shared by every instance. It is reused only for the
        /// company it was built for and only for the document types it covers.
        /// </summary>
        private static Dictionary<int, TableProperties> _tableProperties;
        /// <summary>
        /// The company the static _tableProperties was built for. It is checked on every call so
        /// that switching company rebuilds the cache.
        /// </summary>
        private static int _tablePropertiesCompanyId;

        [DisplayAttribute(Name = "Name", ResourceType = typeof(DCGroupText))]
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }

        [DisplayAttribute(Name = "IsDefault", ResourceType = typeof(DCGroupText))]
        public bool IsDefault { get { return _Default; } set { _Default = value; NotifyPropertyChanged("IsDefault"); } }

        [AppEnum(EnumName = "eDeliveryDocumentVersion"),
        DisplayAttribute(Name = "Version", ResourceType = typeof(eDeliveryMappingText))]
        public string DocVersion
        {
            // Turns the stored enum's integer value into the matching AppEnums display string.
            get { return AppEnums.eDeliveryDocumentVersion.ToString((int)_DocVersion); }
            // A null value is ignored, with no change and no notification. Any other string is
            // turned back into the enum through its index in AppEnums.eDeliveryDocumentVersion.
            set { if (value == null) return; _DocVersion = (eDeliveryDocumentVersion)AppEnums.eDeliveryDocumentVersion.IndexOf(value); NotifyPropertyChanged("DocVersion"); }
        }

        [AppEnum(EnumName = "eDeliveryDocumentType"),
        DisplayAttribute(Name = "DocumentUseFor", ResourceType = typeof(CompanyDocumentLayoutText))]
        public string DocType
        {
            get { return AppEnums.eDeliveryDocumentType.ToString((int)_DocType); }
            // Same string-to-index conversion as DocVersion. DocType decides whether
            // GetTableAndProperties returns anything.
            set { if (value == null) return; _DocType = (eDeliveryDocumentType)AppEnums.eDeliveryDocumentType.IndexOf(value); NotifyPropertyChanged("DocType"); }
        }

        /// <summary>
        /// Returns null for any document type other than Invoice or CreditNote. For those two, it
        /// reuses the cache when it is non-empty and was built for the same company, and otherwise
        /// rebuilds it from DebtorInvoiceClient. Because the cache is static, a rebuild for one
        /// company replaces the entries seen by every instance.
        /// </summary>
        public List<TableProperties> GetTableAndProperties(Company company)
        {
            if (_tableProperties != null && _tableProperties.Count > 0 && _tablePropertiesCompanyId == company.CompanyId
                && (_DocType is eDeliveryDocumentType.Invoice || _DocType is eDeliveryDocumentType.CreditNote))
                return _tableProperties.Values.ToList();

            TorlatecBaseEntity entity = null;

            if (_DocType is eDeliveryDocumentType.Invoice || _DocType is eDeliveryDocumentType.CreditNote)
                entity = new DebtorInvoiceClient();

            if (entity == null)
                return null;

            // Takes each property of the invoice whose type derives from TorlatecBaseEntity and
            // instantiates it, which requires a parameterless constructor. It drops types with
            // ClassId 0 or less, and keeps the first entry for each table id.
            _tableProperties = entity
              .GetType()
              .GetProperties()
              .Select(p => p.PropertyType)
              .Where(t => typeof(TorlatecBaseEntity).IsAssignableFrom(t))
              .Select(t => Activator.CreateInstance(t) as TorlatecBaseEntity)
              .Where(e => e != null && e.ClassId() > 0)
              .Select(e => GetTableIdName(e, company))
              .GroupBy(k => k.Id, v => v)
              .ToDictionary(k => k.Key, v => v.FirstOrDefault());
            // The company id is recorded only after the dictionary is built, so if the build
            // throws, the cache is not marked as belonging to this company.
            _tablePropertiesCompanyId = company.CompanyId;

            // DebtorInvoiceClient itself is usually not one of its own property types, so its
            // table is added here unless a property already produced the same class id.
            if (!_tableProperties.ContainsKey(entity.ClassId()))
            {
                var newProp = GetTableIdName(entity, company);
                _tableProperties.Add(newProp.Id, newProp);
            }

            return _tableProperties.Values.ToList();
        }

        /// <summary>
        /// Builds the display name as the type name followed by the localized ClientTable label in
        /// parentheses, when the attribute is present. It lists the fields from the company's
        /// user-field type, or from the table type itself, because force is true. Only properties
        /// with a DisplayAttribute are kept. Each field shows as "Name (localized Name)".
        /// </summary>
        private TableProperties GetTableIdName(TorlatecBaseEntity entity, Company company)
        {
            var tableType = entity.GetType();
            var tableName = tableType.Name;

            var tableNameAttr = (ClientTableAttribute[])Attribute.GetCustomAttributes(tableType, typeof(ClientTableAttribute));

            if (tableNameAttr.Length > 0)
            {
                var attr = tableNameAttr[0];
                tableName += " (" + Torlatec.ClientTools.Localization.lookup(attr.LabelKey) + ")";
            }

            // GetProperties can return the same name more than once, for example when a derived
            // type redeclares a property, so the grouping by name keeps one entry per field.
            var properties = Global.GetTableWithUserFields(company, tableType, true)
            .GetProperties()
            .Where(prop => Attribute.IsDefined(prop, typeof(DisplayAttribute)))
            .Select(prop => new Property(prop.Name, prop.Name + " (" + ClientTools.Localization.lookup(prop.Name) + ")"))
            .GroupBy(prop => prop.Id, prop => prop)
            .Select(g => g.FirstOrDefault(p => p != null))
            .Where(prop => prop != null).ToList();

            // The Id is the entity's class id, the same key used in _tableProperties.
            return new TableProperties(entity.ClassId(), tableName, properties);
        }

        /// <summary>
        /// One selectable table: its class id, its display text, and the fields offered for
        /// mapping.
        /// </summary>
        public class TableProperties
        {
            public TableProperties(int id, string displayName, List<Property> properties)
            {
                Id = id;
                DisplayName = displayName;
                Properties = properties;
            }

            public int Id { get; set; }
            public string DisplayName { get; set; }
            public List<Property> Properties { get; set; }
        }

        /// <summary>
        /// One selectable field. Id holds the CLR property name, and that name is what the mapping
        /// row's Property value refers to.
        /// </summary>
        public class Property
        {
            public Property(string id, string displayName)
            {
                Id = id;
                DisplayName = displayName;
            }

            public string Id { get; set; }
            public string DisplayName { get; set; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the row itself, so reports read calculated values from this object's own
        /// properties.
        /// </summary>
        public object CalculatedFields { get { return this; } }
    }
}
