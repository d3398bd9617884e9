/*
 * Provides localized captions for payment file columns and a client view of a stored debtor
 * payment file. DebtorPaymentFileClientText looks up each caption on every read, and
 * CreditorPaymentFileClient borrows these captions too. The client class exposes the file's data
 * read-only and lets only StatusInfo and Status change, raising a change notice on those writes.
 * Status is stored as an enum and exchanged as a display string from the DebtorPaymentStatus list.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.DataModel;
using Torlatec.Common;
using Newtonsoft.Json;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Property names here must match the Name values in Display attributes that point to this
    /// type, because DataAnnotations reads the caption from the static property with that name.
    /// </summary>
    public static class DebtorPaymentFileClientText
    {
        public static string Created { get { return Torlatec.ClientTools.Localization.lookup("Created"); } }
        public static string Filename { get { return Torlatec.ClientTools.Localization.lookup("Filename"); } }
        public static string FileId { get { return Torlatec.ClientTools.Localization.lookup("FileId"); } }
        public static string Status { get { return Torlatec.ClientTools.Localization.lookup("Status"); } }
        public static string Export { get { return Torlatec.ClientTools.Localization.lookup("Export"); } }
    }

    /// <summary>
    /// Matches CreditorPaymentFileClient except for the base type and for PaymentFormat being keyed
    /// to the DebtorPaymentFormat table.
    /// </summary>
    public class DebtorPaymentFileClient : Torlatec.DataModel.DebtorPaymentFile
    {
        [Display(Name = "Created", ResourceType = typeof(Torlatec.ClientTools.DataModel.DebtorPaymentFileClientText))]
        public DateTime Created { get { return _Created.ToLocalTime(); } }

        [Display(Name = "DirectDebitId", ResourceType = typeof(Torlatec.ClientTools.DataModel.PaymentFormatText))]
        public string DirectDebitId { get { return _CredDirectDebitId; } }

        [Display(Name = "Filename", ResourceType = typeof(Torlatec.ClientTools.DataModel.DebtorPaymentFileClientText))]
        public string Filename { get { return _Filename; } }

        [Display(Name = "VoucherAttachment", ResourceType = typeof(Torlatec.ClientTools.DataModel.VouchersClientText))]
        public byte[] VoucherAttachment { get { return _Data; } }

        [Display(Name = "FileId", ResourceType = typeof(Torlatec.ClientTools.DataModel.DebtorPaymentFileClientText))]
        public string FileId { get { return _FileId; } }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.DebtorPaymentFormat))]
        [Display(Name = "PaymentFormat", ResourceType = typeof(Torlatec.ClientTools.DataModel.PaymentFormatText))]
        public string PaymentFormat { get { return _Format; } }

        /// <summary>
        /// The 1000-character StringLength is a validation limit only. The setter stores longer
        /// text unchanged and still notifies.
        /// </summary>
        [StringLength(1000)]
        [Display(Name = "StatusInfo", ResourceType = typeof(Torlatec.ClientTools.DataModel.DCTransText))]
        public string StatusInfo
        {
            get { return _StatusInfo; }
            set { _StatusInfo = value; NotifyPropertyChanged("StatusInfo"); }
        }

        [AppEnum(EnumName = "DebtorPaymentStatus")]
        [Display(Name = "Status", ResourceType = typeof(Torlatec.ClientTools.DataModel.DebtorPaymentFileClientText))]
        public string Status
        {
            get 
            {
                return AppEnums.DebtorPaymentStatus.ToString((int)_Status);
            }
            set
            {
                // Null leaves the status as it is. Any other string is mapped by its position in
                // the list, so a string at index 2 sets the field to the enum value 2.
                if (value == null)
                    return;
                var st = (DebtorPaymentStatus)AppEnums.DebtorPaymentStatus.IndexOf(value);
                // Writing the current status again raises no notice.
                if (st != _Status)
                {
                    _Status = st;
                    NotifyPropertyChanged("Status");
                }
            }
        }

        [Display(Name = "Export", ResourceType = typeof(Torlatec.ClientTools.DataModel.DebtorPaymentFileClientText))]
        public bool Export { get { return _Output; } }
        public bool HasError { get { return _HasError; } }
        public bool IsOk { get { return _IsOk; } }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            var p = PropertyChanged;
            if (p != null) p(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
