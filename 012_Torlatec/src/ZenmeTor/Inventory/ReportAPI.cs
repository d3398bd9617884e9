using System;
using System.Collections.Generic;
using System.Linq;
using ZenmeTor.Service;
using System.Threading.Tasks;
using Torlatec.Common;
using Torlatec.DataModel;
using ZenmeTor.DebtorCreditor;
using ZenmeTor.System;
using System.Collections;

namespace ZenmeTor.Inventory
{
    /// <summary>
    /// API to helpful reports for Inventory.
    /// </summary>
    public class ReportAPI : ZenmeTor.Service.BaseAPI
    {
        /// <summary>
        /// Used to control the amount of data sent by the API.
        /// </summary>
        public byte DCType = 1;

        /// <summary>
        /// Constructor of ReportAPI, can be used to call all other functions in this class
        /// </summary>
        /// <param name="session"></param>
        /// <param name="CompanyEntity">Represents the current company, obtained from API.session.QueryEntity call</param>
        public ReportAPI(Session session, Company CompanyEntity) : base(session, CompanyEntity)
        {
        }

        /// <summary>
        /// Used to access ReportAPI functions
        /// </summary>
        /// <param name="api">Represents an instance of BaseAPI. Use e.g. to access BaseAPI functions.</param>
        public ReportAPI(BaseAPI api) : base(api)
        {
        }

        /// <summary>
        /// Shared request for all statistics calls. Code selects the grouping; ItemRow and
        /// AccountRow are 0 when no item or account filter applies. DCType is read from the
        /// instance field at call time.
        /// </summary>
        Task<Statistick[]> GetTrans(Statistick record, DateTime From, DateTime To, int ItemRow, int AccountRow, byte Code)
        {
            var stream = InitCall(new Guid("C9E295F4-C8DD-4BFE-B807-2278CB289AB4"));
            // DCType is instance state. The account overloads overwrite it and it stays changed
            // for later calls on the same ReportAPI, so calls sharing an instance should not
            // overlap.
            stream.writeByte(DCType);
            Torlatec.DataModel.Streaming.writeSmallDate(From, stream);
            Torlatec.DataModel.Streaming.writeSmallDate(To, stream);
            stream.writeNum(ItemRow);
            stream.writeNum(AccountRow);
            stream.write(Code);
            var tcs = new TaskCompletionSource<Statistick[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(stream).ContinueWith(e =>
            {
                // Failures in unpacking or deserializing are caught and returned through the task,
                // rather than being lost inside the continuation.
                if (e.IsFaulted == false)
                {
                    try
                    {
                        var b = unpack(e.Result);
                        // The array is built with the runtime type of record, so subclasses of
                        // Statistick are filled in. An empty payload gives null, not an empty
                        // array.
                        var result = b != null ? (Statistick[])StreamingManager.ToArray(record.GetType(), b, 94, CompanyId) : null;
                        tcs.TrySetResult(result);
                    }
                    catch (Exception ex)
                    {
                        _LastError = ErrorCodes.Exception;
                        tcs.TrySetException(ex);
                    }
                }
                else
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                }
            }, TaskContinuationOptions.None);
            return tcs.Task;
        }

        /// <summary>
        /// Returns statistics on Item used in the period
        /// </summary>
        /// <param name="record">Represents a record of type Statistick</param>
        /// <param name="From">From date</param>
        /// <param name="To">To date</param>
        /// <returns>List of Statistick</returns>
        public Task<Statistick[]> ItemStat(Statistick record, DateTime From, DateTime To)
        {
            // Code 2 with no item or account filter.
            return GetTrans(record, From, To, 0, 0, 2);
        }

        /// <summary>
        /// Returns statistics on specific Item used in the period
        /// </summary>
        /// <param name="record">Represents a record of type Statistick</param>
        /// <param name="From">From date</param>
        /// <param name="To">To date</param>
        /// <param name="Item">DataObject of type InvItem</param>
        /// <returns>List of Statistick</returns>
        public Task<Statistick[]> ItemStatDate(Statistick record, DateTime From, DateTime To, InvItem Item)
        {
            CheckCompany(Item);
            // Code 0 with the item's row id as the filter.
            return GetTrans(record, From, To, Item.RowId, 0, 0);
        }

