/*
 * Builds and sends request streams for bank statement work: detaching journals from bank lines,
 * settling bank lines against ledger transactions in either direction, reading and deleting bank
 * lines, removing settlements, and driving the bank connection service. Each public method opens a
 * stream with InitCall under a fixed call id and writes its arguments in a set order. It then
 * passes the stream to CallErrorCode, or to Call when a value must be read back. The settlement
 * overloads share private encoders that write each transaction with a bit mask of the fields that
 * changed since the previous one, and they test the stream size as they go. When a size or sum
 * check fails, the caller releases the stream and returns an error code instead of sending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;

namespace ZenmeTor.GeneralLedger
{
    /// <summary>
    /// Calls that open their stream with InitCall run against the session and company held by the
    /// base class.
    /// </summary>
    public class BankStatementAPI : BaseAPI
    {
        /// <summary>
        /// Reuses the session and company of an existing API object.
        /// </summary>
        public BankStatementAPI(BaseAPI api) : base(api)
    	{
        }
        public BankStatementAPI(Session session, Company CompanyEntity) : base(session, CompanyEntity)
        {
        }

        /// <summary>
        /// One journal line to detach; the bank line supplies the key (bank id, date, line number)
        /// that goes on the wire next to the journal ids.
        /// </summary>
        public class BankRemoveJournal
        {
            /// <summary>Bank Line where journal was created (BankLine.BankId may be different from current Bank)</summary>
            public BankStatementLine BankLine;
            ///<summary>RowId of journal record GLPostingFile record</summary>
            public int JournalId;
            ///<summary>RowId of journallines rowid</summary>
            public int JourRowId;
        }
        /// <summary>
        /// Remove posted journals from banklines
        /// </summary>
        public Task<ErrorCodes> RemoveJournalBank(IList<BankRemoveJournal> journalRowPair)
        {
            // Layout is the count, then for each item the journal id, journal row id, bank id,
            // date and line number; reordering these writes changes what the receiving side reads.
            var strm = InitCall(new Guid("7DECC0CA-3F59-4A1D-936D-88E21CB96D3D"));
            strm.writeNum(journalRowPair.Count);
            for (int i = 0; i < journalRowPair.Count; i++)
            {
                var Option = journalRowPair[i];
                strm.writeNum(Option.JournalId);
                strm.writeNum(Option.JourRowId);
                // BankLine is dereferenced without a check, so a null BankLine throws before
                // anything is sent.
                var line = Option.BankLine;
                strm.writeNum(line.BankId);
                strm.writeSmallDate(line._Date);
                strm.writeNum(line.LineNumber);
            }
            return CallErrorCode(strm);
        }

        /// <summary>
        /// One bank line and the ledger transactions that settle it; several entries may share the
        /// same TransLines collection when many bank lines match one set of transactions.
        /// </summary>
        public class BankSettle
        {
            public BankStatementLine BankLine;
            public IEnumerable<GLTrans> TransLines;
        }
        /// <summary>
        /// Create settlements
        /// </summary>
        public Task<ErrorCodes> Settle(BankStatement Bank, IEnumerable<BankSettle> Settlements)
        {
            // All records share one stream; the helper writes each bank line's key and
            // transactions, and this method only adds the final end marker.
            var strm = InitCall(new Guid("00F267B1-5ABF-435C-9EDD-936EF06A92F0"));
            // Running difference in cents between transaction totals and bank line amounts, tested
            // against the tolerance after the loop.
            long totalSum = 0;
            var transLines = new List<IEnumerable<GLTrans>>();
            foreach (var rec in Settlements)
            {
                // long.MaxValue is the helper's signal that the writer failed its size test, not a
                // real total.
                var sum = Settle(Bank, rec.BankLine, rec.TransLines, strm);
                if (sum == long.MaxValue)
                {
                    strm.Release();
                    return RetErr(ErrorCodes.TooManyLinesSelected);
                }
                // A record with no transactions writes only its bank line key and takes no part in
                // the balance check.
                if (rec.TransLines != null)
                {
                    // A collection is counted only the first time its reference appears, but every
                    // bank line amount is subtracted. Example: bank lines of 500.00 and 300.00
                    // sharing one collection that sums to 800.00 give 80000 - 50000 - 30000 = 0.
                    if (!transLines.Any(r => r == rec.TransLines))
                    {
                        transLines.Add(rec.TransLines);
                        totalSum += sum;
                    }
                    totalSum -= rec.BankLine._AmountCent;
                }
            }
            // _AllowedDifInMatch is in whole units and is scaled to cents here; with 0.05, an
            // absolute difference of up to 5 cents passes.
            if (Math.Abs(totalSum) > Bank._AllowedDifInMatch * 100)
            {
                // The stream is released unsent, so a batch that does not balance yields only the
                // error code.
                strm.Release();
                return RetErr(ErrorCodes.SumNotZero);
            }
            strm.writeByte0(); // endof records
            return CallErrorCode(strm);
        }

        /// <summary>
        /// Writes one bank line key and then its transactions, returning their total in cents. It
        /// returns long.MaxValue as soon as the writer fails its size test, leaving a partly
        /// written stream for the caller to release.
        /// </summary>
        long Settle(BankStatement Bank, BankStatementLine BankLine, IEnumerable<GLTrans> settle, CustomWriter w)
        {
            CheckCompany(BankLine);
            w.writeNum(BankLine.BankId);
            w.writeSmallDate(BankLine._Date);
            w.writeNum(BankLine.LineNumber);
            long totCent = 0;
            if (settle != null)
            {
                // cur is true when the bank's currency differs from the company's; the total is
                // then built from _AmountCurCent instead of _AmountCent.
                bool cur = !CompanyEntity.SameCurrency(Bank._Currency);
                GLTrans last = null;
                foreach (var tl in settle)
                {
                    CheckCompany(tl);
                    long AmountCent = cur ? tl._AmountCurCent : tl._AmountCent;
                    totCent += AmountCent;
                    // Tested before each transaction, so a long list stops at the first line
                    // written after the writer reports its limit.
                    if (!w.TestSecureSize())
                        return long.MaxValue;
                    // Each bit marks a field that differs from the previous transaction: 0 date, 1
                    // voucher, 2 posted journal, 3 document ref, 4 invoice, 5 trans type, 6
                    // account, 7 DC account, 8 journal id or row. Only flagged fields are written;
                    // the amount and voucher line are always written. Example: a line that matches
                    // its predecessor except for its amount gets mask 0 and writes just the mask,
                    // amount and voucher line.
                    int msk;
                    // The first transaction has no predecessor and gets 511, all nine bits set, so
                    // every field is written.
                    if (last != null)
                    {
                        msk = 0;
                        if (last._Date != tl._Date)
                            msk |= 1;
                        if (last._Voucher != tl._Voucher)
                            msk |= (1 << 1);
                        if (last._JournalPostedId != tl._JournalPostedId)
                            msk |= (1 << 2);
                        if (last._DocumentRef != tl._DocumentRef)
                            msk |= (1 << 3);
                        if (last._Invoice != tl._Invoice)
                            msk |= (1 << 4);
                        if (last._TransType != tl._TransType)
                            msk |= (1 << 5);
                        if (last._Account != tl._Account)
                            msk |= (1 << 6);
                        if (last._DCAccount != tl._DCAccount)
                            msk |= (1 << 7);
                        if (last.JournalId != tl.JournalId || last.JourRowId != tl.JourRowId)
                            msk |= (1 << 8);
                    }
                    else
                        msk = 511;
                    w.writeNum(msk);
                    // A reader of this stream needs the previous transaction's values to fill in
                    // the fields that were left out.
                    last = tl;
                    if ((msk & 1) != 0)
                        w.writeSmallDate(tl._Date);
                    if ((msk & (1 << 1)) != 0)
                        w.writeNum(tl._Voucher);
                    if ((msk & (1 << 2)) != 0)
                        w.writeNum(tl._JournalPostedId);
                    if ((msk & (1 << 3)) != 0)
                        w.writeNum(tl._DocumentRef);
                    if ((msk & (1 << 4)) != 0)
                        w.writeNum(tl._Invoice);
                    // The amount is written in the currency chosen above, so it matches what goes
                    // into totCent.
                    w.writeNum(AmountCent);
                    if ((msk & (1 << 5)) != 0)
                        w.write(tl._TransType);
                    if ((msk & (1 << 6)) != 0)
                        w.write(tl._Account);
                    w.writeNum(tl._VoucherLine);
                    if ((msk & (1 << 7)) != 0)
                    {
                        w.write((byte)tl._DCType);
                        w.write(tl._DCAccount);
                    }
                    if ((msk & (1 << 8)) != 0)
                    {
                        // A transaction without a journal gets a single zero byte in place of the
                        // id and row pair.
                        if (tl.JournalId != 0)
                        {
                            w.writeNum(tl.JournalId);
                            w.writeNum(tl.JourRowId);
                        }
                        else
                            w.writeByte0();
                    }
                }
            }
            // These two bytes close this bank line's record; the calling method writes one more
            // zero after the last record.
            w.writeByte(1);  // endof transactions for this bank records
            w.writeByte0(); // endof file records
            return totCent;
        }

        /// <summary>
        /// Create settlements
        /// </summary>
        public Task<ErrorCodes> Settle(BankStatement Bank, BankStatementLine BankLine, IEnumerable<GLTrans> settle)
        {
            // Same call id and layout as the batch overload, sent with a single record.
            var strm = InitCall(new Guid("00F267B1-5ABF-435C-9EDD-936EF06A92F0"));
            long totCent = Settle(Bank, BankLine, settle, strm);
            if (totCent == long.MaxValue)
            {
                strm.Release();
                return RetErr(ErrorCodes.TooManyLinesSelected);
            }
            // The balance test runs only when transactions are given; a bank line sent with none
            // is not tested.
            if (settle != null)
            {
                // Example with a tolerance of 0.01: a bank line of 10000 cents settled by
                // transactions summing 10001 passes, and 10002 fails.
                if (Math.Abs(totCent - BankLine._AmountCent) > Bank._AllowedDifInMatch * 100)
                {
                    strm.Release();
                    return RetErr(ErrorCodes.SumNotZero);
                }
            }
            strm.writeByte0(); // endof records
            return CallErrorCode(strm);
        }

        /// <summary>
        /// Create settlements
        /// </summary>
        public Task<ErrorCodes> Settle(BankStatement Bank, IEnumerable<TransSettle> Settlements)
        {
            // Transaction-first direction under its own call id: each record is one ledger
            // transaction followed by the keys of the bank lines it settles.
            var strm = InitCall(new Guid("1FF267B1-5ABF-435C-9EDD-936EF06A920F"));
            // Carries the previous transaction across records so the helper writes only the fields
            // that changed.
            GLTrans last = null;
            foreach (var rec in Settlements)
            {
                // A false return means the size test failed; a sum mismatch instead throws from
                // the helper, which has already released the stream.
                if (Settle(Bank, rec.TransLine, last, rec.BankLines, strm))
                    last = rec.TransLine;
                else
                {
                    strm.Release();
                    return RetErr(ErrorCodes.TooManyLinesSelected);
                }
            }
            strm.writeNum(0x40);  // end of records
            strm.writeByte0();    // endof file
            return CallErrorCode(strm);
        }

        /// <summary>
        /// Writes one transaction delta-encoded against Last, then the date, bank id and line
        /// number of each bank line it settles. It returns false when the size test fails and
        /// throws TorlatecException when the amounts do not net to zero within tolerance.
        /// </summary>
        bool Settle(BankStatement Bank, GLTrans TransLine, GLTrans Last, IEnumerable<BankStatementLine> settle, StreamingManagerReuse w)
        {
            CheckCompany(TransLine);

            if (!w.TestSecureSize())
                return false;

            // The bits mean the same as in the bank-first encoder, but bit 8 compares JournalId
            // only, and the fields are written in a different order, with the account first.
            int msk;
            if (Last != null)
            {
                msk = 0;
                if (Last._Date != TransLine._Date)
                    msk |= 1;
                if (Last._Voucher != TransLine._Voucher)
                    msk |= (1 << 1);
                if (Last._JournalPostedId != TransLine._JournalPostedId)
                    msk |= (1 << 2);
                if (Last._DocumentRef != TransLine._DocumentRef)
                    msk |= (1 << 3);
                if (Last._Invoice != TransLine._Invoice)
                    msk |= (1 << 4);
                if (Last._TransType != TransLine._TransType)
                    msk |= (1 << 5);
                if (Last._Account != TransLine._Account)
                    msk |= (1 << 6);
                if (Last._DCAccount != TransLine._DCAccount)
                    msk |= (1 << 7);
                if (Last.JournalId != TransLine.JournalId)
                    msk |= (1 << 8);
            }
            else
                msk = 511;

            w.writeNum(msk);
            if ((msk & (1 << 6)) != 0)
                w.write(TransLine._Account);
            if ((msk & 1) != 0)
                w.writeSmallDate(TransLine._Date);
            if ((msk & (1 << 1)) != 0)
                w.writeNum(TransLine._Voucher);
            if ((msk & (1 << 2)) != 0)
                w.writeNum(TransLine._JournalPostedId);
            if ((msk & (1 << 3)) != 0)
                w.writeNum(TransLine._DocumentRef);
            if ((msk & (1 << 4)) != 0)
                w.writeNum(TransLine._Invoice);

            w.writeNum(TransLine._AmountCent);

            if ((msk & (1 << 5)) != 0)
                w.write(TransLine._TransType);
            w.writeNum(TransLine._VoucherLine);
            if ((msk & (1 << 7)) != 0)
            {
                w.write((byte)TransLine._DCType);
                w.write(TransLine._DCAccount);
            }
            // The journal id is written only when bit 8 is set, but the row id follows whenever
            // the id is non-zero. A reader must therefore use the current journal id, new or
            // carried over, to know whether a row id comes next.
            if ((msk & (1 << 8)) != 0)
                w.writeNum(TransLine.JournalId);
            if (TransLine.JournalId != 0)
                w.writeNum(TransLine.JourRowId);

            if (settle != null)
            {
                // Uses the base amount when the currencies match and the currency amount
                // otherwise, the same choice the bank-first encoder makes.
                long sumcheck = CompanyEntity.SameCurrency(Bank._Currency) ? TransLine._AmountCent : TransLine._AmountCurCent;
                foreach (var line in settle)
                {
                    CheckCompany(line);
                    // Bank line amounts are subtracted, so a full match leaves sumcheck within the
                    // tolerance of zero.
                    sumcheck -= line._AmountCent;
                    if (!w.TestSecureSize())
                        return false;
                    w.writeSmallDate(line._Date);
                    w.writeNum(line.BankId);
                    w.writeNum(line.LineNumber);
                }
                // The tolerance is converted to cents through NumberConvert.ToLong; for example,
                // 0.05 gives 5.
                if (Math.Abs(sumcheck) > NumberConvert.ToLong(100.0 * Bank._AllowedDifInMatch))
                {
                    // The stream is released here before the throw; the public Settle overloads do
                    // not catch the exception, so it reaches their callers.
                    w.Release();
                    throw new TorlatecException("Sum of settlements does not equal the same value");
                }
            }
            w.writeByte0(); // endof BankStatements for this GLTrans
            return true;
        }

        /// <summary>
        /// One ledger transaction and the bank lines it settles, consumed by the transaction-first
        /// batch overload.
        /// </summary>
        public class TransSettle
        {
            public GLTrans TransLine;
            public IEnumerable<BankStatementLine> BankLines;
        }
        /// <summary>
        /// Create settlements
        /// </summary>
        public Task<ErrorCodes> Settle(BankStatement Bank, GLTrans TransLine, IEnumerable<BankStatementLine> settle)
        {
            // Passing null as Last gives the full mask, so the single transaction is written with
            // every field.
            var strm = InitCall(new Guid("1FF267B1-5ABF-435C-9EDD-936EF06A920F"));
            // A failed size check releases the stream and returns an error before anything is sent.
            if (!Settle(Bank, TransLine, null, settle, strm))
            {
                strm.Release();
                return RetErr(ErrorCodes.TooManyLinesSelected);
            }
            strm.writeNum(0x40); // end of records
            strm.writeByte0();   // endof file
            return CallErrorCode(strm);
        }

        /// <summary>
        /// Get all transactions from bank and optionally generate a primo transaction and look for matches.
        /// </summary>
        public Task<BankStatementLine[]> GetTransactions(BankStatementLine ObjectType, BankStatement Bank, DateTime FromDate, DateTime ToDate, bool LookForMatch)
            => GetTransactions(ObjectType, Bank, FromDate, ToDate, LookForMatch, true);

        /// <summary>
        /// Get all transactions from bank and optionally generate a primo transaction and look for matches.
        /// </summary>
        public Task<BankStatementLine[]> GetTransactions(BankStatementLine ObjectType, BankStatement Bank, DateTime FromDate, DateTime ToDate, bool LookForMatch, bool GeneratePrimo)
        {
            CheckCompany(Bank);
            var writer = InitCall(new Guid("18D49E96-3A02-4492-09C5-0A82643C40AD"));
            writer.writeNum(Bank.RowId);
            writer.writeSmallDate(FromDate);
            writer.writeSmallDate(ToDate);
            writer.write(LookForMatch);
            // The flag is inverted on the wire, so true asks for no primo transaction.
            writer.write(!GeneratePrimo);
            // RunContinuationsAsynchronously keeps code that awaits this task from running inline
            // on the thread that completes the call.
            var tcs = new TaskCompletionSource<BankStatementLine[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            // A faulted call and an exception raised in the continuation both set _LastError to
            // ErrorCodes.Exception and complete the task with null rather than faulting it, so
            // callers must check for null.
            Call(writer).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                }
                else
                    tcs.TrySetResult((BankStatementLine[])UnpackCompression(ObjectType, e.Result, null, false));
            }).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Delete a range of banklines.
        /// Set OnlyVoided if only banklines with Voided GLTransaction should be deleted
        /// </summary>
        public Task<ErrorCodes> DeleteLines(BankStatement Bank, DateTime FromDate, DateTime ToDate, bool OnlyVoided = false)
        {
            CheckCompany(Bank);
            var writer = InitCall(new Guid("3D3A1948-73A1-45E4-91A1-9FC5C8E6EEA5"));
            writer.writeNum(Bank.RowId);
            writer.writeSmallDate(FromDate);
            writer.writeSmallDate(ToDate);
            // When OnlyVoided is false, the whole date range for the bank is sent without that
            // filter.
            writer.write(OnlyVoided);
            return CallErrorCode(writer);
        }

        /// <summary>
        /// Remove settlements from banklines.
        /// </summary>
        public Task<ErrorCodes> RemoveSettlements(BankStatement Bank, DateTime FromDate, DateTime ToDate, int JournalPostedId = 0, int Voucher = 0)
        {
            CheckCompany(Bank);
            var writer = InitCall(new Guid("2E03ADF1-6958-4412-A6AF-842067619CA3"));
            writer.writeNum(Bank.RowId);
            writer.writeSmallDate(FromDate);
            writer.writeSmallDate(ToDate);
            // With the defaults, both filters go out as 0.
            writer.writeNum(JournalPostedId);
            writer.writeNum(Voucher);
            return CallErrorCode(writer);
        }

        /// <summary>
        /// Activate connection to the banks using Aiia
        /// </summary>
        public Task<ErrorCodes> AiiaActivate(string serviceId)
        {
            // Activation is the shared connect request with function code 0 and zero service byte
            // and master company.
            return AddBankConnect(serviceId, 0, 0, 0);
        }

        /// <summary>
        /// Deactivate all the banks
        /// </summary>
        public Task<ErrorCodes> AiiaDeactivate()
        {
            // Deactivation sends function code 2 with a null service id.
            return AddBankConnect(null, 0, 0, 2);
        }

        /// <summary>
        /// Shared request behind activation and deactivation: service id, service byte, master
        /// company and function code, in that order; only an error code comes back.
        /// </summary>
        public Task<ErrorCodes> AddBankConnect(string serviceId, byte bankService, int masterCompany, int callFunction)
        {
            var writer = InitCall(new Guid("487BA840-09F7-43A7-A7B3-9FB7DBAA758E"));
            writer.write(serviceId);
            writer.write(bankService);
            writer.writeNum(masterCompany);
            writer.writeNum(callFunction);
            return CallErrorCode(writer);
        }

        public Task<ErrorCodes> ActivateBankConnect(string serviceId, byte bankService, byte bank, string activationKey)
        {
            // Sends the activation key with the service and bank identifiers; only an error code
            // is returned.
            var writer = InitCall(new Guid("44D6B3FF-72F5-4D65-980C-6F1D10714363"));
            writer.write(serviceId);
            writer.write(bankService);
            writer.write(bank);
            writer.write(activationKey);
            return CallErrorCode(writer);
        }

        /// <summary>
        /// Request the bank connection page for the given function
        /// </summary>
        public Task<string> ShowBankConnect(string serviceId, byte bankService, byte function)
        {
            // The reply, if any, carries one string, read by a reader that is released right
            // after.
            var writer = InitCall(new Guid("1B7B9C00-2BBC-406F-94B9-0E8694133E7A"));
            writer.write(serviceId);
            writer.write(bankService);
            writer.write(function);
            var tcs = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(writer).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                }
                else
                {
                    string res;
                    // When unpack returns null, the result is null and no error is recorded,
                    // unlike the faulted path.
                    var record = unpack(e.Result);
                    if (record != null)
                    {
                        var reader = StreamingManagerReuse.Create(CompanyId, 0, record);
                        res = reader.readString();
                        reader.Release();
                    }
                    else
                        res = null;
                    tcs.TrySetResult(res);
                }
            }).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Request the bank connection page
        /// </summary>
        public Task<string> ShowBankConnect(string serviceId, byte bankService)
        {
            // Function 0 is the plain connection page request.
            return ShowBankConnect(serviceId, bankService, 0);
        }

        /// <summary>
        /// Synchronize all banks that you have activated on this company
        /// </summary>
        public Task<string> AiiaSynchronize()
        {
            // Synchronisation reuses the page request with function 2 and no service id; the
            // returned string is whatever the reply holds.
            return ShowBankConnect(null, 0, 2);
        }

        /// <summary>
        /// Open a web page to manage bank accounts
        /// </summary>
        public Task<string> AiiaAccounts()
        {
            // Account management is the function 0 request with no service id or service byte.
            return ShowBankConnect(null, 0, 0);
        }

        /// <summary>
        /// Upload notification tokens for a company
        /// </summary>
        public Task<ErrorCodes> UploadTokens(int CompanyId, IEnumerable<string> tokens)
        {
            // Built on the session directly with company 0, so the target company travels inside
            // the stream instead of coming from this API's company.
            var writer = session.InitCall(new Guid("B28A2F25-6D99-4D90-B6D6-7B42976B459F"), 0, Version);
            writer.writeNum(CompanyId);
            // tokens is enumerated twice, once for the count and once for the values, so it must
            // yield the same items both times.
            writer.writeNum(tokens.Count());
            foreach (var token in tokens)
                writer.write(token);
            return CallErrorCode(writer);
        }

        /// <summary>
        /// Pass a notification and its headers on to the server
        /// </summary>
        public Task<ErrorCodes> AiiaNotification(string notification, IEnumerable<string> headers)
        {
            var writer = session.InitCall(new Guid("568DB0FF-5810-4EDE-819C-E7710E4A6EEF"), 0, Version);
            // headers is enumerated twice like the tokens above; the notification body follows the
            // headers.
            writer.writeNum(headers.Count());
            foreach (var header in headers)
                writer.write(header);
            writer.write(notification);
            return CallErrorCode(writer);
        }

        /// <summary>
        /// Request transactions for a bank account in a date range
        /// </summary>
        public Task<ErrorCodes> AiiaTransOnDemand(string BankAccount, DateTime fromDate, DateTime toDate)
        {
            // Only an error code comes back; this call does not return the transactions.
            var writer = InitCall(new Guid("6061EDBC-2E20-4208-B314-CB6FBFC8C165"));
            writer.write(BankAccount);
            writer.writeSmallDate(fromDate);
            writer.writeSmallDate(toDate);
            return CallErrorCode(writer);
        }

        /// <summary>
        /// Gets data from Aiia
        /// </summary>
        public Task<string> AiiaAdmin(string BankAccount, DateTime fromDate, DateTime toDate)
        {
            // Same arguments as AiiaTransOnDemand under a different call id; the reply is read as
            // one string, as in ShowBankConnect.
            var writer = InitCall(new Guid("F8359789-AD6D-4702-8D35-5938298AD920"));
            writer.write(BankAccount);
            writer.writeSmallDate(fromDate);
            writer.writeSmallDate(toDate);
            var tcs = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(writer).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                }
                else
                {
                    string res;
                    var record = unpack(e.Result);
                    if (record != null)
                    {
                        var reader = StreamingManagerReuse.Create(CompanyId, 0, record);
                        res = reader.readString();
                        reader.Release();
                    }
                    else
                        res = null;
                    tcs.TrySetResult(res);
                }
            }).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });
            return tcs.Task;
        }

    }
}
