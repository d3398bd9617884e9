/*
 * Describes subscription price lists for client editing. There is one header per country, holding
 * currency and VAT percentage, and lines keyed by package and product that carry price, text and
 * unit size. Both classes write inherited fields and raise PropertyChanged after each assignment.
 * The header's Lines collection is a plain property that callers fill and that stays null until
 * they do.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common.Attributes;
using Torlatec.ClientTools.Controls;
using ZenmeTor.DebtorCreditor;
using ZenmeTor.System;
using Newtonsoft.Json;
using Torlatec.DataModel;
using Torlatec.ClientTools;
using Torlatec.ClientTools.Util;
using System.ComponentModel;
using Torlatec.Common;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "Pricelist", Backup = false)]
    public class SubscriptionPricelistClient : Torlatec.DataModel.SubscriptionPricelist, INotifyPropertyChanged
    {
        [Display(Name = "Country", ResourceType = typeof(DCAccountText))]
        [Key]
        public CountryCode Country
        {
            get { return _Country; }
            // Also notifies CountryName, because the name is derived from the same _Country field.
            set { _Country = value; NotifyPropertyChanged("Country"); NotifyPropertyChanged("CountryName");}
        }
        /// <summary>
        /// Setting the name converts it back to a code with UtilFunctions.SetCountry, passing the
        /// current code as well, and notifies only CountryName.
        /// </summary>
        [Display(Name = "CountryName", ResourceType = typeof(DCAccountText))]
        public string CountryName { get { return UtilFunctions.CountryName(_Country); } set { _Country = UtilFunctions.SetCountry(value, _Country); NotifyPropertyChanged("CountryName"); } }

        /// <summary>
        /// The currency is edited by name. The getter turns the numeric enum value into AppEnums
        /// text, and the setter takes the name's index in that list, narrows it to byte and casts
        /// it to Currencies.
        /// </summary>
        [AppEnum(EnumName="Currencies", Enumtype=typeof(Torlatec.Common.Currencies))]
        [Display(Name = "Currency", ResourceType = typeof(CompanyClientText))]
        public String Currency { get { return AppEnums.Currencies.ToString((int)_Currency); }
            set { _Currency = (Currencies)(byte)AppEnums.Currencies.IndexOf(value); NotifyPropertyChanged("Currency"); } }


        [Display(Name = "VatPct", ResourceType = typeof(DCInvoiceText))]
        public double VatPct { get { return _VatPct; } set { _VatPct = value; NotifyPropertyChanged("VatPct"); } }

        public IEnumerable<SubscriptionPricelistLineClient> Lines { set; get; }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

    }

    [ClientTable(LabelKey = "Lines", Backup = false)]
    public class SubscriptionPricelistLineClient : Torlatec.DataModel.SubscriptionPricelistLine, INotifyPropertyChanged
    {
        /// <summary>
        /// Package and product together key a line, so each pair can appear only once in a price
        /// list.
        /// </summary>
        [Display(Name = "Package", ResourceType = typeof(SubscriptionClientText))]
        [Key]
        public SubscriptionPackage Package
        {
            get { return _Package; }
            set { _Package = value; NotifyPropertyChanged("Package"); }
        }

        [Display(Name = "Product", ResourceType = typeof(SubscriptionInvoiceLineClientText))]
        [Key]
        public SubscriptionProduct Product
        {
            get { return _Product; }
            set { _Product = value; NotifyPropertyChanged("Product"); }
        }

        [Display(Name = "Price", ResourceType = typeof(DCOrderText))]
        public double Price
        {
            get { return _Price; }
            // Stores the price as given, with no range check, before notifying; UnitSize below is
            // handled the same way.
            set
            {
                 _Price = value;
                NotifyPropertyChanged("Price");
            }
        }

        /// <summary>
        /// Required by annotation only; the setter accepts any value, including null.
        /// </summary>
        [Display(Name = "Text", ResourceType = typeof(GLDailyJournalText))]
        [Required]
        public string Text
        {
            get { return _Text; }
            set { _Text = value; NotifyPropertyChanged("Text"); }
        }

        [Display(Name = "UnitSize", ResourceType = typeof(InvBOMClientText))]
        public int UnitSize
        {
            get { return _UnitSize; }
            set
            {
                _UnitSize = value;
                NotifyPropertyChanged("UnitSize");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

}
