/*
 * Puts a notifying client layer over a posted document header. The editable header fields write
 * the stored field and then raise PropertyChanged, without checking whether the value changed. The
 * VAT rates, VAT totals, end discount and total are read-only views of stored fields. The company,
 * employee and debtor objects are resolved again on every read. Those three resolvers and
 * PaymentText all key on CompanyId, so they depend on it being set.
 */
using System;
using System.ComponentModel;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Client base of posted invoices, delivery notes and project orders: the header fields as
    /// properties and the totals the documents print.
    /// </summary>
    public abstract class DCInvoiceClient : DCInvoice, INotifyPropertyChanged
    {
        /// <summary>
        /// The company's MobilePay number, fetched once (0 until then).
        /// </summary>
        public long _mobileNumber;
        /// <summary>
        /// Payment reference (FIK) printed on the invoice; set by the report sources.
        /// </summary>
        public string _FIKCode;

        public DateTime Date { get { return _Date; } set { _Date = value; NotifyPropertyChanged("Date"); } }
        public long InvoiceNumber { get { return _InvoiceNumber; } set { _InvoiceNumber = value; NotifyPropertyChanged("InvoiceNumber"); } }
        public int OrderNumber { get { return _OrderNumber; } set { _OrderNumber = value; NotifyPropertyChanged("OrderNumber"); } }
        public string YourRef { get { return _YourRef; } set { _YourRef = value; NotifyPropertyChanged("YourRef"); } }
        public string OurRef { get { return _OurRef; } set { _OurRef = value; NotifyPropertyChanged("OurRef"); } }
        public string Employee { get { return _Employee; } set { _Employee = value; NotifyPropertyChanged("Employee"); } }
        [NoSQL]
        public string PaymentText { get { return ClientHelper.GetName(CompanyId, typeof(PaymentTerm), _Payment); } }
        /// <summary>
        /// Deleted and the VAT, discount and total figures have no setter, so nothing here raises a
        /// change notification for them.
        /// </summary>
        public bool Deleted { get { return _Deleted; } }
        public double VatPct { get { return _VatPct; } }
        public double VatPct2 { get { return _VatPct2; } }
        public double VatPct3 { get { return _VatPct3; } }
        [NoSQL]
        public double VatTotal { get { return _VatTotal; } }
        [NoSQL]
        public double VatTotal2 { get { return _VatTotal2; } }
        [NoSQL]
        public double VatTotal3 { get { return _VatTotal3; } }
        [NoSQL]
        public double EndDiscount { get { return _EndDiscount; } }
        [NoSQL]
        public double TotalAmount { get { return _Total; } }

        /// <summary>
        /// If Company.Get returns something other than a CompanyClient, the as cast gives null
        /// rather than throwing.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Company.Get(CompanyId) as CompanyClient; } }
        /// <summary>
        /// typeof spells out Torlatec.DataModel.Employee because inside this class the simple name
        /// Employee means the string property above.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public EmployeeClient EmployeeRef { get { return ClientHelper.GetRefClient<EmployeeClient>(CompanyId, typeof(Torlatec.DataModel.Employee), _Employee); } }
        /// <summary>
        /// A one-time account in _OneTimeDC is returned when it is a DebtorClient; otherwise the
        /// debtor is fetched by _DCAccount. The type is named in full because Debtor here is this
        /// property.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public DebtorClient Debtor { get { return _OneTimeDC as DebtorClient ?? ClientHelper.GetRefClient<DebtorClient>(CompanyId, typeof(Torlatec.DataModel.Debtor), _DCAccount); } }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
    }
}
