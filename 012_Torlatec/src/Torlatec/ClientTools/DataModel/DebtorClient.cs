/*
 * Wraps the Debtor record for client-side data binding by exposing its underscore-prefixed fields
 * as public properties. Each settable property writes its backing field and then calls
 * NotifyPropertyChanged with the property's own name, so bound views refresh after the field
 * already holds the new value. Balance is read-only and raises no notification, and the three
 * array properties tagged Reporting carry related orders, offers and invoice transactions. The
 * array properties are plain auto-properties.
 */
using System;
using System.ComponentModel;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "Debtors")]
    public class DebtorClient : Debtor, INotifyPropertyChanged
    {
        public string Account { get { return _Account; } set { _Account = value; NotifyPropertyChanged("Account"); } }
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }
        public string Address1 { get { return _Address1; } set { _Address1 = value; NotifyPropertyChanged("Address1"); } }
        public string Address2 { get { return _Address2; } set { _Address2 = value; NotifyPropertyChanged("Address2"); } }
        public string Address3 { get { return _Address3; } set { _Address3 = value; NotifyPropertyChanged("Address3"); } }
        public string ZipCode { get { return _ZipCode; } set { _ZipCode = value; NotifyPropertyChanged("ZipCode"); } }
        public string City { get { return _City; } set { _City = value; NotifyPropertyChanged("City"); } }
        /// <summary>
        /// Country is typed as CountryCode rather than a string, so a binding must supply a
        /// CountryCode value, not free text.
        /// </summary>
        public CountryCode Country { get { return _Country; } set { _Country = value; NotifyPropertyChanged("Country"); } }
        public string Phone { get { return _Phone; } set { _Phone = value; NotifyPropertyChanged("Phone"); } }
        public string MobilPhone { get { return _MobilPhone; } set { _MobilPhone = value; NotifyPropertyChanged("MobilPhone"); } }
        public string ContactPerson { get { return _ContactPerson; } set { _ContactPerson = value; NotifyPropertyChanged("ContactPerson"); } }
        public string ContactEmail { get { return _ContactEmail; } set { _ContactEmail = value; NotifyPropertyChanged("ContactEmail"); } }
        public string InvoiceEmail { get { return _InvoiceEmail; } set { _InvoiceEmail = value; NotifyPropertyChanged("InvoiceEmail"); } }
        public string EAN { get { return _EAN; } set { _EAN = value; NotifyPropertyChanged("EAN"); } }
        /// <summary>
        /// The public name and the backing field differ here: the value is stored in _LegalIdent,
        /// but the event names CompanyRegNo, which is the name bindings must use.
        /// </summary>
        public string CompanyRegNo { get { return _LegalIdent; } set { _LegalIdent = value; NotifyPropertyChanged("CompanyRegNo"); } }
        public string VatNumber { get { return _VatNumber; } set { _VatNumber = value; NotifyPropertyChanged("VatNumber"); } }
        public string DeliveryId { get { return _DeliveryId; } set { _DeliveryId = value; NotifyPropertyChanged("DeliveryId"); } }
        public string LayoutGroup { get { return _LayoutGroup; } set { _LayoutGroup = value; NotifyPropertyChanged("LayoutGroup"); } }
        public string Payment { get { return _Payment; } set { _Payment = value; NotifyPropertyChanged("Payment"); } }
        public string PaymentFormat { get { return _PaymentFormat; } set { _PaymentFormat = value; NotifyPropertyChanged("PaymentFormat"); } }
        /// <summary>
        /// No range check is applied, so any double, including negative values, is stored and
        /// reported as changed.
        /// </summary>
        public double EndDiscountPct { get { return _EndDiscountPct; } set { _EndDiscountPct = value; NotifyPropertyChanged("EndDiscountPct"); } }
        public double CreditMax { get { return _CreditMax; } set { _CreditMax = value; NotifyPropertyChanged("CreditMax"); } }
        /// <summary>
        /// Balance has no setter, so it never raises PropertyChanged; a view shows a new
        /// _CurBalance only when something else signals a refresh.
        /// </summary>
        [NoSQL]
        public double Balance { get { return _CurBalance; } }
        public bool Blocked { get { return _Blocked; } set { _Blocked = value; NotifyPropertyChanged("Blocked"); } }

        /// <summary>
        /// Payment reference (FIK) printed on documents; set by the report sources.
        /// </summary>
        public string _FIKCode;
        /// <summary>
        /// These related-record arrays raise no notification when replaced, unlike the scalar
        /// properties above.
        /// </summary>
        [Reporting]
        public InvTransInvoice[] InventoryTransInvoice { get; set; }
        [Reporting]
        public DebtorOrderClient[] Orders { get; set; }
        [Reporting]
        public DebtorOfferClient[] Offers { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no subscribers the null-conditional call does nothing. The name passed must match
        /// the property name exactly, or bound views will not update.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
    }
}