        /// <summary>
        /// Returns statistics on Item and Account used in the period
        /// </summary>
        /// <param name="record">Represents a record of type Statistick</param>
        /// <param name="From">From date</param>
        /// <param name="To">To date</param>
        /// <returns>List of Statistick</returns>
        public Task<Statistick[]> ItemAccountStat(Statistick record, DateTime From, DateTime To)
        {
            // Code 3 with no filter.
            return GetTrans(record, From, To, 0, 0, 3);
        }

        /// <summary>
        /// Returns statistics on all Accounts used in the period
        /// </summary>
        /// <param name="record">Represents a record of type Statistick</param>
        /// <param name="From">From date</param>
        /// <param name="To">To date</param>
        /// <returns>List of Statistick</returns>
        public Task<Statistick[]> AccountStat(Statistick record, DateTime From, DateTime To)
        {
            // Code 0 with no filter, the same code as ItemStatDate and AccountStatDate but with
            // both row ids left at 0.
            return GetTrans(record, From, To, 0, 0, 0);
        }

        /// <summary>
        /// Returns statistics on the account in the period
        /// </summary>
        /// <param name="record">Represents a record of type Statistick</param>
        /// <param name="From">From date</param>
        /// <param name="To">To date</param>
        /// <param name="Account"></param>
        /// <returns>List of Statistick</returns>
        public Task<Statistick[]> AccountStat(Statistick record, DateTime From, DateTime To, DCAccount Account)
        {
            CheckCompany(Account);
            // The account's DC type replaces the instance default, and later calls inherit it.
            DCType = Account.__DCType();
            // Code 1 with the account's row id as the filter.
            return GetTrans(record, From, To, 0, Account.RowId, 1);
        }

        /// <summary>
        /// Returns statistics on the account in the period with given date format
        /// </summary>
        /// <param name="record">Represents a record of type Statistick</param>
        /// <param name="From">From date</param>
        /// <param name="To">To date</param>
        /// <param name="Account">account to return transaction details</param>
        /// <returns>List of Statistick</returns>
        public Task<Statistick[]> AccountStatDate(Statistick record, DateTime From, DateTime To, DCAccount Account)
        {
            CheckCompany(Account);
            DCType = Account.__DCType();
            // The same as AccountStat with an account, but with code 0 instead of 1.
            return GetTrans(record, From, To, 0, Account.RowId, 0);
        }
        /// <summary>
        /// Returns a list of Inventory transactions
        /// Note that due to debitor/creditor settings in Torlatec, you might not get transactions before the debitor/creditorintroduction date.
        /// </summary>
        /// <param name="record">Represents a record of type InvTrans</param>
        /// <param name="From">From date</param>
        /// <param name="To">To date</param>
        /// <param name="FromItem">From item</param>
        /// <param name="ToItem">To item</param>
        /// <returns>List of InvTrans</returns>
        public Task<InvTrans[]> GetInvTrans(InvTrans record, DateTime From, DateTime To, string FromItem, string ToItem)
        {
            var stream = InitCall(new Guid("45983600-26E7-474E-9469-92467CBE8710"));
            // The item range goes on the wire before the dates, which is the reverse of the
            // statistics request.
            stream.write(FromItem);
            stream.write(ToItem);
            Torlatec.DataModel.Streaming.writeSmallDate(From, stream);
            Torlatec.DataModel.Streaming.writeSmallDate(To, stream);
            var tcs = new TaskCompletionSource<InvTrans[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(stream).ContinueWith(e =>
            {
                if (e.IsFaulted == false)
                {
                    try
                    {
                        // The result is deserialized as the type of record and may be null when
                        // nothing is returned.
                        var trans = (InvTrans[])UnpackCompression(record, e.Result);
                        if (trans != null)
                            Array.Sort(trans, new InvTransDateSort());
                        tcs.TrySetResult(trans);
                    }
                    catch (Exception ex)
                    {
                        _LastError = ErrorCodes.Exception;
                        tcs.TrySetException(ex);
                    }
                }
                else
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                }
            }, TaskContinuationOptions.None);
            return tcs.Task;
        }

