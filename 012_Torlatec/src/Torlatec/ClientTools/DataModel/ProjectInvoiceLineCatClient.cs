/*
 * Read-only client view of a project invoice line record, exposing inherited fields of
 * ProjectInvoiceLineCat through get-only properties. No property has a setter, so the values can't
 * be changed through this class and come only from the base fields. Each Display name selects the
 * static property of the same name in ProjectInvoiceLineCatText, which looks up the localized
 * label every time it is read. Several properties carry ForeignKey attributes naming the table
 * whose key they hold.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.DataModel;
using System;

namespace Torlatec.ClientTools.DataModel
{
    public class ProjectInvoiceLineCatClient : ProjectInvoiceLineCat, INotifyPropertyChanged
    {
        [Display(Name = "Date", ResourceType = typeof(ProjectInvoiceLineCatText))]
        public DateTime Date { get { return _Date; }}

        /// <summary>
        /// Unit and Origin are returned as raw byte codes; no mapping to text happens here.
        /// </summary>
        [Display(Name = "Unit", ResourceType = typeof(ProjectInvoiceLineCatText))]
        public byte Unit { get { return _Unit; } }

        [Display(Name = "Origin", ResourceType = typeof(ProjectInvoiceLineCatText))]
        public byte Origin { get { return _Origin; } }

        [Display(Name = "Qty", ResourceType = typeof(ProjectInvoiceLineCatText))]
        public double Qty { get { return _Qty; } }

        [Display(Name = "Duty", ResourceType = typeof(ProjectInvoiceLineCatText))]
        public double Duty { get { return _Duty; } }

        [Display(Name = "CostPrice", ResourceType = typeof(ProjectInvoiceLineCatText))]
        public double CostPrice { get { return _CostPrice; } }

        [Display(Name = "Price", ResourceType = typeof(ProjectInvoiceLineCatText))]
        public double Price { get { return _Price; } }

        [Display(Name = "DiscountPct", ResourceType = typeof(ProjectInvoiceLineCatText))]
        public double DiscountPct { get { return _DiscountPct; } }

        [Display(Name = "Voucher", ResourceType = typeof(ProjectInvoiceLineCatText))]
        public int Voucher { get { return _Voucher; } }

        [Display(Name = "JournalPostedId", ResourceType = typeof(ProjectInvoiceLineCatText))]
        public int JournalPostedId { get { return _JournalPostedId; } }

        [Display(Name = "Text", ResourceType = typeof(ProjectInvoiceLineCatText))]
        public string Text { get { return _Text; } }

        [Display(Name = "TransType", ResourceType = typeof(ProjectInvoiceLineCatText))]
        public string TransType { get { return _TransType; } }

        /// <summary>
        /// DocumentRef is labelled with the HasVoucher text, although it returns the int
        /// _DocumentRef value.
        /// </summary>
        [Display(Name = "HasVoucher", ResourceType = typeof(ProjectInvoiceLineCatText))]
        public int DocumentRef { get { return _DocumentRef; } }

        [Display(Name = "Project", ResourceType = typeof(ProjectInvoiceLineCatText))]
        public string Project { get { return _Project; } }

        [Display(Name = "Item", ResourceType = typeof(ProjectInvoiceLineCatText))]
        public string Item { get { return _Item; } }

        /// <summary>
        /// Category takes its label from the PrCategory text property and holds a PrCategory key;
        /// InvoiceCategory below has no foreign-key attribute.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(PrCategory))]
        [Display(Name = "PrCategory", ResourceType = typeof(ProjectInvoiceLineCatText))]
        public string Category { get { return _Category; } }

        [Display(Name = "InvoiceCategory", ResourceType = typeof(ProjectInvoiceLineCatText))]
        public string InvoiceCategory { get { return _InvoiceCategory; } }

        [ForeignKey(ForeignKeyTable = typeof(Employee))]
        [Display(Name = "Employee", ResourceType = typeof(ProjectInvoiceLineCatText))]
        public string Employee { get { return _Employee; } }

        /// <summary>
        /// SalesAmount's label is built from two lookups in ProjectInvoiceLineCatText.
        /// </summary>
        [Display(Name = "SalesAmount", ResourceType = typeof(ProjectInvoiceLineCatText))]
        public double SalesAmount { get { return _SalesAmount; } }

        /// <summary>
        /// The five dimension properties read the base fields _Dim1 to _Dim5, each tied to its own
        /// GLDimType table, and carry no Display attribute, so they get no label from
        /// ProjectInvoiceLineCatText.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLDimType1))]
        public string Dimension1 { get { return _Dim1; } }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType2))]
        public string Dimension2 { get { return _Dim2; } }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType3))]
        public string Dimension3 { get { return _Dim3; } }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType4))]
        public string Dimension4 { get { return _Dim4; } }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType5))]
        public string Dimension5 { get { return _Dim5; } }

        /// <summary>
        /// Since every property is get-only, nothing in this class raises the event; it fires only
        /// when outside code calls NotifyPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
