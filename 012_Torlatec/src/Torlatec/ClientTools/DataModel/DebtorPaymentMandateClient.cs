/*
 * Presents a debtor payment mandate row for client-side binding: each setter writes the base-class
 * backing field and raises PropertyChanged so views can refresh. MandateId, AccountName,
 * PaymentFormat and the reference properties are not stored; they are worked out on every read
 * from backing fields. Status and scheme are exposed as strings and turned into enum values by
 * their position in the AppEnums lists. Debtor-related values are fetched through ClientHelper
 * using CompanyId and _DCAccount, so CompanyId must be set for those lookups to use the right
 * company.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "Mandates")]
    public class DebtorPaymentMandateClient : DebtorPaymentMandate, INotifyPropertyChanged
    {
        /// <summary>
        /// Read-only key that returns RowId; NoSQL marks it as not a stored column of its own.
        /// </summary>
        [Key, NoSQL]
        [Display(Name = "SysMandateId", ResourceType = typeof(DebtorMandateText))]
        public int SysMandateId { get { return RowId; } }

        [StringLength(35)]
        [Display(Name = "AltMandateId", ResourceType = typeof(DebtorMandateText))]
        public string AltMandateId { get { return _AltMandateId; } set { _AltMandateId = value; NotifyPropertyChanged("AltMandateId"); } }

        string _MandateId;
        /// <summary>
        /// Returns the alternate id when one is set, otherwise the row id as text: RowId 42 with no
        /// AltMandateId gives "42", while AltMandateId "M-7" gives "M-7". An empty AltMandateId is
        /// not null, so it is returned as the empty string.
        /// </summary>
        [Display(Name = "MandateId", ResourceType = typeof(DebtorMandateText))]
        [NoSQL]
        public string MandateId { get { return _AltMandateId == null ? NumberConvert.ToString(SysMandateId) : _AltMandateId; } set { _MandateId = value; } }

        [StringLength(30)]
        [Display(Name = "AgreementId", ResourceType = typeof(DebtorMandateText))]
        public string AgreementId {
            get { return _AgreementId; }
            set { _AgreementId = value; NotifyPropertyChanged("AgreementId");  }
        }

        [StringLength(1000)]
        [Display(Name = "StatusInfo", ResourceType = typeof(DCTransText))]
        public string StatusInfo {
            get { return _StatusInfo; }
            set {
                _StatusInfo = value;
                NotifyPropertyChanged("StatusInfo");
            }
        }

        [Display(Name = "CancellationDate", ResourceType = typeof(DebtorMandateText))]
        public DateTime CancellationDate {
            get { return _CancellationDate; }
            set {
                _CancellationDate = value;
                NotifyPropertyChanged("CancellationDate");
            }
        }

        [Display(Name = "ActivationDate", ResourceType = typeof(DebtorMandateText))]
        public DateTime ActivationDate {
            get { return _ActivationDate; }
            set {
                _ActivationDate = value;
                NotifyPropertyChanged("ActivationDate");
            }
        }

        [AppEnum(EnumName = "MandateStatus")]
        [Display(Name = "MandateStatus", ResourceType = typeof(DebtorMandateText))]
        public string MandateStatus
        {
            // Uses the numeric value of _Status as an index into the AppEnums.MandateStatus names,
            // so the list order must match the enum.
            get { return AppEnums.MandateStatus.ToString((int)_Status); }
            set
            {
                // Maps the text back to its position in AppEnums.MandateStatus and casts that
                // position to the enum.
                var enumVal = (Torlatec.DataModel.MandateStatus)AppEnums.MandateStatus.IndexOf(value);
                // Raises the event only on a real change, so writing the current status again
                // stays silent.
                if (enumVal != _Status)
                {
                    _Status = enumVal;
                    NotifyPropertyChanged("MandateStatus");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The event is raised only when at least one handler is subscribed.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName) { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Debtor))]
        [Display(Name = "DAccount", ResourceType = typeof(DCOrderText))]
        public string DCAccount
        {
            get { return _DCAccount; }
            set
            {
                _DCAccount = value;
                NotifyPropertyChanged("DCAccount");
                // AccountName is derived from _DCAccount, so its change is announced too and bound
                // views read the new name.
                NotifyPropertyChanged("AccountName");
            }
        }

        [NoSQL]
        [Display(Name = "Name", ResourceType = typeof(GLTableText))]
        public string AccountName
        {
            get
            {
                // Looked up through ClientHelper on each read by company and debtor account;
                // nothing is cached in this object.
                return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.Debtor), _DCAccount);
            }
        }

        [NoSQL]
        [Display(Name = "PaymentFormat", ResourceType = typeof(PaymentFormatText))]
        public string PaymentFormat
        {
            get
            {
                // The null-conditional gives null when no debtor is found for the account, rather
                // than throwing.
                return ClientHelper.GetRefClient<Torlatec.DataModel.Debtor>(CompanyId, typeof(Torlatec.DataModel.Debtor), _DCAccount)?._PaymentFormat;
            }
        }

        [AppEnum(EnumName = "DirectDebitScheme")]
        [Display(Name = "DirectDebitScheme", ResourceType = typeof(DebtorMandateText))]
        public string DirectDebitScheme
        {
            // Same index mapping as MandateStatus, against the AppEnums.DirectDebitScheme list.
            get { return AppEnums.DirectDebitScheme.ToString((int)_Scheme); }
            set
            {
                var enumVal = (Torlatec.DataModel.DirectDebitScheme)AppEnums.DirectDebitScheme.IndexOf(value);
                if (enumVal != _Scheme)
                {
                    _Scheme = enumVal;
                    NotifyPropertyChanged("DirectDebitScheme");
                }
            }
        }

        /// <summary>
        /// Kept out of JSON output and resolved again on each read from CompanyId and _DCAccount.
        /// </summary>
        [Reporting]
        [JsonIgnore]
        public DebtorClient Debtor => ClientHelper.GetRefClient<DebtorClient>(CompanyId, typeof(Torlatec.DataModel.Debtor), _DCAccount);

        /// <summary>
        /// Returns the instance itself.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        [Reporting]
        [JsonIgnore]
        public CompanyClient CompanyRef => Global.CompanyRef(CompanyId);
    }
}
