/*
 * Defines a TableTrans record type whose data properties keep no fields of their own. Each reads
 * and writes one numbered user field slot in the base record, 0 to 7, through the typed base
 * accessors, and calls NotifyPropertyChanged after every write. Currencies stores nothing itself
 * and goes through _Currency in slot 4. UserDefinedId returns one fixed constant.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools;
using Torlatec.Common.Utility;
using ZenmeTor.Service;
using ZenmeTor.System;

namespace PrinterApiLibary
{
    public class ElvelixTransaction : TableTrans
    {
        public override int UserDefinedId { get { return 17156784; } }

        [Display(Name = "Upphæð")]
        public Double Amount
        {
            // Slots 0 to 7 are each used by exactly one property here, so a new property must take
            // an unused index or it will share storage with an existing one.
            get { return GetUserFieldDouble(0); }
            set { SetUserFieldDouble(0, value); NotifyPropertyChanged("Amount"); }
        }

        [Display(Name = "Tegund færslu")]
        public string PaymentType
        {
            get { return GetUserFieldString(1); }
            set { SetUserFieldString(1, value); this.NotifyPropertyChanged("PaymentType"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(Employee))]
        [Display(Name = "Starfsmaður")]
        public string Employee
        {
            get { return GetUserFieldString(2); }
            set { SetUserFieldString(2, value); this.NotifyPropertyChanged("Employee"); }
        }

        [Display(Name = "Upphæð í gjaldmiðli")]
        public double CurrAmount
        {
            get { return GetUserFieldDouble(3); }
            set { SetUserFieldDouble(3, value); NotifyPropertyChanged("CurrAmount"); }
        }

        [Display(Name = "Gjaldmiðill")]
        public string Currencies
        {
            // Converts between the integer in slot 4 and text through the AppEnums.Currencies
            // lookup, so setting this writes slot 4 by way of _Currency.
            get { return Torlatec.ClientTools.AppEnums.Currencies.ToString(_Currency); }
            set { _Currency = Torlatec.ClientTools.AppEnums.Currencies.IndexOf(value); this.NotifyPropertyChanged("Currency"); }
        }

        public int _Currency
        {
            // The slot is read as Int64 and cast to int; values written through the setter are
            // ints, so they read back unchanged.
            get { return (int)GetUserFieldInt64(4); }
            set { SetUserFieldInt64(4, value); this.NotifyPropertyChanged("Currency"); }
        }

        public string CardTransDetails
        {
            get { return GetUserFieldString(5); }
            set { SetUserFieldString(5, value); this.NotifyPropertyChanged("CardTransDetails"); }
        }

        [Display(Name = "Færsla")]
        public string GiftCardReference
        {
            get { return GetUserFieldString(6); }
            set { SetUserFieldString(6, value); this.NotifyPropertyChanged("GiftCardReference"); }
        }

        [Display(Name = "Tölva")]
        public string ComputerName
        {
            get { return GetUserFieldString(7); }
            set { SetUserFieldString(7, value); this.NotifyPropertyChanged("ComputerName"); }
        }

    }
}
