using System;
using System.Threading.Tasks;
using Torlatec.Common;
using Torlatec.DataModel;
using ZenmeTor.Service;
using static Torlatec.DataModel.Streaming;
using System.Linq;
using System.Collections.Generic;

namespace ZenmeTor.DebtorCreditor
{
    /// <summary>
    /// Client for the debtor and creditor report calls: transaction lists, account statements,
    /// statement PDFs, collection letters and the collection log. Each call writes its arguments in
    /// a fixed order, so fields must never be reordered or dropped.
    /// </summary>
    public class ReportAPI : BaseAPI
    {
        /// <summary>
        /// Protocol version reported for this API.
        /// </summary>
        public override byte Version { get { return 2; } }
        public ReportAPI(Session session, Company CompanyEntity) : base(session, CompanyEntity)
        {
        }
        public ReportAPI(BaseAPI api) : base(api) { }

        /// <summary>
        /// Get closed transaction list for specific debtor or creditor closed to specific payment, only one payment can the items be closed to
        /// </summary>
        /// <param name="record">Account number</param>
        /// <returns>Array of transactions </returns>
        public Task<DCTrans[]> GetTransactionsClosed(DCTrans record)
        {
            return GetTrans(record, new Guid(3756283150u, 59697, 18571, 191, 207, 16, 253, 197, 71, 221, 100));
        }
        /// <summary>
        /// Get closed transaction list for specific debtor or creditor closed to specific payment, several items are closed to this payment. Items in sum is same as the items payment value
        /// </summary>
        /// <param name="record">Account number</param>
        /// <returns>Array of transactions </returns>
        public Task<DCTrans[]> GetTransactionsClosedBy(DCTrans record)
        {
            return GetTrans(record, new Guid(3777992741u, 49372, 17957, 147, 139, 72, 86, 115, 99, 27, 254));
        }

