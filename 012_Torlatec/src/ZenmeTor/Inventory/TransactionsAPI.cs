/*
 * Sends inventory-transaction change requests for the company this API is bound to. Each method
 * passes its entities to CheckCompany, opens a request with InitCall and a fixed Guid, writes
 * fields in a fixed order, and sends it with CallErrorCode, which yields a Task of ErrorCodes.
 * Most calls name a transaction by item, date and line number. ChangeStorage writes the item once
 * and then streams date and line pairs for a batch. FindAccountsWithTrans instead sends with Call
 * and decodes the reply into a set of integers.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.DataModel;

namespace ZenmeTor.Inventory
{
    /// <summary>
    /// Class used for invtrans operations
    /// </summary>
    public class TransactionsAPI : BaseAPI
    {
        /// <summary>
        /// Constructs an instance of the <see cref="TransactionsAPI"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="CompanyEntity">The company entity.</param>
        public TransactionsAPI(Session session, Company CompanyEntity)
            : base(session, CompanyEntity)
        {
        }

        /// <summary>
        /// Constructs an instance of the <see cref="TransactionsAPI"/> class.
        /// </summary>
        /// <param name="api">The API.</param>
        public TransactionsAPI(BaseAPI api) : base(api)
        {
        }

        public override byte Version { get { return 2; } }
                
        /// <summary>
        /// change storage
        /// </summary>
        /// <param name="trans">The transaction.</param>
        /// <param name="NewWarehouse">The new warehouse.</param>
        /// <param name="NewLocation">The new location, null = no change.</param>
        /// <returns>ErrorCodes.Succes if succesful</returns>
        public Task<ErrorCodes> ChangeStorage(InvTrans trans,InvWarehouse NewWarehouse, InvLocation NewLocation)
        {
            // Wraps the single transaction in a one-element array so both overloads share the
            // batch encoding below.
            return ChangeStorage(new InvTrans[] { trans }, NewWarehouse, NewLocation);
        }

        /// <summary>
        /// change storage
        /// </summary>
        /// <param name="trans">The transactions.</param>
        /// <param name="NewWarehouse">The new warehouse.</param>
        /// <param name="NewLocation">The new location, null = no change.</param>
        /// <returns>ErrorCodes.Succes if succesful</returns>
        public Task<ErrorCodes> ChangeStorage(IEnumerable<InvTrans> trans, InvWarehouse NewWarehouse, InvLocation NewLocation)
        {
            if (NewWarehouse != null) CheckCompany(NewWarehouse);
            if (NewLocation != null) CheckCompany(NewLocation);

            // Item, stream position and storage are written only when the first transaction is
            // seen, so nothing beyond the call header exists for empty input.
            var req = InitCall(new Guid("3e992f28-4d3b-4c68-92b4-65fa542ebd6e"));
            int count = 0;
            long pos = 0;
            string itemId = null;
            foreach (var t in trans)
            {
                if (count == 0)
                {
                    CheckCompany(t);
                    itemId = t._Item;
                    req.write(itemId);
                    // Reserves a spot that EndListStreaming fills in once the number of streamed
                    // entries is known.
                    pos = req.PrepareListStreaming();
                    req.write(NewWarehouse?._Warehouse);
                    req.write(NewLocation?._Location);
                }
                else if (t._Item != itemId)
                {
                    // The unfinished request is released before the early return.
                    req.Release();
                    return RetErr(ErrorCodes.LinesNeedSameItem);
                }
                // Each entry carries only date and line number, because the item was written once
                // in the header.
                req.writeSmallDate(t._Date);
                req.writeNum(t._LineNumber);
                count++;
            }
            // An empty sequence sends nothing and reports success.
            if (count == 0)
            {
                req.Release();
                return RetErr(ErrorCodes.Succes);
            }
            // Patches the reserved position with the final count, such as 3 for three
            // transactions.
            req.EndListStreaming(pos, count, false);
            return CallErrorCode(req);
        }

        /// <summary>
        /// change variant
        /// </summary>
        /// <param name="trans">The transaction.</param>
        /// <param name="Variant1">The variant1.</param>
        /// <param name="Variant2">The variant2.</param>
        /// <param name="Variant3">The variant3.</param>
        /// <param name="Variant4">The variant4.</param>
        /// <param name="Variant5">The variant5.</param>
        public Task<ErrorCodes> ChangeVariant(InvTrans trans, string Variant1, string Variant2, string Variant3, string Variant4, string Variant5)
        {
            CheckCompany(trans);
            var req = InitCall(new Guid("5fb139c7-0afc-4bfd-a856-6eb27140622c"));
            req.writeString(trans._Item);
            req.writeSmallDate(trans._Date);
            req.writeNum(trans._LineNumber);
            int count;
            // The count is the position of the last non-null variant, not the number of non-null
            // variants.
            if (Variant5 != null)
                count = 5;
            else if (Variant4 != null)
                count = 4;
            else if (Variant3 != null)
                count = 3;
            else if (Variant2 != null)
                count = 2;
            else if (Variant1 != null)
                count = 1;
            else
                count = 0;
            req.write((byte)count);
            // Every variant up to the count is written as given. With only Variant1 and Variant3
            // set, the count is 3 and Variant2 is written as null between them.
            if (count >= 1)
            {
                req.writeString(Variant1);
                if (count >= 2)
                {
                    req.writeString(Variant2);
                    if (count >= 3)
                    {
                        req.writeString(Variant3);
                        if (count >= 4)
                        {
                            req.writeString(Variant4);
                            if (count >= 5)
                                req.writeString(Variant5);
                        }
                    }
                }
            }
            return CallErrorCode(req);
        }

        /// <summary>
        /// Remove series and batch number from transactions.
        /// </summary>
        /// <param name="SerieBatch">Series and batch</param>
        public Task<ErrorCodes> RemoveSerieBatch(InvTrans trans, InvSerieBatch SerieBatch)
        {
            CheckCompany(trans);
            CheckCompany(SerieBatch);
            // The series/batch must belong to the same item as the transaction, otherwise an
            // exception is thrown before any request is built.
            if (SerieBatch._Item != trans._Item)
                throw new TorlatecException("Items are different");

            var req = InitCall(new Guid("0bff2491-1b50-4265-9070-b95d412f537c"));
            req.writeString(trans._Item);
            req.writeSmallDate(trans._Date);
            req.writeNum(trans._LineNumber);
            // The series/batch is referenced by its row id, not by its number.
            req.writeNum(SerieBatch.RowId);

            return CallErrorCode(req);
        }

        /// <summary>
        /// link serie and batch number to transactions.
        /// </summary>
        /// <param name="SerieBatch">Series and batch</param>
        public Task<ErrorCodes> AttachSerieBatch(InvTrans trans, InvSerieBatch SerieBatch, double Qty)
        {
            CheckCompany(trans);
            CheckCompany(SerieBatch);
            if (SerieBatch._Item != trans._Item)
                throw new TorlatecException("Items are different");

            var req = InitCall(new Guid("4ab54c14-23bf-4dfa-8667-e9961f8b7dae"));
            req.writeString(trans._Item);
            req.writeSmallDate(trans._Date);
            req.writeNum(trans._LineNumber);
            req.writeNum(SerieBatch.RowId);

            req.writeDouble(Qty);
            bool IsNeg;
            // The direction flag comes from the movement type when the type decides it. Other
            // types fall back to the sign of the transaction quantity.
            switch (trans._MovementType)
            {
                case (int)InvMovementType.Sales:
                case (int)InvMovementType.Correction:
                case (int)InvMovementType.PhysicalInventory:
                    IsNeg = true; break;
                case (int)InvMovementType.StockReceive:
                case (int)InvMovementType.Production:
                case (int)InvMovementType.ProductionOutput:
                    IsNeg = false; break;
                default:
                    // For example, a quantity of -3 gives true and 5 gives false.
                    IsNeg = trans._Qty < 0d;
                    break;
            }
            // Qty itself is sent as given; the sign of the transaction is carried only by this
            // flag.
            req.write(IsNeg);
            return CallErrorCode(req);
        }

        /// <summary>
        /// Mark transactions against latest sales/purchases on its date. 
        /// </summary>
        /// <param name="Trans">Latest sales/purchases on its date.</param>
        public Task<ErrorCodes> MarkInvTransAgainstInvTrans(InvTrans ToMark, InvTrans Trans)
        {
            CheckCompany(ToMark);
            if (Trans != null)
            {
                CheckCompany(Trans);
                // A mismatched item returns LinesNeedSameItem without sending a request.
                if (ToMark._Item != Trans._Item)
                    return RetErr(ErrorCodes.LinesNeedSameItem);
            }

            var req = InitCall(new Guid("2735529c-1ca4-4917-aa9a-89b37b0abadf"));
            req.write(ToMark._Item);
            req.writeSmallDate(ToMark._Date);
            req.writeNum(ToMark._LineNumber);
            // Without a target transaction, a single zero byte takes the place of the marking id.
            if (Trans != null)
                req.writeNum(Trans._MarkingId);
            else
                req.writeByte0();
            return CallErrorCode(req);
        }

        /// <summary>
        /// Returns list of accountId that is associated to invtrans.
        /// </summary>
        public Task<HashSet<int>> FindAccountsWithTrans(IEnumerable<PropValuePair> ItemFilter, IEnumerable<PropValuePair> InvTransFilter, DateTime FromDate, DateTime ToDate)
        {
            var req = InitCall(new Guid("408d517f-b242-4090-afe3-443794d946f8"));
            // The date range goes first, then the item filter and the transaction filter, in that
            // order.
            req.writeSmallDate(FromDate);
            req.writeSmallDate(ToDate);
            req.ToStream(ItemFilter, false);
            req.ToStream(InvTransFilter, false);
            // RunContinuationsAsynchronously keeps callers' continuations from running inline on
            // the thread that completes this source.
            var tcs = new TaskCompletionSource<HashSet<int>>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(req).ContinueWith(e =>
            {
                // A failed call records Exception in _LastError and faults the returned task with
                // the call's exception.
                if (e.IsFaulted)
                {
                    _LastError = Torlatec.Common.ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                    return;
                }
                HashSet<int> result = null;
                var data = unpack(e.Result);
                // When unpack yields null, the task completes with a null set rather than an empty
                // one.
                if (data != null)
                {
                    var sm = StreamingManagerReuse.Create(data, CompanyId);
                    // The reply is a count followed by that many numbers. Each is cast to int, and
                    // repeated ids collapse into one set entry.
                    var count = sm.readInt32();
                    result = new HashSet<int>();
                    while (--count >= 0)
                        result.Add((int)sm.readNum());
                    // The reader is released once the numbers are consumed.
                    sm.Release();
                }
                tcs.TrySetResult(result);
            }).OnThrow(ex =>
            {
                // This handler receives an exception raised inside the continuation, so the
                // caller's task is faulted instead of never completing.
                _LastError = Torlatec.Common.ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Change cost on an invtrans.
        /// If posted, voucher on the invtrans will get the same date as the invtrans.
        /// </summary>
        public Task<ErrorCodes> ChangeCostOnInvtrans(InvTrans Trans, double Cost, DateTime PostingDate)
        {
            CheckCompany(Trans);
            var req = InitCall(new Guid("0536ddad-baf5-412b-86b3-fe0fc3c9035f"));
            req.write(Trans._Item);
            req.writeSmallDate(Trans._Date);
            req.writeNum(Trans._LineNumber);
            // Cost is written in the money encoding, and the posting date follows it.
            req.writeMoney(Cost);
            req.writeSmallDate(PostingDate);
            return CallErrorCode(req);
        }
    }
}
