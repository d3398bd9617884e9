/*
 * Presents one delivery or company address record with editable, change-notifying fields for
 * binding. Each setter writes the field inherited from CompanyAddress and raises PropertyChanged
 * with the property's name. The StringLength attributes give each text field's maximum length, and
 * Number is the key. The country is held as a CountryCode but can also be read and set as a name,
 * and CompanyRef links the address to its company for reports.
 */
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.DataModel;
using Newtonsoft.Json;
using Torlatec.ClientTools;
using System.ComponentModel;
using Torlatec.ClientTools.Util;
using Torlatec.ClientTools.DataModel;
using ZenmeTor.DebtorCreditor;
using ZenmeTor.Service;
using ZenmeTor;
using System.ComponentModel.Design;


namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "CompanyAddress")]
    public class CompanyAddressClient : CompanyAddress, INotifyPropertyChanged
    {
        /// <summary>
        /// Key of the record, at most 20 characters.
        /// </summary>
        [DisplayAttribute(Name = "Number", ResourceType = typeof(DCOrderGroupText))]
        [Key]
        [StringLengthAttribute(20)]
        public string Number
        {
            get { return _Number; }
            set
            {
                _Number = value;
                NotifyPropertyChanged("Number");
            }
        }

        [DisplayAttribute(Name = "Name", ResourceType = typeof(DCGroupText))]
        [StringLengthAttribute(60)]
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                NotifyPropertyChanged("Name");
            }
        }

        [DisplayAttribute(Name = "Address1", ResourceType = typeof(DCAccountText))]
        [StringLengthAttribute(60)]
        public string Address1
        {
            get { return _Address1; }
            set
            {
                _Address1 = value;
                NotifyPropertyChanged("Address1");
            }
        }
        [DisplayAttribute(Name = "Address2", ResourceType = typeof(DCAccountText))]
        [StringLengthAttribute(60)]
        public string Address2
        {
            get { return _Address2; }
            set
            {
                _Address2 = value;
                NotifyPropertyChanged("Address2");
            }
        }
        [DisplayAttribute(Name = "Address3", ResourceType = typeof(DCAccountText))]
        [StringLengthAttribute(60)]
        public string Address3
        {
            get { return _Address3; }
            set
            {
                _Address3 = value;
                NotifyPropertyChanged("Address3");
            }
        }

        [DisplayAttribute(Name = "City", ResourceType = typeof(DCAccountText))]
        [StringLengthAttribute(30)]
        public string City
        {
            get { return _City; }
            set
            {
                _City = value;
                NotifyPropertyChanged("City");
            }
        }
        [DisplayAttribute(Name = "ZipCode", ResourceType = typeof(DCAccountText))]
        [StringLengthAttribute(12)]
        public string ZipCode
        {
            get { return _ZipCode; }
            set
            {
                // ZipCode alone skips an unchanged value, so assigning the same code raises no
                // event.
                if (_ZipCode == value)
                    return;
                _ZipCode = value;
                NotifyPropertyChanged("ZipCode");
            }
        }

        [DisplayAttribute(Name = "Country", ResourceType = typeof(DCAccountText))]
        public CountryCode Country
        {
            get { return _Country; }
            // Raises CountryName as well, since the displayed name is derived from the code.
            set
            {
                _Country = value;
                NotifyPropertyChanged("Country");
                NotifyPropertyChanged("CountryName");
            }
        }
        [DisplayAttribute(Name = "CountryName", ResourceType = typeof(DCAccountText))]
        public string CountryName
        {
            // Reading maps the code to a name through UtilFunctions. Writing parses the name
            // through SetCountry, passing the current code as its second argument.
            get { return UtilFunctions.CountryName(_Country); }
            set
            {
                _Country = UtilFunctions.SetCountry(value, this._Country);
                // Only CountryName is raised here, not Country.
                NotifyPropertyChanged("CountryName");
            }
        }

        /// <summary>
        /// Shown with the "EAN" label and limited to 13 characters.
        /// </summary>
        [DisplayAttribute(Name = "EAN", ResourceType = typeof(DCAccountText))]
        [StringLengthAttribute(13)]
        public string GLN
        {
            get { return _GLN; }
            set { _GLN = value; NotifyPropertyChanged("GLN"); }
        }
        [DisplayAttribute(Name = "ContactPerson", ResourceType = typeof(DCAccountText))]
        [StringLengthAttribute(50)]
        public string ContactPerson
        {
            get { return _ContactPerson; }
            set { _ContactPerson = value; NotifyPropertyChanged("ContactPerson"); }
        }
        [DisplayAttribute(Name = "Phone", ResourceType = typeof(DCAccountText))]
        [StringLengthAttribute(30)]
        public string Phone
        {
            get { return _Phone; }
            set { _Phone = value; NotifyPropertyChanged("Phone"); }
        }

        [DisplayAttribute(Name = "ContactEmail", ResourceType = typeof(DCAccountText))]
        [DataTypeAttribute(DataType.EmailAddress)]
        [StringLengthAttribute(200)]
        public string ContactEmail
        {
            get { return _ContactEmail; }
            set { _ContactEmail = value; NotifyPropertyChanged("ContactEmail"); }
        }

        [DisplayAttribute(Name = "Default", ResourceType = typeof(CompanyDocumentLayoutText))]
        public bool Default
        {
            get { return _Default; }
            set { _Default = value; NotifyPropertyChanged("Default"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Returns the object itself, so computed properties are reached through the same instance.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        /// <summary>
        /// Resolves the owning company through Global and is excluded from JSON.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }
}
