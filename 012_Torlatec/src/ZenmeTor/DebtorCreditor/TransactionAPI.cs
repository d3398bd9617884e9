/*
 * Wraps server calls that settle, reopen and close debtor or creditor transactions, create payment
 * files and messages, and hand out payment ids. Each method starts a request with InitCall under a
 * fixed Guid, writes its arguments in a fixed order that the receiving side reads back in that
 * same order, and sends it through CallErrorCode, CallLong or Call. Settle hands lists of more
 * than 500 items to SettleInBatches, which calls Settle again for each slice. CreatePaymentMessage
 * reports failures by setting _LastError and returning null instead of throwing.
 */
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
    public class TransactionAPI : BaseAPI
    {
        public override byte Version { get { return 2; } }
        public TransactionAPI(Session session, Company CompanyEntity) : base(session, CompanyEntity)
        {
        }
        public TransactionAPI(BaseAPI api) : base(api) { }

        public Task<ErrorCodes> Settle(DCTransOpen master, DCTransOpen settle)
        {
            return Settle(master, new DCTransOpen[] { settle });
        }

        /// <summary>
        /// Every settle item must belong to the master's account, otherwise a TorlatecException is
        /// thrown after part of the request may already be written.
        /// </summary>
        public Task<ErrorCodes> Settle(DCTransOpen master, IEnumerable<DCTransOpen> settles)
        {
            StreamingManagerReuse strcwr;
            CheckCompany(master);
            var mastertrans = master.Trans;
            CheckCompany(mastertrans);
            // More than 500 settlements are sent in consecutive calls of at most 500 pairs each,
            // keeping the individual pairs and partial amounts.
            if (settles.Count() > 500)
            {
                return SettleInBatches(master, settles.ToList());
            }

            // Request layout: the DC type, the account, then one (master RowId, settle RowId,
            // partial amount) group per item.
            strcwr = InitCall(new Guid(2093126472u, 44877, 18996, 147, 8, 8, 101, 12, 241, 43, 31));
            strcwr.write(master.__DCType());
            strcwr.write(mastertrans._Account);

            var firstLine = true;
            foreach (var settle in settles)
            {
                CheckCompany(settle);
                var settletrans = settle.Trans;
                CheckCompany(settletrans);
                if (mastertrans._Account != settletrans._Account)
                    throw new TorlatecException("Error: Account numbers are different");

                // Groups are separated by a byte 1 and the list ends with a byte 0, so three items
                // are sent as group, 1, group, 1, group, 0.
                if (firstLine)
                    firstLine = false;
                else
                    strcwr.writeByte((byte)1); // if for multiple settlments

                strcwr.writeNum(mastertrans.RowId);
                strcwr.writeNum(settletrans.RowId);
                // Sends each item's own partialSettlement, so each pair can settle a different
                // amount.
                StreamingManager.writeMoney(settle.partialSettlement, strcwr);
            }
            strcwr.writeByte0();  // end of stream
            return CallErrorCode(strcwr);
        }

        /// <summary>
        /// Because this method is async, a mismatched account here ends up as a faulted task rather
        /// than a synchronous throw, and nothing has been sent yet when that happens.
        /// </summary>
        private async Task<ErrorCodes> SettleInBatches(DCTransOpen master, List<DCTransOpen> settles)
        {
            var mastertrans = master.Trans;
            foreach (var settle in settles)
                if (mastertrans._Account != settle.Trans._Account)
                    throw new TorlatecException("Error: Account numbers are different");
            ErrorCodes err = 0;
            for (int i = 0; i < settles.Count; i += 500)
            {
                // For 1200 items the slices are 0–499, 500–999 and 1000–1199, since Math.Min(500,
                // 1200 - 1000) gives 200. Each slice is at most 500 items, so Settle sends it in a
                // single request.
                err = await Settle(master, settles.GetRange(i, Math.Min(500, settles.Count - i)));
                // Stops at the first nonzero result; batches that were sent before it are not
                // undone here.
                if (err != 0)
                    return err;
            }
            return err;
        }

        /// <summary>
        /// Reopens a single settled pair, identified by the RowIds of both transactions, which must
        /// share an account.
        /// </summary>
        public Task<ErrorCodes> ReOpen(DCTrans master, DCTrans settle)
        {
            CheckCompany(master);
            CheckCompany(settle);
            if (master._Account != settle._Account)
                throw new TorlatecException("Error: Account numbers are different");

            var strcwr = InitCall(new Guid(4218149099u, 6034, 20049, 146, 220, 15, 144, 90, 209, 168, 67));
            strcwr.write(master.__DCType());
            strcwr.write(master._Account);
            strcwr.writeNum(master.RowId);
            strcwr.writeNum(settle.RowId);
            return CallErrorCode(strcwr);
        }

        public Task<ErrorCodes> ReOpenAll(DCAccount master, bool ForceOpen)
        {
            return ReOpenAll(master, ForceOpen, false);
        }

        /// <summary>
        /// ForceOpen is written before the RowId and LeaveAllOpen after it, and the receiver
        /// depends on that order. The two-argument overload passes false for LeaveAllOpen.
        /// </summary>
        public Task<ErrorCodes> ReOpenAll(DCAccount master, bool ForceOpen, bool LeaveAllOpen)
        {
            CheckCompany(master);
            var strcwr = InitCall(new Guid(2039017409, 1676, 18201, 168, 36, 164, 28, 32, 52, 8, 51));
            strcwr.write(master.__DCType());
            strcwr.write(ForceOpen);
            strcwr.writeNum(master.RowId);
            strcwr.write(LeaveAllOpen);
            return CallErrorCode(strcwr);
        }

        /// <summary>
        /// Close all open transactions, the account will get balance 0.
        /// </summary>
        public Task<ErrorCodes> CloseAll(DCAccount master)
        {
            CheckCompany(master);
            var strcwr = InitCall(new Guid(530732170, 94, 17270, 185, 226, 184, 83, 51, 244, 133, 63));
            strcwr.write(master.__DCType());
            strcwr.writeNum(master.RowId);
            return CallErrorCode(strcwr);
        }

        /// <summary>
        /// Sends only the call id, with no arguments.
        /// </summary>
        public Task<ErrorCodes> GeneratePayments()
        {
            var strcwr = InitCall(new Guid(702541481, 13289, 16671, 151, 173, 169, 137, 4, 94, 60, 207));

            return CallErrorCode(strcwr);
        }


        /// <summary>
        /// Create a payment file
        /// </summary>
        /// <param name="trans">Array with transactions</param>
        /// <param name="debPaymFormat">Payment format used for the file</param>
        /// <param name="doMergePayment">Merge payments</param>
        public Task<ErrorCodes> CreatePaymentFilePBS(IEnumerable<DCTransOpen> trans, DebtorPaymentFormat debPaymFormat, bool doMergePayment)
        {
            var strcwr = InitCall(new Guid(59327759, -14096, 17718, 163, 161, 1, 172, 36, 56, 192, 113));
            strcwr.ToStream(trans, false);
            // The payment format is identified only by its RowId. The transactions are streamed
            // before it.
            strcwr.writeNum(debPaymFormat.RowId);
            strcwr.write(doMergePayment);

            return CallErrorCode(strcwr);
        }

        public Task<ErrorCodes> DeleteOldTransactions(DCAccount Account, DateTime OlderThan)
        {
            // Identifies the account by type and account number, not by RowId, with the cutoff
            // written as a small date.
            var strcwr = InitCall(new Guid(2093126472, 16205, 18996, 147, 8, 8, 101, 12, 241, 43, 30));
            strcwr.write(Account.__DCType());
            strcwr.write(Account._Account);
            writeSmallDate(OlderThan, strcwr);
            return CallErrorCode(strcwr);
        }


        /// <summary>
        /// Create a payment message for each transaction
        /// </summary>
        /// <param name="trans">Array with transactions</param>
        public Task<List<string>> CreatePaymentMessage(IEnumerable<DCTransOpen> trans)
        {
            var strcwr = InitCall(new Guid(1672862744, 15883, 17949, 129, 199, 222, 179, 66, 89, 114, 27));
            // trans is enumerated here and again in the continuation, so it must yield the same
            // items in the same order both times.
            strcwr.ToStream(trans, false);

            var tcs = new TaskCompletionSource<List<string>>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(strcwr).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                    return;
                }
                List<string> result;
                var arr = unpack(e.Result);
                if (arr != null)
                {
                    // Reads exactly one string per input transaction, so the messages line up with
                    // trans by position.
                    var read = StreamingManagerReuse.Create(CompanyId, 0, arr);
                    result = new List<string>();
                    foreach (var ol in trans)
                    {
                        result.Add(read.readString());
                    }
                    // Releases the reader once all strings have been read.
                    read.Release();
                }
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

        public Task<long> GetPaymentId(int Increment)
        {
            var strcwr = InitCall(new Guid(544140604, 28169, 18070, 176, 115, 217, 90, 66, 33, 176, 57));
            // Increment is sent as a number and the server's long reply is returned as is.
            strcwr.writeNum(Increment);
            return CallLong(strcwr);
        }

        public Task<ErrorCodes> ApprovePaymentAccount(string Account)
        {
            // The account string is sent untrimmed.
            var strcwr = InitCall(new Guid(2943884412u, 22446, 18539, 138, 147, 125, 143, 134, 239, 212, 89));
            strcwr.write(Account);
            return CallErrorCode(strcwr);
        }
    }
}