        /// <summary>
        /// Shared by the two closed-transaction lookups, which differ only in the method id. The
        /// record supplies the debtor or creditor type, the account and the row id of the payment
        /// or item.
        /// </summary>
        Task<DCTrans[]> GetTrans(DCTrans record, Guid method)
        {
            CheckCompany(record);
            var strcwr = InitCall(method);
            strcwr.write(record.__DCType());
            strcwr.write(record._Account);
            strcwr.writeNum(record.RowId);

            // Continuations run asynchronously so the awaiting caller never runs inside the
            // network continuation.
            var tcs = new TaskCompletionSource<DCTrans[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(strcwr).ContinueWith((e) =>
            {
                // A failed call does not throw here: the task completes with null and the reason
                // is left in _LastError, so callers must check for null.
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                    return;
                }
                DCTrans[] result;
                var arr = unpack(e.Result);
                if (arr != null)
                    result = (DCTrans[])Torlatec.Common.StreamingManager.ToArray(record.GetType(), arr, 94, CompanyId);
                else
                    result = null;
               tcs.TrySetResult(result);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Make account statement closed or all. Supply PropWhere if only specific accounts should be included.
        /// </summary>
        /// <param name="From">Earliest transaction date</param>
        /// <param name="To">Latest transaction date</param>
        /// <param name="FromAccount">Account from </param>
        /// <param name="ToAccount">Account to</param>
        /// <param name="PropWhere">Filter on the properties in where statement</param>
        public Task<DCTrans[]> GetTransWithPrimo(DCTrans record, DateTime From, DateTime To, string FromAccount, string ToAccount, bool OnlyOpen, string Group = null, IEnumerable<PropValuePair> PropWhere = null)
        {
            return GetTransWithPrimo(record, From, To, FromAccount, ToAccount, OnlyOpen, Group, PropWhere, false);
        }

        public Task<DCTrans[]> GetTransWithPrimo(DCTrans record, DateTime From, DateTime To, string FromAccount, string ToAccount, bool OnlyOpen, string Group, IEnumerable<PropValuePair> PropWhere, bool OnlyDue)
        {
            return GetTransWithPrimo(record, From, To, FromAccount, ToAccount, OnlyOpen, Group, PropWhere, OnlyDue, null);
        }

        /// <summary>
        /// Fullest form of the statement query. The shorter overloads pass OnlyDue false and
        /// Journal null.
        /// </summary>
        public Task<DCTrans[]> GetTransWithPrimo(DCTrans record, DateTime From, DateTime To, string FromAccount, string ToAccount, bool OnlyOpen, string Group, IEnumerable<PropValuePair> PropWhere, bool OnlyDue, string Journal)
        {
            var strcwr = InitCall(new Guid(1876529261, 32318, 18522, 182, 142, 72, 237, 70, 233, 107, 94));
            strcwr.write(record.__DCType());
            // Account bounds are trimmed before sending, and a null bound stays null.
            strcwr.write(FromAccount?.Trim());
            strcwr.write(ToAccount?.Trim());
            writeSmallDate(From, strcwr);
            writeSmallDate(To, strcwr);
            // A zero here selects a plain transaction list. The statement methods send 1 for a
            // background statement and 2 for a PDF at the same position.
            strcwr.writeByte0();
            // The flags are a bit set, for example OnlyOpen plus OnlyDue gives 1 + 2 = 3.
            int flags = (OnlyOpen ? 1 : 0) + (OnlyDue ? 2 : 0);
            strcwr.write((byte)flags);
            strcwr.write(Group);
            // Fills the position where the statement call sends runInBackground.
            strcwr.writeByte0();
            // An empty filter is sent like a null filter, as a single zero byte, so the server
            // sees no where clause.
            if (PropWhere != null && PropWhere.Count() > 0)
            {
                strcwr.writeByte((byte)1);
                strcwr.ToStream(PropWhere, false);
            }
            else
                strcwr.writeByte0();  // not used
            strcwr.write(Journal);

            var tcs = new TaskCompletionSource<DCTrans[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(strcwr).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                    return;
                }
                DCTrans[] result = (DCTrans[])this.UnpackCompression(record, e.Result, null, false);
                if (result != null)
                    Array.Sort(result, new DCTransDateSort());

                tcs.TrySetResult(result);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });
            return tcs.Task;
        }

        public Task<ErrorCodes> DebtorAccountStatement(DateTime From, DateTime To, string FromAccount, string ToAccount, bool OnlyOpen, string Group = null, bool runInBackground = true, IEnumerable<PropValuePair> PropWhere = null, string emails = null, bool onlyThisEmail = false)
        {
            return DebtorAccountStatement(From, To, FromAccount, ToAccount, OnlyOpen, Group, runInBackground, PropWhere, emails, onlyThisEmail, false, false);
        }

        public Task<ErrorCodes> DebtorAccountStatement(DateTime From, DateTime To, string FromAccount, string ToAccount, bool OnlyOpen, string Group, bool runInBackground, IEnumerable<PropValuePair> PropWhere, string emails, bool onlyThisEmail, bool OnlyDue)
        {
            return DebtorAccountStatement(From, To, FromAccount, ToAccount, OnlyOpen, Group, runInBackground, PropWhere, emails, onlyThisEmail, OnlyDue, false);
        }
        public Task<ErrorCodes> DebtorAccountStatement(DateTime From, DateTime To, string FromAccount, string ToAccount, bool OnlyOpen, string Group, bool runInBackground, IEnumerable<PropValuePair> PropWhere, string emails, bool onlyThisEmail, bool OnlyDue, bool skipBlank)
        {
            return DebtorAccountStatement(From, To, FromAccount, ToAccount, OnlyOpen, Group, runInBackground, PropWhere, emails, onlyThisEmail, OnlyDue, skipBlank, null);
        }

        /// <summary>
        /// Same method id and field layout as GetTransWithPrimo, but with leading type 1 and mode
        /// 1, so the server builds and distributes statements and returns only an error code. The
        /// type is fixed to 1, so this always runs for debtors.
        /// </summary>
        public Task<ErrorCodes> DebtorAccountStatement(DateTime From, DateTime To, string FromAccount, string ToAccount, bool OnlyOpen, string Group, bool runInBackground, IEnumerable<PropValuePair> PropWhere, string emails, bool onlyThisEmail, bool OnlyDue, bool skipBlank, string Journal)
        {
            var strcwr = InitCall(new Guid(1876529261, 32318, 18522, 182, 142, 72, 237, 70, 233, 107, 94));
            strcwr.write((byte)1);
            strcwr.write(FromAccount?.Trim());
            strcwr.write(ToAccount?.Trim());
            writeSmallDate(From, strcwr);
            writeSmallDate(To, strcwr);
            strcwr.write((byte)1);
            // Adds bit 4 for skipBlank, for example OnlyOpen with skipBlank gives 1 + 4 = 5.
            int flags = (OnlyOpen ? 1 : 0) + (OnlyDue ? 2 : 0) + (skipBlank ? 4 : 0);
            strcwr.write((byte)flags);
            strcwr.write(Group);
            strcwr.write(runInBackground);
            if (PropWhere != null && PropWhere.Count() > 0)
            {
                strcwr.write(true);
                strcwr.ToStream(PropWhere, false);
            }
            else
                strcwr.writeByte0();  // not used
            strcwr.write(Journal);
            strcwr.write(emails);
            strcwr.write(onlyThisEmail);
            return CallErrorCode(strcwr);
        }

        public Task<byte[]> DebtorAccountStatementPDF(DateTime From, DateTime To, string Account, bool OnlyOpen)
        {
            return DebtorAccountStatementPDF(From, To, Account, OnlyOpen, false, false, null);
        }
        public Task<byte[]> DebtorAccountStatementPDF(DateTime From, DateTime To, string Account, bool OnlyOpen, bool OnlyDue)
        {
            return DebtorAccountStatementPDF(From, To, Account, OnlyOpen, OnlyDue, false, null);
        }
        public Task<byte[]> DebtorAccountStatementPDF(DateTime From, DateTime To, string Account, bool OnlyOpen, bool OnlyDue, bool skipBlank)
        {
            return DebtorAccountStatementPDF(From, To, Account, OnlyOpen, OnlyDue, skipBlank, null);
        }
        /// <summary>
        /// Single-account statement returned as PDF bytes. The account is written twice as both the
        /// from and the to bound, so the range covers just that account.
        /// </summary>
        public Task<byte[]> DebtorAccountStatementPDF(DateTime From, DateTime To, string Account, bool OnlyOpen, bool OnlyDue, bool skipBlank, string Journal)
        {
            var strcwr = InitCall(new Guid(1876529261, 32318, 18522, 182, 142, 72, 237, 70, 233, 107, 94));
            strcwr.write((byte)1);
            strcwr.write(Account);
            strcwr.write(Account);
            writeSmallDate(From, strcwr);
            writeSmallDate(To, strcwr);
            // Mode 2 asks for PDF output in place of a list or a background run.
            strcwr.write((byte)2);
            int flags = (OnlyOpen ? 1 : 0) + (OnlyDue ? 2 : 0) + (skipBlank ? 4 : 0);
            strcwr.write((byte)flags);
            // The group, background and filter positions are sent as zeros.
            strcwr.writeByte0();    // not used
            strcwr.writeByte0();    // not used
            strcwr.writeByte0();    // not used
            strcwr.write(Journal);

            var tcs = new TaskCompletionSource<byte[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(strcwr).ContinueWith((e) =>
            {
                // Unlike the list calls, a failure here faults the returned task with the original
                // exception as well as setting _LastError.
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                    return;
                }
                tcs.TrySetResult(unpack(e.Result));
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Create debtor collection, this will create a pdf which can either be reasoned and saved to disk or send to debtors as reminders.
        /// </summary>
        /// <param name="dcTransOpenList">Transactions or account with transactions. With property inputFee, for extra fee for individual debtors.</param>
        /// <param name="defaultDate">Date for the fee</param>
        public Task<ErrorCodes> DebtorCollection(IEnumerable<DCTransOpen> dcTransOpenList, IEnumerable<double> feelist, DateTime defaultDate, DebtorEmailType emailType, bool CurrencyReport, string emails, bool onlyThisEmail)
        {
            return DebtorCollection(dcTransOpenList, feelist, null, defaultDate, emailType, CurrencyReport, emails, onlyThisEmail);
        }

        /// <summary>
        /// Create debtor collection with charge, this will create a pdf which can either be reasoned and saved to disk or send to debtors as reminders.
        /// </summary>
        /// <param name="dcTransOpenList">Transactions or account with transactions. With property inputFee, for extra fee for individual debtors.</param>
        /// <param name="defaultDate">Date for the fee</param>
        public Task<ErrorCodes> DebtorCollection(IEnumerable<DCTransOpen> dcTransOpenList, IEnumerable<double> feelist, IEnumerable<double> chargelist, DateTime defaultDate, DebtorEmailType emailType, bool CurrencyReport, string emails, bool onlyThisEmail)
        {
            return DebtorCollection(dcTransOpenList, defaultDate, CurrencyReport, emails, onlyThisEmail);
        }

        /// <summary>
        /// Create debtor collection, this will create a pdf which can either be reasoned and saved to disk or send to debtors as reminders.
        /// </summary>
        /// <param name="dcTransOpenList">Transactions or account with transactions. With prop inputFee or inputCharge, for manual fees or additional fee.</param>
        /// <param name="defaultDate">Date for the fee</param>
        public Task<ErrorCodes> DebtorCollection(IEnumerable<DCTransOpen> dcTransOpenList, DateTime defaultDate, bool CurrencyReport, string emails, bool onlyThisEmail)
        {
            var strcwr = InitCall(new Guid(1343765977, 9246, 16691, 133, 170, 44, 204, 30, 247, 190, 32));
            strcwr.ToStream(dcTransOpenList, false);
            strcwr.writeByte0();
            writeSmallDate(defaultDate, strcwr);
            strcwr.writeByte0();
            strcwr.writeByte0();

            // Bit 1 means onlyThisEmail and bit 2 means CurrencyReport, for example both set gives
            // 3.
            int flag = (onlyThisEmail ? 1 : 0);
            if (CurrencyReport)
                flag |= 2;

            strcwr.write((byte)flag);
            strcwr.write(emails);
            return CallErrorCode(strcwr);
        }

        /// <summary>
        /// Insert one entry in the collection log table per account, transactions with source fee will be updated with log - otherwise new will be inserted
        /// </summary>
        /// <param name="dcTransOpenList">List of transactions that should be written in collection log.</param>
        /// <param name="defaultDate">Collection log date</param>
        public Task<ErrorCodes> UpdateCollectionLog(IEnumerable<DCTransOpen> dcTransOpenList, DateTime defaultDate)
        {
            var strcwr = InitCall(new Guid(2510230925u, 30336, 16511, 149, 136, 53, 105, 240, 237, 133, 111));

            writeSmallDate(defaultDate, strcwr);
            // The count comes first, so the server reads exactly this many entries. The list is
            // enumerated twice, once to count and once to write.
            strcwr.writeNum(dcTransOpenList.Count());
            string lastAcc = null;
            foreach (var trans in dcTransOpenList)
            {
                // The account is written only when it changes from the previous entry, and a zero
                // byte means same account as before. The input should be grouped by account so
                // each account is sent once per run.
                if (trans.Trans._Account != lastAcc)
                {
                    lastAcc = trans.Trans._Account;
                    strcwr.write(lastAcc);
                }
                else
                    strcwr.writeByte0();

                writeSmallDate(trans.Trans._Date, strcwr);
                strcwr.writeNum(trans.Trans.RowId);
                strcwr.write((byte)trans._Code);
                // Fee and payment charge are written as money values after conversion to double.
                writeMoney((double)trans._FeeAmount, strcwr);
                writeMoney((double)trans._PaymentCharge, strcwr);
            }

            return CallErrorCode(strcwr);
        }

        /// <summary>
        /// Retrive Due transactions that have payment proposal
        /// </summary>
        /// <param name="record">Transaction</param>
        /// <param name="DueFrom">Due from</param>
        /// <param name="DueTo">Due to</param>
        /// <param name="PropWhere">where</param>
        public Task<DCTransOpen[]> GetPaymentTrans(DCTransOpen record, DateTime DueFrom, DateTime DueTo, IEnumerable<PropValuePair> PropWhere)
        {
            var strcwr = InitCall(new Guid(828348341, 1813, 18171, 134, 166, 164, 140, 4, 189, 56, 67));
            writeSmallDate(DueFrom, strcwr);
            writeSmallDate(DueTo, strcwr);
            strcwr.writeByte0();
            // As with the statement calls, an empty filter is sent as a zero byte. A fault
            // completes the task with null.
            if (PropWhere != null && PropWhere.Count() > 0)
            {
                strcwr.writeByte((byte)1);
                strcwr.ToStream(PropWhere, false);
            }
            else
                strcwr.writeByte0();  // not used

            var tcs = new TaskCompletionSource<DCTransOpen[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(strcwr).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                    return;
                }
                tcs.TrySetResult((DCTransOpen[])UnpackCompression(record, e.Result, null, false));
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });
            return tcs.Task;

        }
    }

    /// <summary>
    /// Orders transactions by account, ignoring case under the current culture, then by date, then
    /// with primo rows ahead of ordinary rows on the same date, then by voucher number.
    /// </summary>
    public class DCTransDateSort : IComparer<DCTrans>
    {
        public int Compare(DCTrans x, DCTrans y)
        {
            int diff = string.Compare(x._Account, y._Account, StringComparison.CurrentCultureIgnoreCase);
            if (diff != 0)
                return diff;

            if (x._Date < y._Date)
                return -1;

            if (x._Date > y._Date)
                return 1;

            // A primo row sorts before a non-primo row with the same account and date, so the
            // opening balance leads that day.
            if (x._Primo != y._Primo)
            {
                if (x._Primo == false)
                    return 1;
                else
                    return -1;
            }

            // Subtraction is used as the voucher tiebreak. Only the sign matters to the sort.
            return x._Voucher - y._Voucher;
        }
    }
}
