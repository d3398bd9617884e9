/*
 * Holds VAT report lines together with the rules that order, stream and label them. VatReportLine
 * carries one row's account, VAT code, VAT operation and amounts, and packs its kind into a Flags
 * byte. saveFields and loadFields handle fields in the same order, resolving row ids through the
 * UnpackParm caches placed on the reader. CalcRate derives the effective rate from the VAT code,
 * while AccName, CalculatedVAT and Difference decide per row what the report shows. VatTotalsSort
 * groups lines by those flags before account and code, and VatAccountSort orders by account number
 * alone.
 */
using System.Collections.Generic;
using System;
using Torlatec.DataModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Compares key by key and returns the first nonzero difference: AccountIsVat, IsOffsetAccount,
    /// VatType, Order, AccountNumber, then VAT code presence, VAT operation and code text. When the
    /// earlier keys are equal, a line with Order 0 sorts before one with Order 1.
    /// </summary>
    public class VatTotalsSort : IComparer<VatReportLine>
    {
        public int Compare(VatReportLine x, VatReportLine y)
        {
            int diff;
            diff = x.AccountIsVat - y.AccountIsVat;
            if (diff != 0)
                return diff;
            diff = x.IsOffsetAccount- y.IsOffsetAccount;
            if (diff != 0)
                return diff;
            diff = x.VatType - y.VatType;
            if (diff != 0)
                return diff;
            diff = x.Order - y.Order;
            if (diff != 0)
                return diff;
            diff = string.Compare(x.AccountNumber, y.AccountNumber);
            if (diff != 0)
                return diff;
            // Lines with a VAT code come before lines without one. Two lines without a code
            // compare equal here, so _VatOperation is compared only when both lines have a code.
            if (x.Vat == null && y.Vat != null)
                return 1;
            if (x.Vat != null && y.Vat == null)
                return -1;
            if (x.Vat == null && y.Vat == null)
                return 0;
            diff = x._VatOperation - y._VatOperation;
            if (diff != 0)
                return diff;
            // Last tie-breaker: the VAT code text, compared by string.Compare under the current
            // culture.
            return string.Compare(x.Vat._Vat, y.Vat._Vat);
        }
    }

    /// <summary>
    /// Uses the account number alone, so lines sharing an account number compare equal.
    /// </summary>
    public class VatAccountSort : IComparer<VatReportLine>
    {
        public int Compare(VatReportLine x, VatReportLine y)
        {
            return string.Compare(x.AccountNumber, y.AccountNumber);
        }
    }

    public class VatReportText
    {
        /// <summary>
        /// Joins the two looked-up labels with " - " between them.
        /// </summary>
        public static string AccName { get { return string.Format("{0} - {1}", Localization.lookup("Account"), Localization.lookup("AccountName")); } }
        public static string Accumulated { get { return Localization.lookup("Accumulated"); } }
        /// <summary>
        /// The WithoutVAT label reads the "NoVATcode" key.
        /// </summary>
        public static string WithoutVAT { get { return Localization.lookup("NoVATcode"); } }
        public static string CalculatedVAT { get { return Localization.lookup("CalculatedVAT"); } }
        public static string PostedVAT { get { return Localization.lookup("PostedVAT"); } }
        public static string VatOperation { get { return Localization.lookup("VatOperation"); } }
        public static string Difference { get { return Localization.lookup("Difference"); } }
    }

    public class VatReportLine : TorlatecStreamableEntity
    {
        public GLAccount Account;
        public string AccountNumber;
        public string Text;
        public GLVat Vat;
        public DateTime FromDate;

        public double AmountWithVat;
        public double AmountWithout;
        /// <summary>
        /// These underscore-prefixed values back the read-only display properties below. CalcRate
        /// and loadFields write _Rate and _CalculatedVAT directly.
        /// </summary>
        public double _BaseVAT;
        public double _PostedVAT;
        public double _CalculatedVAT;
        public double _Rate;
        /// <summary>
        /// Bit layout behind the accessor properties below: 1 AccountIsVat, 2 hidden, 4 isvatotal,
        /// 8 IsOffsetAccount, 16 _setBaseText, 32 _setText, 64 VatType. saveFields writes it as a
        /// single byte, which holds all seven bits.
        /// </summary>
        int Flags;

        /// <summary>
        /// Row kind read by AccName, Accumulated and WithoutVAT: -1 heading, 0 account line, 1
        /// total. Any other value gets no name from AccName and shows zero amounts.
        /// </summary>
        public int Order;
        public byte _VatOperation;
        public string BaseVatText;
        public GLVatType VatOpr;
        public string helptext;

        /// <summary>
        /// Requires Vat to be set. Starts from the first-rate percentage at FromDate, scales it
        /// down for a partial exemption, then adds or subtracts the second rate depending on how
        /// the code books it. It adds to _CalculatedVAT rather than replacing it, so each call
        /// applies the second-rate amount again.
        /// </summary>
        public void CalcRate(bool RoundTo100)
        {
            _Rate = Vat.VatPct1(FromDate);
            // Partial exemption example: for a rate of 25 and _Exempt of 50, the result is 25 * 50
            // / (100 + 25 * 50 / 100) = 1250 / 112.5, about 11.11.
            if (Vat._Exempt != 0)
                _Rate = _Rate * (100 - Vat._Exempt) / (100 + _Rate * Vat._Exempt / 100);

            double rate2 = Vat.VatPct2(FromDate);
            if (rate2 != 0)
            {
                // The second-rate amount is computed on AmountWithVat using the Netto method.
                var calcVat = Vat.VatAmount2(AmountWithVat, FromDate, RoundTo100, GLVatCalculationMethod.Netto);
                // If the second rate is part of the gross, it is added to both the VAT and the
                // rate. If the code's account equals its rate-2 offset account, it is subtracted
                // from both. Otherwise the rate stays at the first-rate value and the second
                // amount is not used.
                if (Vat._Rate2PartOfBrutto)
                {
                    _CalculatedVAT += calcVat;
                    _Rate += rate2;
                }
                else if (Vat._Account == Vat._OffsetAccountRate2)
                {
                    _CalculatedVAT -= calcVat;
                    _Rate -= rate2;
                }
            }
        }

        /// <summary>
        /// AccountIsVat, IsOffsetAccount and VatType are single bits exposed as ints. Their setters
        /// clear the bit and then OR in the shifted value, so they expect only 0 or 1.
        /// </summary>
        public int AccountIsVat { get { return Flags & 1; } set { Flags &= ~1; Flags |= value; } }
        /// <summary>
        /// Each bool flag clears its bit and sets it again only when the value is true.
        /// </summary>
        public bool hidden { get { return (Flags & 2) != 0; } set { Flags &= ~2; if (value) Flags |= 2; } }
        public bool isvatotal { get { return (Flags & 4) != 0; } set { Flags &= ~4; if (value) Flags |= 4; } }
        public int IsOffsetAccount { get { return (Flags & 8) >> 3; } set { Flags &= ~8; Flags |= value << 3; } }
        public bool _setBaseText { get { return (Flags & 0x10) != 0; } set { Flags &= ~0x10; if (value) Flags |= 0x10; } }
        public bool _setText { get { return (Flags & 0x20) != 0; } set { Flags &= ~0x20; if (value) Flags |= 0x20; } }
        public int VatType { get { return (Flags & 64) >> 6; } set { Flags &= ~64; Flags |= value << 6; } }

        /// <summary>
        /// Reads fields in exactly the order saveFields writes them. Flags is read before the ids
        /// because _setText and _setBaseText decide whether looked-up codes fill Text and
        /// BaseVatText. An id of 0 means no reference was saved.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            bool noTextLoaded = true;
            Order = (int)r.readNum();
            Flags = r.readByte();

            // Ids resolve only when the reader's UnpackParm is a VatReportLine.UnpackParm. With
            // anything else parms is null, and Account, Vat and VatOpr stay null.
            var parms = r.UnpackParm as UnpackParm;
            int id = (int)r.readNum();
            if (id != 0)
            {
                // AccountNumber comes from the looked-up record's KeyStr. It is therefore set even
                // when that record is not a GLAccount and Account ends up null.
                var acc = parms?.Accounts.Get(id);
                {
                    AccountNumber = acc?.KeyStr;
                    Account = acc as GLAccount;
                }
            }

            id = (int)r.readNum();
            if (id != 0)
            {
                // A nonzero id counts as loaded even if the lookup fails, because saveFields wrote
                // Text only when both Vat and VatOpr were null.
                noTextLoaded = false;
                var vatCode = parms != null ? parms.Vats.Get(id) : null;
                if (vatCode != null && _setText)
                    Text = vatCode.KeyStr + ", " + vatCode.KeyName;
                Vat = vatCode as GLVat;
            }

            id = (int)r.readNum();
            if (id != 0)
            {
                noTextLoaded = false;
                var vatType = parms != null ? parms.VatTypes.Get(id) : null;
                if (vatType != null)
                {
                    // The operation code is the type's RowId, narrowed to a byte.
                    _VatOperation = (byte)vatType.RowId;
                    if (_setBaseText)
                        BaseVatText = vatType.KeyName;
                    if (_setText)
                        Text = vatType.KeyStr + ", " + vatType.KeyName;
                    VatOpr = vatType as GLVatType;
                }
            }

            // Only rows saved with neither a VAT code nor a VAT operation carry their own Text in
            // the stream.
            if (noTextLoaded)
                Text = r.readString();

            AmountWithVat = (double)Streaming.readMoney(r);
            AmountWithout = (double)Streaming.readMoney(r);
            _BaseVAT = (double)Streaming.readMoney(r);
            _PostedVAT = (double)Streaming.readMoney(r);
            _CalculatedVAT = (double)Streaming.readMoney(r);
            // The rate is stored as a whole number scaled by 10000, so 255000 becomes 25.5.
            // Precision is four decimal places.
            _Rate = r.readNum() / 10000d;
        }

        /// <summary>
        /// Must stay in step with loadFields: Order, the Flags byte, the account, VAT and operation
        /// ids (a 0 byte for each missing one), the optional Text, five money amounts and the
        /// scaled rate.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // Stays true until a VAT code or a VAT operation is written; Text is written only
            // while it is still true.
            bool vatOpFound_vatOpNotFound = true;
            w.writeNum(Order);
            w.write((byte)Flags);
            if (Account != null)
                w.writeNum(Account.RowId);
            else
                w.writeByte0();
            if (Vat != null)
            {
                w.writeNum(Vat.RowId);
                vatOpFound_vatOpNotFound = false;
            }
            else
                w.writeByte0();
            if (VatOpr != null)
            {
                vatOpFound_vatOpNotFound = false;
                w.writeNum(VatOpr.RowId);
            }
            else
                w.writeByte0();
            if (vatOpFound_vatOpNotFound)
                w.write(Text);
            Streaming.writeMoney(AmountWithVat, w);
            Streaming.writeMoney(AmountWithout, w);
            Streaming.writeMoney(_BaseVAT, w);
            Streaming.writeMoney(_PostedVAT, w);
            Streaming.writeMoney(_CalculatedVAT, w);
            // Scales the rate by 10000 into a long, so 12.5 is written as 125000.
            w.writeNum(NumberConvert.ToLong(_Rate * 10000d));
        }

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId()
        {
            return 634;
        }

        [Display(Name = "AccName", ResourceType = typeof(VatReportText))]
        public string AccName
        {
            // Explicit Text wins. Otherwise Order picks the name: -1 builds a heading from the
            // flags, 0 shows the account number and name plus the account's VAT code when one is
            // set, and 1 shows the Total label. Anything else yields null.
            get
            {
                if (Text != null)
                    return Text;
                else if (Order == -1)
                {
                    // VatType 0 selects the payable label; any other value selects the receivable
                    // label.
                    string AccountType = VatType == 0 ? Localization.lookup("AccountTypeSalesTaxPayable") : Localization.lookup("AccountTypeSalesTaxReceive");

                    // AccountIsVat 1 names the VAT accounts, adding the offset label when
                    // IsOffsetAccount is 1. Otherwise the heading is for accounts carrying VAT.
                    if (AccountIsVat == 1)
                    {
                        if (IsOffsetAccount == 1)
                        {
                            return string.Format("{0} : {1} ({2})", Localization.lookup("Accounts"), Localization.lookup("SalesTaxOffset"), AccountType);
                        }
                        return Localization.lookup("Accounts") + " : " + AccountType;
                    }
                    else
                        return Localization.lookup("AccountsWithVAT") + " : " + AccountType;
                }
                else if (Order == 0 && Account != null)
                {
                    if (Account._Vat != null)
                        return string.Format("{0} - {1} ({2})", AccountNumber, Account._Name, Account._Vat);
                    else
                        return AccountNumber + " - " + Account._Name;
                }
                else if (Order == 1)
                    return Localization.lookup("Total");

                return null;
            }
        }

        [Display(Name = "Accumulated", ResourceType = typeof(VatReportText))]
        public double Accumulated { get { return (((Order == 0 || Order == 1) && AmountWithVat != 0) ? AmountWithVat : 0); } }

        [Display(Name = "WithoutVAT", ResourceType = typeof(VatReportText))]
        public double WithoutVAT { get { return ((Order == 0 || Order == 1) && AmountWithout != 0) ? AmountWithout : 0; } }

        [Display(Name = "Vat", ResourceType = typeof(GLTableText))]
        public string VatCode { get { return Vat?._Vat; } }

        [Display(Name = "VatOperation", ResourceType = typeof(VatReportText))]
        public string VatOperation { get { return VatOpr?._Code; } }

        [Display(Name = "Rate", ResourceType = typeof(GLVatText)), Price(Mask = "0.0###")]
        public double Rate { get { return _Rate; } }

        [Display(Name = "PostedVAT", ResourceType = typeof(VatReportText))]
        public double PostedVAT { get { return _PostedVAT; } }

        [Display(Name = "CalculatedVAT", ResourceType = typeof(VatReportText))]
        public double CalculatedVAT
        {
            get
            {
                // Shown only on rows that are not VAT accounts and that either have a VAT code or
                // are totals, and only when any code present is not flagged _UsedSalesVat. A total
                // row with no code qualifies; a VAT account row always shows 0.
                if ((AccountIsVat == 0) && ((Vat != null || Order == 1) && (Vat == null || !Vat._UsedSalesVat)))
                    return _CalculatedVAT;
                else
                    return 0;
            }
        }

        [Display(Name = "Difference", ResourceType = typeof(VatReportText))]
        public double Difference
        {
            get
            {
                // Built on CalculatedVAT rather than the raw field, so rows that show 0 there also
                // show 0 here. The result is rounded to two decimals: a calculated 250.004 against
                // a posted 249.5 gives 0.5.
                if (Vat != null && !Vat._UsedSalesVat)
                {
                    double calcVat = CalculatedVAT;
                    if (calcVat != 0)
                        return Math.Round(calcVat - this._PostedVAT, 2);
                }
                return 0;
            }
        }

        /// <summary>
        /// Lookup caches for loadFields, which resolves account, VAT code and VAT type ids through
        /// Accounts, Vats and VatTypes. Set an instance as the reader's UnpackParm before loading.
        /// </summary>
        public class UnpackParm
        {
            public SQLCache Accounts;
            public SQLCache Vats;
            public SQLCache VatTypes;
        }
    }
}
