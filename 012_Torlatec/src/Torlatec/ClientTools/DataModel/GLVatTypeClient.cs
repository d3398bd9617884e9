/*
 * Two types live here. GLVatTypeClient exposes the inherited GLVatType fields of a VAT operation
 * as bindable properties whose setters store a field and then raise PropertyChanged; on the way
 * they convert the country code, the VAT type enum and fifteen sbyte positions. Its ClientTable
 * attribute turns off insert, update, delete and backup. VatSumOperationReport is a report row
 * holding a line number, an optional account, a VAT amount and base amounts. It writes and reads
 * itself through CustomWriter and CustomReader in one fixed field order. Its static SumArray folds
 * a list of rows into a numeric array by line number and then derives totals into fixed slots of
 * that array.
 */
using Torlatec.ClientTools.Util;
using Torlatec.Common;
using Torlatec.Common.Attributes;
using Torlatec.DataModel;
using System;
using System.Collections.Generic;
using Torlatec.Common.Utility;
using ZenmeTor.System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "VatType", CanDelete = false, CanInsert = false, CanUpdate = false, Backup = false)]
    public class GLVatTypeClient : GLVatType, INotifyPropertyChanged
    {
        /// <summary>
        /// Country, PrimaryKey and Code all carry Key, so together they identify a record. Country
        /// and CountryName both read _CountryId, so this setter raises notifications for both
        /// properties.
        /// </summary>
        [Display(Name = "Country", ResourceType = typeof(DCAccountText)), Key]
        public CountryCode Country { get { return (CountryCode)_CountryId; } set { _CountryId = (byte)value; NotifyPropertyChanged("Country"); NotifyPropertyChanged("CountryName"); } }

        /// <summary>
        /// The name is derived from _CountryId on each read. On set, UtilFunctions.SetCountry
        /// receives the text together with the current country, and its result is stored as a byte.
        /// Only CountryName is notified here.
        /// </summary>
        [Display(Name = "CountryName", ResourceType = typeof(DCAccountText))]
        public string CountryName { get { return UtilFunctions.CountryName((CountryCode)_CountryId); } set { _CountryId = (byte)UtilFunctions.SetCountry(value, (CountryCode)_CountryId); NotifyPropertyChanged("CountryName"); } }

        [Display(Name = "PrimaryKey", ResourceType = typeof(GLVatText)), Key]
        public byte PrimaryKey { get { return _RowNo; } set { _RowNo = value; NotifyPropertyChanged("PrimaryKey"); } }

        [StringLength(20), Display(Name = "Code", ResourceType = typeof(GLVatText)), Key, Required]
        public string Code
        {
            get { return _Code; }
            set { _Code = value; NotifyPropertyChanged("Code"); }
        }

        [StringLength(300), Display(Name = "Name", ResourceType = typeof(GLVatText))]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; NotifyPropertyChanged("Name"); }
        }

        [Display(Name = "Date", ResourceType = typeof(GLVatText))]
        public DateTime Date
        {
            get { return _Date; }
            set { _Date = value; NotifyPropertyChanged("Date"); }
        }

        [Display(Name = "Rate", ResourceType = typeof(GLVatText))]
        public double Pct1
        {
            get => _Pct1;
            set
            {
                _Pct1 = value;
                NotifyPropertyChanged("Pct1");
            }
        }

        [Display(Name = "Rate2", ResourceType = typeof(GLVatText))]
        public double Pct2
        {
            get => _Pct2;
            set
            {
                _Pct2 = value;
                NotifyPropertyChanged("Pct2");
            }
        }

        [AppEnum(EnumName = "GLVatTypes"), Display(Name = "VATtype", ResourceType = typeof(GLVatText))]
        public string VatType
        {
            // This uses the same mapping as GLVatClient.VatType: the integer value of GLVatSaleBuy
            // is a position in the GLVatTypes list, and null is ignored on set.
            get { return AppEnums.GLVatTypes.ToString((int)_VatType); }
            set
            {
                if (value == null)
                    return;
                _VatType = ((GLVatSaleBuy)AppEnums.GLVatTypes.IndexOf(value));
                NotifyPropertyChanged("VatType");
            }
        }

        [Display(Name = "No Offset Account")]
        public bool NoOffsetAccount { get { return _NoOffsetAccount; } set { _NoOffsetAccount = value; NotifyPropertyChanged("NoOffsetAccount"); } }

        [Display(Name = "Use Trans Account")]
        public bool UseTransAccount { get { return _UseTransAccount; } set { _UseTransAccount = value; NotifyPropertyChanged("UseTransAccount"); } }

        [Display(Name = "EUSaleWithoutVAT", ResourceType = typeof(GLVatText))]
        public bool EUSaleWithoutVAT { get { return _EUSaleWithoutVAT; } set { _EUSaleWithoutVAT = value; NotifyPropertyChanged("EUSaleWithoutVAT"); } }

        [Display(Name = "EUSalesService", ResourceType = typeof(GLVatText))]
        public bool EUSalesService { get { return _EUSalesService; } set { _EUSalesService = value; NotifyPropertyChanged("EUSalesService"); } }

        [Display(Name = "ModelBoxId", ResourceType = typeof(GLVatText))]
        public byte ModelBoxId
        {
            get => _ModelBoxId;
            set
            {
                _ModelBoxId = value;
                NotifyPropertyChanged("ModelBoxId");
            }
        }

        [Display(Name = "Position 1")]
        public int Position1 { get { return _Position1; } set { _Position1 = (sbyte)value; NotifyPropertyChanged("Position1"); } }

        [Display(Name = "Position 1.1")]
        public int Position2 { get { return _Position2; } set { _Position2 = (sbyte)value; NotifyPropertyChanged("Position2"); } }

        [Display(Name = "Position 1.2")]
        public int Position3 { get { return _Position3; } set { _Position3 = (sbyte)value; NotifyPropertyChanged("Position3"); } }

        [Display(Name = "Position 2")]
        public int Position4 { get { return _Position4; } set { _Position4 = (sbyte)value; NotifyPropertyChanged("Position4"); } }

        [Display(Name = "Position 2.1")]
        public int Position5 { get { return _Position5; } set { _Position5 = (sbyte)value; NotifyPropertyChanged("Position5"); } }

        [Display(Name = "Position 2.2")]
        public int Position6 { get { return _Position6; } set { _Position6 = (sbyte)value; NotifyPropertyChanged("Position6"); } }

        [Display(Name = "Position 3")]
        public int Position7 { get { return _Position7; } set { _Position7 = (sbyte)value; NotifyPropertyChanged("Position7"); } }

        [Display(Name = "Position 3.1")]
        public int Position8 { get { return _Position8; } set { _Position8 = (sbyte)value; NotifyPropertyChanged("Position8"); } }

        [Display(Name = "Position 3.2")]
        public int Position9 { get { return _Position9; } set { _Position9 = (sbyte)value; NotifyPropertyChanged("Position9"); } }

        [Display(Name = "Position 4")]
        public int Position10 { get { return _Position10; } set { _Position10 = (sbyte)value; NotifyPropertyChanged("Position10"); } }

        [Display(Name = "Position 4.1")]
        public int Position11 { get { return _Position11; } set { _Position11 = (sbyte)value; NotifyPropertyChanged("Position11"); } }

        [Display(Name = "Position 4.2")]
        public int Position12 { get { return _Position12; } set { _Position12 = (sbyte)value; NotifyPropertyChanged("Position12"); } }

        [Display(Name = "Position 5")]
        public int Position13 { get { return _Position13; } set { _Position13 = (sbyte)value; NotifyPropertyChanged("Position13"); } }

        [Display(Name = "Position 5.1")]
        public int Position14 { get { return _Position14; } set { _Position14 = (sbyte)value; NotifyPropertyChanged("Position14"); } }

        [Display(Name = "Position 5.2")]
        public int Position15 { get { return _Position15; } set { _Position15 = (sbyte)value; NotifyPropertyChanged("Position15"); } }

        [StringLength(20), Display(Name = "StandardVATCode", ResourceType = typeof(GLVatText))]
        public string StdCode { get { return _StdCode; } set { _StdCode = value; NotifyPropertyChanged("StdCode"); } }

        [StringLength(300), Display(Name = "StdName", ResourceType = typeof(GLVatText))]
        public string StdName { get { return _StdName; } set { _StdName = value; NotifyPropertyChanged("StdName"); } }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The event is raised only when a handler is attached, using the name passed in.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Returns the instance itself.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public CompanyClient CompanyRef { get => Global.CompanyRef(this.CompanyId); }

    }

    /// <summary>
    /// A row of a VAT sum report. _Line selects the slot SumArray writes to, Acc or _Text supplies
    /// the label, and the money fields hold the totals. The fields are public, so SumArray reads
    /// them directly; of the properties, only AmountBase and Amount raise notifications.
    /// </summary>
    public class VatSumOperationReport : INotifyPropertyChanged, Torlatec.Common.TorlatecStreamableEntity
    {
        public int _Line;
        /// <summary>
        /// Acc may be null. After loading from a stream, it is set only when the looked-up entry is
        /// a GLAccount.
        /// </summary>
        public GLAccount Acc;
        public string _Text;
        public double _Pct;
        public double _Amount;
        public double _AmountBase;
        /// <summary>
        /// _ExtraBase has no property of its own; it only shows up through the AmountBase getter.
        /// </summary>
        public double _ExtraBase;
        public string _TorlatecOperation;

        [Display(Name = "Record", ResourceType = typeof(GLVatText))]
        public int Line { get => _Line; }

        [Display(Name = "Text", ResourceType = typeof(GLVatText))]
        public string Text { get => _Text ?? (Acc?._SystemAccount > 0 ? AppEnums.SystemAccounts.ToString((int)Acc._SystemAccount) : Acc?._Name); }

        [Display(Name = "AmountBase", ResourceType = typeof(GLVatText))]
        public double AmountBase { get { return _AmountBase + _ExtraBase; } set { _AmountBase = value; NotifyPropertyChanged("AmountBase"); } }

        [Display(Name = "VATamount", ResourceType = typeof(GLVatText))]
        public double Amount { get { return _Amount; } set { _Amount = value; NotifyPropertyChanged("Amount"); } }

        [Display(Name = "Operation", ResourceType = typeof(GLVatText))]
        public string TorlatecOperation { get => _TorlatecOperation; }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Fields are read in exactly the order saveFields writes them: line, account id, amount,
        /// base, extra base. SavedWithVersion is not consulted.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            _Line = (int)r.readNum();
            int id = (int)r.readNum();
            // An id of 0 means no account was saved, and Acc and _Text are left as they were.
            if (id != 0)
            {
                // The id is resolved against the Accounts collection of the reader's
                // VatReportLine.UnpackParm. If UnpackParm is some other type, the lookup yields
                // null and neither Acc nor _Text changes.
                var acc = (r.UnpackParm as VatReportLine.UnpackParm)?.Accounts.Get(id);
                Acc = (acc as GLAccount);
                // An entry that is found but is not a GLAccount contributes its KeyName as the row
                // text.
                if (Acc == null)
                    _Text = acc?.KeyName;
            }
            _Amount = Streaming.readMoney(r);
            _AmountBase = Streaming.readMoney(r);
            _ExtraBase = Streaming.readMoney(r);
        }

        /// <summary>
        /// Only the account's RowId is written. _Text, _Pct and _TorlatecOperation are not streamed,
        /// so after loading, the text comes only from the account lookup.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_Line);
            // Without an account, writeByte0 fills the id position, and loadFields skips the
            // lookup when it reads 0 there.
            if (Acc != null)
                w.writeNum(Acc.RowId);
            else
                w.writeByte0();
            Streaming.writeMoney(_Amount, w);
            Streaming.writeMoney(_AmountBase, w);
            Streaming.writeMoney(_ExtraBase, w);
        }

        /// <summary>
        /// Reports version 1 whatever client API version is passed in.
        /// </summary>
        public int Version(int ClientAPIVersion) { return 1; }

        /// <summary>
        /// Returns a fixed class identifier for this streamable type.
        /// </summary>
        public int ClassId()
        {
            return 635;
        }

        /// <summary>
        /// Each row's rounded value is added into vatArray at the row's line index, and then totals
        /// are written into slots 30, 32 and 37. vatArray must have at least 38 entries, and
        /// OtherTaxName needs at least 7 when it is supplied. A null list leaves vatArray
        /// unchanged, and null rows are skipped.
        /// </summary>
        public static void SumArray(double[] vatArray, IList<VatSumOperationReport> sum, string[] OtherTaxName)
        {
            if (sum == null)
                return;

            double SpecialTaxSum = 0d;
            foreach (var rec in sum)
            {
                if (rec == null)
                    continue;
                int line = rec._Line;
                // Lines below 14 add their base amount and the rest add their VAT amount. Each
                // value is rounded to two decimals, then to a whole number with Math.Round's
                // default round-to-even rule: 10.496 becomes 10.5 and then 10, while 11.5 becomes
                // 12.
                if (line < 14)
                {
                    // Base
                    vatArray[line] += Math.Round(Math.Round(rec._AmountBase, 2));
                }
                else
                {
                    // Amount
                    var rowAmount = Math.Round(Math.Round(rec._Amount, 2));
                    if (line >= 14 && line <= 19 && OtherTaxName != null)
                    {
                        OtherTaxName[(line - 13)] = rec.Text;
                        vatArray[line] = rowAmount;
                        vatArray[31] += rowAmount;
                        SpecialTaxSum += rowAmount;
                    }
                    else
                        vatArray[line] += rowAmount;
                }
            }

            // Calculate Tax
            vatArray[32] = vatArray[33] + vatArray[34] + vatArray[35];
            vatArray[30] = (vatArray[32] - vatArray[31]);
            // Slot 37 subtracts slot 23 and this call's SpecialTaxSum, not slot 31. For example,
            // 33=100, 23=30, 34=20, 35=0 and SpecialTaxSum 15 give 100-30+20+0-15=75.
            vatArray[37] = (vatArray[33] - vatArray[23] + vatArray[34] + vatArray[35]) - SpecialTaxSum;
        }

    }
}
