/*
 * Adds change notification to the GLDimType5 record: each property maps onto an inherited field
 * (_Dim, _Name, _Blocked), and its setter raises PropertyChanged after storing the value. The
 * attributes mark Dimension as the required key of up to 20 characters and cap Name at 100. The
 * labels are read from GLDimTypeText and GLTableText properties with matching names.
 */
using Torlatec.DataModel;
using Torlatec.ClientTools;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torlatec.Common;

#nullable enable
#pragma warning disable CS1591

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "Dimensions")]

    public class GLDimType5Client : GLDimType5, INotifyPropertyChanged
    {
        [StringLength(20)]
        [Display(Name = "Dimension", ResourceType = typeof(GLDimTypeText))]
        [Key]
        [Required]
        public string Dimension
        {
            get { return _Dim; }
            set
            {
                _Dim = value;
                // The event goes out on every assignment, whether or not the value changed, and
                // the setter performs no validation.
                NotifyPropertyChanged("Dimension");
            }
        }


        [StringLength(100)]
        [Display(Name = "Name", ResourceType = typeof(GLDimTypeText))]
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
        /// This label resolves to GLTableText.Blocked, which reads the "Blocked" text.
        /// </summary>
        [Display(Name = "Blocked", ResourceType = typeof(GLTableText))]
        public bool Blocked
        {
            get { return _Blocked; }
            set
            {
                _Blocked = value;
                NotifyPropertyChanged("Blocked");
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