        /// <summary>
        /// Get InvVariantDetail from EAN code
        /// </summary>
        /// <param name="EAN"></param>
        /// <returns>InvVariantDetail</returns>
        public Task<InvVariantDetail> GetInvVariantDetail(string EAN)
        {
            var stream = InitCall(new Guid("72F453FB-2338-4843-B0CB-51F6DEDF8A30"));
            stream.write(EAN);
            var tcs = new TaskCompletionSource<InvVariantDetail>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(stream).ContinueWith(e =>
            {
                if (e.IsFaulted == false)
                {
                    try
                    {
                        var b = unpack(e.Result);
                        // A null payload results in null, meaning no variant was found, rather
                        // than an exception.
                        var result = b != null ? (InvVariantDetail)StreamingManager.CreateClass(typeof(InvVariantDetail), b, 94, CompanyId) : null;
                        tcs.TrySetResult(result);
                    }
                    catch (Exception ex)
                    {
                        _LastError = ErrorCodes.Exception;
                        tcs.TrySetException(ex);
                    }
                }
                else
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                }
            }, TaskContinuationOptions.None);
            return tcs.Task;
        }

        /// <summary>
        /// Find Item from the customer's item number on Sales Order, Purchase Order, Inventory Transfer Order, or Debtor/Creditor Offer
        /// </summary>
        /// <param name="Record"></param>
        /// <param name="CustomerItem"></param>
        /// <returns>InvItemText</returns>
        public Task<InvItemText> FindItemFromCustomerItem(DCOrder Record, string CustomerItem)
        {
            var stream = InitCall(new Guid("57A3A355-048B-4D13-9917-8FD43CF6A650"));
            // The order's DC type and account tell the service which kind of document and partner
            // the customer item number belongs to.
            stream.writeByte(Record.__DCType());
            stream.write(Record._DCAccount);
            stream.write(CustomerItem);
            var tcs = new TaskCompletionSource<InvItemText>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(stream).ContinueWith(e =>
            {
                if (e.IsFaulted == false)
                {
                    try
                    {
                        var b = unpack(e.Result);
                        var result = b != null ? (InvItemText)StreamingManager.CreateClass(typeof(InvItemText), b, 94, CompanyId) : null;
                        tcs.TrySetResult(result);
                    }
                    catch (Exception ex)
                    {
                        _LastError = ErrorCodes.Exception;
                        tcs.TrySetException(ex);
                    }
                }
                else
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                }
            }, TaskContinuationOptions.None);
            return tcs.Task;
        }

        /// <summary>
        /// Find item from serial number
        /// provide the serial number and get the unique row id back in return
        /// </summary>
        /// <param name="SerialNumber"></param>
        /// <returns>Unique inventory row number</returns>
        public Task<long> GetItemFromSerialNumber(string SerialNumber)
        {
            var stream = InitCall(new Guid("27F4531F-3283-4741-1C2F-1566ED1F4913"));
            stream.write(SerialNumber);
            // The row id comes back through CallLong as a 64-bit value.
            return CallLong(stream);
        }

        /// <summary>
        /// Get inventory transactions for component list for BOM tree
        /// </summary>
        /// <param name="record">Type is InvTrans</param>
        /// <returns>BOM details for StorageTree, OnOrderTree, and StorageNotReservedTree</returns>
        public Task<InvTrans[]> GetTransInBOM(InvTrans record)
        {
            // Item, date and line number of the given transaction identify the BOM line to expand.
            CheckCompany(record);
            var stream = InitCall(new Guid("1046DC00-5F83-4947-B3E2-738E2EED064F"));
            stream.write(record._Item);
            Torlatec.DataModel.Streaming.writeSmallDate(record._Date, stream);
            stream.writeNum(record._LineNumber);
            var tcs = new TaskCompletionSource<InvTrans[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(stream).ContinueWith(e =>
            {
                if (e.IsFaulted == false)
                {
                    try
                    {
                        var trans = (InvTrans[])UnpackCompression(record, e.Result);
                        if (trans != null)
                            Array.Sort(trans, new InvTransLineSort());
                        tcs.TrySetResult(trans);
                    }
                    catch (Exception ex)
                    {
                        _LastError = ErrorCodes.Exception;
                        tcs.TrySetException(ex);
                    }
                }
                else
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                }
            }, TaskContinuationOptions.None);
            return tcs.Task;
        }

        /// <summary>
        /// Get serial/batch numbers for component list for BOM tree
        /// </summary>
        /// <param name="record">Type is InvTrans</param>
        /// <returns>BOM details for StorageTree, OnOrderTree, and StorageNotReservedTree</returns>
        public Task<TorlatecMasterDetail[]> GetSeriaBatchInBOM(InvTrans record, InvSerieBatch batchType)
        {
            CheckCompany(record);
            // Same key layout as GetTransInBOM, but the reply is master/detail data.
            var stream = InitCall(new Guid("5C5E7D5C-24BA-4036-A6E9-664F3174B46E"));
            stream.write(record._Item);
            Torlatec.DataModel.Streaming.writeSmallDate(record._Date, stream);
            stream.writeNum(record._LineNumber);
            var tcs = new TaskCompletionSource<TorlatecMasterDetail[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(stream).ContinueWith(e =>
            {
                if (e.IsFaulted == false)
                {
                    try
                    {
                        // MasterType is InvTrans : DetailType is InvSerieBatch
                        var parm = new MasterDetailParm();
                        // The master and child types are the runtime types of the arguments, so
                        // batchType is used only for its type.
                        parm.MasterType = record.GetType();
                        parm.ChildType = batchType.GetType();
                        // The result is not sorted, unlike the other InvTrans calls.
                        var trans = (TorlatecMasterDetail[])UnpackCompression(new TorlatecMasterDetail(), e.Result, parm);
                        tcs.TrySetResult(trans);
                    }
                    catch (Exception ex)
                    {
                        _LastError = ErrorCodes.Exception;
                        tcs.TrySetException(ex);
                    }
                }
                else
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                }
            }, TaskContinuationOptions.None);
            return tcs.Task;
        }

        /// <summary>
        /// Retrieves transations with missing serial or batch for this item in the inveniory-transaction-journal
        /// </summary>
        /// <param name="record">The filter, must be of type InvTrans.</param>
        /// <param name="Item">The item-no of the item to get missing transactions for.</param>
        /// <param name="FromDate">From where the DNA-core should search fromdate. use Month zero</param>
        /// <param name="ToDate">Until where the DNA-core should search. use Month zero</param>
        /// <returns>InvTrans[] sorted by item, date and line number</returns>
        public Task<InvTrans[]> TransWithMissingBatch(InvTrans record, string Item, DateTime FromDate, DateTime ToDate)
        {
            CheckCompany(record);
            var stream = InitCall(new Guid("6C37C580-FB06-47B3-B439-26FEB868F8E2"));
            stream.write(Item);
            Torlatec.DataModel.Streaming.writeSmallDate(FromDate, stream);
            Torlatec.DataModel.Streaming.writeSmallDate(ToDate, stream);
            var tcs = new TaskCompletionSource<InvTrans[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(stream).ContinueWith(e =>
            {
                if (e.IsFaulted == false)
                {
                    try
                    {
                        var trans = (InvTrans[])UnpackCompression(record, e.Result);
                        // The item, date and line order matches the sort documented for the return
                        // value.
                        if (trans != null)
                            Array.Sort(trans, new InvTransDateSort());
                        tcs.TrySetResult(trans);
                    }
                    catch (Exception ex)
                    {
                        _LastError = ErrorCodes.Exception;
                        tcs.TrySetException(ex);
                    }
                }
                else
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                }
            }, TaskContinuationOptions.None);
            return tcs.Task;
        }
    }

    public class InvSerieBatchLineSort : IComparer<Torlatec.DataModel.InvSerieBatch>
    {
        public int Compare(Torlatec.DataModel.InvSerieBatch x, Torlatec.DataModel.InvSerieBatch y)
        {
            // Ordering by subtracting the row ids, which are truncated to int first.
            return (int)x.RowId - (int)y.RowId;
        }
    }

    public class InvTransLineSort : IComparer<Torlatec.DataModel.InvTrans>
    {
        public int Compare(Torlatec.DataModel.InvTrans x, Torlatec.DataModel.InvTrans y)
        {
            // Ordering by subtracting line numbers after an int cast.
            return (int)x._LineNumber - (int)y._LineNumber;
        }
    }

    public class InvTransDateSort : IComparer<Torlatec.DataModel.InvTrans>
    {
        public int Compare(Torlatec.DataModel.InvTrans x, Torlatec.DataModel.InvTrans y)
        {
            // Item comparison depends on the current culture, so the order can differ between
            // machines with different culture settings.
            var d = string.Compare(x._Item, y._Item, StringComparison.CurrentCultureIgnoreCase);
            if (d != 0)
                return d;

            int result;
            if (x._Date < y._Date)
                result = -1;
            else if (x._Date > y._Date)
                result = 1;
            else
                result = (int)x._LineNumber - (int)y._LineNumber;
            return result;
        }
    }
}
