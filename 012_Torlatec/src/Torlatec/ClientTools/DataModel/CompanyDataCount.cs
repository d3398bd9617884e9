/*
 * Wraps a company's record counts and dates for client data binding. CompanyDataCountClientText
 * supplies localized captions, and each Display attribute on CompanyDataCountClient finds its
 * caption there through ResourceType and Name. The client class exposes the inherited backing
 * fields as properties, and every setter writes its field and then raises PropertyChanged with the
 * property's name so bound views refresh. The two date properties present a nullable value over a
 * non-nullable stored field, with DateTime.MinValue as the empty marker.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Torlatec.ClientTools.DataModel
{
    #region CompanyDataCountClientText
    /// <summary>
    /// Each Display Name on the client class must match a property name here; every read of a
    /// property calls Localization.lookup again instead of caching the caption.
    /// </summary>
    public class CompanyDataCountClientText
    {
        public static string Date { get { return Localization.lookup("Date"); } }
        public static string LastPosting { get { return Localization.lookup("LastPosting"); } }
        public static string MaxJournal { get { return Localization.lookup("MaxJournal"); } }
        public static string GLTrans { get { return Localization.lookup("GLTrans"); } }
        public static string DCAccount { get { return Localization.lookup("DCAccount"); } }
        public static string DCTrans { get { return Localization.lookup("DCTrans"); } }
        public static string Invoices { get { return Localization.lookup("Invoices"); } }
        public static string Inventory { get { return Localization.lookup("Inventory"); } }
        /// <summary>
        /// The lookup key is InvTransactions, not the property name; the Display attribute matches
        /// on the property name InvTrans.
        /// </summary>
        public static string InvTrans { get { return Localization.lookup("InvTransactions"); } }
        public static string Storage { get { return Localization.lookup("Storage"); } }
    }
    #endregion

    /// <summary>
    /// The underscored backing fields come from Torlatec.DataModel.CompanyDataCount; these
    /// properties add change notification over them.
    /// </summary>
    public class CompanyDataCountClient : Torlatec.DataModel.CompanyDataCount, INotifyPropertyChanged
    {
        #region PropertyChanged
        [Display(Name = "Date", ResourceType = typeof(CompanyDataCountClientText))]
        public DateTime? Date
        {
            get
            {
                // A stored MinValue reads as null, so writing DateTime.MinValue explicitly through
                // the setter also reads back as null.
                return (_Date == DateTime.MinValue) ? (DateTime?)null : _Date;
            }
            set
            {
                // Null is stored as DateTime.MinValue because the field cannot hold null;
                // notification fires on every set, even when the value is unchanged.
                _Date = (value == null) ? DateTime.MinValue : value.Value;
                NotifyPropertyChanged("Date");
            }
        }

        [Display(Name = "LastPosting", ResourceType = typeof(CompanyDataCountClientText))]
        public DateTime? LastPosting
        {
            get
            {
                // Same MinValue-as-null mapping as Date: setting null stores MinValue, and reading
                // it back gives null again.
                return (_LastPosting == DateTime.MinValue) ? (DateTime?)null : _LastPosting;
            }
            set
            {
                _LastPosting = (value == null) ? DateTime.MinValue : value.Value;
                NotifyPropertyChanged("LastPosting");
            }
        }

        [Display(Name = "MaxJournal", ResourceType = typeof(CompanyDataCountClientText))]
        public int MaxJournal
        {
            get
            {
                return _MaxJournal;
            }
            set
            {
                // Counts are stored as given with no range check, so zero or negative values pass
                // straight through.
                _MaxJournal = value;
                NotifyPropertyChanged("MaxJournal");
            }
        }

        [Display(Name = "GLTrans", ResourceType = typeof(CompanyDataCountClientText))]
        public int GLTrans
        {
            get
            {
                return _GLTrans;
            }
            set
            {
                _GLTrans = value;
                NotifyPropertyChanged("GLTrans");
            }
        }

        [Display(Name = "DCAccount", ResourceType = typeof(CompanyDataCountClientText))]
        public int DCAccount
        {
            get
            {
                return _DCAccount;
            }
            set
            {
                _DCAccount = value;
                NotifyPropertyChanged("DCAccount");
            }
        }

        [Display(Name = "DCTrans", ResourceType = typeof(CompanyDataCountClientText))]
        public int DCTrans
        {
            get
            {
                return _DCTrans;
            }
            set
            {
                _DCTrans = value;
                NotifyPropertyChanged("DCTrans");
            }
        }

        [Display(Name = "Invoices", ResourceType = typeof(CompanyDataCountClientText))]
        public int Invoices
        {
            get
            {
                return _Invoices;
            }
            set
            {
                _Invoices = value;
                NotifyPropertyChanged("Invoices");
            }
        }

        [Display(Name = "Inventory", ResourceType = typeof(CompanyDataCountClientText))]
        public int Inventory
        {
            get
            {
                return _Inventory;
            }
            set
            {
                _Inventory = value;
                NotifyPropertyChanged("Inventory");
            }
        }

        [Display(Name = "InvTrans", ResourceType = typeof(CompanyDataCountClientText))]
        public int InvTrans
        {
            get
            {
                return _InvTrans;
            }
            set
            {
                _InvTrans = value;
                NotifyPropertyChanged("InvTrans");
            }
        }

        [Display(Name = "Storage", ResourceType = typeof(CompanyDataCountClientText))]
        public int Storage
        {
            get
            {
                return _Storage;
            }
            set
            {
                _Storage = value;
                NotifyPropertyChanged("Storage");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(String propertyName)
        {
            // The null-conditional call makes raising a no-op when no handler is subscribed; the
            // sender is this instance.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
