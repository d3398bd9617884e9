/*
 * Builds binary requests for general-ledger balances, budget totals, transactions, bank lines and
 * VAT-code sums, sends them through the base class's Call, and unpacks the replies. Each request
 * starts with InitCall and a Guid, then writes its fields in a fixed order, so the order of the
 * writes is part of the protocol. Shared state is small: a closing sheet set with SetClosingSheet
 * adds its RowId to the general balance and transaction requests, and failures set _LastError.
 * Format then turns the flat FinancialBalance rows into one BalanceHeader per account, working out
 * sum accounts and calculation expressions.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;
using ZenmeTor.Service;

namespace ZenmeTor.GeneralLedger
{
    public class ReportAPI : BaseAPI
    {
        public ReportAPI(BaseAPI api) : base(api)
        {
        }
        public ReportAPI(Session session, Company CompanyEntity) : base(session, CompanyEntity)
        {
        }

        /// <summary>
        /// Optional closing sheet. When it is set, the core Generate and both GetTransactions
        /// overloads write its RowId. When it is null, they write a single zero byte in that slot.
        /// </summary>
        GLClosingSheet ClosingSheet;
        /// <summary>
        /// Replaces the closing sheet used by later requests. Passing null clears it. A non-null
        /// sheet is also passed to CheckCompany before any request uses it.
        /// </summary>
        public void SetClosingSheet(GLClosingSheet ClosingSheet)
        {
            this.ClosingSheet = ClosingSheet;
            if (ClosingSheet != null)
                CheckCompany(ClosingSheet);
        }
        #region Genereate

        /// <summary>
        /// Describes one dimension filter for streamDimParms: which dimension it is, which values
        /// to include, and whether results are split per value of that dimension.
        /// </summary>
        public class DimensionParameter
        {
            public readonly int DimensionNumber;
            /// <summary>
            /// Null means no value filter, and a zero byte is written in that case. Otherwise the
            /// count and every value are written as short ids.
            /// </summary>
            public IEnumerable<int> InValues;
            /// <summary>
            /// Sets the bit for this dimension in the detail mask that streamDimParms writes after
            /// the list.
            /// </summary>
            public bool DimDetails;

            public DimensionParameter(int DimensionNumber) { this.DimensionNumber = DimensionNumber; }
        }

        /// <summary>
        /// Writes the dimension filters as a list of entries ended by a zero byte, followed by a
        /// bitmask of the dimensions that want details. A null list gives only the terminator and a
        /// mask of 0.
        /// </summary>
        static void streamDimParms(CustomWriter w, List<DimensionParameter> DimParms)
        {
            var DimDetails = 0;
            if (DimParms != null)
            {
                foreach (var p in DimParms)
                {
                    // The dimension number is written as one byte, and a zero byte ends the list.
                    // So dimension numbers must be non-zero and fit in a byte.
                    w.write((byte) p.DimensionNumber);
                    // Dimension n maps to bit n-1. For example, details on dimensions 1 and 3 give
                    // 1 | 4 = 5. This is the same layout as the 0x1..0x10 masks built by the
                    // Dim1..Dim5 overloads.
                    if (p.DimDetails)
                        DimDetails |= (1 << (p.DimensionNumber-1));
                    var DimInValues = p.InValues;
                    if (DimInValues == null)
                        w.writeByte0();
                    else
                    {
                        // Both the count and the values are cast to short, so they must fit in its
                        // range or they are written truncated.
                        StreamingManager.writeShortId((short)DimInValues.Count(), w);
                        foreach (int ic in DimInValues)
                            StreamingManager.writeShortId((short)ic, w);
                    }
                }
            }
            // The terminator must come before the mask, because it is the only thing that marks
            // where the entry list stops.
            w.writeByte0();
            w.writeNum(DimDetails);
        }

        /// <summary>
        /// Quantity total request. It uses its own Guid but the same date, dimension and tail
        /// layout as GenerateTotal. OnlyJournal adds bit 4 to the flags byte, and the
        /// journal-posted bounds stay 0.
        /// </summary>
        public Task<FinancialBalance[]> GenerateTotalQty(List<int> Accounts, DateTime FromDate, DateTime ToDate, string Journal,
            List<DimensionParameter> DimParms, int ForCompanyId, bool OnlyJournal)
        {
            var w = InitCall(new Guid("394308B2-65B3-41E8-930D-41EC9A26BE14"));
            Streaming.writeSmallDate(FromDate, w);
            Streaming.writeSmallDate(ToDate, w);
            streamDimParms(w, DimParms);
            int flags = 0;
            // Bit 4 is the same bit the full GenerateTotal overload sets for OnlyJournal.
            if (OnlyJournal)
                flags |= 4;
            return Generate(w, Accounts, Journal, flags, ForCompanyId);
        }

        /// <summary>
        /// Totals for the period of a VAT report. No dimension filter and no journal are sent, the
        /// report's _MaxJournalPostedId is sent as the upper bound, and -1 is sent as the lower
        /// bound.
        /// </summary>
        public Task<FinancialBalance[]> GenerateTotal(List<int> Accounts, GLVatReported VatReported, bool PrevPeriod)
        {
            var w = InitCall(new Guid("0A37CF8D-4D44-4B2A-AF7D-3A45309F34D0"));
            Streaming.writeSmallDate(VatReported._FromDate, w);
            Streaming.writeSmallDate(VatReported._ToDate, w);
            streamDimParms(w, null);
            // NoPrimo is always set here, and PrevPeriod adds bit 8. For example, PrevPeriod true
            // gives 2 | 8 = 10, and false gives 2.
            var flags = PrevPeriod ? (NoPrimo | 8) : NoPrimo;
            return Generate(w, Accounts, null, flags, 0, VatReported._MaxJournalPostedId, -1);
        }

        /// <summary>
        /// These values feed the flags byte of Generate and, shifted left by one, the primo byte of
        /// GetTransactions. For example, NoPrimo becomes 4 there.
        /// </summary>
        public const int SimplePrimo = 0;
        public const int PrimoPrDimension = 1;
        public const int NoPrimo = 2;

        /// <summary>
        /// Convenience overload that sends OnlyJournal as false.
        /// </summary>
        public Task<FinancialBalance[]> GenerateTotal(List<int> Accounts, DateTime FromDate, DateTime ToDate, string Journal,
            List<DimensionParameter> DimParms, int ForCompanyId = 0, bool ExcludePrimo = false)
        {
            return GenerateTotal(Accounts, FromDate, ToDate, Journal, DimParms, ForCompanyId, ExcludePrimo, false);
        }

        public Task<FinancialBalance[]> GenerateTotal(List<int> Accounts, DateTime FromDate, DateTime ToDate, string Journal,
            List<DimensionParameter> DimParms, int ForCompanyId, bool ExcludePrimo, bool OnlyJournal)
        {
            return GenerateTotal(Accounts, FromDate, ToDate, Journal, DimParms, ForCompanyId, ExcludePrimo, OnlyJournal, 0, 0);
        }

        /// <summary>
        /// Full totals request. It writes dates and dimension filters, then hands off to the core
        /// Generate, which appends accounts, journal, flags, closing sheet, company and the
        /// journal-posted bounds. ExcludePrimo sets NoPrimo (2) and OnlyJournal sets 4, so both
        /// together give 6.
        /// </summary>
        public Task<FinancialBalance[]> GenerateTotal(List<int> Accounts, DateTime FromDate, DateTime ToDate, string Journal,
            List<DimensionParameter> DimParms, int ForCompanyId, bool ExcludePrimo, bool OnlyJournal, int MinJournalPostedId, int MaxJournalPostedId)
        {
            var w = InitCall(new Guid("0A37CF8D-4D44-4B2A-AF7D-3A45309F34D0"));
            Streaming.writeSmallDate(FromDate, w);
            Streaming.writeSmallDate(ToDate, w);
            streamDimParms(w, DimParms);
            var flags = ExcludePrimo ? NoPrimo : 0;
            if (OnlyJournal)
                flags |= 4;
            // Max is passed before Min because the core Generate declares MaxJournalPostedId
            // first. The wire order there is then Max followed by Min.
            return Generate(w, Accounts, Journal, flags, ForCompanyId, MaxJournalPostedId, MinJournalPostedId);
        }

        /// <summary>
        /// Fixed five-dimension form. A null DimN means no filter and is sent as -1, and each
        /// DimNDetails flag sets bit N-1 of the detail mask.
        /// </summary>
        public Task<FinancialBalance[]> GenerateTotal(List<int> Accounts, DateTime FromDate, DateTime ToDate, int? Dim1 = null, bool Dim1Details = false, int? Dim2 = null, bool Dim2Details = false, int? Dim3 = null, bool Dim3Details = false, int? Dim4 = null, bool Dim4Details = false, int? Dim5 = null, bool Dim5Details = false)
        {
            int dimDetails = Dim1Details ? 0x1 : 0x0;
            if (Dim2Details) dimDetails |= 0x02;
            if (Dim3Details) dimDetails |= 0x04;
            if (Dim4Details) dimDetails |= 0x08;
            if (Dim5Details) dimDetails |= 0x10;
            return Generate(Accounts, FromDate, ToDate, Dim1, Dim2, Dim3, Dim4, Dim5, dimDetails, null, false);
        }
        /// <summary>
        /// Same as the list form, but wraps a single account in a one-element list.
        /// </summary>
        public Task<FinancialBalance[]> GenerateTotal(int Account, DateTime FromDate, DateTime ToDate, int? Dim1 = null, bool Dim1Details = false, int? Dim2 = null, bool Dim2Details = false, int? Dim3 = null, bool Dim3Details = false, int? Dim4 = null, bool Dim4Details = false, int? Dim5 = null, bool Dim5Details = false)
        {
            int dimDetails = Dim1Details ? 0x1 : 0x0;
            if (Dim2Details) dimDetails |= 0x02;
            if (Dim3Details) dimDetails |= 0x04;
            if (Dim4Details) dimDetails |= 0x08;
            if (Dim5Details) dimDetails |= 0x10;
            List<int> accounts = new List<int>(1) { Account };
            return Generate(accounts, FromDate, ToDate, Dim1, Dim2, Dim3, Dim4, Dim5, dimDetails, null, false);
        }
        /// <summary>
        /// Passing null accounts makes the core Generate write a zero byte instead of an account
        /// list. AllJournals becomes flag 1, which also drops Journal.
        /// </summary>
        public Task<FinancialBalance[]> GenerateTotals(DateTime FromDate, DateTime ToDate, int? Dim1 = null, bool Dim1Details = false, int? Dim2 = null, bool Dim2Details = false, int? Dim3 = null, bool Dim3Details = false, int? Dim4 = null, bool Dim4Details = false, int? Dim5 = null, bool Dim5Details = false, string Journal = null, bool AllJournals = false)
        {
            int dimDetails = Dim1Details ? 0x1 : 0x0;
            if (Dim2Details) dimDetails |= 0x02;
            if (Dim3Details) dimDetails |= 0x04;
            if (Dim4Details) dimDetails |= 0x08;
            if (Dim5Details) dimDetails |= 0x10;
            return Generate(null, FromDate, ToDate, Dim1, Dim2, Dim3, Dim4, Dim5, dimDetails, Journal, AllJournals);
        }

        /// <summary>
        /// Request for fixed dimensions. Five dimension numbers are written with -1 for absent
        /// ones, followed by the detail mask, instead of the streamDimParms list.
        /// </summary>
        private Task<FinancialBalance[]> Generate(List<int> Accounts, DateTime FromDate, DateTime ToDate,
            int? Dim1, int? Dim2, int? Dim3, int? Dim4, int? Dim5, int DimDetails, string Journal, bool AllJournals)
        {
            var w = InitCall(new Guid("3FE1A0CA-9896-4EBE-916E-CDDCA2FF8CF3"));
            Streaming.writeSmallDate(FromDate, w);
            Streaming.writeSmallDate(ToDate, w);
            w.writeNum(Dim1 ?? -1);
            w.writeNum(Dim2 ?? -1);
            w.writeNum(Dim3 ?? -1);
            w.writeNum(Dim4 ?? -1);
            w.writeNum(Dim5 ?? -1);
            w.writeNum(DimDetails);

            // Flag 1 is the only flag this path sends, and it makes the core Generate write a null
            // journal.
            return Generate(w, Accounts, Journal, AllJournals ? 1 : 0, 0);
        }

        /// <summary>
        /// Appends the common tail of every balance request and turns the reply into
        /// FinancialBalance rows. The tail is the account list, journal, flags byte, closing sheet
        /// RowId, company id and the two journal-posted bounds.
        /// </summary>
        private Task<FinancialBalance[]> Generate(StreamingManagerReuse w, List<int> Accounts, string Journal, int flags, int ForCompanyId, 
            int MaxJournalPostedId = 0, int MinJournalPostedId = 0)
        {
            // A null list writes a single zero byte. A list writes its count followed by each
            // account id, so an empty list is sent as count 0.
            if (Accounts != null)
            {
                w.writeNum(Accounts.Count);
                foreach (var account in Accounts)
                    w.writeNum(account);
            }
            else
                w.writeByte0();
            // When flag 1 is set, the journal text is never sent even if the caller passed one.
            if ((flags & 1) != 0)
                Journal = null;
            w.write(Journal);
            w.write((byte)flags);
            // The closing sheet slot is either its RowId or a zero byte. This uses the shared
            // field, so the sheet set at call time is the one that is sent.
            if (ClosingSheet != null)
                w.writeNum(ClosingSheet.RowId);
            else
                w.writeByte0();
            w.writeNum(ForCompanyId);
            w.writeNum(MaxJournalPostedId);
            w.writeNum(MinJournalPostedId);

            // Created without RunContinuationsAsynchronously, so code awaiting this task may
            // continue on the thread that completes it.
            TaskCompletionSource<FinancialBalance[]> tcs = new TaskCompletionSource<FinancialBalance[]>();

            Call(w).ContinueWith((e) =>
            {
                // A failed call does not throw to the caller. It sets _LastError and completes
                // with null, so callers must check for a null result.
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                }
                else
                {
                    var ret = UnpackRes(e.Result);
                    tcs.TrySetResult(ret);
                }
            }).OnThrow(ex =>
            {
                // An exception raised inside the continuation is handled the same way: the task
                // completes with null and _LastError is set.
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });

            return tcs.Task;
        }

        /// <summary>
        /// Budget quantity sums, sent through the list-based budget request with IsQuantity true
        /// and company 0.
        /// </summary>
        public Task<FinancialBalance[]> GenerateBudgetSumQty(string Budget, DateTime FromDate, DateTime ToDate, List<DimensionParameter> DimParms)
        {
            return GenerateBudgetTotals(Budget, FromDate, ToDate, DimParms, true, 0);
        }

        public Task<FinancialBalance[]> GenerateBudgetTotals(string Budget, DateTime FromDate, DateTime ToDate,
            List<DimensionParameter> DimParms)
        {
            return GenerateBudgetTotals(Budget, FromDate, ToDate, DimParms, false, 0);
        }

        public Task<FinancialBalance[]> GenerateBudgetTotals(string Budget, DateTime FromDate, DateTime ToDate,
            List<DimensionParameter> DimParms, bool IsQuantity)
        {
            return GenerateBudgetTotals(Budget, FromDate, ToDate, DimParms, IsQuantity, 0);
        }

        /// <summary>
        /// Budget totals request. It writes the dates, the budget name and the dimension filter
        /// list, then hands off to the core GenerateBud with no account list.
        /// </summary>
        public Task<FinancialBalance[]> GenerateBudgetTotals(string Budget, DateTime FromDate, DateTime ToDate,
            List<DimensionParameter> DimParms, bool IsQuantity, int ForCompany)
        {
            var w = InitCall(new Guid("3B37CF8D-3D33-4B2A-AF1D-2A45299F32C1"));
            Streaming.writeSmallDate(FromDate, w);
            Streaming.writeSmallDate(ToDate, w);
            // In this request the budget name comes after the two dates and before the dimension
            // list.
            Streaming.writeString(Budget, w);
            streamDimParms(w, DimParms);
            return GenerateBud(w, null, IsQuantity, ForCompany);
        }

        /// <summary>
        /// Fixed five-dimension budget form. Absent dimensions are sent as -1, and the detail flags
        /// map to bits 0x1..0x10 as in GenerateTotal.
        /// </summary>
        public Task<FinancialBalance[]> GenerateBudgetTotal(string Budget, List<int> Accounts, DateTime FromDate, DateTime ToDate, 
            int? Dim1 = null, bool Dim1Details = false, int? Dim2 = null, bool Dim2Details = false, int? Dim3 = null, bool Dim3Details = false, int? Dim4 = null, bool Dim4Details = false, int? Dim5 = null, bool Dim5Details = false)
        {
            int dimDetails = Dim1Details ? 0x1 : 0x0;
            if (Dim2Details) dimDetails |= 0x02;
            if (Dim3Details) dimDetails |= 0x04;
            if (Dim4Details) dimDetails |= 0x08;
            if (Dim5Details) dimDetails |= 0x10;
            return GenerateBud(Budget, Accounts, FromDate, ToDate, Dim1, Dim2, Dim3, Dim4, Dim5, dimDetails);
        }
        public Task<FinancialBalance[]> GenerateBudgetTotal(string Budget, int Account, DateTime FromDate, DateTime ToDate, int? Dim1 = null, bool Dim1Details = false, int? Dim2 = null, bool Dim2Details = false, int? Dim3 = null, bool Dim3Details = false, int? Dim4 = null, bool Dim4Details = false, int? Dim5 = null, bool Dim5Details = false)
        {
            int dimDetails = Dim1Details ? 0x1 : 0x0;
            if (Dim2Details) dimDetails |= 0x02;
            if (Dim3Details) dimDetails |= 0x04;
            if (Dim4Details) dimDetails |= 0x08;
            if (Dim5Details) dimDetails |= 0x10;
            List<int> accounts = new List<int>(1) { Account };
            return GenerateBud(Budget, accounts, FromDate, ToDate, Dim1, Dim2, Dim3, Dim4, Dim5, dimDetails);
        }

        public Task<FinancialBalance[]> GenerateBudgetTotals(string Budget, DateTime FromDate, DateTime ToDate, int? Dim1 = null, bool Dim1Details = false, int? Dim2 = null, bool Dim2Details = false, int? Dim3 = null, bool Dim3Details = false, int? Dim4 = null, bool Dim4Details = false, int? Dim5 = null, bool Dim5Details = false, string Journal = null, bool AllJournals = false)
        {
            int dimDetails = Dim1Details ? 0x1 : 0x0;
            if (Dim2Details) dimDetails |= 0x02;
            if (Dim3Details) dimDetails |= 0x04;
            if (Dim4Details) dimDetails |= 0x08;
            if (Dim5Details) dimDetails |= 0x10;
            return GenerateBud(Budget, null, FromDate, ToDate, Dim1, Dim2, Dim3, Dim4, Dim5, dimDetails);
        }
        /// <summary>
        /// Fixed-dimension budget request. It writes dates, the budget name, five dimension numbers
        /// and the detail mask, then sends quantity false and company 0.
        /// </summary>
        private Task<FinancialBalance[]> GenerateBud(string Budget, List<int> Accounts, DateTime FromDate, DateTime ToDate,
            int? Dim1, int? Dim2, int? Dim3, int? Dim4, int? Dim5, int DimDetails)
        {
            var w = InitCall(new Guid("79FAF71A-2D8C-48BF-A3F5-0B8F2DF61662"));
            Streaming.writeSmallDate(FromDate, w);
            Streaming.writeSmallDate(ToDate, w);
            w.write(Budget);
            w.writeNum(Dim1 ?? -1);
            w.writeNum(Dim2 ?? -1);
            w.writeNum(Dim3 ?? -1);
            w.writeNum(Dim4 ?? -1);
            w.writeNum(Dim5 ?? -1);
            w.writeNum(DimDetails);

            return GenerateBud(w, Accounts, false, 0);
        }

        /// <summary>
        /// Appends the account list (or a zero byte for all accounts), the quantity flag and the
        /// company id, then runs the call.
        /// </summary>
        private Task<FinancialBalance[]> GenerateBud(StreamingManagerReuse w, List<int> Accounts, bool IsQty, int ForCompany = 0)
        {
            if (Accounts != null)
            {
                w.writeNum(Accounts.Count);
                foreach (var account in Accounts)
                    w.writeNum(account);
            }
            else
                w.writeByte0();
            w.write(IsQty);
            w.writeNum(ForCompany);

            // Unlike the balance path, failures here complete the task with the exception, so
            // awaiting callers see it thrown, and _LastError is set as well.
            var tcs = new TaskCompletionSource<FinancialBalance[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(w).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                }
                else
                {
                    var ret = UnpackRes(e.Result);
                    tcs.TrySetResult(ret);
                }
            }).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });

            return tcs.Task;
        }

        /// <summary>
        /// Adds one debit and credit pair into a dictionary keyed by SumId plus the dimension
        /// array. It reuses a probe object to avoid allocating on every lookup. The caller passes
        /// back the object this method returns.
        /// </summary>
        private static SumField UpdateSum(Dictionary<SumField, SumField> sumMethod, int SaveIndex, int[] Dimensions, long Debit, long Credit, SumField key)
        {
            // A null probe means the previous probe was stored in the dictionary, so a new one is
            // needed.
            if (key == null)
                key = new SumField();
            key.SumId = SaveIndex;
            key.Dimensions = Dimensions;
            // On a hit, the amounts are added to the stored entry and the probe is returned for
            // the next lookup.
            if (sumMethod.TryGetValue(key, out var found))
            {
                found._Debit += Debit;
                found._Credit += Credit;
            }
            else
            {
                key._Debit = Debit;
                key._Credit = Credit;
                // On a miss, the probe itself becomes the stored entry, so it cannot be reused.
                // Returning null tells the caller that an insert happened.
                sumMethod.Add(key, key);
                key = null;
            }
            return key;
        }

        /// <summary>
        /// Merges balance rows with the cached account list into one BalanceHeader per account, in
        /// account order. Sum accounts gather the rows of the accounts in their range, and
        /// calculation expressions are evaluated once per distinct dimension set. Rows with a
        /// SaveTotalInIndex are also collected into shared totals that the expressions can read.
        /// </summary>
        public BalanceHeader[] Format(FinancialBalance[] Numbers, SQLCache accounts)
        {

#pragma warning disable CS0219 // Variable is assigned but its value is never used
            var CompEnt = this.CompanyEntity;
#pragma warning restore CS0219 // Variable is assigned but its value is never used
            // The account array from the cache. Its order decides the order of the returned
            // headers.
            GLAccount[] numAccounts = (GLAccount[])accounts.GetKeyStrRecords;
            List<GLAccount> Added = null;
            int index, accountlen, numlen = Numbers.Length;
            accountlen = numAccounts.Length;
            var Mapping = new Dictionary<int, BalanceHeader>();
            // since the returned array does not contain the matching accounts, we need to add all accounts to the accounts, also the empty ones
            for (int i = 0; i < numlen; i++)
            {
                var num = Numbers[i];
                // Groups the rows by AccountRowId, so an account with several dimension rows gets
                // one header holding all of them.
                if (!Mapping.TryGetValue(num.AccountRowId, out var acc))
                {
                    acc = new BalanceHeader();
                    acc.SumOfDimensions = new List<FinancialBalance>();
                    // A row that carries its own account number gets a new GLAccount with that
                    // number and name and type 3. The account is added to the list so it appears
                    // in the output.
                    if (num._AccountNumber != null)
                    {
                        acc.Account = new GLAccount() { _Account = num._AccountNumber, _Name = num._Name, _AccountType = 3 };
                        if (Added == null)
                            Added = new List<GLAccount>();
                        Added.Add(acc.Account);
                    }
                    Mapping.Add(num.AccountRowId, acc);
                }
                acc.SumOfDimensions.Add(num);

            }
            // Added accounts are appended after the cached ones, and the combined array is sorted
            // by account number, case-insensitive in the current culture. accountlen grows by the
            // number added.
            if (Added != null)
            {
                var all = new GLAccount[Added.Count + accountlen];
                Array.Copy(numAccounts, all, accountlen);
                foreach (var acc in Added)
                    all[accountlen++] = acc;
                Added = null;
                Array.Sort<GLAccount>(all, new sortAc());
                numAccounts = all;
            }

            // balans[i] always belongs to numAccounts[i]. The later passes rely on this index
            // match.
            var balans = new BalanceHeader[accountlen];
            var sumForAll = new Dictionary<SumField, SumField>();
            SumField keyFind = null;
            for (index = 0; index < accountlen; index++)
            {
                var fa = numAccounts[index];
                if (!Mapping.TryGetValue(fa.RowId, out var ba))
                {
                    // An account with no rows still gets an empty header, so every account appears
                    // in the output.
                    ba = new BalanceHeader();
                }
                else
                {
                    // A non-zero SaveTotalInIndex copies every dimension row of the account into
                    // sumForAll under that index, where expressions can read it later.
                    var saveSumIndexInAll = fa.SaveTotalInIndex;
                    if (saveSumIndexInAll != 0)
                    {
                        foreach (var sub in ba.SumOfDimensions)
                            keyFind = UpdateSum(sumForAll, saveSumIndexInAll, sub.Dimensions, sub._Debit, sub._Credit, keyFind);
                    }
                }
                ba.Account = fa;
                balans[index] = ba;
            }
            Mapping = null;

            for (index = 0; index < accountlen; index++)
            {
                var fa = numAccounts[index];
                // Only accounts with SumInfo, of type Sum or with a raw type of 0, are summed in
                // this pass.
                if (fa.SumInfo == null)
                    continue;
                if (fa.AccountTypeEnum == GLAccountTypes.Sum || (byte)fa.AccountTypeEnum == 0)
                {
                    // The range comes from the account's SumInfo. A null range skips the account
                    // completely, and its _CurBalance is left unchanged.
                    var accRange = Torlatec.DataModel.AccountSum.Generate(fa);
                    if (accRange != null)
                    {
                        // update "column" balance
                        long curBal = 0;
                        var ba = balans[index];

                        // The sum account's own rows count first: they are added to curBal and
                        // merged per dimension set with SumId 0.
                        if (ba.SumOfDimensions != null)
                        {
                            if (ba.SumOfAccounts == null)
                                ba.SumOfAccounts = new Dictionary<SumField, SumField>();
                            var calcMethod = ba.SumOfAccounts;
                            foreach (FinancialBalance sub in ba.SumOfDimensions)
                            {
                                curBal += sub._Debit - sub._Credit;
                                keyFind = UpdateSum(calcMethod, 0, sub.Dimensions, sub._Debit, sub._Credit, keyFind);
                            }
                        }

                        // Scans every account in the array, not only the neighbours, so a range
                        // can pick up accounts anywhere in the list.
                        for (var i2 = 0; i2 < accountlen; i2++)
                        {
                            var row = numAccounts[i2];
                            var accountType = row.AccountTypeEnum;
                            // Accounts whose type compares at or below CalculationExpression are
                            // never added to a sum.
                            if (accountType <= GLAccountTypes.CalculationExpression)
                                continue;
                            if (Torlatec.DataModel.AccountSum.IsIncluded(accRange, row._Account))
                            {
                                var inner = balans[i2];
                                if (inner.SumOfDimensions != null)
                                {
                                    if (ba.SumOfAccounts == null)
                                        ba.SumOfAccounts = new Dictionary<SumField, SumField>();
                                    var calcMethod = ba.SumOfAccounts;
                                    foreach (FinancialBalance sub in inner.SumOfDimensions)
                                    {
                                        keyFind = UpdateSum(calcMethod, 0, sub.Dimensions, sub._Debit, sub._Credit, keyFind);
                                    }
                                }
                                // The balance adds the row's _CurBalance as it is at this moment,
                                // while the per-dimension totals come from that row's
                                // SumOfDimensions.
                                curBal += row._CurBalance;
                            }
                        }
                        // Writes the computed balance back onto the account object, so it is
                        // visible to anyone holding that object, including the expression context.
                        fa._CurBalance = curBal;
                        int saveSumIndexInAll = fa.SaveTotalInIndex;
                        // The per-dimension totals of the sum account are also stored in sumForAll
                        // under its SaveTotalInIndex, if it has one.
                        if (saveSumIndexInAll != 0 && ba.SumOfAccounts != null)
                        {
                            foreach (var sub in ba.SumOfAccounts)
                                keyFind = UpdateSum(sumForAll, saveSumIndexInAll, sub.Key.Dimensions, sub.Value._Debit, sub.Value._Credit, keyFind);
                        }
                    }
                }
            }

            // The expression context sees the shared totals, the account cache and the headers
            // built so far. SetDimension on its functions selects which dimension set they read.
            var expEnv = new BalanceSumContext(sumForAll, accounts, balans);
            var ps = new Torlatec.Script.parser(expEnv);
            for (index = 0; index < accountlen; index++)
            {
                var fa = numAccounts[index];
                if (fa.AccountTypeEnum == GLAccountTypes.CalculationExpression)
                {
                    var ba = balans[index];
                    ba.SumOfAccounts = new Dictionary<SumField, SumField>();
                    // SumInfo holds the expression text here. If parsing gives null, the account
                    // is left with an empty SumOfAccounts.
                    var calc = ps.parse(fa.SumInfo, Torlatec.Script.ValueType.Double);
                    if (calc != null)
                    {
                        bool retry;
                        // Dimension sets already evaluated for this account. sumForAll has one
                        // entry per SumId and dimension set, so the same set can appear several
                        // times.
                        var usedDimensions = new List<int[]>();
                        do
                        {
                            retry = false;
                            foreach (var elem in sumForAll)
                            {
                                var key = elem.Value;
                                // Marks entries with index+1 so that, after a restart, entries
                                // already handled for this account are skipped.
                                if (key.ProcessedBy == index + 1)
                                    continue;
                                key.ProcessedBy = index + 1;
                                var dims = elem.Key.Dimensions;
                                if (usedDimensions.Where(rec => BalanceHeader.DimensionsEqual(rec, dims)).Any())
                                    continue;
                                // A null dimension array is evaluated as five zeros.
                                if (dims == null)
                                    dims = new int[5];
                                usedDimensions.Add(dims);
                                expEnv.SumFunction.SetDimension(dims);
                                expEnv.AccountFunction.SetDimension(dims);
                                // One evaluation per distinct dimension set. A percentage account
                                // scales the result by 100 before it is rounded to a long.
                                var value = Convert.ToDouble(calc.Value());
                                if (fa._Percentage)
                                    value *= 100;
                                var sum = NumberConvert.ToLong(value);
                                long debit, credit;
                                // Positive results become debit and all others become credit. For
                                // example, -1250 gives debit 0 and credit 1250, and 0 gives 0 and
                                // 0.
                                if (sum > 0)
                                {
                                    debit = sum;
                                    credit = 0;
                                }
                                else
                                {
                                    debit = 0;
                                    credit = -sum;
                                }

                                keyFind = UpdateSum(ba.SumOfAccounts, 0, dims, debit, credit, keyFind);

                                var saveTo = fa.SaveTotalInIndex;
                                if (saveTo != 0)
                                {
                                    keyFind = UpdateSum(sumForAll, saveTo, dims, debit, credit, keyFind);
                                    // A null probe means a new entry was added to sumForAll while
                                    // it was being enumerated. The foreach cannot continue, so the
                                    // loop starts again and ProcessedBy skips the entries already
                                    // done.
                                    if (keyFind == null)
                                    {
                                        retry = true;
                                        break;// the insert invalidated the current itterator
                                    }
                                }
                            }
                        } while (retry);
                    }
                }
            }

            // create FinancialBalance from SumDimensions and sum the different dimensions
            for (index = 0; index < accountlen; index++)
            {
                // Final pass for sum and calculation accounts: it folds SumOfAccounts into
                // SumOfDimensions, keeping only the dimensions the account uses.
                var ba = numAccounts[index];
                if (ba.AccountTypeEnum != GLAccountTypes.CalculationExpression && ba.AccountTypeEnum != GLAccountTypes.Sum)
                    continue;
                var bal = balans[index];
                if (bal.SumOfAccounts == null)
                    continue;
                // _DimUsed is a bitmask. Bit k keeps dimension slot k, and the other slots are
                // ignored when matching and copying.
                int usedDim = ba._DimUsed;
                var dims = new List<FinancialBalance>(bal.SumOfAccounts.Count);
                foreach (var elem in bal.SumOfAccounts)
                {
                    var sumtDim = elem.Key.Dimensions;
                    FinancialBalance newBalance = null;
                    foreach (var dim in dims)
                    {
                        // Entries that agree on the used dimensions go into the same balance. This
                        // is a linear search, so the cost grows with the square of the number of
                        // distinct sets.
                        if (BalanceHeader.DimensionsEqual(dim.Dimensions, sumtDim, usedDim))
                        {
                            newBalance = dim;
                            break;
                        }
                    }
                    if (newBalance == null)
                    {
                        newBalance = new FinancialBalance();
                        // Copies only the used, non-zero slots. For example, mask 5 (bits 0 and 2)
                        // with dimensions {4,7,9,0,0} gives {4,0,9,0,0}. If no slot is copied,
                        // Dimensions stays null.
                        if (sumtDim != null)
                        {
                            int[] copyTo = null;
                            var idx = 5;
                            while (--idx >= 0)
                            {
                                if ((usedDim & (1 << idx)) != 0)
                                {
                                    var dm = sumtDim[idx];
                                    if (dm != 0)
                                    {
                                        if (copyTo == null)
                                        {
                                            copyTo = new int[5];
                                            newBalance.Dimensions = copyTo;
                                        }
                                        copyTo[idx] = dm;
                                    }
                                }
                            }
                        }
                        dims.Add(newBalance);
                    }
                    var sumval = elem.Value;
                    newBalance._Debit += sumval._Debit;
                    newBalance._Credit += sumval._Credit;
                }
                bal.SumOfDimensions = dims;
                // The temporary dictionary is dropped, so only SumOfDimensions remains on the
                // returned headers.
                bal.SumOfAccounts = null;
            }

            return balans;
        }

        /// <summary>
        /// Maps the bool to primo code 1 or 0.
        /// </summary>
        public Task<GLTrans[]> GetTransactions(GLTrans ObjectType, string Journal, string AccountFrom, string AccountTo, DateTime FromDate, DateTime ToDate, 
            List<DimensionParameter> DimParms, bool PrimoPrDimension)
        {
            return GetTransactions(ObjectType, Journal, AccountFrom, AccountTo, FromDate, ToDate, DimParms, PrimoPrDimension ? 1 : 0);
        }

        /// <summary>
        /// Transaction request using the dimension filter list. The account slot, journal, optional
        /// account range, primo code and closing sheet are written in that order after the dates
        /// and dimensions.
        /// </summary>
        public Task<GLTrans[]> GetTransactions(GLTrans ObjectType, string Journal, string AccountFrom, string AccountTo, DateTime FromDate, DateTime ToDate, 
            List<DimensionParameter> DimParms, int PrimoCode = 0)
        {
            var w = InitCall(new Guid("6821DD11-1AB9-4184-A41A-D1C462F55AD7"));

            // A single non-null account goes in the leading slot. In every other case, including
            // two nulls, a zero byte goes there and both bounds are written after the journal.
            bool WriteAccountExplicit = false;
            if (AccountFrom == AccountTo && AccountFrom != null)
                w.write(AccountFrom); // old format/api where single account can be specified.
            else
            {
                WriteAccountExplicit = true;
                w.writeByte0(); // no account, All
            }
            Streaming.writeSmallDate(FromDate, w);
            Streaming.writeSmallDate(ToDate, w);
            streamDimParms(w, DimParms);
            w.write(Journal);
            if (WriteAccountExplicit)
            {
                w.write(AccountFrom);
                w.write(AccountTo);
            }
            w.writeByte0(); // no dimuniq
            // The primo code is shifted left by one. For example, PrimoPrDimension (1) is sent as
            // 2 and NoPrimo (2) as 4.
            w.write((byte)((PrimoCode<<1)));
            // With a closing sheet, its RowId and a zero byte are written. Without one, only a
            // single zero byte is written.
            if (ClosingSheet != null)
            {
                w.writeNum(ClosingSheet.RowId);
                w.writeByte0(); // BalanceSheet only = false
            }
            else
                w.writeByte0(); // BalanceSheet only = false

            return CallTrans(w, ObjectType);
        }

        /// <summary>
        /// Transaction request with fixed dimensions. Absent dimensions are sent as -1, and
        /// AllJournals both clears Journal and is written as a bool after the dimuniq byte.
        /// </summary>
        public Task<GLTrans[]> GetTransactions(GLTrans ObjectType, string Journal, bool AllJournals, string AccountFrom, string AccountTo,
            DateTime FromDate, DateTime ToDate, int? Dim1, int? Dim2, int? Dim3, int? Dim4, int? Dim5)
        {
            var w = InitCall(new Guid("64DD5D77-0994-4F11-8DA8-2CE0F69D1886"));

            bool WriteAccountExplicit = false;
            if (AccountFrom == AccountTo && AccountFrom != null)
                w.write(AccountFrom); // old format/api where single account can be specified.
            else
            {
                WriteAccountExplicit = true;
                w.writeByte0(); // no account, All
            }
            Streaming.writeSmallDate(FromDate, w);
            Streaming.writeSmallDate(ToDate, w);
            w.writeNum(Dim1 ?? -1);
            w.writeNum(Dim2 ?? -1);
            w.writeNum(Dim3 ?? -1);
            w.writeNum(Dim4 ?? -1);
            w.writeNum(Dim5 ?? -1);
            if (AllJournals)
                Journal = null;
            w.write(Journal);
            if (WriteAccountExplicit)
            {
                w.write(AccountFrom);
                w.write(AccountTo);
            }
            w.writeByte0(); // no dimuniq
            w.write(AllJournals);
            if (ClosingSheet != null)
            {
                w.writeNum(ClosingSheet.RowId);
                w.writeByte0(); // BalanceSheet only = false
            }
            else
                w.writeByte0(); // BalanceSheet only = false

            return CallTrans(w, ObjectType);
        }

        /// <summary>
        /// Runs a transaction call and unpacks the reply using ObjectType as the record prototype.
        /// A failure completes with null and sets _LastError.
        /// </summary>
        private Task<GLTrans[]> CallTrans(StreamingManagerReuse cs, GLTrans ObjectType)
        {
            TaskCompletionSource<GLTrans[]> tcs = new TaskCompletionSource<GLTrans[]>(TaskCreationOptions.RunContinuationsAsynchronously);

            Call(cs).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                }
                else
                {
                    var records = (GLTrans[])UnpackCompression(ObjectType, e.Result);
                    // Results with more than one record are sorted with GLTransDateSort before
                    // they are returned.
                    if (records != null && records.Length > 1)
                        Array.Sort(records, new GLTransDateSort());
                    tcs.TrySetResult(records);
                }
            }).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });

            return tcs.Task;
        }

        /// <summary>
        /// Defaults LookAhead to true.
        /// </summary>
        public Task<GLTrans[]> GetBank(GLTrans ObjectType, string Account, DateTime FromDate, DateTime ToDate, bool LookForMatch = false)
        {
            return GetBank(ObjectType, Account, FromDate, ToDate, LookForMatch, true);
        }

        public Task<GLTrans[]> GetBank(GLTrans ObjectType, string Account, DateTime FromDate, DateTime ToDate, bool LookForMatch, bool LookAhead)
        {
            // Uses the same Guid as the fixed-dimension GetTransactions but writes its own field
            // sequence: account, dates, five -1 dimensions and three flag bytes.
            var w = InitCall(new Guid("64DD5D77-0994-4F11-8DA8-2CE0F69D1886"));
            w.write(Account);
            Streaming.writeSmallDate(FromDate, w);
            Streaming.writeSmallDate(ToDate, w);
            w.writeNum(-1);
            w.writeNum(-1);
            w.writeNum(-1);
            w.writeNum(-1);
            w.writeNum(-1);
            w.writeByte0(); // no dimuniq
            // LookForMatch sends 2, otherwise 1.
            w.writeByte(LookForMatch ? (byte)2 : (byte)1); // DebetOrAll;
            // LookAhead sends 0, otherwise 8.
            w.writeByte(LookAhead ? (byte)0 : (byte)8);
            w.writeByte0(); // BalanceSheet only = false
            return CallTrans(w, ObjectType);
        }


        #region VatCode

        /// <summary>
        /// Sums per VAT code with no journal filter, for the current period.
        /// </summary>
        public Task<FinancialBalance[]> VatCodeSum(DateTime FromDate, DateTime ToDate)
        {
            return VatCodeSum(FromDate, ToDate, null, false);
        }

        public Task<FinancialBalance[]> VatCodeSum(DateTime FromDate, DateTime ToDate, string Journals)
        {
            return VatCodeSum(FromDate, ToDate, Journals, false);
        }

        public Task<FinancialBalance[]> VatCodeSum(DateTime FromDate, DateTime ToDate, string Journals, bool PrevPeriod)
        {
            var w = InitCall(new Guid("0D10541B-2E77-48A3-A14C-42FD295DB23F"));
            // A MinValue start becomes the first day of the current month, keeping the time of
            // day. For example, on the 17th, AddDays(-16) lands on the 1st.
            if (FromDate == DateTime.MinValue)
            {
                FromDate = DateTime.Now;
                FromDate = FromDate.AddDays( 1 - FromDate.Day);
            }
            Streaming.writeSmallDate(FromDate, w);
            // A MinValue end becomes the current moment.
            if (ToDate == DateTime.MinValue)
                ToDate = DateTime.Now;
            Streaming.writeSmallDate(ToDate, w);
            w.write(Journals);
            w.writeByte0();
            w.write(PrevPeriod);

            TaskCompletionSource<FinancialBalance[]> Res = new TaskCompletionSource<FinancialBalance[]>(TaskCreationOptions.RunContinuationsAsynchronously);

            Call(w).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    Res.TrySetResult(null);
                }
                else
                    Res.TrySetResult(UnpackRes(e.Result));
            }).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                Res.TrySetResult(null);
            });

            return Res.Task;
        }

        /// <summary>
        /// VAT-code sums for a VAT report's period. It writes a zero byte where the other overload
        /// writes the journal text, then the report's _MaxJournalPostedId before PrevPeriod.
        /// </summary>
        public Task<FinancialBalance[]> VatCodeSum(GLVatReported VatReported, bool PrevPeriod = false)
        {
            var w = InitCall(new Guid("0D10541B-2E77-48A3-A14C-42FD295DB23F"));
            Streaming.writeSmallDate(VatReported._FromDate, w);
            Streaming.writeSmallDate(VatReported._ToDate, w);
            w.writeByte0();
            w.writeNum(VatReported._MaxJournalPostedId);
            w.write(PrevPeriod);

            TaskCompletionSource<FinancialBalance[]> Res = new TaskCompletionSource<FinancialBalance[]>(TaskCreationOptions.RunContinuationsAsynchronously);

            Call(w).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    Res.TrySetResult(null);
                }
                else
                    Res.TrySetResult(UnpackRes(e.Result));
            }).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                Res.TrySetResult(null);
            });

            return Res.Task;
        }

        #endregion


       
        /// <summary>
        /// Orders accounts by account number, case-insensitive in the current culture, for the
        /// merged array in Format.
        /// </summary>
        class sortAc : IComparer<GLAccount>
        {
            public int Compare(GLAccount x, GLAccount y)
            {
                return string.Compare(x._Account, y._Account, StringComparison.CurrentCultureIgnoreCase);
            }
        }

        // only used in this class
        private FinancialBalance[] UnpackRes(byte[] buf)
        {
            // Unpacks a reply into FinancialBalance records, using a new instance as the
            // prototype.
            return (FinancialBalance[])UnpackCompression(new FinancialBalance(), buf);
        }

        #endregion
    }
}
