/*
 * Wraps a stored creditor payment file for display in the client. Its creation time, file name,
 * identifiers, raw bytes, format and flags are exposed as read-only properties, with captions
 * taken from localized text classes such as DebtorPaymentFileClientText. Only StatusInfo and
 * Status can be written, and those writes go through NotifyPropertyChanged so bound views refresh.
 * Status is held as an enum but is read and set as a display string from the DebtorPaymentStatus
 * list.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.DataModel;
using Torlatec.Common;
using Newtonsoft.Json;

namespace Torlatec.ClientTools.DataModel
{
    public class CreditorPaymentFileClient : Torlatec.DataModel.CreditorPaymentFile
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

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.CreditorPaymentFormat))]
        [Display(Name = "PaymentFormat", ResourceType = typeof(Torlatec.ClientTools.DataModel.PaymentFormatText))]
        public string PaymentFormat { get { return _Format; } }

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
                // The enum is cast to int and used as a position in the display list, so the
                // enum's numeric values must line up with list positions.
                return AppEnums.DebtorPaymentStatus.ToString((int)_Status);
            }
            set
            {
                // A null value is ignored and leaves the status as it was, rather than resetting
                // it.
                if (value == null)
                    return;
                var st = (DebtorPaymentStatus)AppEnums.DebtorPaymentStatus.IndexOf(value);
                // A notice is raised only on a real change, so writing the current status again
                // raises no event.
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
