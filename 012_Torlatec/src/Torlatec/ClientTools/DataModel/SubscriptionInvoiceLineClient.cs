/*
 * Presents subscription invoice lines as read-only client rows with localized captions, keyed by
 * subscription, date and line number. Package and product texts depend on an optional Localization
 * object that callers attach through SetLoc. Without it, the enum values appear as their member
 * names or as AppEnums text; with it, they are translated through Localization.Lookup. The company
 * and invoice text columns are built from the stored name, number and text fields.
 */
using System;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common.Attributes;
using Torlatec.ClientTools.Controls;
using ZenmeTor.DebtorCreditor;
using Newtonsoft.Json;
using Torlatec.DataModel;
using Torlatec.ClientTools;
using Torlatec.ClientTools.Util;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.ClientTools.DataModel
{
    public class SubscriptionInvoiceLineClientText
    {
        public static string Date { get { return Torlatec.ClientTools.Localization.lookup("Date"); } }
        public static string Subscription { get { return Torlatec.ClientTools.Localization.lookup("Subscription"); } }        
        public static string Company { get { return Torlatec.ClientTools.Localization.lookup("Company"); } }
        public static string User { get { return Torlatec.ClientTools.Localization.lookup("User"); } }
        public static string UserId { get { return Torlatec.ClientTools.Localization.lookup("UserId"); } }
        public static string Package { get { return Torlatec.ClientTools.Localization.lookup("Package"); } }
        public static string Product { get { return Torlatec.ClientTools.Localization.lookup("Product"); } }
        public static string Amount { get { return Torlatec.ClientTools.Localization.lookup("Amount"); } }
        public static string LineNumber { get { return Torlatec.ClientTools.Localization.lookup("LineNumber"); } }
        public static string Text { get { return Torlatec.ClientTools.Localization.lookup("Text"); } }

        /// <summary>
        /// InvoiceText is captioned with the Product key, matching the product fallback of the
        /// InvoiceText property.
        /// </summary>
        public static string InvoiceText { get { return Torlatec.ClientTools.Localization.lookup("Product"); } }

        /// <summary>
        /// Each name caption joins two looked-up words with a space, for example the word for
        /// Company followed by the word for Name.
        /// </summary>
        public static string CompanyName { get { return String.Format("{0} {1}", Localization.lookup("Company"), Localization.lookup("Name")); } }                
        public static string PackageName { get { return String.Format("{0} {1}", Localization.lookup("Package"), Localization.lookup("Name")); } }                
        public static string ProductName { get { return String.Format("{0} {1}", Localization.lookup("Product"), Localization.lookup("Name")); } }                
    }

    [ClientTable(LabelKey = "InvoiceLines", Backup = false, CanDelete = false, CanInsert = false, CanUpdate = false)]
    public class SubscriptionInvoiceLineClient : Torlatec.DataModel.SubscriptionInvoiceLine
    {
        [Display(Name = "Subscription", ResourceType = typeof(SubscriptionInvoiceLineClientText))]
        [Key]
        public int Subscription { get { return Sid; } }

        [Display(Name = "Date", ResourceType = typeof(SubscriptionInvoiceLineClientText))]
        [Key]
        public DateTime Date { get { return _Date; } }

        [Display(Name = "LineNumber", ResourceType = typeof(SubscriptionInvoiceLineClientText))]
        [Key]
        public int LineNumber { get { return _LineNumber; } }

        [Display(Name = "Company", ResourceType = typeof(SubscriptionInvoiceLineClientText))]
        public int Company { get { return _Comp; } }

        [Display(Name = "User", ResourceType = typeof(SubscriptionInvoiceLineClientText))]
        public string User { get { return _UserName; } }

        [Display(Name = "UserId", ResourceType = typeof(SubscriptionInvoiceLineClientText))]
        public int Uid { get { return _Uid; } }


        /// <summary>
        /// Without a localization object the enum member name is returned unchanged; with one, that
        /// same name becomes the lookup key.
        /// </summary>
        [Display(Name = "Package", ResourceType = typeof(SubscriptionInvoiceLineClientText))]
        public string Package { get { return locOb == null ? _Package.ToString() : locOb.Lookup(_Package.ToString()); } }

        /// <summary>
        /// PackageName differs from Package only when no localization object is set: it then uses
        /// the AppEnums SubscriptionPackage text for the numeric value instead of the member name.
        /// JsonIgnore keeps it out of serialized output.
        /// </summary>
        [JsonIgnore]
        [AppEnum(EnumName = "SubscriptionPackage")]
        [Display(Name = "PackageName", ResourceType = typeof(SubscriptionInvoiceLineClientText))]
        public string PackageName { get { return locOb == null ? Torlatec.ClientTools.AppEnums.SubscriptionPackage.ToString((int)_Package) : locOb.Lookup(_Package.ToString()); } }

        [Display(Name = "Product", ResourceType = typeof(SubscriptionInvoiceLineClientText))]
        public string Product { get { return locOb == null ? _Product.ToString() : locOb.Lookup(_Product.ToString()); } }

        /// <summary>
        /// Follows the same rule as PackageName, using AppEnums SubscriptionProduct for the
        /// unlocalized case.
        /// </summary>
        [JsonIgnore]
        [AppEnum(EnumName = "SubscriptionProduct")]
        [Display(Name = "ProductName", ResourceType = typeof(SubscriptionInvoiceLineClientText))]
        public string ProductName { get { return locOb == null ? Torlatec.ClientTools.AppEnums.SubscriptionProduct.ToString((int)_Product) : locOb.Lookup(_Product.ToString()); } }

        /// <summary>
        /// Falls back to the product text only when _Text is null; an empty text is returned as it
        /// is.
        /// </summary>
        [Display(Name = "InvoiceText", ResourceType = typeof(SubscriptionInvoiceLineClientText))]
        public string InvoiceText { get { return _Text ?? Product; } }

        [Display(Name = "Text", ResourceType = typeof(SubscriptionInvoiceLineClientText))]
        public string Text { get { return _Text; } }

        [Display(Name = "CompanyName", ResourceType = typeof(SubscriptionInvoiceLineClientText))]
        public string CompanyName { get { return _CompanyName; } }

        /// <summary>
        /// Combines number and name: company 0 gives just the name, which may be null; company 12
        /// with name Main gives "12 - Main"; company 12 with no name gives "12".
        /// </summary>
        [JsonIgnore]
        [Display(Name = "CompanyName", ResourceType = typeof(SubscriptionInvoiceLineClientText))]
        public string CompanyNameId { get { return _Comp == 0 ? _CompanyName : (_CompanyName != null ? (NumberConvert.ToString(_Comp) + " - " + _CompanyName) : NumberConvert.ToString(_Comp)); } }

        [Display(Name = "Amount", ResourceType = typeof(SubscriptionInvoiceLineClientText))]
        public double Amount { get { return _Amount; } }

        [JsonIgnore]
        [Reporting]
        public SubscriptionClient SubscriptionRef { get { return ClientHelper.GetRefClient<SubscriptionClient>(CompanyId, typeof(Subscription), Sid); } }

        /// <summary>
        /// Held per row and null until SetLoc is called, so SetLoc must run before reading the
        /// package and product texts if translated values are wanted.
        /// </summary>
        Localization locOb;
        public void SetLoc(Localization locOb)
        {
            this.locOb = locOb;
        }
    }
}
