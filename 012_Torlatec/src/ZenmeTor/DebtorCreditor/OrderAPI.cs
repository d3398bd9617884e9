/*
 * Client-side wrappers that send order, order-line and inventory-transaction operations to the
 * server and report each outcome as a Task<ErrorCodes>. A typical method first runs CheckCompany
 * on its arguments. It then gets a streamer from InitCall with an operation Guid and writes
 * identifiers, type bytes and option flags in a fixed order, which is the wire layout and must not
 * be reordered. The request goes out through CallErrorCode, CallLong or Call; Call replies are
 * unpacked and deserialized into a caller-supplied object, which may then be added to the company
 * cache. Failures update _LastError, and most methods pass the resulting task and their arguments
 * to callEvent when hasEventHandler is set.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.DataModel;
using UNO = ZenmeTor.System;

namespace ZenmeTor.DebtorCreditor
{
    /// <summary>
    /// Stateless apart from what BaseAPI holds; every call reuses the session, company, cache and
    /// _LastError supplied through the constructors.
    /// </summary>
    public class OrderAPI : BaseAPI
    {
        /// <summary>
        /// Either binds to a session and company directly or shares the context of an existing API
        /// object.
        /// </summary>
        public OrderAPI(Session session, Company CompanyEntity) : base(session, CompanyEntity) { }
        public OrderAPI(BaseAPI api) : base(api) { }
        /// <summary>
        /// Builds a new Guid on each read; it is the same operation identifier that JoinTwoOrders
        /// passes to InitCall.
        /// </summary>
        public static Guid JoinTwoOrdersGuid { get { return new Guid(1655923597, 7388, 20226, 147, 92, 125, 39, 248, 179, 43, 198); } }
        /// <summary>
        /// Merges ToBeDeleted into JoinInto on the server. It sends the row id to delete, then the
        /// target row id, then the shared type byte, and completes with the server's error code.
        /// </summary>
        public Task<ErrorCodes> JoinTwoOrders(DCOrder ToBeDeleted, DCOrder JoinInto)
        {
            CheckCompany(ToBeDeleted);
            CheckCompany(JoinInto);
            // The type check runs before InitCall, so a mismatched pair throws synchronously and
            // nothing is sent.
            if (ToBeDeleted.__DCType() != JoinInto.__DCType())
                throw new TorlatecException("Arguments are not of same type.");

            var streamer = InitCall(JoinTwoOrdersGuid);
            streamer.writeNum(ToBeDeleted.RowId);
            streamer.writeNum(JoinInto.RowId);
            streamer.write(JoinInto.__DCType());
            var tsk = CallErrorCode(streamer);
            if (hasEventHandler)
                callEvent(tsk, new object[] { ToBeDeleted, JoinInto });
            return tsk;
        }

        /// <summary>
        /// Moves Line to ToOrder. The line's type must match the destination order's type, or a
        /// TorlatecException is thrown before any call is made.
        /// </summary>
        public Task<ErrorCodes> MoveOrderLine(DCOrderLine Line, DCOrder ToOrder)
        {
            CheckCompany(ToOrder);
            CheckCompany(Line);
            byte DCtype = ToOrder.__DCType();
            if (DCtype != Line.__DCType())
                throw new TorlatecException("Arguments are not of same type.");

            var streamer = InitCall(new Guid(633675354, 16455, 19772, 180, 21, 15, 29, 113, 13, 64, 228));
            // The request order is source order row id, destination order row id, line row id,
            // then type.
            streamer.writeNum(Line.OrderRowId);
            streamer.writeNum(ToOrder.RowId);
            streamer.writeNum(Line.RowId);
            streamer.write(DCtype);
            var tsk = CallErrorCode(streamer);
            if (hasEventHandler)
                callEvent(tsk, new object[] { Line, ToOrder });
            return tsk;
        }

        /// <summary>
        /// Asks the server to recalculate prices for a batch of orders in a single request.
        /// </summary>
        public Task<ErrorCodes> RecalcOrderPrices(IEnumerable<DCOrder> Orders)
        {
            var streamer = InitCall(new Guid(1039512794, 30835, 19665, 131, 230, 223, 170, 253, 81, 181, 163));
            bool first = true;
            foreach (var order in Orders)
            {
                // A foreign order throws midway through the loop, after earlier row ids are
                // written but before anything is sent.
                CheckCompany(order);
                // The type byte is written only once, taken from the first order, so all row ids
                // in the list are sent under that one type.
                if (first)
                {
                    first = false;
                    streamer.write(order.__DCType());
                }
                streamer.writeNum(order.RowId);
            }
            // The zero byte terminates the row-id list. With an empty Orders sequence, the request
            // holds no type byte and only this terminator.
            streamer.writeByte0();
            var tsk = CallErrorCode(streamer);
            if (hasEventHandler)
                callEvent(tsk, new object[] { Orders });
            return tsk;
        }

        /// <summary>
        /// Operation identifier used by ConvertOfferToOrder; a fresh Guid is built on each read.
        /// </summary>
        public static Guid ConvertOfferGuid { get { return new Guid(-777981921, -27508, 17225, 159, 2, 6, 115, 44, 61, 167, 76); } }
        /// <summary>
        /// Forwards with a null target order, so the only local change possible is
        /// Offer._RelatedOrder when KeepOffer is true.
        /// </summary>
        public Task<ErrorCodes> ConvertOfferToOrder(DCOrder Offer, bool KeepOffer = false)
        {
            return ConvertOfferToOrder(Offer, null, KeepOffer);
        }

        /// <summary>
        /// Converts an offer into an order. Offer must have type DCType.Offer. The reply is a long
        /// whose high 32 bits carry the new order number; when that part is zero, the low 16 bits
        /// carry the error code.
        /// </summary>
        public Task<ErrorCodes> ConvertOfferToOrder(DCOrder Offer, DCOrder Order, bool KeepOffer)
        {
            CheckCompany(Offer);
            if (Offer.__DCType() != (byte)DCType.Offer)
                throw new TorlatecException("Argument is not an offer.");

            var streamer = InitCall(ConvertOfferGuid);
            streamer.writeNum(Offer.RowId);
            streamer.write(KeepOffer);
            // RunContinuationsAsynchronously keeps callers' continuations from running inline on
            // the thread that completes this source.
            var tsk = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            CallLong(streamer).ContinueWith(e =>
            {
                // A faulted call is reported as ErrorCodes.Exception in the result, not as a
                // faulted task.
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tsk.TrySetResult(ErrorCodes.Exception);
                }
                else
                {
                    var retLong = e.Result;
                    // Example: a reply of (1200L << 32) | 345 gives order number 1200 and, from
                    // the low 32 bits, row id 345. A reply of 7 gives retInt 0 and so the result
                    // (ErrorCodes)7.
                    int retInt = (int)(retLong >> 32);
                    if (retInt != 0)
                    {
                        // Only a kept offer records the number of the order created from it.
                        if (KeepOffer)
                            Offer._RelatedOrder = retInt;
                        if (Order != null)
                        {
                            Order.SetMaster(Offer);
                            Order._OrderNumber = retInt;
                            Order._Offer = Offer._OrderNumber;
                            // The cast keeps only the low 32 bits of the reply as the new row id.
                            Order.RowId = (int)retLong;
                            // A zero row id in the reply makes the order take the offer's RowId
                            // instead.
                            if (Order.RowId == 0)
                                Order.RowId = Offer.RowId;
                            // The filled order is added through the DebtorOrder cache, and only if
                            // that cache is present.
                            var cache = CompanyEntity.GetCache(typeof(DebtorOrder));
                            if (cache != null)
                                UNO.CrudAPI.UpdateCache(cache, Order, CacheUpdateAction.add);
                        }
                        tsk.TrySetResult(ErrorCodes.Succes);
                    }
                    else
                        tsk.TrySetResult((ErrorCodes)(int)(retLong & 0xFFFF));
                }
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                // Completes with ErrorCodes.Exception if the continuation itself throws.
                // TrySetResult leaves an already completed task unchanged.
                _LastError = ErrorCodes.Exception;
                tsk.TrySetResult(ErrorCodes.Exception);
            });
            // The event receives the completion-source task, so handlers see the decoded result
            // rather than the raw long.
            if (hasEventHandler)
                callEvent(tsk.Task, new object[] { Offer, Order, KeepOffer });
            return tsk.Task;
        }

        /// <summary>
        /// Builds an order or offer from an invoice on the server and deserializes the reply into
        /// Order. Order's type only decides the offer flag, and its _DeliveryDate is sent along.
        /// </summary>
        public Task<ErrorCodes> CreateOrderFromInvoice(DCInvoice Invoice, DCOrder Order, string Account, bool InvertSign, bool CopyDeliveryAddress = false, bool RecalculatePrices = true)
        {
            CheckCompany(Invoice);
            var streamer = InitCall(new Guid(2029802408, 24284, 17414, 185, 51, 215, 232, 116, 10, 112, 226));
            streamer.writeNum(Invoice.RowId);
            streamer.write(Invoice.__DCType());
            streamer.write(Order.__DCType() == (byte)DCType.Offer); // convert to offer;
            // Option bits: 1 means InvertSign, 2 is set when the delivery address is not copied, 4
            // when prices are not recalculated. With InvertSign true and the defaults, options is
            // 1 | 2 = 3.
            var options = (InvertSign ? 1 : 0);
            if (!CopyDeliveryAddress)
                options |= 2;
            if (!RecalculatePrices)
                options |= 4;
            streamer.write((byte)options);
            // Both the target Account and the invoice's own _DCAccount are sent, followed by the
            // invoice date and the order's delivery date.
            streamer.write(Account);
            streamer.write(Invoice._DCAccount);
            Streaming.writeSmallDate(Invoice._Date, streamer);
            Streaming.writeSmallDate(Order._DeliveryDate, streamer);
            var tsk = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Unlike the CallLong methods, faults and deserialization errors here end as a faulted
            // task, so awaiting callers must catch exceptions.
            var tskCont = Call(streamer).ContinueWith(e =>
                {
                    if (!e.IsFaulted)
                    {
                        try
                        {
                            var vsByte = unpack(e.Result);
                            // A null unpack result completes with whatever _LastError holds at
                            // that moment, not with an exception.
                            if (vsByte != null)
                            {
                                var reuse = StreamingManagerReuse.Create(CompanyId, 0, vsByte);
                                // The reply overwrites Order's fields, including its row id; the
                                // reuse object is released straight after.
                                reuse.ToObject(Order);
                                reuse.Release();
                                // The null-conditional skips caching when no cache of the order's
                                // base entity type is loaded.
                                CompanyEntity.GetCache(Order.BaseEntityType())?.Add(Order);
                                tsk.TrySetResult(ErrorCodes.Succes);
                            }
                            else
                                tsk.TrySetResult(_LastError);
                        }
                        catch (Exception ex)
                        {
                            _LastError = ErrorCodes.Exception;
                            tsk.TrySetException(ex);
                        }
                    }
                    else
                    {
                        _LastError = ErrorCodes.Exception;
                        tsk.TrySetException(e.Exception);
                    }
                }, TaskContinuationOptions.None);
            if (hasEventHandler)
                callEvent(tsk.Task, new object[] { Invoice, Order, Account, InvertSign, CopyDeliveryAddress, RecalculatePrices });
            return tsk.Task;
        }

        /// <summary>
        /// Forwards every argument, with OnlyItemsWithSupplier set to false.
        /// </summary>
        public Task<ErrorCodes> CreateOrderFromOrder(DCOrder FromOrder, DCOrder ToOrder, string Account, bool InvertSign, bool CopyAttachments, bool MarkLinesToEachOther,
            bool CopyDeliveryAddress, bool RecalculatePrices, bool OrderPerPurchaseAccount)
        {
            return CreateOrderFromOrder(FromOrder, ToOrder, Account, InvertSign, CopyAttachments, MarkLinesToEachOther,
             CopyDeliveryAddress, RecalculatePrices, OrderPerPurchaseAccount, false);
        }

        /// <summary>
        /// Copies FromOrder into ToOrder on the server. A ToOrder with RowId zero asks for a new
        /// order; otherwise the existing one is targeted.
        /// </summary>
        public Task<ErrorCodes> CreateOrderFromOrder(DCOrder FromOrder, DCOrder ToOrder, string Account, bool InvertSign, bool CopyAttachments, bool MarkLinesToEachOther = true,
            bool CopyDeliveryAddress = false, bool RecalculatePrices = true, bool OrderPerPurchaseAccount = false, bool OnlyItemsWithSupplier = false)
        {
            CheckCompany(FromOrder);
            var streamer = InitCall(new Guid(1761366950, 24284, 17414, 185, 51, 215, 232, 116, 10, 112, 209));
            streamer.writeNum(FromOrder.RowId);
            streamer.write(FromOrder.__DCType());
            streamer.write(ToOrder.__DCType());
            streamer.write(InvertSign);
            streamer.write(Account);
            streamer.write(CopyAttachments);
            // Option bits: 1 links lines to each other, 2 is set when the delivery address is not
            // copied, 4 when prices are not recalculated, 8 for one order per purchase account, 16
            // for only items with a supplier. Defaults give 1 | 2 = 3.
            var options = ((MarkLinesToEachOther) ? 1 : 0);
            if (!CopyDeliveryAddress)
                options |= 2;
            if (!RecalculatePrices)
                options |= 4;
            if (OrderPerPurchaseAccount)
                options |= 8;
            if (OnlyItemsWithSupplier)
                options |= 16;
            streamer.write((byte)options);
            Streaming.writeSmallDate(ToOrder._DeliveryDate, streamer);
            // Captured before the call because ToObject overwrites ToOrder.RowId with the server's
            // value.
            bool NewOrder = ToOrder.RowId == 0;
            streamer.writeNum(ToOrder.RowId);
            // Created without RunContinuationsAsynchronously, so a caller's continuation may run
            // inline on the thread that completes this source.
            var tsk = new TaskCompletionSource<ErrorCodes>();
            var tskCont = Call(streamer).ContinueWith(e =>
            {
                if (!e.IsFaulted)
                {
                    try
                    {
                        var vsByte = unpack(e.Result);
                        if (vsByte != null)
                        {
                            var reuse = StreamingManagerReuse.Create(CompanyId, 0, vsByte);
                            reuse.ToObject(ToOrder);
                            reuse.Release();
                            // When the new order refers back to a related order, FromOrder records
                            // ToOrder's order number as its related order.
                            if (ToOrder._RelatedOrder != 0)
                                FromOrder._RelatedOrder = ToOrder._OrderNumber;
                            // Only newly created orders are added to the cache; an existing target
                            // is assumed to be there already.
                            if (NewOrder)
                                CompanyEntity.GetCache(ToOrder.BaseEntityType())?.Add(ToOrder);
                            tsk.TrySetResult(ErrorCodes.Succes);
                        }
                        else
                            tsk.TrySetResult(_LastError);
                    }
                    catch (Exception ex)
                    {
                        _LastError = ErrorCodes.Exception;
                        tsk.TrySetException(ex);
                    }
                }
                else
                {
                    _LastError = ErrorCodes.Exception;
                    tsk.TrySetException(e.Exception);
                }
            }, TaskContinuationOptions.None);
            if (hasEventHandler)
                callEvent(tsk.Task, new object[] { FromOrder, ToOrder, Account, InvertSign, CopyAttachments, MarkLinesToEachOther, CopyDeliveryAddress, RecalculatePrices, OrderPerPurchaseAccount });
            return tsk.Task;
        }

        /// <summary>
        /// Creates an order or offer from a stored document. It sends only the document's row id
        /// and the offer flag, then fills Order from the reply and adds it to the cache when one is
        /// loaded.
        /// </summary>
        public Task<ErrorCodes> CreateOrderFromDocument(Document voucher, DCOrder Order)
        {
            CheckCompany(voucher);
            var streamer = InitCall(new Guid(1930109845, -29039, 16558, 168, 236, 143, 162, 27, 60, 85, 167));
            streamer.writeNum(voucher.RowId);
            streamer.write(Order.__DCType() == (byte)DCType.Offer); // convert to offer;
            var tsk = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            var tskCont = Call(streamer).ContinueWith(e =>
            {
                if (!e.IsFaulted)
                {
                    try
                    {
                        var vsByte = unpack(e.Result);
                        if (vsByte != null)
                        {
                            var reuse = StreamingManagerReuse.Create(CompanyId, 0, vsByte);
                            reuse.ToObject(Order);
                            reuse.Release();
                            CompanyEntity.GetCache(Order.BaseEntityType())?.Add(Order);
                            tsk.TrySetResult(ErrorCodes.Succes);
                        }
                        else
                            tsk.TrySetResult(_LastError);
                    }
                    catch (Exception ex)
                    {
                        _LastError = ErrorCodes.Exception;
                        tsk.TrySetException(ex);
                    }
                }
                else
                {
                    _LastError = ErrorCodes.Exception;
                    tsk.TrySetException(e.Exception);
                }
            }, TaskContinuationOptions.None);
            if (hasEventHandler)
                callEvent(tsk.Task, new object[] { Order });
            return tsk.Task;
        }

        /// <summary>
        /// Fetches the inventory transaction marked against an order line into OutputTrans. It uses
        /// the same operation Guid as the InvTrans overload.
        /// </summary>
        public Task<ErrorCodes> GetMarkedInvTrans(DCOrderLine OrderLine, InvTrans OutputTrans)
        {
            CheckCompany(OrderLine);
            var streamer = InitCall(new Guid(1103671463, 3952, 18004, 142, 130, 192, 70, 254, 92, 194, 138));
            Streaming.writeString(OrderLine._Item, streamer);
            // The zero byte sits where the other overload writes true, and it is followed by
            // _CostRefTrans instead of a date and line number.
            streamer.writeByte0();
            streamer.writeNum(OrderLine._CostRefTrans);
            var tsk = new TaskCompletionSource<ErrorCodes>();
            var tskCont = Call(streamer).ContinueWith(e =>
            {
                if (!e.IsFaulted)
                {
                    try
                    {
                        var vsByte = unpack(e.Result);
                        if (vsByte != null)
                        {
                            var reuse = StreamingManagerReuse.Create(CompanyId, 0, vsByte);
                            reuse.ToObject(OutputTrans);
                            reuse.Release();
                            tsk.TrySetResult(ErrorCodes.Succes);
                        }
                        else
                            tsk.TrySetResult(_LastError);
                    }
                    catch (Exception ex)
                    {
                        _LastError = ErrorCodes.Exception;
                        tsk.TrySetException(ex);
                    }
                }
                else
                {
                    _LastError = ErrorCodes.Exception;
                    tsk.TrySetException(e.Exception);
                }
            }, TaskContinuationOptions.None);
            if (hasEventHandler)
                callEvent(tsk.Task, new object[] { OrderLine, OutputTrans });
            return tsk.Task;
        }

        /// <summary>
        /// Operation identifier shared by both GetMarkedInvTrans overloads; a fresh Guid is built
        /// on each read.
        /// </summary>
        public static Guid GetMarkedInvTransGuid { get { return new Guid(1103671463, 3952, 18004, 142, 130, 192, 70, 254, 92, 194, 138); } }
        /// <summary>
        /// Looks up the transaction marked against InputTrans. It identifies InputTrans by item,
        /// then a true flag, then date and line number, and the reply is deserialized into
        /// OutputTrans.
        /// </summary>
        public Task<ErrorCodes> GetMarkedInvTrans(InvTrans InputTrans, InvTrans OutputTrans)
        {
            CheckCompany(InputTrans);
            var streamer = InitCall(GetMarkedInvTransGuid);
            Streaming.writeString(InputTrans._Item, streamer);
            streamer.write(true);
            Streaming.writeSmallDate(InputTrans._Date, streamer);
            streamer.writeNum(InputTrans._LineNumber);
            var tsk = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            var tskCont = Call(streamer).ContinueWith(e =>
            {
                if (!e.IsFaulted)
                {
                    try
                    {
                        var vsByte = unpack(e.Result);
                        if (vsByte != null)
                        {
                            var reuse = StreamingManagerReuse.Create(CompanyId, 0, vsByte);
                            reuse.ToObject(OutputTrans);
                            reuse.Release();
                            tsk.TrySetResult(ErrorCodes.Succes);
                        }
                        else
                            tsk.TrySetResult(_LastError);
                    }
                    catch (Exception ex)
                    {
                        _LastError = ErrorCodes.Exception;
                        tsk.TrySetException(ex);
                    }
                }
                else
                {
                    _LastError = ErrorCodes.Exception;
                    tsk.TrySetException(e.Exception);
                }
            }, TaskContinuationOptions.None);
            if (hasEventHandler)
                callEvent(tsk.Task, new object[] { InputTrans, OutputTrans });
            return tsk.Task;
        }

        /// <summary>
        /// Looks up the line marked against a production order, using its _ProdItem and
        /// _OrderRefLine with the type fixed to DCType.PurchaseOrder.
        /// </summary>
        public Task<ErrorCodes> GetMarkedOrderLine(ProductionOrder Order, DCOrderLine OrderLineMarked)
        {
            CheckCompany(Order);
            return GetMarkedOrderLine(Order._ProdItem, (byte)DCType.PurchaseOrder, Order._OrderRefLine, OrderLineMarked);
        }

        /// <summary>
        /// Looks up the line marked against OrderLine, using the line's own item, type and
        /// _OrderRefLine.
        /// </summary>
        public Task<ErrorCodes> GetMarkedOrderLine(DCOrderLine OrderLine, DCOrderLine OrderLineMarked)
        {
            CheckCompany(OrderLine);
            return GetMarkedOrderLine(OrderLine._Item, OrderLine.__DCType(), OrderLine._OrderRefLine, OrderLineMarked);
        }

        /// <summary>
        /// Shared request for both public overloads. It writes item, type and reference, then fills
        /// OrderLineMarked from the reply. It runs no company check itself; the public overloads do
        /// that first.
        /// </summary>
        Task<ErrorCodes> GetMarkedOrderLine(string item, byte DCType, long orderRefLine, DCOrderLine OrderLineMarked)
        {
            var streamer = InitCall(new Guid(1320924096, 5412, 19650, 169, 24, 41, 10, 183, 78, 74, 220));
            Streaming.writeString(item, streamer);
            streamer.write(DCType);
            streamer.writeNum(orderRefLine);
            var tsk = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            var tskCont = Call(streamer).ContinueWith(e =>
            {
                if (!e.IsFaulted)
                {
                    try
                    {
                        var vsByte = unpack(e.Result);
                        if (vsByte != null)
                        {
                            var reuse = StreamingManagerReuse.Create(CompanyId, 0, vsByte);
                            reuse.ToObject(OrderLineMarked);
                            reuse.Release();
                            tsk.TrySetResult(ErrorCodes.Succes);
                        }
                        else
                            tsk.TrySetResult(_LastError);
                    }
                    catch (Exception ex)
                    {
                        _LastError = ErrorCodes.Exception;
                        tsk.TrySetException(ex);
                    }
                }
                else
                {
                    _LastError = ErrorCodes.Exception;
                    tsk.TrySetException(e.Exception);
                }
            }, TaskContinuationOptions.None);
            if (hasEventHandler)
                callEvent(tsk.Task, new object[] { item, DCType, orderRefLine, OrderLineMarked });
            return tsk.Task;
        }

        /// <summary>
        /// Marks OrderLine1 against OrderLine2, or sends an empty partner block when OrderLine2 is
        /// null.
        /// </summary>
        public Task<ErrorCodes> MarkedOrderLineAgainstOrderLine(DCOrderLine OrderLine1, DCOrderLine OrderLine2)
        {
            CheckCompany(OrderLine1);
            if (OrderLine2 != null)
            {
                CheckCompany(OrderLine2);
                // Different items return LinesNeedSameItem through RetErr without contacting the
                // server, while equal types throw instead.
                if (OrderLine2._Item != OrderLine1._Item)
                    return RetErr(ErrorCodes.LinesNeedSameItem);
                if (OrderLine2.__DCType() == OrderLine1.__DCType())
                    throw new TorlatecException("Lines cannot have same type");
            }
            var streamer = InitCall(new Guid(759942700, 4240, 16947, 172, 30, 49, 78, 181, 213, 205, 56));
            double cost = 0;
            Streaming.writeString(OrderLine1._Item, streamer);
            streamer.write(OrderLine1.__DCType());
            streamer.writeNum(OrderLine1.OrderRowId);
            streamer.writeNum(OrderLine1.RowId);
            if (OrderLine2 != null)
            {
                // A cost is sent only when the partner is a purchase order. writeMoney receives
                // price times 1000, so a price of 12.5 is sent as 12500; otherwise a zero byte
                // takes its place.
                if (OrderLine2.__DCType() == (byte)DCType.PurchaseOrder)
                {
                    cost = OrderLine2._Price;
                    StreamingManager.writeMoney(cost * 1000, streamer);
                }
                else
                    streamer.writeByte0();
                streamer.writeByte0();
                StreamingManager.writeNum(OrderLine2.OrderRowId, streamer);
                StreamingManager.writeNum(OrderLine2.RowId, streamer);
                // Both lines' currencies are sent as single bytes, OrderLine1 first.
                streamer.write((byte)OrderLine1._Currency);
                streamer.write((byte)OrderLine2._Currency);
            }
            else
                streamer.FillEmpty(8);
            var tsk = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            CallLong(streamer).ContinueWith(e =>
            {
                ErrorCodes err;
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    err = ErrorCodes.Exception;
                }
                else
                {
                    var orderRefLine = e.Result;
                    // Replies above int.MaxValue (2147483647) are the new reference line; replies
                    // at or below it are error codes.
                    if (orderRefLine > 0x7FFFFFFF)
                    {
                        err = ErrorCodes.Succes;
                        OrderLine1._OrderRefLine = orderRefLine;
                        // cost is nonzero only when OrderLine2 was a purchase order, so OrderLine2
                        // is never null here. The cost price is copied only when the partner's
                        // currency is 0.
                        if (cost != 0 && OrderLine2._Currency == 0)
                            OrderLine1._CostPrice = cost;
                    }
                    else
                    {
                        err = (ErrorCodes)(int)orderRefLine;
                        // A zero reply with no partner clears the local reference, so OrderLine1
                        // reflects the server's unmarked state.
                        if (orderRefLine == 0 && OrderLine2 == null)
                            OrderLine1._OrderRefLine = 0;
                    }
                }
                tsk.TrySetResult(err);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tsk.TrySetResult(ErrorCodes.Exception);
            });
            if (hasEventHandler)
                callEvent(tsk.Task, new object[] { OrderLine1, OrderLine2 });
            return tsk.Task;
        }

        /// <summary>
        /// Marks OrderLine1 against an inventory transaction, or clears that mark when Trans is
        /// null. It uses the same operation Guid as MarkedOrderLineAgainstOrderLine, but the
        /// partner block carries a date and line number instead of row ids.
        /// </summary>
        public Task<ErrorCodes> MarkedOrderLineAgainstInvTrans(DCOrderLine OrderLine1, InvTrans Trans)
        {
            CheckCompany(OrderLine1);
            if (Trans != null)
            {
                CheckCompany(Trans);
                if (Trans._Item != OrderLine1._Item)
                    return RetErr(ErrorCodes.LinesNeedSameItem);
            }
            var streamer = InitCall(new Guid(759942700, 4240, 16947, 172, 30, 49, 78, 181, 213, 205, 56));
            double cost = 0;
            Streaming.writeString(OrderLine1._Item, streamer);
            streamer.write(OrderLine1.__DCType());
            streamer.writeNum(OrderLine1.OrderRowId);
            streamer.writeNum(OrderLine1.RowId);
            if (Trans != null)
            {
                if (OrderLine1.__DCType() == (byte)DCType.Purchase)
                {
                    // Unit cost is |CostValueCent / (Qty * 100)|; for example, 25000 cents over a
                    // quantity of -10 gives |25000 / -1000| = 25. The transaction's _Price is used
                    // when either value is zero.
                    if (Trans._Qty != 0 && Trans._CostValueCent != 0)
                        cost = Math.Abs(Trans._CostValueCent / (Trans._Qty * 100));
                    else
                        cost = Trans._Price;
                    // Only purchase lines send a cost, scaled by 1000 as in the order-line
                    // variant.
                    StreamingManager.writeMoney(cost * 1000, streamer);
                }
                else
                    streamer.writeByte0();
                Streaming.writeSmallDate(Trans._Date, streamer);
                StreamingManager.writeNum(Trans._LineNumber, streamer);
                streamer.write((byte)OrderLine1._Currency);
                // After OrderLine1's currency, a zero byte occupies the second currency slot.
                streamer.writeByte0();
            }
            else
                streamer.FillEmpty(8);
            var tsk = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            CallLong(streamer).ContinueWith(e =>
            {
                ErrorCodes err;
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    err = ErrorCodes.Exception;
                }
                else
                {
                    var orderRefLine = e.Result;
                    // Same split as the order-line variant: a reply above int.MaxValue is a
                    // reference, and any other value is an error code.
                    if (orderRefLine > 0x7FFFFFFF)
                    {
                        err = ErrorCodes.Succes;
                        // The reference is stored in _CostRefTrans rather than _OrderRefLine. The
                        // cost price is updated whenever a cost was computed, whatever the
                        // currency.
                        OrderLine1._CostRefTrans = orderRefLine;
                        if (cost != 0)
                            OrderLine1._CostPrice = cost;
                    }
                    else
                    {
                        err = (ErrorCodes)(int)orderRefLine;
                        // A zero reply with no transaction clears _CostRefTrans locally.
                        if (orderRefLine == 0 && Trans == null)
                            OrderLine1._CostRefTrans = 0;
                    }
                }
                tsk.TrySetResult(err);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tsk.TrySetResult(ErrorCodes.Exception);
            });
            if (hasEventHandler)
                callEvent(tsk.Task, new object[] { OrderLine1, Trans });
            return tsk.Task;
        }

        /// <summary>
        /// Approves an order on the server. When the error code is 0, the local order is stamped
        /// approved with the current UTC time.
        /// </summary>
        public Task<ErrorCodes> Approve(DCOrder Order)
        {
            CheckCompany(Order);
            var streamer = InitCall(new Guid(1115033185, 26952, 18469, 173, 191, 120, 133, 66, 64, 186, 145));
            streamer.writeNum(Order.RowId);
            streamer.write(Order.__DCType());
            var tsk = CallErrorCode(streamer);
            // This continuation and any caller awaiting the returned task both hang off tsk, so
            // the local approval fields are not guaranteed to be set when the caller resumes.
            tsk.ContinueWith(e =>
            {
                if (e.Result == 0)
                {
                    Order._ApprovedDate = DateTime.UtcNow;
                    Order._Approved = true;
                }
            }, TaskContinuationOptions.None);
            if (hasEventHandler)
                callEvent(tsk, new object[] { Order });
            return tsk;
        }
    }
}
