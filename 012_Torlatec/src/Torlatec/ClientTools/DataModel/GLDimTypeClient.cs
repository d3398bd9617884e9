/*
 * Provides bindable client wrappers for the first two dimension tables, with the same three fields
 * in each: key, name and blocked flag. Each setter stores into the inherited field and raises
 * PropertyChanged under the property's name. GLDimTypeText supplies the label text through
 * localization lookups, and the Display attributes read it as their resource type.
 */
using Torlatec.DataModel;
using Torlatec.Common;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Display attributes read these static properties as label resources; each read does a fresh
    /// localization lookup, and the Dimension label uses the "Key" entry.
    /// </summary>
    public class GLDimTypeText
    {
        public static string Dimension { get { return Torlatec.ClientTools.Localization.lookup("Key"); } }
        public static string Name { get { return Torlatec.ClientTools.Localization.lookup("Name"); } }
    }
    /// <summary>
    /// Client wrapper over GLDimType1; the value it holds is the key that
    /// BankStatementClient.Dimension1 refers to.
    /// </summary>
    [ClientTable(LabelKey = "Dimensions")]
    public class GLDimType1Client : GLDimType1, INotifyPropertyChanged
    {
        /// <summary>
        /// Key of the dimension table, required and limited to 20 characters, stored in the
        /// inherited _Dim field.
        /// </summary>
        [StringLength(20)]
        [Key][Required]
        [Display(ResourceType = typeof(GLDimTypeText), Name = "Dimension")]
        public string Dimension 
        { 
            set 
            {
                _Dim = value;
                NotifyPropertyChanged("Dimension");
            }
            get { return _Dim; }
        }

        [StringLength(100)]
        [Display(ResourceType = typeof(GLDimTypeText), Name = "Name")]
        public string Name 
        { 
            set 
            {
                _Name = value;
                NotifyPropertyChanged("Name");
            }
            get { return _Name; }
        }
        
        [Display(ResourceType = typeof(GLTableText), Name = "Blocked")]
        public bool Blocked
        {
            set 
            {
                _Blocked = value;
                NotifyPropertyChanged("Blocked"); 
            }
            get { return _Blocked; }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Checks for subscribers before raising the event, so a wrapper nobody has bound to can
        /// still be assigned without error.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }

	/// <summary>
	/// Same fields, event and rules as GLDimType1Client, built on GLDimType2; it is the target of
	/// BankStatementClient.Dimension2.
	/// </summary>
	[ClientTable(LabelKey = "Dimensions")]
	public class GLDimType2Client : GLDimType2, INotifyPropertyChanged
    {
        [StringLength(20)]
        [Key][Required]
        [Display(ResourceType = typeof(GLDimTypeText), Name = "Dimension")]
        public string Dimension 
        { 
            set 
            {
                _Dim = value;
                NotifyPropertyChanged("Dimension");
            }
            get { return _Dim; }
        }

        [StringLength(100)]
        [Display(ResourceType = typeof(GLDimTypeText), Name = "Name")]
        public string Name
        {
            set 
            {
                _Name = value;
                NotifyPropertyChanged("Name");
            }
            get { return _Name; }
        }

        [Display(ResourceType = typeof(GLTableText), Name = "Blocked")]
        public bool Blocked
        {
            set 
            {
                _Blocked = value;
                NotifyPropertyChanged("Blocked");
            }
            get { return _Blocked; }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
