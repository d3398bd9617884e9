/*
 * Client-side view of one project transaction row. It wraps the inherited ProjectTrans fields in
 * bindable properties that raise PropertyChanged, and they also raise it for the derived
 * properties that depend on them. Foreign-key codes are resolved, scoped by _CompanyId, into names
 * and client records through ClientHelper, and the Reporting properties expose those records. Text
 * builds a display line from the stored text or from the linked item, payroll category, creditor,
 * category, transaction type and project. Posted-journal lookups fill a per-company cache the
 * first time they are needed, and the private itm getter caches the item record until _Item
 * changes.
 */
using System;
using System.Linq;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;
using System.Threading.Tasks;
 using ZenmeTor.Service;
 using ZenmeTor.System;
 using Torlatec.ClientTools;
 using Torlatec.ClientTools.DataModel;
 using Newtonsoft.Json;
 using System.ComponentModel;
 using System.ComponentModel.DataAnnotations;
namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Rows of this type can be updated from the client but not inserted or deleted; Project, Date
    /// and LineNumber carry Key and together identify the row.
    /// </summary>
    [ClientTable(LabelKey = "Transactions", CanDelete=false, CanUpdate=true, CanInsert=false)]
    public class ProjectTransClient : ProjectTrans, IVariant, INotifyPropertyChanged {
        /// <summary>
        /// Backing value for IsTimeJournal; it carries JsonIgnore and NoSQL there, so it is neither
        /// serialized nor stored.
        /// </summary>
        bool _isTimeJournal;
        /// <summary>
        /// Item record cached by the itm getter; it stays valid only while its _Item equals this
        /// row's _Item.
        /// </summary>
        protected InvItem _itemRec;

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Project))]
        [Display(Name = "Project", ResourceType = typeof(ProjectTransClientText)), Key]
        public string Project {
            get { return _Project; }
            // ProjectName is computed from _Project, so a change raises notifications for both
            // properties. An unchanged value returns early and raises nothing.
            set {
                if (_Project == value)
                    return;
                _Project = value;
                NotifyPropertyChanged("Project");
                NotifyPropertyChanged("ProjectName");
            }
        }
        
        [Display(Name = "ProjectName", ResourceType = typeof(ProjectTransClientText))]
        [NoSQL, JsonIgnore]
        public string ProjectName {
            // The name is looked up on every read and is not stored on the row; it is null-safe
            // only as far as ClientHelper.GetName is.
            get { return ClientHelper.GetName(_CompanyId, typeof(Torlatec.DataModel.Project), _Project); }
        }

        [Display(Name = "Date", ResourceType = typeof(ProjectTransClientText)), Key]
        public DateTime Date {
            get { return _Date; }
            // Unlike Project, this setter has no equality check, so assigning the same date still
            // raises a notification.
            set {
                _Date = value;
                NotifyPropertyChanged("Date");
            }
        }
        
        [Display(Name = "LineNumber", ResourceType = typeof(ProjectTransClientText)), Key]
        public int LineNumber {
            get { return _LineNumber; }
            set {
                _LineNumber = value;
                NotifyPropertyChanged("LineNumber");
            }
        }
        
        [Display(Name = "Qty", ResourceType = typeof(ProjectTransClientText))]
        public double Qty {
            get { return _Qty; }
            // SalesAmount and CostAmount read stored fields. The setter only notifies them so
            // bound views re-read them; it does not recompute them here.
            set {
                _Qty = value;
                NotifyPropertyChanged("Qty");
                NotifyPropertyChanged("SalesAmount");
                NotifyPropertyChanged("CostAmount");
            }
        }
        
        [Display(Name = "PurchasePrice", ResourceType = typeof(ProjectTransClientText))]
        public double PurchasePrice {
            get { return _PurchasePrice; }
            set {
                // The equality guard keeps a no-op assignment from raising events; PurchasePrice
                // has no dependent property to notify.
                if (_PurchasePrice == value)
                    return;
                _PurchasePrice = value;
                NotifyPropertyChanged("PurchasePrice");
            }
        }
        
        [Display(Name = "CostPrice", ResourceType = typeof(ProjectTransClientText))]
        public double CostPrice {
            get { return _CostPrice; }
            set {
                // A new cost price is reported as a possible change of CostAmount, but nothing is
                // recalculated here.
                if (_CostPrice == value)
                    return;
                _CostPrice = value;
                NotifyPropertyChanged("CostPrice");
                NotifyPropertyChanged("CostAmount");
            }
        }
        
        [Display(Name = "SalesPrice", ResourceType = typeof(ProjectTransClientText))]
        public double SalesPrice {
            get { return _SalesPrice; }
            set {
                // A new sales price is reported as a possible change of SalesAmount, mirroring
                // CostPrice.
                if (_SalesPrice == value)
                    return;
                _SalesPrice = value;
                NotifyPropertyChanged("SalesPrice");
                NotifyPropertyChanged("SalesAmount");
            }
        }
        
        [Display(Name = "DiscountPct", ResourceType = typeof(ProjectTransClientText))]
        public double DiscountPct {
            get { return _DiscountPct; }
            set {
                // The discount notifies both amounts. There is no equality guard, so every
                // assignment raises three events.
                _DiscountPct = value;
                NotifyPropertyChanged("DiscountPct");
                NotifyPropertyChanged("SalesAmount");
                NotifyPropertyChanged("CostAmount");
            }
        }
        
        [Display(Name = "SalesAmount", ResourceType = typeof(ProjectTransClientText))]
        public double SalesAmount {
            // Read-only here: the value comes from the stored _SalesAmount field.
            get { return _SalesAmount; }
        }
        
        [Display(Name = "CostAmount", ResourceType = typeof(ProjectTransClientText))]
        public double CostAmount {
            get { return _CostAmount; }
        }
        
        [Display(Name = "JournalPostedId", ResourceType = typeof(GLDailyJournalText))]
        public int JournalPostedId {
            // Zero means no posted journal. JournalPostedRef checks this before it looks anything
            // up.
            get { return _JournalPostedId; }
        }
        
        [Display(Name = "Voucher", ResourceType = typeof(GLDailyJournalText))]
        public int Voucher {
            get { return _Voucher; }
        }
        
        [Display(Name = "VoucherPrefix", ResourceType = typeof(GLDailyJournalText)), JsonIgnore, NoSQL]
        public string VoucherX {
            get {
                // The voucher number series is resolved by code. When it has a prefix, the prefix
                // is placed directly in front of the voucher number text with no separator.
                var nos = (NumberSerie)ClientHelper.GetRef(_CompanyId, typeof(NumberSerie), _NumberSerie);
                // A missing series or a null prefix leaves just the voucher number text.
                if (nos != null && nos._Prefix != null)
                    return nos._Prefix + NumberConvert.ToString(_Voucher);
                return NumberConvert.ToString(_Voucher);
            }
        }
        
        [Display(Name = "Text", ResourceType = typeof(GLDailyJournalText)), StringLength(1000)]
        public string Text {
            get {
                // A stored _Text that is empty or does not start with '+' is shown verbatim, and
                // an empty string counts as a result. A leading '+' marks the rest as a prefix
                // plus a space, so "+Extra" gives prefix "Extra ", and the body is then built from
                // the linked records.
                string txt = null;
                string prefix = null;
                if (_Text != null) {
                    if (_Text.Length == 0 || _Text[0] != '+')
                        txt = _Text;
                    else
                        prefix = _Text.Substring(1, _Text.Length - 1) + " ";
                }
                // Fallback order when no verbatim text is set: item name, then payroll category
                // name, then creditor, then project category name. Only the creditor branch uses
                // the prefix.
                if (txt == null) {
                    if (_Item != null)
                        txt = this.ItemName;
                    else if (_PayrollCategory != null)
                        txt = this.PayrollCategoryName;
                    else if (_CreditorAccount != null) {
                        // A creditor whose name resolves is shown by name. When an invoice number
                        // is set, a localized "Invoice" label and the number follow after a comma.
                        var name = ClientHelper.GetName(_CompanyId, typeof(Torlatec.DataModel.Creditor), _CreditorAccount);
                        if (name != null) {
                            if (_Invoice != 0)
                                txt = StringBuilderReuse.Create(prefix).Append(name).Append(',').Append(' ').Append(Torlatec.ClientTools.Localization.lookup("Invoice")).Append(':').Append(' ').AppendNum(_Invoice).ToStringAndRelease();
                            else if (prefix != null)
                                txt = prefix + name;
                            else
                                txt = name;
                        }
                        else {
                            // When the creditor's name is not found, the account code is shown
                            // after a localized "Creditor" label. With no invoice and a null
                            // prefix, account "C1" gives the label, ": " and "C1", because
                            // concatenating null adds nothing.
                            if (_Invoice != 0)
                                txt = StringBuilderReuse.Create(prefix).Append(Torlatec.ClientTools.Localization.lookup("Creditor")).Append(':').Append(' ').Append(_CreditorAccount).Append(',').Append(' ').Append(Torlatec.ClientTools.Localization.lookup("Invoice")).Append(':').Append(' ').AppendNum(_Invoice).ToStringAndRelease();
                            else
                                txt = prefix + Torlatec.ClientTools.Localization.lookup("Creditor") + ": " + _CreditorAccount;
                        }
                    }
                    else if (_PrCategory != null)
                        txt = this.CategoryName;
                    else
                        txt = null;
                }
                // A transaction type is always put first, separated by a space. With no text it is
                // returned alone, so a non-null type never falls through to the project name.
                if (_TransType != null)
                    return txt == null ? _TransType : _TransType + " " + txt;
                // Last resort is the project name. This also covers an item or category code whose
                // name lookup returned null.
                return txt != null ? txt : this.ProjectName;
            }
            set {
                // The raw string is stored as given, including a leading '+', so the next read
                // rebuilds the display text from it.
                _Text = value;
                NotifyPropertyChanged("Text");
            }
        }

        [Display(Name = "EmployeeHoursJournal", ResourceType = typeof(ProjectTransClientText)), JsonIgnore, NoSQL]
        public bool IsTimeJournal { get { return _isTimeJournal; } set { _isTimeJournal = value; } }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvItem))]
        [Display(Name = "ItemNumber", ResourceType = typeof(DCOrderText))]
        public string Item {
            get { return _Item; }
            set {
                // Text can be derived from the item name, so a new item notifies Item, ItemName
                // and Text.
                if (_Item == value)
                    return;
                _Item = value;
                NotifyPropertyChanged("Item");
                NotifyPropertyChanged("ItemName");
                NotifyPropertyChanged("Text");
            }
        }

        [Display(Name = "ItemName", ResourceType = typeof(InvTransText)), NoSQL, JsonIgnore]
        public string ItemName { get { return itm?._Name; } }
        
        [Display(Name = "NumberSerie", ResourceType = typeof(ProjectTransClientText))]
        public string NumberSerie { get { return _NumberSerie; } }
        
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLTransType))]
        [Display(Name = "TransType", ResourceType = typeof(ProjectTransClientText))]
        public string TransType {
            get { return _TransType; }
            set {
                if (_TransType == value)
                    return;
                // An unchanged type returns early; a new one notifies only TransType.
                _TransType = value;
                NotifyPropertyChanged("TransType");
            }
        }
        
        [Display(Name = "HasVoucher", ResourceType = typeof(ProjectTransClientText)), NoSQL, JsonIgnore]
        public bool HasVoucher { get { return _DocumentRef != 0; } }
        [Display(Name = "DocumentRef", ResourceType = typeof(GLDailyJournalLineText))]
        public int DocumentRef { get { return _DocumentRef; } }
        
        [AppEnum(EnumName = "ItemUnit"), Display(Name = "Unit", ResourceType = typeof(InventoryText))]
        public string Unit {
            get { 
                // A non-zero _Unit is an explicit unit for this row. Zero means "use the item's
                // unit", and the getter returns null when there is no item.
                if (_Unit != 0)
                    return AppEnums.ItemUnit.ToString(_Unit);
                var itm = this.itm;
                return itm != null ? AppEnums.ItemUnit.ToString((int)(byte)itm._Unit) : null;
            }
            set {
                // A unit equal to the item's unit clears _Unit, so the getter reads it from the
                // item.
                var nmbr = (byte)AppEnums.ItemUnit.IndexOf(value);
                var itm = this.itm;
                // Without an item record there is nothing to fall back to, so the unit chosen is
                // always stored.
                if (itm == null || (byte)itm._Unit != nmbr)
                    _Unit = nmbr;
                else
                    _Unit = 0;
                NotifyPropertyChanged("Unit");
            }
        }
        
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Creditor))]
        [Display(Name = "CreditorAccount", ResourceType = typeof(ProjectTransClientText))]
        public string CreditorAccount {
            get { return _CreditorAccount; }
            set {
                // An unchanged account returns early; otherwise CreditorName is notified as well,
                // since it derives from the account.
                if (_CreditorAccount == value)
                    return;
                _CreditorAccount = value;
                NotifyPropertyChanged("CreditorAccount");
                NotifyPropertyChanged("CreditorName");
            }
        }
        
        [Display(Name = "CreditorName", ResourceType = typeof(ProjectTransClientText))]
        [NoSQL, JsonIgnore]
        public string CreditorName {
            get { return ClientHelper.GetName(_CompanyId, typeof(Torlatec.DataModel.Creditor), _CreditorAccount); }
        }
        
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.PrCategory))]
        [Display(Name = "PrCategory", ResourceType = typeof(ProjectTransClientText))]
        public string PrCategory {
            get { return _PrCategory; }
            set {
                // No equality guard, so every assignment notifies the category and its name.
                _PrCategory = value;
                NotifyPropertyChanged("PrCategory");
                NotifyPropertyChanged("CategoryName");
            }
        }
        
        [Display(Name = "CategoryName", ResourceType = typeof(PrCategoryText))]
        [NoSQL, JsonIgnore]
        public string CategoryName {
            get { return ClientHelper.GetName(_CompanyId, typeof(Torlatec.DataModel.PrCategory), _PrCategory); }
        }
        
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.EmpPayrollCategory))]
        [Display(Name = "PayrollCategory", ResourceType = typeof(ProjectTransClientText))]
        public string PayrollCategory {
            get { return _PayrollCategory; }
            set {
                // The comparison is delegated to ClientHelper.KeyEqual rather than using ==, so
                // its matching rules decide whether a notification is skipped.
                if (ClientHelper.KeyEqual(_PayrollCategory, value))
                    return;
                _PayrollCategory = value;
                NotifyPropertyChanged("PayrollCategory");
                NotifyPropertyChanged("PayrollCategoryName");
            }
        }
        
        [Display(Name = "PayrollCategoryName", ResourceType = typeof(ProjectTransClientText))]
        [NoSQL, JsonIgnore]
        public string PayrollCategoryName {
            get { return ClientHelper.GetName(_CompanyId, typeof(Torlatec.DataModel.EmpPayrollCategory), _PayrollCategory); }
        }
        
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Employee))]
        [Display(Name = "Employee", ResourceType = typeof(ProjectTransClientText))]
        public string Employee {
            get { return _Employee; }
            set {
                // No equality guard; EmployeeName is notified because it derives from _Employee.
                _Employee = value;
                NotifyPropertyChanged("Employee");
                NotifyPropertyChanged("EmployeeName");
            }
        }
        
        [Display(Name = "EmployeeName", ResourceType = typeof(ProjectTransClientText))]
        [NoSQL, JsonIgnore]
        public string EmployeeName {
            get { return ClientHelper.GetName(_CompanyId, typeof(Torlatec.DataModel.Employee), _Employee); }
        }

        
        [Display(Name = "Invoiced", ResourceType = typeof(ProjectTransClientText))]
        public bool Invoiced {
            get { return _Invoiced; }
            set {
                // Plain flag setter; InvoicedOn and Invoice stay read-only and are not notified.
                _Invoiced = value;
                NotifyPropertyChanged("Invoiced");
            }
        }
        
        [Display(Name = "InvoicedOnInvoice", ResourceType = typeof(ProjectTransClientText))]
        public int InvoicedOn {
            get { return _InvoicedOn; }
        }
        
        [Display(Name = "Invoiceable", ResourceType = typeof(ProjectTransClientText))]
        public bool Invoiceable {
            get { return _Invoiceable; }
            set {
                // Plain flag setter with no dependent properties.
                _Invoiceable = value;
                NotifyPropertyChanged("Invoiceable");
            }
        }
        
        [Display(Name = "Invoice", ResourceType = typeof(GLDailyJournalText))]
        public long Invoice {
            get { return _Invoice; }
        }
        
        [Display(Name = "WIP", ResourceType = typeof(ProjectTransClientText))]
        public bool WIPPosted {
            get { return _WIPPosted; }
        }
        
        [Display(Name = "TimeFrom", ResourceType = typeof(ProjectTransClientText))]
        public int TimeFrom {
            get { return _TimeFrom; }
            set {
                // The backing field is a short, so the int is narrowed by this cast when it is
                // stored.
                _TimeFrom = (short)value;
                NotifyPropertyChanged("TimeFrom");
            }
        }
        
        [Display(Name = "TimeTo", ResourceType = typeof(ProjectTransClientText))]
        public int TimeTo {
            get { return _TimeTo; }
            set {
                // The same narrowing cast as TimeFrom.
                _TimeTo = (short)value;
                NotifyPropertyChanged("TimeTo");
            }
        }
        
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.ProjectTask))]
        [Display(Name = "Task", ResourceType = typeof(ProjectTransClientText))]
        public string Task {
            get { return _Task; }
            set {
                // ProjectTaskRef resolves the task within the current project, so Task only means
                // something together with Project.
                _Task = value;
                NotifyPropertyChanged("Task");
            }
        }
        
        [Display(Name = "SendToOrder", ResourceType = typeof(ProjectTransClientText))]
        public int SendToOrder {
            get { return _SendToOrder; }
            set {
                // Plain setter with no guard or dependent notification.
                _SendToOrder = value;
                NotifyPropertyChanged("SendToOrder");
            }
        }
        
        [Display(Name = "ReferenceNumber", ResourceType = typeof(DCOrderText)), StringLength(20)]
        public string ReferenceNumber {
            get { return _ReferenceNumber; }
            set {
                // No length check here; the StringLength(1000) limit on Text and StringLength(20)
                // here are declared only as attributes.
                _ReferenceNumber = value;
                NotifyPropertyChanged("ReferenceNumber");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvGroup))]
        [Display(Name = "Group", ResourceType = typeof(InventoryText)), JsonIgnore, NoSQL]
        public string Group {
            get {
                // Reads the item through ClientHelper.GetRef rather than the itm cache. It yields
                // null when no item is set or the item is not found.
                var itm = _Item != null ? (InvItem)ClientHelper.GetRef(this.CompanyId, typeof(Torlatec.DataModel.InvItem), _Item) : null;
                return itm?._Group;
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.ProjectGroup))]
        [Display(Name = "ProjectGroup", ResourceType = typeof(ProjectTransClientText)), JsonIgnore, NoSQL]
        public string ProjectGroup {
            get {
                // Takes the group from the resolved project client record; null when the project
                // does not resolve.
                var project = this.ProjectRef;
                return project?.Group;
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType1))]
        public string Dimension1 {
            get { return _Dim1; }
            set {
                // The five dimension setters share one pattern: an unchanged code returns early,
                // otherwise only that dimension is notified.
                if (_Dim1 == value)
                    return;
                _Dim1 = value;
                NotifyPropertyChanged("Dimension1");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType2))]
        public string Dimension2 {
            get { return _Dim2; }
            set {
                if (_Dim2 == value)
                    return;
                _Dim2 = value;
                NotifyPropertyChanged("Dimension2");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType3))]
        public string Dimension3 {
            get { return _Dim3; }
            set {
                if (_Dim3 == value)
                    return;
                _Dim3 = value;
                NotifyPropertyChanged("Dimension3");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType4))]
        public string Dimension4 {
            get { return _Dim4; }
            set {
                if (_Dim4 == value)
                    return;
                _Dim4 = value;
                NotifyPropertyChanged("Dimension4");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType5))]
        public string Dimension5 {
            get { return _Dim5; }
            set {
                if (_Dim5 == value)
                    return;
                _Dim5 = value;
                NotifyPropertyChanged("Dimension5");
            }
        }

        [Display(Name = "Margin", ResourceType = typeof(DCInvoiceText)), NoSQL]
        public double Margin { get { return _SalesAmount - _CostAmount; } }

        [Display(Name = "MarginRatio", ResourceType = typeof(DCInvoiceText)), NoSQL]
        public double MarginRatio {
            get {
                // A percentage of sales rounded to two decimals: sales 300 and cost 200 give
                // 33.33. Zero sales returns 0 instead of dividing by zero.
                double d = _SalesAmount;
                if (d != 0)
                    return Math.Round(((d - _CostAmount) * 100.0) / d, 2);
                return 0;
            }
        }

        [AppEnum(EnumName = "CategoryType"), Display(Name = "CatType", ResourceType = typeof(PrCategoryText))]
        public string CatType {
            get {
                // The category type comes from the project category record; null when the category
                // code is not set or not found.
                var cat = (PrCategory)ClientHelper.GetRef(_CompanyId, typeof(Torlatec.DataModel.PrCategory), _PrCategory);
                return cat == null ? null : AppEnums.CategoryType.ToString((int)(byte)cat._CatType);
            }
        }
        [JsonIgnore]
        public int Decimals {
            get {
                // Uses the item's own decimal count when an item resolves, otherwise defaults to
                // 2.
                if (_Item != null) {
                    var rec = ClientHelper.GetRef(CompanyId, typeof(Torlatec.DataModel.InvItem), _Item);
                    if (rec != null)
                        return ((InvItem)rec)._Decimals;
                }
                return 2;
            }
        }
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvVariant1))]
        [Display(Name = "Variant1", ResourceType = typeof(InvVariantClientsText))]
        public string Variant1 {
            get { return _Variant1; }
            // Each variant setter also notifies Variant, because the combined string is built from
            // all five codes.
            set { _Variant1 = value; NotifyPropertyChanged("Variant1"); NotifyPropertyChanged("Variant"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvVariant2))]
        [Display(Name = "Variant2", ResourceType = typeof(InvVariantClientsText))]
        public string Variant2 {
            get { return _Variant2; }
            set { _Variant2 = value; NotifyPropertyChanged("Variant2"); NotifyPropertyChanged("Variant"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvVariant3))]
        [Display(Name = "Variant3", ResourceType = typeof(InvVariantClientsText))]
        public string Variant3 {
            get { return _Variant3; }
            set { _Variant3 = value; NotifyPropertyChanged("Variant3"); NotifyPropertyChanged("Variant");}
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvVariant4))]
        [Display(Name = "Variant4", ResourceType = typeof(InvVariantClientsText))]
        public string Variant4 {
            get { return _Variant4; }
            set { _Variant4 = value; NotifyPropertyChanged("Variant4"); NotifyPropertyChanged("Variant"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvVariant5))]
        [Display(Name = "Variant5", ResourceType = typeof(InvVariantClientsText))]
        public string Variant5 {
            get { return _Variant5; }
            set { _Variant5 = value; NotifyPropertyChanged("Variant5"); NotifyPropertyChanged("Variant"); }
        }

        [Display(Name = "Variant", ResourceType = typeof(InvVariantClientsText)), NoSQL]
        public string Variant {
            // The combined string is built by InvVariant from this row through its IVariant
            // interface. Setting it hands the string and this row to InvVariant.SetMultiVariant.
            get { return Torlatec.DataModel.InvVariant.VariantStr(this); }
            set { Torlatec.DataModel.InvVariant.SetMultiVariant(this, value); }
        }
        
        [Display(Name = "VariantNames", ResourceType = typeof(InvVariantClientsText)), JsonIgnore, NoSQL]
        public string VariantName {
            // The names counterpart of Variant, also built by InvVariant from this row.
            get { return Torlatec.DataModel.InvVariant.VariantNameStr(this); }
        }
        
        [Display(Name = "Variant1Name", ResourceType = typeof(InvVariantClientsText)), JsonIgnore, NoSQL]
        public string Variant1Name {
            // Each variant name is looked up from its own code and table on every read.
            get { return ClientHelper.GetName(_CompanyId, typeof(Torlatec.DataModel.InvVariant1), _Variant1); }
        }

        [Display(Name = "Variant2Name", ResourceType = typeof(InvVariantClientsText)), JsonIgnore, NoSQL]
        public string Variant2Name {
            get { return ClientHelper.GetName(_CompanyId, typeof(Torlatec.DataModel.InvVariant2), _Variant2); }
        }
        
        [Display(Name = "Variant3Name", ResourceType = typeof(InvVariantClientsText)), JsonIgnore, NoSQL]
        public string Variant3Name {
            get { return ClientHelper.GetName(_CompanyId, typeof(Torlatec.DataModel.InvVariant3), _Variant3); }
        }
        
        [Display(Name = "Variant4Name", ResourceType = typeof(InvVariantClientsText)), JsonIgnore, NoSQL]
        public string Variant4Name {
            get { return ClientHelper.GetName(_CompanyId, typeof(Torlatec.DataModel.InvVariant4), _Variant4); }
        }
        
        [Display(Name = "Variant5Name", ResourceType = typeof(InvVariantClientsText)), JsonIgnore, NoSQL]
        public string Variant5Name {
            get { return ClientHelper.GetName(_CompanyId, typeof(Torlatec.DataModel.InvVariant5), _Variant5); }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.PrWorkSpace))]
        [Display(Name = "WorkSpace", ResourceType = typeof(ProjectTransClientText))]
        public string WorkSpace {
            get { return _WorkSpace; }
            set {
                // Plain setter; WorkSpaceRef resolves the code on demand.
                _WorkSpace = value;
                NotifyPropertyChanged("WorkSpace");
            }
        }
        
        [JsonIgnore]
        [Reporting]
        public InvItemClient InvItem { get { return ClientHelper.GetRefClient<InvItemClient>(_CompanyId, typeof(Torlatec.DataModel.InvItem), _Item); } }
        
        [JsonIgnore]
        [Reporting]
        public CreditorClient CreditorRef { get { return ClientHelper.GetRefClient<CreditorClient>(_CompanyId, typeof(Torlatec.DataModel.Creditor), _CreditorAccount); } }
        
        [JsonIgnore]
        [Reporting]
        public PrCategoryClient PrCategoryRef { get { return ClientHelper.GetRefClient<PrCategoryClient>(_CompanyId, typeof(Torlatec.DataModel.PrCategory), _PrCategory); } }
        
        [JsonIgnore]
        [Reporting]
        public EmployeeClient EmployeeRef { get { return ClientHelper.GetRefClient<EmployeeClient>(_CompanyId, typeof(Torlatec.DataModel.Employee), _Employee); } }
        
        [JsonIgnore]
        [Reporting]
        public ProjectClient ProjectRef { get { return ClientHelper.GetRefClient<ProjectClient>(_CompanyId, typeof(Torlatec.DataModel.Project), _Project); } }

        [JsonIgnore]
        [Reporting]
        public EmpPayrollCategoryClient PayrollCategoryRef { get { return ClientHelper.GetRefClient<EmpPayrollCategoryClient>(_CompanyId, typeof(Torlatec.DataModel.EmpPayrollCategory), _PayrollCategory); } }
        
        [JsonIgnore]
        [Reporting]
        public ProjectTaskClient ProjectTaskRef {
            get {
                // No task code means no lookup at all.
                if (_Task == null) return null;
                // The task is found through the owning project. A Project record searches its own
                // tasks; any other record type is passed to ClientHelper.GetServerRef as the
                // master of the task lookup. An unresolved project yields null.
                var rec = ClientHelper.GetRef(_CompanyId, typeof(Torlatec.DataModel.Project), _Project);
                if (rec != null) {
                    var prj = rec as Project;
                    if (prj != null)
                        return prj.FindTask(_Task);
                    return ClientHelper.GetServerRef<ProjectTaskClient>(rec, typeof(Torlatec.DataModel.ProjectTask), _Task);
                }
                return null;
            }
        }
        
        [JsonIgnore]
        [Reporting]
        public GLDailyJournalPostedClient JournalPostedRef {
            get {
                // Zero means the row was never posted to a journal.
                if (_JournalPostedId != 0) {
                    var company = Torlatec.DataModel.Company.Get(_CompanyId);
                    if (company != null) {
                        // The posted-journal cache lives on the company and is shared by every row
                        // of that company. It is created and loaded the first time any row needs
                        // it.
                        if (company.GLPosted == null) {
                            // Without a global session the cache stays unset and null is returned,
                            // so a later call tries again.
                            if (Session.GlobalSession == null)
                                return null;
                            company.GLPosted = new IRowIdCache<GLDailyJournalPostedClient>();
                            company.GLPosted.Load( new QueryAPI(Session.GlobalSession, company));
                        }
                        return company.GLPosted.Get(_JournalPostedId);
                    }
                }
                return null;
            }
        }
        [JsonIgnore]
        [Reporting]
        public PrWorkSpaceClient WorkSpaceRef { get { return ClientHelper.GetRefClient<PrWorkSpaceClient>(_CompanyId, typeof(Torlatec.DataModel.PrWorkSpace), _WorkSpace); } }

        [JsonIgnore]
        [Reporting]
        public EmployeeRegistrationLineClient MileageRef { get { _ = _MileageRef; return null; } }

        [JsonIgnore]
        [Reporting]
        public GLDimType1Client RefDimension1 { get { return ClientHelper.GetRefClient<GLDimType1Client>(this.CompanyId, typeof(Torlatec.DataModel.GLDimType1), _Dim1); } }

        [JsonIgnore]
        [Reporting]
        public GLDimType2Client RefDimension2 { get { return ClientHelper.GetRefClient<GLDimType2Client>(this.CompanyId, typeof(Torlatec.DataModel.GLDimType2), _Dim2); } }

        [JsonIgnore]
        [Reporting]
        public GLDimType3Client RefDimension3 { get { return ClientHelper.GetRefClient<GLDimType3Client>(this.CompanyId, typeof(Torlatec.DataModel.GLDimType3), _Dim3); } }

        [JsonIgnore]
        [Reporting]
        public GLDimType4Client RefDimension4 { get { return ClientHelper.GetRefClient<GLDimType4Client>(this.CompanyId, typeof(Torlatec.DataModel.GLDimType4), _Dim4); } }

        [JsonIgnore]
        [Reporting]
        public GLDimType5Client RefDimension5 { get { return ClientHelper.GetRefClient<GLDimType5Client>(this.CompanyId, typeof(Torlatec.DataModel.GLDimType5), _Dim5); } }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event only when there are subscribers. The property setters call this,
        /// sometimes several times per assignment for dependent properties.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName) {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        [JsonIgnore]
        public object CalculatedFields { get { return this; } }
        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(_CompanyId); } }
        InvItem itm {
            get {
                // The cached record is reused while its item code matches _Item. When both are
                // null this returns null without a lookup.
                if (_itemRec?._Item == _Item)
                    return _itemRec;
                // A changed or uncached code forces a load, and the result replaces the cache. A
                // failed load caches null, so the next access tries again.
                return _itemRec = ClientHelper.GetRefForceLoad(_CompanyId, typeof(Torlatec.DataModel.InvItem), _Item) as InvItem;
            }
        }
    }
 }
