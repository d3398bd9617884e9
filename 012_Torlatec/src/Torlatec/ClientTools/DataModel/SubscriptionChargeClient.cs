/*
 * Wraps a subscription charge row for client-side editing. Each editable property reads and writes
 * a field inherited from the base SubscriptionCharge record, then raises PropertyChanged with its
 * own name so bound views refresh. The row is keyed by the owning subscription id and a byte line
 * number. A reporting property resolves the owning subscription through ClientHelper, using
 * CompanyId and that id.
 */
using System.ComponentModel.DataAnnotations;
using Torlatec.Common.Attributes;
using Torlatec.ClientTools.Controls;
using ZenmeTor.DebtorCreditor;
using Newtonsoft.Json;
using Torlatec.DataModel;
using Torlatec.ClientTools;
using Torlatec.ClientTools.Util;
using System.ComponentModel;
using Torlatec.Common;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "Charges", Backup = false)]
    public class SubscriptionChargeClient : Torlatec.DataModel.SubscriptionCharge, INotifyPropertyChanged
    {
        /// <summary>
        /// Read-only half of the key: the subscription id comes from the inherited Sid and cannot
        /// be changed through this wrapper, so Line is the only settable key.
        /// </summary>
        [Display(Name="Subscriptionid", ResourceType = typeof(SubscriptionClientText))]
        [Key]
        public int Subscriptionid { get { return Sid; } }

        /// <summary>
        /// Line is a byte, so one subscription can hold at most 256 distinct line numbers, 0 to
        /// 255.
        /// </summary>
        [Display(Name = "Line", ResourceType = typeof(SubscriptionClientText))]
        [Key]
        public byte Line
        {
            get { return _Line; }
            set { _Line = value; NotifyPropertyChanged("Line"); }
        }

        [Display(Name = "Amount", ResourceType = typeof(GLDailyJournalText))]
        public double Amount
        {
            get { return _Amount; }
            set { _Amount = value; NotifyPropertyChanged("Amount"); }
        }

        /// <summary>
        /// Required and limited to 100 characters by the data annotations only; the setter itself
        /// enforces neither rule and accepts any string.
        /// </summary>
        [StringLength(100)]
        [Display(Name = "Text", ResourceType = typeof(GLDailyJournalText))]
        [Required]
        public string Text
        {
            get { return _Text; }
            set { _Text = value; NotifyPropertyChanged("Text"); }
        }

        [Display(Name = "ChargeType", ResourceType = typeof(SubscriptionClientText))]
        public ChargeTypeNames ChargeType
        {
            get { return _ChargeType; }
            set { _ChargeType = value; NotifyPropertyChanged("ChargeType"); }
        }

        [Display(Name = "Disabled", ResourceType = typeof(SubscriptionClientText))]
        public bool Disabled
        {
            get { return _Disabled; }
            set { _Disabled = value; NotifyPropertyChanged("Disabled"); }
        }

        [Display(Name = "DeleteOnInvoice", ResourceType = typeof(SubscriptionClientText))]
        public bool DeleteOnInvoice
        {
            get { return _DeleteOnInvoice; }
            set { _DeleteOnInvoice = value; NotifyPropertyChanged("DeleteOnInvoice"); }
        }

        [Display(Name = "Product", ResourceType = typeof(SubscriptionClientText))]
        public SubscriptionProduct Product
        {
            get { return _Product; }
            set { _Product = value; NotifyPropertyChanged("Product"); }
        }

        /// <summary>
        /// JsonIgnore keeps the looked-up subscription out of serialized charges; each read calls
        /// ClientHelper again, and nothing is cached here.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public SubscriptionClient Subscription { get { return ClientHelper.GetRefClient<SubscriptionClient>(CompanyId, typeof(Subscription), Sid); } }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name; when there are no subscribers it does
        /// nothing.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
