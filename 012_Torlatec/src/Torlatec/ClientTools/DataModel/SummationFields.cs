/*
 * Builds the summary lines printed under an invoice's item lines and supplies the localized
 * captions used for report fields. SummationFields holds one caption and amount, optionally with a
 * code, a percentage and the base it was taken from. StandardReportClientText resolves each
 * caption through Localization.lookup on every read, and Display attributes point at its
 * properties by name. StandardReportUtility picks a language from the account, falling back to a
 * country. It uses that language to translate report names and to build the end-discount, net, VAT
 * and withholding lines for an invoice, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel.DataAnnotations;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// One summary row for a report: a caption and an amount, plus the code, rate and base for rows
    /// whose amount comes from a percentage.
    /// </summary>
    public class SummationFields
    {

        /// <summary>
        /// This is the caption actually printed. With the five-argument constructor it carries the
        /// rate suffix, while PlainLabel keeps the bare text.
        /// </summary>
        [Display(Name = nameof(StandardReportClientText.FieldCustomLabel), ResourceType = typeof(StandardReportClientText))]
        public string Label { get; set; }

        [Display(Name = nameof(StandardReportClientText.FieldLabel), ResourceType = typeof(StandardReportClientText))]
        public string PlainLabel { get; set; }

        [Display(Name = nameof(StandardReportClientText.FieldSum), ResourceType = typeof(StandardReportClientText))]
        public double Sum { get; set; }

        [Display(Name = nameof(StandardReportClientText.FieldCode), ResourceType = typeof(StandardReportClientText))]
        public string Code { get; set; }

        [Display(Name = nameof(StandardReportClientText.FieldBaseSum), ResourceType = typeof(StandardReportClientText))]
        public double BaseAmount { get; set; }

        [Display(Name = nameof(StandardReportClientText.Pct), ResourceType = typeof(StandardReportClientText))]
        public double Pct { get; set; }

        /// <summary>
        /// Plain row with no rate. Code becomes an empty string rather than null, and PlainLabel,
        /// Pct and BaseAmount keep their defaults of null and zero.
        /// </summary>
        public SummationFields(string label, double sum)
        {
            this.Label = label;
            this.Sum = sum;
            this.Code = String.Empty;
        }

        /// <summary>
        /// Rate row: the caption gets the percentage appended. Label "Vat" with pct 25 gives Label
        /// "Vat (25%)" and PlainLabel "Vat". The number is formatted in the current culture, so
        /// 12.5 may print as 12,5.
        /// </summary>
        public SummationFields(string label, double sum, string code, double pct, double baseAmount)
        {
            this.PlainLabel = label;
            this.Label = String.Format("{0} ({1}%)", label, pct);
            this.Sum = sum;
            this.Code = code;
            this.BaseAmount = baseAmount;
            this.Pct = pct;
        }
    }

    /// <summary>
    /// Display attributes reference these properties by name through nameof, so renaming one means
    /// updating those attributes. Every getter calls the lookup again instead of caching, so
    /// captions follow the current localization.
    /// </summary>
    public static class StandardReportClientText
    {

        public static string Pct
        {
            get { return Torlatec.ClientTools.Localization.lookup("Percentage"); }
        }

        public static string FieldSum
        {
            get { return Torlatec.ClientTools.Localization.lookup("Sum"); }
        }

        public static string FieldCode
        {
            get { return Torlatec.ClientTools.Localization.lookup("Vat"); }
        }

        public static string ToDate 
        {
            get { return Torlatec.ClientTools.Localization.lookup("ToDate"); }
        }

        public static string DueDate
        {
            get { return Torlatec.ClientTools.Localization.lookup("DueDate"); }
        }

        public static string FieldLabel
        {
            get { return Torlatec.ClientTools.Localization.lookup("Label"); }
        }

        /// <summary>
        /// Same key as FieldLabel with " %" appended, for the caption that includes the rate.
        /// </summary>
        public static string FieldCustomLabel
        {
            get { return Torlatec.ClientTools.Localization.lookup("Label") + " %"; }
        }

        public static string FromDate
        {
            get { return Torlatec.ClientTools.Localization.lookup("FromDate"); }
        }

        public static string ReportName 
        {
            get { return Torlatec.ClientTools.Localization.lookup("DocName"); }
        }

        public static string ReportMessage
        {
            get { return Torlatec.ClientTools.Localization.lookup("Message"); }
        }

        public static string CompanyLogo
        {
            get { return Torlatec.ClientTools.Localization.lookup("CompanyLogo"); }
        }

        public static string FieldBaseSum
        {
            get { return Torlatec.ClientTools.Localization.lookup("AmountBase"); }
        }

        public static string Message
        {
            get { return Torlatec.ClientTools.Localization.lookup("Message"); }
        }

        public static string Country
        {
            get { return Torlatec.ClientTools.Localization.lookup("Country"); }
        }
        /// <summary>
        /// Composite captions look up two keys and join them with a single space.
        /// </summary>
        public static string DefaultDate
        {
            get { return Torlatec.ClientTools.Localization.lookup("Default") + " " + Torlatec.ClientTools.Localization.lookup("Date"); }
        }
        public static string FrontPageText
        {
            get { return Torlatec.ClientTools.Localization.lookup("FrontPage") + " " + Torlatec.ClientTools.Localization.lookup("Text"); }
        }

        public static string ReportData
        {
            get { return Torlatec.ClientTools.Localization.lookup("FrontPageReportData"); }
        }

        public static string Accountant
        {
            get { return Torlatec.ClientTools.Localization.lookup("Accountant"); }
        }

        public static string AccountantInfo
        {
            get { return Torlatec.ClientTools.Localization.lookup("AccountantClientInfo"); }
        }

        public static string FromAccount
        {
            get { return Torlatec.ClientTools.Localization.lookup("FromAccount"); }
        }

        public static string ToAccount
        {
            get { return Torlatec.ClientTools.Localization.lookup("ToAccount"); }
        }

        public static string SkipEmptyAccount
        {
            get { return Torlatec.ClientTools.Localization.lookup("SkipEmptyAccounts"); }
        }

        public static string AccountType
        {
            get { return Torlatec.ClientTools.Localization.lookup("AccountType"); }
        }

        public static string SumAccount
        {
            get { return Torlatec.ClientTools.Localization.lookup("SumAccount"); }
        }

        public static string UseExternalName
        {
            get { return Torlatec.ClientTools.Localization.lookup("ExternalName"); }
        }

        public static string BalanceMethod
        {
            get { return Torlatec.ClientTools.Localization.lookup("BalanceMethod"); }
        }

        public static string Template 
        {
            get { return Torlatec.ClientTools.Localization.lookup("CompanyAccountTemplate"); }
        }

        /// <summary>
        /// Second front-page caption: the same two keys as FrontPageText with a literal "2"
        /// appended.
        /// </summary>
        public static string FrontPageText2
        {
            get { return Torlatec.ClientTools.Localization.lookup("FrontPage") + " " + Torlatec.ClientTools.Localization.lookup("Text") + "2"; }
        }
    }

    public static class StandardReportUtility
    {
        /// <summary>
        /// Delegates straight to GetLocalizedReportName, so a user label is translated with the
        /// same language choice as a report name.
        /// </summary>
        public static string GetLocalizedUserLabel(DCAccount dcAccount, CompanyClient compClient, string userLabel)
        {
            return GetLocalizedReportName(dcAccount, compClient, userLabel);
        }

        public static string GetLocalizedReportName(DCAccount dcAccount, CompanyClient compClient, string reportName)
        {
            // The account's own language wins if it is set. Otherwise a country is converted to a
            // language: the account's country, or the company's when the account's country is
            // zero. Example: no account language and account country 0, so the company's country
            // decides.
            Torlatec.Common.Language language = dcAccount._Language != default(Torlatec.Common.Language) ? dcAccount._Language : Torlatec.Common.Enums.Country2Language.Convert((byte)dcAccount._Country != 0 ? dcAccount._Country : compClient._CountryId);

            // The report name is the lookup key, resolved in the chosen language rather than the
            // current UI language.
            return Torlatec.ClientTools.Localization.GetLocalization(language).Lookup(reportName);
        }

        /// <summary>
        /// Returns up to six rows in display order: end discount, net before VAT, up to three VAT
        /// rows, then withholding. Any row may be absent, so the array can be empty. A zero
        /// LineTotalWithEndDiscount makes the method derive the discount base from the invoice
        /// itself.
        /// </summary>
        public static SummationFields[] CreateSumFieldLines(DCInvoiceClient invoiceClient, DCAccount dcAccount, Company company, double LineTotalWithEndDiscount)
        {
            // Same language rule as GetLocalizedReportName, except that the fallback country comes
            // from Company.
            Torlatec.Common.Language language = dcAccount._Language != default(Torlatec.Common.Language) ? dcAccount._Language : Torlatec.Common.Enums.Country2Language.Convert((byte)dcAccount._Country != 0 ? dcAccount._Country : company._CountryId);
            var localization = Localization.GetLocalization(language);

            // A capacity of six matches the largest number of rows the method can add.
            List<SummationFields> checkList = new List<SummationFields>(6);

            // Derives the discount base as the line total minus the amount exempt from end
            // discount, e.g. 1000 - 200 = 800.
            if (LineTotalWithEndDiscount == 0)
                LineTotalWithEndDiscount = invoiceClient._LineTotal - invoiceClient._NoEndDiscountAmount;
            // The invoice computes the end discount from that base. A zero result means neither
            // the discount row nor the net row is added.
            var sum = invoiceClient._CalcEndDiscount(LineTotalWithEndDiscount);
            if (sum != 0)
            {
                // The discount is shown negated so it reads as a deduction, along with the rate
                // and base it came from; the code is left empty.
                checkList.Add(new SummationFields(localization.Lookup("EndDiscount"), -sum, string.Empty, invoiceClient._EndDiscountPct, LineTotalWithEndDiscount));
                // The net line appears only when prices exclude VAT and at least one VAT rate is
                // non-zero. It subtracts the discount from the full line total, not from the base,
                // e.g. 1000 - 80 = 920.
                if (!invoiceClient._PricesInclVat && (invoiceClient._VatPct != 0 || invoiceClient._VatPct2 != 0 || invoiceClient._VatPct3 != 0))
                    checkList.Add(new SummationFields(localization.Lookup("NetBeforeVAT"), invoiceClient._LineTotal - sum));
            }

            // With VAT-inclusive prices the rows show the VAT contained in the total, otherwise
            // the VAT added on top. All three VAT rows share this caption.
            var lbl = invoiceClient._PricesInclVat ? localization.Lookup("VatOfThis") : localization.Lookup("VatAmount");

            // Each VAT slot is emitted only when its code is non-null, carrying its own total,
            // rate and base. Slot order therefore decides row order.
            if (invoiceClient._Vat != null)
                checkList.Add(new SummationFields(lbl, invoiceClient._VatTotal, invoiceClient._Vat, invoiceClient._VatPct, invoiceClient._VatBase));
            if (invoiceClient._Vat2 != null)
                checkList.Add(new SummationFields(lbl, invoiceClient._VatTotal2, invoiceClient._Vat2, invoiceClient._VatPct2, invoiceClient._VatBase2));
            if (invoiceClient._Vat3 != null)
                checkList.Add(new SummationFields(lbl, invoiceClient._VatTotal3, invoiceClient._Vat3, invoiceClient._VatPct3, invoiceClient._VatBase3));
            // Withholding gets a plain row with no rate or base, and only when it is non-zero.
            var withHolding = invoiceClient._Withholding;
            if (withHolding != 0)
                checkList.Add(new SummationFields(localization.Lookup("Withholding"), withHolding));
            return checkList.ToArray();
        }

        public static string GetCountryName(DCAccount dcAccount, CompanyClient company)
        {
            // Returns the country name only when the account's country differs from the company's,
            // so a domestic account gets null and no country text.
            return dcAccount._Country != company._CountryId ? Torlatec.ClientTools.Util.UtilFunctions.CountryName(dcAccount._Country) : null;
        }
    }
}
