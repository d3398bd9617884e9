/*
 * Presents a stored project record to the client as a bindable object, with one property per
 * field, most of whose setters write the base field and raise PropertyChanged under the property's
 * own name. Enum-backed fields are shown as names through AppEnums and converted back on
 * assignment. Money fields are exposed read-only, divided by 100, and combined into cost, sales,
 * work-in-progress and margin figures. Keys such as the debtor account, employees, group and
 * dimensions are resolved to related client records through ClientHelper for the record's
 * CompanyId on each read. Attached child collections are kept in a small array of slots, and
 * ToolTip builds a short text summary from the number, name, debtor and person in charge.
 */
using Torlatec.DataModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Torlatec.Common;
using Torlatec.ClientTools.Util;
using Torlatec.ClientTools.DataModel;
using ZenmeTor.DebtorCreditor;
using ZenmeTor.System;
using Torlatec.ClientTools;
using Torlatec.Common.Utility;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Adds PropertyChanged and ToolTip on top of the Project fields; the underscore-prefixed
    /// fields it reads and writes all live on that base type.
    /// </summary>
    [ClientTable(LabelKey = "Projects")]
    public class ProjectClient : Project, System.ComponentModel.INotifyPropertyChanged, IToolTip
    {
        /// <summary>
        /// Holds the six attached child collections, one fixed slot each (0 transactions through 5
        /// employees); stays null until a collection is first assigned, so records without children
        /// carry no array.
        /// </summary>
        object[] refs;

        /// <summary>
        /// Number is the key of the record; the setter raises its event even when the same value is
        /// assigned again, because it does not compare old and new.
        /// </summary>
        [Display(Name = "ProjectNumber", ResourceType = typeof(ProjectText)), Key, StringLength(40)]
        public string Number
        {
            get { return _Number; }
            set
            {
                _Number = value;
                NotifyPropertyChanged("Number");
            }
        }
        [Display(Name = "Name", ResourceType = typeof(ProjectText)), StringLength(60)]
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
        /// DebtorName is computed from _DCAccount and has no setter, so this setter raises
        /// DebtorName as well; without it a bound view would keep the previous debtor's name after
        /// the account changes.
        /// </summary>
        [Display(Name = "DAccount", ResourceType = typeof(DCOrderText)), Required, ForeignKey(ForeignKeyTable = typeof(Debtor))]
        public string Account
        {
            get { return _DCAccount; }
            set
            {
                _DCAccount = value;
                NotifyPropertyChanged("Account");
                NotifyPropertyChanged("DebtorName");
            }
        }
        /// <summary>
        /// Read-only; every read asks ClientHelper.GetName for the debtor with key _DCAccount in
        /// this CompanyId, so the name is looked up each time rather than stored on the record.
        /// </summary>
        [Display(Name = "Name", ResourceType = typeof(GLTableText)), ]
        public string DebtorName
        {
            get
            {
                return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.Debtor), _DCAccount);
            }
        }
        [Display(Name = "EndDiscountPct", ResourceType = typeof(DCOrderText))]
        public double EndDiscountPct
        {
            get { return _EndDiscountPct; }
            set
            {
                _EndDiscountPct = value;
                NotifyPropertyChanged("EndDiscountPct");
            }
        }
        [Display(Name = "Payment", ResourceType = typeof(PaymentText)), ForeignKey(ForeignKeyTable = typeof(PaymentTerm))]
        public string Payment
        {
            get { return _Payment; }
            set
            {
                _Payment = value;
                NotifyPropertyChanged("Payment");
            }
        }

        [Display(Name = "Group", ResourceType = typeof(ProjectText)), ForeignKey(ForeignKeyTable = typeof(ProjectGroup))]
        public string Group
        {
            get { return _Group; }
            set
            {
                _Group = value;
                NotifyPropertyChanged("Group");
            }
        }
        [Display(Name = "Vat", ResourceType = typeof(GLTableText)), ForeignKey(ForeignKeyTable = typeof(GLVat))]
        public string Vat
        {
            get { return _Vat; }
            set
            {
                _Vat = value;
                NotifyPropertyChanged("Vat");
            }
        }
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
        /// <summary>
        /// The stored value is a Currencies enum; the getter turns its integer value into the list
        /// name and the setter turns a name back into the enum through its position in
        /// AppEnums.Currencies, raising the event only when the enum actually changes.
        /// </summary>
        [Display(Name = "Currency", ResourceType = typeof(DCAccountText))
            , AppEnum(EnumName = "Currencies")]
        public string Currency
        {
            get
            {
                return AppEnums.Currencies.ToString((int)_Currency);
            }
            set
            {
                var c = (Currencies)AppEnums.Currencies.IndexOf(value);
                if (c != _Currency)
                {
                    _Currency = c;
                    NotifyPropertyChanged("Currency");
                }
            }
        }
        /// <summary>
        /// Stored as a ProjectPhase enum and shown as its name from AppEnums.ProjectPhase.
        /// </summary>
        [Display(Name = "Phase", ResourceType = typeof(ProjectText)), AppEnum(EnumName = "ProjectPhase")]
        public string Phase
        {
            get
            {
                return AppEnums.ProjectPhase.ToString((int)_Phase);
            }
            // A null assignment is ignored, so clearing the bound value leaves the phase as it
            // was; otherwise the name is mapped back by its index and the event is raised only on
            // a real change.
            set
            {
                if (value == null)
                    return;

                var c = (ProjectPhase)AppEnums.ProjectPhase.IndexOf(value);
                if (c != _Phase)
                {
                    _Phase = c;
                    NotifyPropertyChanged("Phase");
                }
            }
        }
        [Display(Name = "MasterProject", ResourceType = typeof(ProjectText)), ForeignKey(ForeignKeyTable = typeof(Project))]
        public string MasterProject
        {
            get { return _MasterProject; }
            set
            {
                _MasterProject = value;
                NotifyPropertyChanged("MasterProject");
            }
        }
        /// <summary>
        /// Read-only here: there is no setter, so the root project is never changed through this
        /// class and never announced by PropertyChanged.
        /// </summary>
        [Display(Name = "RootProject", ResourceType = typeof(ProjectText)), ForeignKey(ForeignKeyTable = typeof(Project))]
        public string RootProject
        {
            get
            {
                return _RootProject;
            }
        }
        [Display(Name = "InvoiceAble", ResourceType = typeof(ProjectText))]
        public bool InvoiceAble
        {
            get { return _InvoiceAble; }
            set
            {
                _InvoiceAble = value;
                NotifyPropertyChanged("InvoiceAble");
            }
        }

        /// <summary>
        /// Not a stored field; the shown method is derived from _InvoiceAble, _InvoiceOnMaster and
        /// _MasterProject.
        /// </summary>
        [Display(Name = "InvoicingMethod", ResourceType = typeof(ProjectText))
            , AppEnum(EnumName = "InvoicingMethod")]
        public string InvoicingMethod
        {
            get
            {
                // 0 = 'Detailed'; 1 = 'FromMaster' ; 2 = 'None'
                var im = _InvoiceAble ? ((_InvoiceOnMaster && _MasterProject != null) ? 1 : 0) : 2;
                return AppEnums.InvoicingMethod.ToString(im);
            }
            set
            {
                // A null assignment is ignored and leaves both flags unchanged.
                if (value == null)
                    return;

                // The chosen name is turned into its index in AppEnums.InvoicingMethod and then
                // into the two flags; any index other than 1 or 2 falls into the Detailed branch.
                var im = AppEnums.InvoicingMethod.IndexOf(value);
                if (im == 2) 
                {
                    _InvoiceAble = false;
                    _InvoiceOnMaster = false;
                }
                else if (im == 1) 
                {
                    _InvoiceAble = true;
                    // Choosing FromMaster on a project without a master stores _InvoiceOnMaster as
                    // false, so the getter afterwards reads Detailed instead of FromMaster.
                    _InvoiceOnMaster = _MasterProject != null;
                }
                else // 0
                {
                    _InvoiceAble = true;
                    _InvoiceOnMaster = false;
                }
                NotifyPropertyChanged("InvoicingMethod");
            }
        }

        [Display(Name = "WorkAddress1", ResourceType = typeof(ProjectText)), StringLength(40)]
        public string WorkAddress1
        {
            get { return _WorkAddress1; }
            set
            {
                _WorkAddress1 = value;
                NotifyPropertyChanged("WorkAddress1");
            }
        }
        [Display(Name = "WorkAddress2", ResourceType = typeof(ProjectText)), StringLength(40)]
        public string WorkAddress2
        {
            get { return _WorkAddress2; }
            set
            {
                _WorkAddress2 = value;
                NotifyPropertyChanged("WorkAddress2");
            }
        }
        [Display(Name = "WorkAddress3", ResourceType = typeof(ProjectText)), StringLength(40)]
        public string WorkAddress3
        {
            get { return _WorkAddress3; }
            set
            {
                _WorkAddress3 = value;
                NotifyPropertyChanged("WorkAddress3");
            }
        }
        [Display(Name = "ZipCode", ResourceType = typeof(DCAccountText)), StringLength(12)]
        public string ZipCode
        {
            get { return _ZipCode; }
            set
            {
                // Unlike the other address setters, assigning the current zip code returns early
                // and raises no event.
                if (_ZipCode == value)
                    return;
                _ZipCode = value;
                NotifyPropertyChanged("ZipCode");
            }
        }
        [Display(Name = "City", ResourceType = typeof(DCAccountText)), StringLength(30)]
        public string City
        {
            get { return _City; }
            set
            {
                _City = value;
                NotifyPropertyChanged("City");
            }
        }
        /// <summary>
        /// The base field is a non-nullable CountryCode; CountryCode.Unknown stands for no country,
        /// and this property shows it as null.
        /// </summary>
        [Display(Name = "WorkCountry", ResourceType = typeof(ProjectText))]
        public CountryCode? WorkCountry
        {
            get 
            {
                // Unknown reads as null, so a bound view shows an empty country instead of an
                // Unknown entry.
                if (_WorkCountry == CountryCode.Unknown)
                    return null;
                return _WorkCountry; 
            }

            set
            {
                // Null is stored back as Unknown, so assigning null and reading it again gives
                // null.
                _WorkCountry = value.HasValue ? value.Value : Torlatec.Common.CountryCode.Unknown;
                NotifyPropertyChanged("WorkCountry");
            }
        }

        [Display(Name = "YourRef", ResourceType = typeof(DCOrderText)), StringLength(60)]
        public string YourRef
        {
            get { return _YourRef; }
            set
            {
                _YourRef = value;
                NotifyPropertyChanged("YourRef");
            }
        }

        [Display(Name = "OurRef", ResourceType = typeof(DCOrderText)), StringLength(30)]
        public string OurRef
        {
            get { return _OurRef; }
            set
            {
                _OurRef = value;
                NotifyPropertyChanged("OurRef");
            }
        }
        [Display(Name = "Email", ResourceType = typeof(UserClientText)), StringLength(200),DataType(DataType.EmailAddress)]
        public string Email
        {
            get { return _Email; }
            set
            {
                _Email = value;
                NotifyPropertyChanged("Email");
            }
        }
        [Display(Name = "Mobil", ResourceType = typeof(ContactClientText)), StringLength(20)]
        public string Mobil
        {
            get { return _Mobil; }
            set
            {
                _Mobil = value;
                NotifyPropertyChanged("Mobil");
            }
        }
        [Display(Name = "Description", ResourceType = typeof(ProjectText)), StringLength(4000)]
        public string Description
        {
            get { return _Description; }
            set
            {
                _Description = value;
                NotifyPropertyChanged("Description");
            }
        }
        [Display(Name = "StartDate", ResourceType = typeof(ProjectText))]
        public DateTime StartDate
        {
            get { return _StartDate; }
            set
            {
                _StartDate = value;
                NotifyPropertyChanged("StartDate");
            }
        }
        [Display(Name = "EndDate", ResourceType = typeof(ProjectText))]
        public DateTime EndDate
        {
            get { return _EndDate; }
            set
            {
                _EndDate = value;
                NotifyPropertyChanged("EndDate");
            }
        }
        [Display(Name = "PersonInCharge", ResourceType = typeof(ProjectText)), ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Employee))]
        public string PersonInCharge
        {
            get { return _PersonInCharge; }
            set
            {
                _PersonInCharge = value;
                NotifyPropertyChanged("PersonInCharge");
            }
        }
        [Display(Name = "Purchaser", ResourceType = typeof(ProjectText)), ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Employee))]
        public string Purchaser
        {
            get { return _Purchaser; }
            set
            {
                _Purchaser = value;
                NotifyPropertyChanged("Purchaser");
            }
        }
        [Display(Name = "PrStandard", ResourceType = typeof(ProjectText)), ForeignKey(ForeignKeyTable = typeof(PrStandard))]
        public string PrStandard
        {
            get { return _PrStandard; }
            set
            {
                _PrStandard = value;
                NotifyPropertyChanged("PrStandard");
            }
        }
        [Display(Name = "PrType", ResourceType = typeof(ProjectText)), ForeignKey(ForeignKeyTable = typeof(PrType))]
        public string PrType
        {
            get { return _PrType; }
            set
            {
                _PrType = value;
                NotifyPropertyChanged("PrType");
            }
        }
        [Display(Name = "Installation", ResourceType = typeof(ProjectText)), ForeignKey(ForeignKeyTable = typeof(WorkInstallation))]
        public string Installation
        {
            get
            {
                return _Installation;
            }

            set
            {
                _Installation = value;
                NotifyPropertyChanged("Installation");
            }
        }
        [Display(Name = "PriceList", ResourceType = typeof(InvPriceListClientText)), ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.DebtorPriceList))]
        public string PriceList
        {
            get { return _PriceList; }
            set
            {
                _PriceList = value;
                NotifyPropertyChanged("PriceList");
            }
        }
        [Display(Name = "FixedPrice", ResourceType = typeof(ProjectText))]
        public double FixedPrice
        {
            get { return _FixedPrice; }
            set
            {
                _FixedPrice = value;
                NotifyPropertyChanged("FixedPrice");
            }
        }
        [Display(Name = "Completion", ResourceType = typeof(ProjectText))]
        public double Completion
        {
            get { return _Completion; }
            set
            {
                _Completion = value;
                NotifyPropertyChanged("Completion");
            }
        }
        [Display(Name = "SalesPrice", ResourceType = typeof(ProjectTransClientText))]
        public double SalesPrice
        {
            get
            {
                return _SalesPrice;
            }
            set
            {
                _SalesPrice = value;
                NotifyPropertyChanged("SalesPrice");
            }
        }
        [Display(Name = "Requisition", ResourceType = typeof(DCOrderText)), StringLength(30)]
        public string Requisition
        {
            get { return _Requisition; }
            set
            {
                _Requisition = value;
                NotifyPropertyChanged("Requisition");
            }
        }
        [Display(Name = "Created", ResourceType = typeof(DCOrderText))]
        public DateTime Created
        {
            get { return _Created; }
            set
            {
                _Created = value;
                NotifyPropertyChanged("Created");
            }
        }

        /// <summary>
        /// Plain pass-through to _ContactRef; this setter raises no PropertyChanged, so bound views
        /// are not told when it changes.
        /// </summary>
        public int ContactRef { get { return _ContactRef; } set { _ContactRef = value; } }
        [Display(Name = "Contact", ResourceType = typeof(DCOrderText))]
        public string ContactName
        {
            get { return _ContactName; }
            set
            {
                _ContactName = value;
                NotifyPropertyChanged("ContactName");
            }
        }

        /// <summary>
        /// Revenue and the amount properties that follow are read-only and divide their stored
        /// field by 100, so a stored 12345 reads as 123.45.
        /// </summary>
        [Display(Name = "Revenue", ResourceType = typeof(ProjectText))]
        public double Revenue { get { return _Revenue / 100d; } }
        [Display(Name = "OnAccountSales", ResourceType = typeof(ProjectText))]
        public double OnAccountSales { get { return _OnAccountSales / 100d; } }
        [Display(Name = "MaterialsCost", ResourceType = typeof(ProjectText))]
        public double MaterialsCost { get { return _MaterialsCost / 100d; } }
        [Display(Name = "ExternalWorkCost", ResourceType = typeof(ProjectText))]
        public double ExternalWorkCost { get { return _ExternalWorkCost / 100d; } }
        [Display(Name = "LabourCost", ResourceType = typeof(ProjectText))]
        public double LabourCost { get { return _LabourCost / 100d; } }
        [Display(Name = "ExpensesCost", ResourceType = typeof(ProjectText))]
        public double ExpensesCost { get { return _ExpensesCost / 100d; } }
        [Display(Name = "MiscellaneousCost", ResourceType = typeof(ProjectText))]
        public double MiscellaneousCost { get { return _MiscellaneousCost / 100d; } }
        [Display(Name = "OtherCost", ResourceType = typeof(ProjectText))]
        public double OtherCost { get { return _OtherCost / 100d; } }
        [Display(Name = "AdjustmentCost", ResourceType = typeof(ProjectText))]
        public double AdjustmentCost { get { return _AdjustmentCost / 100d; } }
        [Display(Name = "MaterialsSales", ResourceType = typeof(ProjectText))]
        public double MaterialsSales { get { return _MaterialsSales / 100d; } }
        [Display(Name = "ExternalWorkSales", ResourceType = typeof(ProjectText))]
        public double ExternalWorkSales { get { return _ExternalWorkSales / 100d; } }
        [Display(Name = "LabourSales", ResourceType = typeof(ProjectText))]
        public double LabourSales { get { return _LabourSales / 100d; } }
        [Display(Name = "ExpensesSales", ResourceType = typeof(ProjectText))]
        public double ExpensesSales { get { return _ExpensesSales / 100d; } }
        [Display(Name = "MiscellaneousSales", ResourceType = typeof(ProjectText))]
        public double MiscellaneousSales { get { return _MiscellaneousSales / 100d; } }
        [Display(Name = "OtherSales", ResourceType = typeof(ProjectText))]
        public double OtherSales { get { return _OtherSales / 100d; } }
        [Display(Name = "AdjustmentSales", ResourceType = typeof(ProjectText))]
        public double AdjustmentSales { get { return _AdjustmentSales / 100d; } }
        /// <summary>
        /// Adds the seven stored cost fields first and divides by 100 once; for example 10000
        /// materials plus 5000 labour with the rest zero gives 150.
        /// </summary>
        [Display(Name = "CostValue", ResourceType = typeof(DCOrderText))]
        public double CostValue
        {
            get
            {
                return (_MaterialsCost + _ExternalWorkCost + _LabourCost + _ExpensesCost +
                   _MiscellaneousCost + _OtherCost + _AdjustmentCost) / 100d;
            }
        }
        /// <summary>
        /// Same pattern over the seven stored sales fields, summed in stored units and then divided
        /// by 100.
        /// </summary>
        [Display(Name = "SalesValue", ResourceType = typeof(DCOrderText))]
        public double SalesValue
        {
            get
            {
                return (_MaterialsSales + _ExternalWorkSales + _LabourSales + _ExpensesSales +
                   _MiscellaneousSales + _OtherSales + _AdjustmentSales) / 100d;
            }
        }
        /// <summary>
        /// Sales not yet taken as revenue or on-account sales. With sales totalling 50000, _Revenue
        /// 30000 and _OnAccountSales 5000 in stored units, the result is (50000 - 35000) / 100 =
        /// 150; it goes negative when more has been taken than sold.
        /// </summary>
        [Display(Name = "WIP", ResourceType = typeof(ProjectText))]
        public double WIP
        {
            get
            {
                return (_MaterialsSales + _ExternalWorkSales + _LabourSales + _ExpensesSales +
                   _MiscellaneousSales + _OtherSales + _AdjustmentSales - (_Revenue + _OnAccountSales)) / 100d;
            }
        }
        /// <summary>
        /// Works on the already scaled SalesValue and CostValue, so it is not divided by 100 again.
        /// </summary>
        [Display(Name = "Margin", ResourceType = typeof(DCInvoiceText))]
        public double Margin
        {
            get
            {
                return (SalesValue - CostValue);
            }
        }
        /// <summary>
        /// Margin as a percent of sales, rounded to two decimals.
        /// </summary>
        [Display(Name = "MarginRatio", ResourceType = typeof(DCInvoiceText))]
        public double MarginRatio
        {
            get
            {
                // The sales total is read once into a local and checked for zero, so a project
                // with no sales returns 0 instead of dividing by zero. Example: sales 200 and cost
                // 150 give (50 * 100) / 200 = 25.
                var totalsales = SalesValue;
                if (totalsales == 0)
                    return 0;
                return Math.Round(((totalsales - CostValue) * 100) / totalsales, 2);
            }
        }

        /// <summary>
        /// UserNote and UserAttachment expose the base HasNotes and HasDocs flags under display
        /// names; both are read-only.
        /// </summary>
        [Display(Name = "UserNote", ResourceType = typeof(UserNotesClientText))]
        public bool UserNote { get { return HasNotes; } }
        [Display(Name = "Attachment", ResourceType = typeof(UserDocsClientText))]
        public bool UserAttachment { get { return HasDocs; } }
        /// <summary>
        /// The five dimension properties map to _Dim1 to _Dim5, each with a foreign key to the
        /// matching GLDimType table and no Display attribute.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLDimType1))]
        public string Dimension1
        {
            get { return _Dim1; }
            set
            {
                _Dim1 = value;
                NotifyPropertyChanged("Dimension1");
            }
        }
        [ForeignKey(ForeignKeyTable = typeof(GLDimType2))]
        public string Dimension2
        {
            get { return _Dim2; }
            set
            {
                _Dim2 = value;
                NotifyPropertyChanged("Dimension2");
            }
        }
        [ForeignKey(ForeignKeyTable = typeof(GLDimType3))]
        public string Dimension3
        {
            get { return _Dim3; }
            set
            {
                _Dim3 = value;
                NotifyPropertyChanged("Dimension3");
            }
        }
        [ForeignKey(ForeignKeyTable = typeof(GLDimType4))]
        public string Dimension4
        {
            get { return _Dim4; }
            set
            {
                _Dim4 = value;
                NotifyPropertyChanged("Dimension4");
            }
        }
        [ForeignKey(ForeignKeyTable = typeof(GLDimType5))]
        public string Dimension5
        {
            get { return _Dim5; }
            set
            {
                _Dim5 = value;
                NotifyPropertyChanged("Dimension5");
            }
        }

        /// <summary>
        /// Returns the instance itself, so code that reads CalculatedFields sees the same computed
        /// properties defined above.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        /// <summary>
        /// Resolved through Global.CompanyRef on each read; JsonIgnore keeps it out of JSON output.
        /// </summary>
        [JsonIgnore, Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event only when at least one handler is attached; public so callers can
        /// announce properties whose value they changed another way.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// These reference properties each look up their record through ClientHelper.GetRefClient
        /// by table type and the stored key in this CompanyId on every read; none is cached here,
        /// and JsonIgnore keeps them out of JSON output.
        /// </summary>
        [JsonIgnore, Reporting]
        public DebtorClient Debtor { get { return ClientHelper.GetRefClient<DebtorClient>(CompanyId, typeof(Torlatec.DataModel.Debtor), _DCAccount); } }
        [JsonIgnore, Reporting]
        public EmployeeClient PurchaserRecord { get { return ClientHelper.GetRefClient<EmployeeClient>(CompanyId, typeof(Torlatec.DataModel.Employee), _Purchaser); } }
        [JsonIgnore, Reporting]
        public EmployeeClient PersonInChargeRecord { get { return ClientHelper.GetRefClient<EmployeeClient>(CompanyId, typeof(Torlatec.DataModel.Employee), _PersonInCharge); } }
        [JsonIgnore, Reporting]
        public PaymentTermClient PaymentGroup { get { return ClientHelper.GetRefClient<PaymentTermClient>(CompanyId, typeof(Torlatec.DataModel.PaymentTerm), _Payment); } }
        [JsonIgnore, Reporting]
        public WorkInstallationClient InstallationRef { get { return ClientHelper.GetRefClient<WorkInstallationClient>(CompanyId, typeof(Torlatec.DataModel.WorkInstallation), _Installation); } }
        [JsonIgnore, Reporting]
        public ProjectGroupClient ProjectGroup { get { return ClientHelper.GetRefClient<ProjectGroupClient>(CompanyId, typeof(Torlatec.DataModel.ProjectGroup), _Group); } }
        /// <summary>
        /// MasterProjectRef and RootProjectRef both resolve against the Project table, returning
        /// ProjectClient records for _MasterProject and _RootProject.
        /// </summary>
        [JsonIgnore, Reporting]
        public ProjectClient MasterProjectRef { get { return ClientHelper.GetRefClient<ProjectClient>(CompanyId, typeof(Torlatec.DataModel.Project), _MasterProject); } }
        [JsonIgnore, Reporting]
        public ProjectClient RootProjectRef { get { return ClientHelper.GetRefClient<ProjectClient>(CompanyId, typeof(Torlatec.DataModel.Project), _RootProject); } }
        [JsonIgnore, Reporting]
        public GLDimType1Client RefDimension1 { get { return ClientHelper.GetRefClient<GLDimType1Client>(CompanyId, typeof(Torlatec.DataModel.GLDimType1), _Dim1); } }
        [JsonIgnore, Reporting]
        public GLDimType2Client RefDimension2 { get { return ClientHelper.GetRefClient<GLDimType2Client>(CompanyId, typeof(Torlatec.DataModel.GLDimType2), _Dim2); } }
        [JsonIgnore, Reporting]
        public GLDimType3Client RefDimension3 { get { return ClientHelper.GetRefClient<GLDimType3Client>(CompanyId, typeof(Torlatec.DataModel.GLDimType3), _Dim3); } }
        [JsonIgnore, Reporting]
        public GLDimType4Client RefDimension4 { get { return ClientHelper.GetRefClient<GLDimType4Client>(CompanyId, typeof(Torlatec.DataModel.GLDimType4), _Dim4); } }
        [JsonIgnore, Reporting]
        public GLDimType5Client RefDimension5 { get { return ClientHelper.GetRefClient<GLDimType5Client>(CompanyId, typeof(Torlatec.DataModel.GLDimType5), _Dim5); } }

        /// <summary>
        /// Allocates the six-slot array on the first write only; pos must be 0 to 5 to fit it.
        /// </summary>
        private void setRef(object obj, int pos)
        {
            if (refs == null)
                refs = new object[6];
            refs[pos] = obj;
        }
        /// <summary>
        /// When nothing has been attached yet the array is null and every collection reads as null,
        /// not as an empty sequence.
        /// </summary>
        private object getRef(int pos)
        {
            if (refs != null)
                return refs[pos];
            return null;
        }
        /// <summary>
        /// Each collection owns one fixed slot in refs (0 to 5); a new collection needs its own
        /// unused index and a larger array in setRef.
        /// </summary>
        public IEnumerable<ProjectTransClient> Transactions { get { return (IEnumerable<ProjectTransClient>)getRef(0); } set { setRef(value, 0); } }
        public IEnumerable<ProjectBudgetClient> Budgets { get { return (IEnumerable<ProjectBudgetClient>)getRef(1); } set { setRef(value, 1); } }
        public IEnumerable<TMJournalLineClient> TMJournalLines { get { return (IEnumerable<TMJournalLineClient>)getRef(2); } set { setRef(value, 2); } }
        public IEnumerable<UserDocsClient> Attachments { get { return (IEnumerable<UserDocsClient>)getRef(3); } set { setRef(value, 3); } }
        public IEnumerable<UserNotesClient> Notes { get { return (IEnumerable<UserNotesClient>)getRef(4); } set { setRef(value, 4); } }
        public IEnumerable<ProjectEmployeeClient> Employees { get { return (IEnumerable<ProjectEmployeeClient>)getRef(5); } set { setRef(value, 5); } }

        /// <summary>
        /// Starts with number and name, then adds one line each for the debtor and the person in
        /// charge when their key is set, giving a localized label, the key and the resolved name.
        /// </summary>
        public string ToolTip()
        {
            var b = StringBuilderReuse.Create().Append(_Number).Append(',', ' ').Append(_Name);
            // The debtor line is written only when an account is set; the ?. reads the name only
            // if the lookup returns a record.
            if (_DCAccount != null)
                b.Append('\n').Append(Localization.lookup("DAccount")).Append(':', ' ').Append(_DCAccount).Append(' ').Append(Debtor?._Name);
            // Same pattern for the person in charge, resolved through PersonInChargeRecord.
            if (_PersonInCharge != null)
                b.Append('\n').Append(Localization.lookup("PersonInCharge")).Append(':', ' ').Append(_PersonInCharge).Append(' ').Append(PersonInChargeRecord?._Name);

            return b.ToStringAndRelease();
        }
    }

    /// <summary>
    /// Localized labels for cost category fields, looked up on every read through
    /// Localization.lookup.
    /// </summary>
    public class ProjectCostCategoryText
    {
        public static string CostGroup { get { return Localization.lookup("CostGroup"); } }
        public static string CostType { get { return Localization.lookup("CostType"); } }
        /// <summary>
        /// Inserts the CostAccount label into the OffsetAccountFor format string, so the offset
        /// label follows the cost account wording in each language.
        /// </summary>
        public static string OffsetCostAccount { get { return string.Format(Localization.lookup("OffsetAccountFor"), Localization.lookup("CostAccount")); } }
        public static string CostAccount { get { return Localization.lookup("CostAccount"); } }
    }
}
