/*
 * Client-side, bindable view of a VAT code record built on the inherited GLVat fields. Each setter
 * writes its backing field and then raises PropertyChanged with the property's own name. Each
 * getter reads the field back and converts it where the stored form differs from the shown form:
 * enum values become text through the AppEnums lists, a DateTime.MinValue date becomes null, and
 * zero country codes become null. The attributes give labels, length limits, the key, and which
 * GLAccount, GLVatType or GLVat record each string field refers to. The operation name and
 * reference properties are not stored: they are looked up through ClientHelper by CompanyId on
 * every read.
 */
using System;
using ZenmeTor.DebtorCreditor;
using Torlatec.ClientTools;
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools.Util;
using Torlatec.Common;
using Torlatec.Common.Attributes;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using ZenmeTor.System;
using System.ComponentModel;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "Vat")]
    public class GLVatClient : GLVat, INotifyPropertyChanged
    {
        /// <summary>
        /// Vat is the record's key and is required. The string is limited to 20 characters.
        /// </summary>
        [StringLength(20), Display(Name = "Vat", ResourceType = typeof(GLTableText)), Key, Required]
        public string Vat
        {
            get { return _Vat; }
            set
            {
                _Vat = value;
                // The event is raised after the field is assigned, with no comparison against the
                // old value, so assigning the same value again still notifies listeners. Every
                // setter in this class follows this pattern.
                NotifyPropertyChanged("Vat");
            }
        }

        [StringLength(50), Display(Name = "Name", ResourceType = typeof(GLVatText))]
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                NotifyPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Account is the only account reference marked Required. OffsetAccount, AccountRate2,
        /// OffsetAccountRate2 and UnrealizedAccount carry no such attribute.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLAccount)), Display(Name = "Account", ResourceType = typeof(GLVatText)), Required]
        public string Account
        {
            get => _Account;
            set
            {
                _Account = value;
                NotifyPropertyChanged("Account");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount)), Display(Name = "OffsetAccount", ResourceType = typeof(GLVatText))]
        public string OffsetAccount
        {
            get { return _OffsetAccount; }
            set
            {
                _OffsetAccount = value;
                NotifyPropertyChanged("OffsetAccount");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount)), Display(Name = "AccountRate2", ResourceType = typeof(GLVatText))]
        public string AccountRate2
        {
            get { return _AccountRate2; }
            set
            {
                _AccountRate2 = value;
                NotifyPropertyChanged("AccountRate2");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount)), Display(Name = "OffsetAccountRate2", ResourceType = typeof(GLVatText))]
        public string OffsetAccountRate2
        {
            get => _OffsetAccountRate2;
            set
            {
                _OffsetAccountRate2 = value;
                NotifyPropertyChanged("OffsetAccountRate2");
            }
        }

        [AppEnum(EnumName = "GLVatTypes"), Display(Name = "VATtype", ResourceType = typeof(GLVatText))]
        public string VatType
        {
            // The field holds a GLVatSaleBuy whose integer value is used as a position in the
            // GLVatTypes text list, so the enum values and the list order must line up.
            get { return AppEnums.GLVatTypes.ToString((int)_VatType); }
            set
            {
                // A null assignment is ignored: the current type stays and no notification is
                // raised.
                if (value == null)
                    return;
                // This is the reverse of the getter: the position of the text in the GLVatTypes
                // list becomes the enum value.
                _VatType = ((GLVatSaleBuy)AppEnums.GLVatTypes.IndexOf(value));
                NotifyPropertyChanged("VatType");
            }
        }

        [AppEnum(EnumName = "GLVatCalculationMethod", Enumtype = typeof(GLVatCalculationMethod)), Display(Name = "VATmethod", ResourceType = typeof(GLVatText))]
        public string Method
        {
            get { return AppEnums.GLVatCalculationMethod.ToString((int)_Method); }
            set
            {
                // Null is ignored here as well, leaving the current method unchanged.
                if (value == null)
                    return;
                // The text's position in the GLVatCalculationMethod list is cast to the
                // GLVatCalculationMethod enum that the attribute names as Enumtype.
                _Method = ((GLVatCalculationMethod)AppEnums.GLVatCalculationMethod.IndexOf(value));
                NotifyPropertyChanged("Method");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLVatType)), Display(Name = "TypeSales", ResourceType = typeof(GLVatText))]
        public string TypeSales
        {
            get => _TypeSales;
            set
            {
                _TypeSales = value;
                NotifyPropertyChanged("TypeSales");
            }
        }

        /// <summary>
        /// Rate1Vat and Rate2Vat point at other GLVat records, not at accounts or VAT operations.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLVat)), Display(Name = "Rate1Vat", ResourceType = typeof(GLVatText))]
        public string Rate1Vat
        {
            get => _Rate1Vat;
            set
            {
                _Rate1Vat = value;
                NotifyPropertyChanged("Rate1Vat");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLVat)), Display(Name = "Rate2Vat", ResourceType = typeof(GLVatText))]
        public string Rate2Vat
        {
            get => _Rate2Vat;
            set
            {
                _Rate2Vat = value;
                NotifyPropertyChanged("Rate2Vat");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLVatType)), Display(Name = "TypeBuy", ResourceType = typeof(GLVatText))]
        public string TypeBuy
        {
            get => _TypeBuy;
            set
            {
                _TypeBuy = value;
                NotifyPropertyChanged("TypeBuy");
            }
        }

        [Display(Name = "VatOperationName", ResourceType = typeof(GLVatText))]
        [NoSQL]
        public string VatOperationName { get { return ClientHelper.GetName(CompanyId, typeof(GLVatType), _TypeBuy ?? _TypeSales); } }

        [Price(Mask = "0.0###"), Display(Name = "Rate", ResourceType = typeof(GLVatText))]
        public double Rate
        {
            get => _Rate;
            set
            {
                _Rate = value;
                NotifyPropertyChanged("Rate");
            }
        }

        [Price(Mask = "0.0###"), Display(Name = "Rate2", ResourceType = typeof(GLVatText))]
        public double Rate2
        {
            get => _Rate2;
            set
            {
                _Rate2 = value;
                NotifyPropertyChanged("Rate2");
            }
        }

        [Display(Name = "Rate2PartOfBrutto", ResourceType = typeof(GLVatText))]
        public bool Rate2PartOfBrutto
        {
            get => _Rate2PartOfBrutto;
            set
            {
                _Rate2PartOfBrutto = value;
                NotifyPropertyChanged("Rate2PartOfBrutto");
            }
        }

        [Display(Name = "Date", ResourceType = typeof(GLVatText))]
        public DateTime? Date
        {
            // DateTime.MinValue is the stored marker for no date. The getter returns null for it
            // and the setter stores it when given null, so a date equal to MinValue reads back as
            // null.
            get => _Date == DateTime.MinValue ? (DateTime?)null : _Date;
            set
            {
                _Date = value == null ? DateTime.MinValue : value.Value;
                NotifyPropertyChanged("Date");
            }
        }

        [Price(Mask = "0.0###"), Display(Name = "NewRate", ResourceType = typeof(GLVatText))]
        public double RateAfterDate
        {
            get { return _RateAfterDate; }
            set
            {
                _RateAfterDate = value;
                NotifyPropertyChanged("RateAfterDate");
            }
        }

        [Price(Mask = "0.0###"), Display(Name = "NewRate2", ResourceType = typeof(GLVatText))]
        public double Rate2AfterDate
        {
            get { return _Rate2AfterDate; }
            set
            {
                _Rate2AfterDate = value;
                NotifyPropertyChanged("Rate2AfterDate");
            }
        }

        [Display(Name = "FollowAccount", ResourceType = typeof(GLVatText))]
        public bool FollowAccount
        {
            get => _FollowAccount;
            set
            {
                _FollowAccount = value;
                NotifyPropertyChanged("FollowAccount");
            }
        }

        [Display(Name = "FollowAccount2", ResourceType = typeof(GLVatText))]
        public bool FollowAccount2
        {
            get => _FollowAccount2;
            set
            {
                _FollowAccount2 = value;
                NotifyPropertyChanged("FollowAccount2");
            }
        }

        [Display(Name = "ModelBoxId", ResourceType = typeof(GLVatText))]
        public byte ModelBoxId { get { return _Box; } set { _Box = value; NotifyPropertyChanged("ModelBoxId"); } }

        [ForeignKey(ForeignKeyTable = typeof(GLVatType)), Display(Name = "OffsetVatOperation", ResourceType = typeof(GLVatText))]
        public string OffsetVatOperation
        {
            get { return _OffsetVatOperation; }
            set { _OffsetVatOperation = value; NotifyPropertyChanged("OffsetVatOperation"); }
        }

        [Display(Name = "OffsetVatOperationName", ResourceType = typeof(GLVatText))]
        [NoSQL]
        public string OffsetVatOperationName { get { return ClientHelper.GetName(CompanyId, typeof(GLVatType), _OffsetVatOperation); } }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount)), Display(Name = "UnrealizedAccount", ResourceType = typeof(GLVatText))]
        public string UnrealizedAccount
        {
            get { return _UnrealizedAccount; }
            set
            {
                _UnrealizedAccount = value; NotifyPropertyChanged("UnrealizedAccount");
            }
        }

        [Display(Name = "ShowZeroOnInvoice", ResourceType = typeof(GLVatText))]
        public bool ShowZeroOnInvoice
        {
            get { return _ShowZeroOnInvoice; }
            set
            {
                _ShowZeroOnInvoice = value; NotifyPropertyChanged("ShowZeroOnInvoice");
            }
        }

        [StringLength(20), Display(Name = "ExternalCode", ResourceType = typeof(GLVatText))]
        public string ExternalCode { get { return _ExternalCode; } set { _ExternalCode = value; NotifyPropertyChanged("ExternalCode"); } }

        [StringLength(30), Display(Name = "Id")]
        public string Id
        {
            get { return _Id; }
            set
            {
                _Id = value;
                NotifyPropertyChanged("Id");
            }
        }

        /// <summary>
        /// A stored 0 means no country. The getter returns null for 0, and the setter stores 0 via
        /// GetValueOrDefault when given null. BusinessCountry and ShipmentCountry below work the
        /// same way.
        /// </summary>
        [Display(Name = "VatCountry", ResourceType = typeof(GLVatText))]
        public CountryCode? VatCountry { get { return _VatCountry == 0 ? (CountryCode?)null : _VatCountry; } set { _VatCountry = value.GetValueOrDefault(); NotifyPropertyChanged("VatCountry"); } }

        [Display(Name = "BusinessCountry", ResourceType = typeof(GLVatText))]
        public CountryCode? BusinessCountry { get { return _BusinessCountry == 0 ? (CountryCode?)null : _BusinessCountry; } set { _BusinessCountry = value.GetValueOrDefault(); NotifyPropertyChanged("BusinessCountry"); } }

        [Display(Name = "ShipmentCountry", ResourceType = typeof(GLVatText))]
        public CountryCode? ShipmentCountry { get { return _ShipmentCountry == 0 ? (CountryCode?)null : _ShipmentCountry; } set { _ShipmentCountry = value.GetValueOrDefault(); NotifyPropertyChanged("ShipmentCountry"); } }

        [AppEnum(EnumName = "VATRateType"), Display(Name = "RateType", ResourceType = typeof(GLVatText))]
        public string RateType
        {
            // The value is stored as a byte position in the VATRateType list, and a null
            // assignment is ignored.
            get { return AppEnums.VATRateType.ToString(_RateType); }
            set
            {
                if (value == null)
                    return;
                _RateType = ((byte)AppEnums.VATRateType.IndexOf(value));
                NotifyPropertyChanged("RateType");
            }
        }

        [AppEnum(EnumName = "VATMOSSType"), Display(Name = "MOSSType", ResourceType = typeof(GLVatText))]
        public string MOSSType
        {
            get { return AppEnums.VATMOSSType.ToString(_MOSSType); }
            set
            {
                // The text's position in the VATMOSSType list is stored as a byte.
                _MOSSType = ((byte)AppEnums.VATMOSSType.IndexOf(value));
                NotifyPropertyChanged("MOSSType");
            }
        }

        [Display(Name = "NoneAllowance", ResourceType = typeof(GLVatText))]
        public double Exempt { get { return _Exempt; } set { _Exempt = value; NotifyPropertyChanged("Exempt"); } }

        [Display(Name = "UsedSalesVat", ResourceType = typeof(GLVatText))]
        public bool UsedSalesVat { get { return _UsedSalesVat; } set { _UsedSalesVat = value; NotifyPropertyChanged("UsedSalesVat"); } }

        [Display(Name = "Blocked", ResourceType = typeof(DCAccountText))]
        public bool Blocked { get { return _Blocked; } set { _Blocked = value; NotifyPropertyChanged("Blocked"); } }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public GLVatTypeClient VatOperationRef { get { return ClientHelper.GetRefClient<GLVatTypeClient>(CompanyId, typeof(GLVatType), _TypeBuy ?? _TypeSales); } }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The event is raised only when at least one handler is attached. The name passed must
        /// match the property's name for bound views to pick up the change.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Returns this instance itself, so readers of CalculatedFields see the same properties as
        /// the record.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public CompanyClient CompanyRef { get => Global.CompanyRef(this.CompanyId); }

    }

}
