/*
 * Exposes general-ledger summary rows to the client as read-only tables that are not backed up.
 * GLTransSumClient serves per-date account totals, and GLTransDCSumClient serves VAT totals per
 * debtor, creditor or asset account. Each property either reads an underscore field inherited from
 * its base record or resolves a related record through ClientHelper, using the row's _CompanyId. A
 * row's own fields must therefore be filled before any lookup property is read. Two IComparer
 * classes give fixed orders for VAT-per-account rows and for GLTransDeletedClient rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torlatec.ClientTools.Util;
using Torlatec.Common;
using ZenmeTor.System;
using ZenmeTor.GeneralLedger;
using Torlatec.DataModel;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// The ClientTable flags forbid insert, update and delete, which fits every property in the
    /// class being get-only.
    /// </summary>
    [ClientTable(LabelKey = "AccountTotals", CanDelete = false, CanUpdate = false, CanInsert = false, Backup = false)]
    public class GLTransSumClient : GLTransSum
    {
        /// <summary>
        /// Date and Account are both marked Key, so a row is identified by the pair rather than by
        /// either field alone.
        /// </summary>
        [Display(Name = "Date", ResourceType = typeof(GLDailyJournalText))]
        [Key]
        public DateTime Date { get { return _Date; } }
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "Account", ResourceType = typeof(GLTableText))]
        [Key]
        public string Account { get { return _Account; } }
        [Display(Name = "AccountType", ResourceType = typeof(GLTableText))]
        [AppEnum(EnumName = "GLAccountTypes")]
        [JsonIgnore]
        public string AccountType { get {
                // Looks up the GLAccount for this company and account on every read; if no account
                // is found, AccountType is null instead of an enum name.
                var cache = ClientHelper.GetRef(_CompanyId, typeof(GLAccount), _Account) as GLAccount;
                return (cache != null) ? AppEnums.GLAccountTypes.ToString(cache._AccountType) : null;
            } 
        }
        [ForeignKey(ForeignKeyTable = typeof(GLDimType1))]
        public string Dimension1 { get { return _Dimension1; } }
        [ForeignKey(ForeignKeyTable = typeof(GLDimType2))]
        public string Dimension2 { get { return _Dimension2; } }
        [ForeignKey(ForeignKeyTable = typeof(GLDimType3))]
        public string Dimension3 { get { return _Dimension3; } }
        [ForeignKey(ForeignKeyTable = typeof(GLDimType4))]
        public string Dimension4 { get { return _Dimension4; } }
        [ForeignKey(ForeignKeyTable = typeof(GLDimType5))]
        public string Dimension5 { get { return _Dimension5; } }
        [Display(Name = "Amount", ResourceType = typeof(GLDailyJournalText))]
        public double Amount { get { return ((double)_Debit - (double)_Credit) / 100; } }
        [Display(Name = "Debit", ResourceType = typeof(GLDailyJournalText))]
        [JsonIgnore]
        public double Debit { get { return ((double)_Debit / 100); } }
        [Display(Name = "Credit", ResourceType = typeof(GLDailyJournalText))]
        [JsonIgnore]
        public double Credit { get { return ((double)_Credit / 100); } }

        [Display(Name = "Name", ResourceType = typeof(GLTableText))]
        [Torlatec.Common.NoSQL]
        [JsonIgnore]
        public string Name { get { return ClientHelper.GetName(_CompanyId, typeof(GLAccount), _Account); } }

        [Reporting]
        [JsonIgnore]
        public GLAccountClient RefAccount { get { return (GLAccountClient)ClientHelper.GetRefClient<GLAccountClient>(_CompanyId, typeof(GLAccount), _Account); } }
        [Reporting]
        [JsonIgnore]
        public GLDimType1Client RefDimension1 { get { return (GLDimType1Client)ClientHelper.GetRefClient<GLDimType1Client>(_CompanyId, typeof(GLDimType1), _Dimension1); } }
        [Reporting]
        [JsonIgnore]
        public GLDimType2Client RefDimension2 { get { return (GLDimType2Client)ClientHelper.GetRefClient<GLDimType2Client>(_CompanyId, typeof(GLDimType2), _Dimension2); } }
        [Reporting]
        [JsonIgnore]
        public GLDimType3Client RefDimension3 { get { return (GLDimType3Client)ClientHelper.GetRefClient<GLDimType3Client>(_CompanyId, typeof(GLDimType3), _Dimension3); } }
        [Reporting]
        [JsonIgnore]
        public GLDimType4Client RefDimension4 { get { return (GLDimType4Client)ClientHelper.GetRefClient<GLDimType4Client>(_CompanyId, typeof(GLDimType4), _Dimension4); } }
        [Reporting]
        [JsonIgnore]
        public GLDimType5Client RefDimension5 { get { return (GLDimType5Client)ClientHelper.GetRefClient<GLDimType5Client>(_CompanyId, typeof(GLDimType5), _Dimension5); } }
        [Reporting]
        [JsonIgnore]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(_CompanyId); } }
        [JsonIgnore]
        public object CalculatedFields { get { return this; } }
    }

    /// <summary>
    /// Orders GLTransDCSum rows by _DCAccount, then by _Vat, both with String.Compare, which places
    /// null before any string.
    /// </summary>
    public class GLTransDCSumCmp : IComparer
    {
        public int Compare(object _x, object _y)
        {
            // The casts throw InvalidCastException if the sorted list holds anything other than
            // GLTransDCSum.
            var x = (GLTransDCSum)_x;
            var y = (GLTransDCSum)_y;
            int diff = String.Compare(x._DCAccount, y._DCAccount);
            if (diff != 0)
                return diff;
             
            return String.Compare(x._Vat, y._Vat);
        }
    }

    [ClientTable(LabelKey = "VATprDC", CanDelete = false, CanUpdate = false, CanInsert = false, Backup = false)]
    public class GLTransDCSumClient : GLTransDCSum
    {
        /// <summary>
        /// These are the codes stored in _DCType; dcRec, Debtor, Creditor and AssetRef switch on
        /// them.
        /// </summary>
        const byte DebtorType = 1;
        const byte CreditorType = 2;
        const byte AssetType = 3;

        /// <summary>
        /// Backing field for dcRec, filled on the first lookup that returns a record.
        /// </summary>
        DCAccount _dcRec;

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "Account", ResourceType = typeof(GLTableText))]
        public string Account {get { return default(string); } }

        [Display(Name = "AccountType", ResourceType = typeof(GLTableText))]
        [AppEnum(EnumName = "GLAccountTypes")]
        public string AccountType { get { return default(string); } }

        [Display(Name = "Date", ResourceType = typeof(GLDailyJournalText))]
        public DateTime Date { get { return DateTime.MinValue; } }

        [Display(Name = "SourceAccount", ResourceType = typeof(GLDailyJournalText))]
        [Key]
        public string DCAccount { get { return _DCAccount; } }

        [Display(Name = "Reference", ResourceType = typeof(GLDailyJournalText))]
        [AppEnum(EnumName = "GLAccountType")]
        public string DCType { get { return AppEnums.GLAccountType.ToString(_DCType); } }

        private DCAccount dcRec
        {
            // Resolves the counterparty lazily: a _DCType equal to CreditorType looks in Creditor,
            // and every other value looks in Debtor. A null result is not kept, so a missing
            // record is looked up again on each read.
            get { return _dcRec ?? (_dcRec = ClientHelper.GetRef(_CompanyId, _DCType == CreditorType ? typeof(Torlatec.DataModel.Creditor) : typeof(Torlatec.DataModel.Debtor), _DCAccount) as DCAccount); }
        }

        [Display(Name = "AccountName", ResourceType = typeof(InvTransText))]
        [Torlatec.Common.NoSQL]
        [JsonIgnore]
        public string AccountName { get { return dcRec?._Name; } }

        [Display(Name = "Group", ResourceType = typeof(InvSumsText))]
        [Torlatec.Common.NoSQL]
        [JsonIgnore]
        public string Group { get { return dcRec?._Group; } }

        [Display(Name = "CompanyRegNo", ResourceType = typeof(DCAccountText))]
        [Torlatec.Common.NoSQL]
        [JsonIgnore]
        public string CompanyRegNo { get { return dcRec?._LegalIdent; } }

        [Display(Name = "Country", ResourceType = typeof(DCAccountText))]
        [Torlatec.Common.NoSQL]
        [JsonIgnore]
        public Torlatec.Common.CountryCode Country { get { return dcRec?._Country ?? Torlatec.Common.CountryCode.Unknown; } }

        [Display(Name = "CountryName", ResourceType = typeof(DCAccountText))]
        [JsonIgnore]
        public string CountryName { get { return UtilFunctions.CountryName(this.Country); } }

        [Display(Name = "VatZone", ResourceType = typeof(DCAccountText))]
        [AppEnum(EnumName = "VatZones")]
        [JsonIgnore]
        public string VatZone { get { return dcRec != null ? AppEnums.VatZones.ToString((int)dcRec._VatZone) : null; } }

        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "Vat", ResourceType = typeof(GLDailyJournalText))]
        [Key]
        public string Vat { get { return _Vat; } }

        [ForeignKey(ForeignKeyTable = typeof(GLVatType))]
        [Display(Name = "VatOperation", ResourceType = typeof(GLDailyJournalText))]
        [Key]
        [JsonIgnore]
        public string VatOperation { get { return _VatOperation; } }

        [Display(Name = "VatOperationName", ResourceType = typeof(GLVatText))]
        [Torlatec.Common.NoSQL]
        public string VatOperationName { get { return ClientHelper.GetName(_CompanyId, typeof(GLVatType), _VatOperation); } }

        [Display(Name = "VatAmount", ResourceType = typeof(GLDailyJournalText))]
        public double AmountVat { get { return _AmountVat; } }

        [Display(Name = "Amount", ResourceType = typeof(GLDailyJournalText))]
        [Torlatec.Common.NoSQL]
        public double Amount { get { return _Amount; } }

        [Display(Name = "Debit", ResourceType = typeof(GLDailyJournalText))]
        [Torlatec.Common.NoSQL]
        [JsonIgnore]
        public double Debit { get { return (_Amount > 0) ? _Amount : 0d; } }
        [Display(Name = "Credit", ResourceType = typeof(GLDailyJournalText))]
        [Torlatec.Common.NoSQL]
        [JsonIgnore]
        public double Credit { get { return (_Amount < 0) ? -_Amount : 0d; } }


        [Reporting]
        [JsonIgnore]
        public GLVatClient VatRef { get { return (GLVatClient)ClientHelper.GetRefClient<GLVatClient>(_CompanyId, typeof(GLVat), _Vat); } }

        [Reporting]
        [JsonIgnore]
        public DebtorClient Debtor { get { return (_DCType == DebtorType) ? (DebtorClient)ClientHelper.GetRefClient<DebtorClient>(_CompanyId, typeof(Debtor), _DCAccount) : null; } }
        [Reporting]
        [JsonIgnore]
        public CreditorClient Creditor { get { return (_DCType == CreditorType) ? (CreditorClient)ClientHelper.GetRefClient<CreditorClient>(_CompanyId, typeof(Creditor), _DCAccount) : null; } }
        [Reporting]
        [JsonIgnore]
        public FamClient AssetRef { get { return (_DCType == AssetType) ? (FamClient)ClientHelper.GetRefClient<FamClient>(_CompanyId, typeof(FAM), _DCAccount) : null; } }
        [Reporting]
        [JsonIgnore]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(_CompanyId); } }
        [JsonIgnore]
        public object CalculatedFields { get { return this; } }
        [ForeignKey(ForeignKeyTable = typeof(GLDimType1))]
        public string Dimension1 { get { return default(string); } }
        [ForeignKey(ForeignKeyTable = typeof(GLDimType2))]
        public string Dimension2 { get { return default(string); } }
        [ForeignKey(ForeignKeyTable = typeof(GLDimType3))]
        public string Dimension3 { get { return default(string); } }
        [ForeignKey(ForeignKeyTable = typeof(GLDimType4))]
        public string Dimension4 { get { return default(string); } }
        [ForeignKey(ForeignKeyTable = typeof(GLDimType5))]
        public string Dimension5 { get { return default(string); } }
    }

    /// <summary>
    /// Sorts deleted transactions with the newest _Time first, then ascending by journal posted id,
    /// voucher, voucher line, date and account.
    /// </summary>
    public class GLTransDeletedSort : IComparer
    {
        public int Compare(object _x, object _y)
        {
            var x = (GLTransDeletedClient)_x;
            var y = (GLTransDeletedClient)_y;

            // y is passed first here, which reverses the order; every later key passes x first and
            // sorts ascending.
            int diff = DateTime.Compare(y._Time, x._Time); // sort most recent on top
            if (diff != 0)
                return diff;

            // Integer subtraction gives the sign of the difference: ids 5 and 7 give -2, so x
            // comes first.
            diff = x._JournalPostedId - y._JournalPostedId;
            if (diff != 0)
                return diff;

            diff = x._Voucher - y._Voucher;
            if (diff != 0)
                return diff;

            diff = x._VoucherLine - y._VoucherLine;
            if (diff != 0)
                return diff;

            diff = DateTime.Compare(x._Date, y._Date);
            if (diff != 0)
                return diff;
            
            return String.Compare(x._Account, y._Account);
        }
    }
}
