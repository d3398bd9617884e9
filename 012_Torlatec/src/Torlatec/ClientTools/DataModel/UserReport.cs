/*
 * Client-side, bindable view of a stored user report definition, plus one subclass per standard
 * report kind. UserReportDevExpressClient exposes the base record's fields as properties whose
 * setters write the field and then raise PropertyChanged. Country and module are stored as bytes
 * and converted to and from their typed or named forms on each access. Each subclass only adds a
 * ClientTable label key and overrides __ReportVersion with a fixed number, and no two subclasses
 * here return the same number.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.Common.User;
using Newtonsoft.Json;
using System.ComponentModel;
using Torlatec.DataModel;
using Torlatec.Common.Enums;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Captions for the Display attributes below, looked up anew on every read. Name joins two keys
    /// with a space.
    /// </summary>
    public static class UserReportDevExpressClientText
    {
        public static string Name { get { return Localization.lookup("Report") + " " + Localization.lookup("Name"); } }
        public static string OpenForEdit { get { return Localization.lookup("Edit"); } }
        /// <summary>
        /// AllUsers is captioned with the "Run" key, not a key matching its own name.
        /// </summary>
        public static string AllUsers { get { return Localization.lookup("Run"); } }
        public static string AllCompanies { get { return Localization.lookup("AllCompanies"); } }
        public static string Comment { get { return Localization.lookup("Comment"); } }
        public static string ForCompany { get { return Localization.lookup("CompanyId"); } }
        public static string ForSubscription { get { return Localization.lookup("SubscriptionId"); } }
        public static string CustomSource { get { return Localization.lookup("CustomSource"); } }
        public static string Module { get { return Localization.lookup("Modules"); } }
        public static string Country { get { return Localization.lookup("Country"); } }
        public static string UserRole { get { return Localization.lookup("Role"); } }
    }

    /// <summary>
    /// Each setter passes NotifyPropertyChanged the exact property name, since bindings match
    /// notifications by name.
    /// </summary>
    [ClientTable(LabelKey = "UserReport")]
    public class UserReportDevExpressClient : UserReportDevExpress, INotifyPropertyChanged
    {
        [Display(Name = nameof(UserReportDevExpressClientText.Name), ResourceType = typeof(UserReportDevExpressClientText))]
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                NotifyPropertyChanged("Name");
            }
        }

        [Display(Name = nameof(UserReportDevExpressClientText.OpenForEdit), ResourceType = typeof(UserReportDevExpressClientText))]
        public bool OpenForEdit
        {
            get { return _OpenForEdit; }
            set
            {
                _OpenForEdit = value;
                NotifyPropertyChanged("OpenForEdit");
            }
        }

        [Display(Name = nameof(UserReportDevExpressClientText.AllUsers), ResourceType = typeof(UserReportDevExpressClientText))]
        public bool AllUsers
        {
            get { return _AllUsers; }
            set
            {
                _AllUsers = value;
                NotifyPropertyChanged("AllUsers");
            }
        }

        [Display(Name = nameof(UserReportDevExpressClientText.AllCompanies), ResourceType = typeof(UserReportDevExpressClientText))]
        public bool AllCompanies
        {
            get { return _AllCompanies; }
            set
            {
                _AllCompanies = value;
                NotifyPropertyChanged("AllCompanies");
            }
        }

        [Display(Name = nameof(UserReportDevExpressClientText.Comment), ResourceType = typeof(UserReportDevExpressClientText))]
        public string Comment
        {
            get { return _Comment; }
            set
            {
                _Comment = value;
                NotifyPropertyChanged("Comment");
            }
        }

        [Display(Name = nameof(UserReportDevExpressClientText.ForSubscription), ResourceType = typeof(UserReportDevExpressClientText))]
        public int ForSubId
        {
            get { return _ForSubId; }
            set
            {
                _ForSubId = value;
                NotifyPropertyChanged("ForSubId");
            }
        }

        [Display(Name = nameof(UserReportDevExpressClientText.ForCompany), ResourceType = typeof(UserReportDevExpressClientText))]
        public int ForCompanyId
        {
            get { return _ForCompanyId; }
            set
            {
                _ForCompanyId = value;
                NotifyPropertyChanged("ForCompanyId");
            }
        }

        [Display(Name = nameof(DCOrderText.UpdatedAt), ResourceType = typeof(DCOrderText))]
        public DateTime UpdatedAt { get { return (_UpdatedAt == DateTime.MinValue) ? DateTime.MinValue : _UpdatedAt.ToLocalTime(); } }

        [Display(Name = nameof(UserReportDevExpressClientText.CustomSource), ResourceType = typeof(UserReportDevExpressClientText))]
        public bool CustomSource
        {
            get { return _CustomSource; }
            set
            {
                _CustomSource = value;
                NotifyPropertyChanged("CustomSource");
            }
        }

        [Display(Name = nameof(UserReportDevExpressClientText.UserRole), ResourceType = typeof(UserReportDevExpressClientText))]
        public UserRoles UserRole
        {
            get { return _UserRole; }
            set
            {
                _UserRole = value;
                NotifyPropertyChanged("UserRole");
            }
        }

        [Display(Name = nameof(UserReportDevExpressClientText.Country), ResourceType = typeof(UserReportDevExpressClientText))]
        public CountryCode Country
        {
            // Stored as one byte. The getter casts it to CountryCode and the setter narrows it
            // back, so only codes that fit in a byte round-trip.
            get { return (CountryCode)_Country; }
            set
            {
                _Country = (byte)value;
                NotifyPropertyChanged("Country");
            }
        }

        [AppEnum(EnumName = "Modules")]
        [Display(Name = nameof(UserReportDevExpressClientText.Module), ResourceType = typeof(UserReportDevExpressClientText))]
        public string Module
        {
            // Stored as an index into the Modules enum list and shown as its name. Setting a name
            // looks up its index and stores that as a byte.
            get { return AppEnums.Modules.ToString(_Module); }
            set
            {
                _Module = (byte)AppEnums.Modules.IndexOf(value);
                NotifyPropertyChanged("Module");
            }
        }

        public byte[] Layout
        {
            get { return _Layout; }
            set
            {
                _Layout = value;
                NotifyPropertyChanged("Layout");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Protected, unlike TableChangeEventClient's, so only this class and its subclasses raise
        /// changes. Nothing is raised when there are no subscribers.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the report object itself as its calculated-fields source.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        /// <summary>
        /// Not serialized to JSON. Resolves the company from CompanyId on each read.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }

    /// <summary>
    /// Every subclass below follows this pattern: a ClientTable label key plus a __ReportVersion
    /// override returning its own fixed number. All fields and notifications are inherited
    /// unchanged.
    /// </summary>
    [ClientTable(LabelKey = "AccountStatement")]
    public class StandardStatementReportClient : UserReportDevExpressClient
    {
        public override byte __ReportVersion()
        {
            return 10;
        }
    }

    [ClientTable(LabelKey = "CollectionLetter")]
    public class StandardCollectionReportClient : UserReportDevExpressClient
    {
        public override byte __ReportVersion()
        {
            return 11;
        }
    }

    [ClientTable(LabelKey = "InterestNote")]
    public class StandardInterestNoteReportClient : UserReportDevExpressClient
    {
        public override byte __ReportVersion()
        {
            return 15;
        }
    }

    [ClientTable(LabelKey = "StatementCurrency")]
    public class StandardStatementCurrencyReportClient : UserReportDevExpressClient
    {
        public override byte __ReportVersion()
        {
            return 12;
        }
    }

    [ClientTable(LabelKey = "Invoice")]
    public class StandardInvoiceReportClient : UserReportDevExpressClient
    {
        public override byte __ReportVersion()
        {
            return 13;
        }
    }

    [ClientTable(LabelKey = "Offer")]
    public class StandardQuotationReportClient : UserReportDevExpressClient
    {
        public override byte __ReportVersion()
        {
            return 16;
        }
    }

    [ClientTable(LabelKey = "OrderConfirmation")]
    public class StandardOrderConfirmationClient : UserReportDevExpressClient
    {
        public override byte __ReportVersion()
        {
            return 17;
        }
    }

    [ClientTable(LabelKey = "PackNote")]
    public class StandardPackNoteClient : UserReportDevExpressClient
    {
        public override byte __ReportVersion()
        {
            return 18;
        }
    }

    [ClientTable(LabelKey = "PurchaseOrder")]
    public class StandardPurchaseOrderClient : UserReportDevExpressClient
    {
        public override byte __ReportVersion()
        {
            return 20;
        }
    }

    [ClientTable(LabelKey = "Requisition")]
    public class StandardRequisitionClient : UserReportDevExpressClient
    {
        public override byte __ReportVersion()
        {
            return 19;
        }
    }

    [ClientTable(LabelKey = "CreditorPackNote")]
    public class StandardPurchasePackNoteClient : UserReportDevExpressClient
    {
        public override byte __ReportVersion()
        {
            return 21;
        }
    }

    /// <summary>
    /// Dashboards use the same report record and pattern as the standard reports, with their own
    /// number.
    /// </summary>
    [ClientTable(LabelKey = "DashBoard")]
    public class DashboardClient : UserReportDevExpressClient
    {
        public override byte __ReportVersion()
        {
            return 14;
        }
    }

    [ClientTable(LabelKey = "CollectionLetterCurrency")]
    public class StandardCollectionCurrencyClient : UserReportDevExpressClient
    {
        public override byte __ReportVersion()
        {
            return 22;
        }
    }

    [ClientTable(LabelKey = "InterestNoteCurrency")]
    public class StandardInterestNoteCurrencyClient : UserReportDevExpressClient
    {
        public override byte __ReportVersion()
        {
            return 23;
        }
    }

    [ClientTable(LabelKey = "PurchaseInvoice")]
    public class StandardPurchaseInvoiceClient : UserReportDevExpressClient
    {
        public override byte __ReportVersion()
        {
            return 24;
        }
    }

    [ClientTable(LabelKey = "PickingList")]
    public class StandardSalesPickingListClient : UserReportDevExpressClient
    {
        public override byte __ReportVersion()
        {
            return 25;
        }
    }

    [ClientTable(LabelKey = "BalanceFrontPage")]
    public class StandardBalanceFrontPageClient : UserReportDevExpressClient
    {
        public override byte __ReportVersion()
        {
            return 50;
        }
    }

    [ClientTable(LabelKey = "ProductionOrder")]
    public class StandardProductionOrderClient : UserReportDevExpressClient
    {
        public override byte __ReportVersion()
        {
            return 75;
        }
    }

    [ClientTable(LabelKey = "ProjectEstimate")]
    public class StandardProjectEstimateClient : UserReportDevExpressClient
    {
        public override byte __ReportVersion()
        {
            return 99;
        }
    }
}
