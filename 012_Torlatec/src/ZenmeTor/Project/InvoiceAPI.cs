/*
 * Client-side wrappers for project invoicing and order calls. Each public method opens a call
 * stream with InitCall and a fixed call Guid, writes its arguments in the exact order the server
 * reads them, sends the stream with Call, and turns the reply into a task result. Replies go
 * through unpack and StreamingManagerReuse into an InvoicePostingResult or into the caller's own
 * DCOrder, or through UnpackCompression into arrays. Every asynchronous failure path sets the
 * shared _LastError to ErrorCodes.Exception. Several methods then pass the pending task to
 * callEvent when hasEventHandler is set.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Torlatec.Common;
using ZenmeTor.Service;
using ZenmeTor.DebtorCreditor;
using Torlatec.DataModel;

namespace ZenmeTor.Project
{
/// <summary>
/// Both constructors only forward to BaseAPI, either with a session and company or with another
/// BaseAPI.
/// </summary>
public class InvoiceAPI : ZenmeTor.Service.BaseAPI {
        public static global::System.Guid UpdateInvoiceGuid { get { return new global::System.Guid(0x29832b52, 0x583c, 0x4c96, 0x9a, 0x29, 0xf2, 0x9c, 0x91, 0x88, 0xfa, 0xd9); } }
        public override byte Version { get { return 2; } }
        public InvoiceAPI(Session session, Company CompanyEntity) : base(session, CompanyEntity) {}
        public InvoiceAPI(BaseAPI api) : base(api) {}
        /// <summary>
        /// Posts an on-account invoice for a project given by number. A failed call or a throw
        /// while handling the reply faults the returned task; it is not folded into ledgerRes.Err.
        /// InvoiceType and InvTransType are used only as type templates, and DebtorInvoice and
        /// InvTrans are used when they are null.
        /// </summary>
        public global::System.Threading.Tasks.Task<InvoicePostingResult> PostOnAccountInvoice(string ProjectNumber, string InvoiceCategory, global::System.DateTime Date, bool Simulate, Torlatec.DataModel.DCInvoice InvoiceType, Torlatec.DataModel.InvTrans InvTransType, bool SendEmail = false, string Emails = null, bool OnlyToThisEmail = false)
        {
            var cs = InitCall(new Guid(0x7e7ec450, 0x6eb, 0x4668, 0xb5, 0x77, 0xec, 0x76, 0xa1, 0xde, 0x3e, 0x4f));
            // Request order is date, simulate flag, project number, category, send-email flag,
            // address list, then the only-this-address flag.
            Torlatec.DataModel.Streaming.writeSmallDate(Date, cs);
            cs.write(Simulate);

            Torlatec.DataModel.Streaming.writeString(ProjectNumber, cs);
            Torlatec.DataModel.Streaming.writeString(InvoiceCategory, cs);
            cs.write(SendEmail);
            Torlatec.DataModel.Streaming.writeString(Emails, cs);
            cs.write(OnlyToThisEmail);

            // RunContinuationsAsynchronously keeps awaiting code from running inline inside this
            // continuation when the source completes.
            var tcs = new TaskCompletionSource<InvoicePostingResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(cs).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                    return;
                }
                var result = new InvoicePostingResult();
                var data = unpack(e.Result);
                // A null payload leaves the result undeserialized, and its ledgerRes.Err takes
                // whatever _LastError holds at that moment.
                if (data != null)
                {
                    var f = Torlatec.Common.StreamingManagerReuse.Create(data, CompanyId);
                    // clientParm gives the deserializer the concrete invoice and transaction
                    // classes, so passing a subclass instance makes the result contain that
                    // subclass.
                    f.clientParm = new InvoiceTypes() { InvTransType = InvTransType!=null ? InvTransType.GetType() : typeof(InvTrans), DCInvoiceType = InvoiceType!=null ? InvoiceType.GetType() : typeof(DebtorInvoice) };
                    f.ToObject(result);
                    f.Release();
                }
                else
                    result.ledgerRes.Err = _LastError;
                tcs.TrySetResult(result);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }
        /// <summary>
        /// Sends the project's RowId and the given lines for marking as invoiced, and yields the
        /// code from CallErrorCode. CheckCompany runs on the project before anything is written.
        /// </summary>
        public global::System.Threading.Tasks.Task<Torlatec.Common.ErrorCodes> MarkAsInvoiced(Torlatec.DataModel.Project project, global::System.Collections.Generic.IEnumerable<Torlatec.DataModel.ProjectTrans> lines)
        {
            CheckCompany(project);
            var cs = InitCall(new Guid(0x637429ad, 0x5aa3, 0x456e, 0xbc, 0x07, 0x05, 0x3c, 0x02, 0xa0, 0x70, 0xfa));
            cs.writeNum(project.RowId);
            // A project key is written only when it differs from the previous line's key; a repeat
            // is a single zero byte. Example: projects A, A, B stream as A, zero, B. Because
            // lastProject starts null, a first line with a null project also writes a zero byte.
            string lastProject = null;
            foreach (var l in lines)
            {
                cs.writeNum(l._LineNumber);
                Torlatec.DataModel.Streaming.writeSmallDate(l._Date, cs);
                if (l._Project != lastProject)
                {
                    lastProject = l._Project;
                    cs.write(lastProject);
                }
                else
                    cs.writeByte0();
            }
            // The trailing zero byte ends the list, so an empty lines sequence sends only RowId
            // and this byte.
            cs.writeByte0();
            return CallErrorCode(cs);
        }
        /// <summary>
        /// Posts or simulates an invoice for the project's lines. Once the request is sent,
        /// failures never fault the returned task. They come back as ledgerRes.Err set to
        /// ErrorCodes.Exception or to _LastError, so callers must check that field.
        /// </summary>
        public global::System.Threading.Tasks.Task<ZenmeTor.DebtorCreditor.InvoicePostingResult> PostInvoice(Torlatec.DataModel.Project project, global::System.Collections.Generic.IEnumerable<Torlatec.DataModel.ProjectTrans> lines, global::System.DateTime Date, bool Simulate, global::System.DateTime FromDate, global::System.DateTime ToDate, string InvoiceCategory, Torlatec.DataModel.DCInvoice InvoiceType, Torlatec.DataModel.InvTrans InvTransType, bool SendEmail, bool ShowInvoice, Torlatec.DataModel.CompanyLayoutType DocumentType, string Emails, bool OnlyToThisEmail, Torlatec.DataModel.GLTrans GLTransType, global::System.Collections.Generic.IEnumerable<Torlatec.DataModel.TableAddOnData> Documents)
        {
            CheckCompany(project);

            // ShowOption packs the flags into one byte: value 1 for Simulate, and when the invoice
            // is not shown, value 2 plus 8 if simulating with a GLTransType, else plus 4.
            // Examples: simulate, hidden, with GLTransType gives 1|2|8 = 11; real post, hidden
            // gives 2|4 = 6; ShowInvoice true gives just 0 or 1.
            int ShowOption;
            if (Simulate)
                ShowOption = 1;
            else
                ShowOption = 0;

            if (!ShowInvoice)
            {
                ShowOption |= 2;
                if (Simulate && GLTransType != null)
                    ShowOption |= 8;
                else
                    ShowOption |= 4;
            }

            // Attached documents are dropped when simulating, so only a zero byte is sent for
            // them.
            if (Simulate)
                Documents = null;

            var cs = InitCall(UpdateInvoiceGuid);
            Torlatec.DataModel.Streaming.writeSmallDate(FromDate, cs);
            Torlatec.DataModel.Streaming.writeSmallDate(ToDate, cs);
            Torlatec.DataModel.Streaming.writeString(project._Number, cs);
            Torlatec.DataModel.Streaming.writeString(InvoiceCategory, cs);
            Torlatec.DataModel.Streaming.writeSmallDate(Date, cs);
            cs.write((byte)ShowOption);
            // An optional collection is sent as true followed by its items; null is sent as a
            // single zero byte.
            if (lines != null)
            {
                cs.write(true);
                cs.ToStream(lines, false);
            }
            else
                cs.writeByte0();
            cs.write(SendEmail);
            cs.write((byte)DocumentType);
            // OnlyToThisEmail is sent only with an address list. When Emails is null, only a zero
            // byte is written and OnlyToThisEmail is ignored.
            if (Emails != null)
            {
                Torlatec.DataModel.Streaming.writeString(Emails, cs);
                cs.write(OnlyToThisEmail);
            }
            else
                cs.writeByte0();

            if (Documents != null)
            {
                cs.write(true);
                cs.ToStream(Documents, false);
            }
            else
                cs.writeByte0();

            var tcs = new TaskCompletionSource<InvoicePostingResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(cs).ContinueWith(e =>
            {
                var result = new InvoicePostingResult();
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    result.ledgerRes.Err = ErrorCodes.Exception;
                }
                else
                {
                    var data = unpack(e.Result);
                    if (data != null)
                    {
                        var f = Torlatec.Common.StreamingManagerReuse.Create(data, CompanyId);
                        // When value 2 is clear (ShowInvoice true), the reply is read as an
                        // invoice using the InvoiceTypes templates. Otherwise it is read with
                        // GLTransType's class, which is null when no template was given.
                        if ((ShowOption & 2) == 0)
                            f.clientParm = new InvoiceTypes() { InvTransType = InvTransType!=null ? InvTransType.GetType() : typeof(InvTrans), DCInvoiceType = InvoiceType!=null ? InvoiceType.GetType() : typeof(DebtorInvoice) };
                        else
                            f.type = GLTransType?.GetType();
                        f.ToObject(result);
                        f.Release();
                    }
                    else
                        result.ledgerRes.Err = _LastError;
                }
                tcs.TrySetResult(result);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                // A throw in the reply handling also resolves the task with a result carrying
                // ErrorCodes.Exception.
                var result = new InvoicePostingResult();
                _LastError = ErrorCodes.Exception;
                result.ledgerRes.Err = ErrorCodes.Exception;
                tcs.TrySetResult(result);
            });
            if (hasEventHandler)
                callEvent(tcs.Task, new object[] { project, lines, Date, Simulate, SendEmail, ShowInvoice, DocumentType, Emails, OnlyToThisEmail });
            return tcs.Task;
        }
        /// <summary>
        /// These three overloads pass null for the omitted Task, WorkSpace, AdjustmentCategory and
        /// Employee, and pass flags 0 to the private worker.
        /// </summary>
        public global::System.Threading.Tasks.Task<Torlatec.Common.ErrorCodes> CreateOrderFromProject(Torlatec.DataModel.DCOrder Order, string Project, string InvoiceCategory, global::System.DateTime InvoiceDate, global::System.DateTime FromDate, global::System.DateTime ToDate)
        {
            return CreateOrderFromProject(Order, Project, InvoiceCategory, InvoiceDate, FromDate, ToDate, null, null, null, null, 0);
        }

        public global::System.Threading.Tasks.Task<Torlatec.Common.ErrorCodes> CreateOrderFromProject(Torlatec.DataModel.DCOrder Order, string Project, string InvoiceCategory, global::System.DateTime InvoiceDate, global::System.DateTime FromDate, global::System.DateTime ToDate, string Task)
        {
            return CreateOrderFromProject(Order, Project, InvoiceCategory, InvoiceDate, FromDate, ToDate, Task, null, null, null, 0);
        }

        public global::System.Threading.Tasks.Task<Torlatec.Common.ErrorCodes> CreateOrderFromProject(Torlatec.DataModel.DCOrder Order, string Project, string InvoiceCategory, global::System.DateTime InvoiceDate, global::System.DateTime FromDate, global::System.DateTime ToDate, string Task, string WorkSpace)
        {
            return CreateOrderFromProject(Order, Project, InvoiceCategory, InvoiceDate, FromDate, ToDate, Task, WorkSpace, null, null, 0);
        }

        /// <summary>
        /// Calls the same worker with flags 3 and FromDate fixed at DateTime.MinValue, and supplies
        /// the adjustment category and employee.
        /// </summary>
        public global::System.Threading.Tasks.Task<Torlatec.Common.ErrorCodes> CreateZeroInvoiceOrder(Torlatec.DataModel.DCOrder Order, string Project, string InvoiceCategory, global::System.DateTime InvoiceDate, global::System.DateTime ToDate, string AdjustmentCategory, string Employee, string Task, string WorkSpace)
        {
            return CreateOrderFromProject(Order, Project, InvoiceCategory, InvoiceDate, DateTime.MinValue, ToDate, Task, WorkSpace, AdjustmentCategory, Employee, 3);
        }

        /// <summary>
        /// Builds an order on the server and deserializes the reply into the caller's Order in
        /// place; the ErrorCodes result tells whether that happened. Failures resolve to
        /// ErrorCodes.Exception or _LastError and do not fault the task. Order is only written to
        /// when a payload arrives.
        /// </summary>
        private global::System.Threading.Tasks.Task<Torlatec.Common.ErrorCodes> CreateOrderFromProject(Torlatec.DataModel.DCOrder Order, string Project, string InvoiceCategory, global::System.DateTime InvoiceDate, global::System.DateTime FromDate, global::System.DateTime ToDate, string Task, string WorkSpace, string AdjustmentCategory, string Employee, byte flags)
        {
            var cs = InitCall(new Guid(0x1a9df930, 0x1b34, 0x4cbf, 0xa4, 0xa6, 0xce, 0xdc, 0x4b, 0x72, 0xfd, 0xe8));
            Torlatec.DataModel.Streaming.writeSmallDate(FromDate, cs);
            Torlatec.DataModel.Streaming.writeSmallDate(ToDate, cs);
            cs.write(Project);
            cs.write(InvoiceCategory);
            Torlatec.DataModel.Streaming.writeSmallDate(InvoiceDate, cs);
            // The flags byte is followed by a fixed zero byte before the optional strings.
            cs.writeByte(flags);
            cs.writeByte0();
            cs.write(AdjustmentCategory);
            cs.write(Employee);
            cs.write(Task);
            cs.write(WorkSpace);

            var tcs = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(cs).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(ErrorCodes.Exception);
                    return;
                }
                var data = unpack(e.Result);
                ErrorCodes res;
                if (data != null)
                {
                    // This Create overload takes CompanyId first and sets no type template, so the
                    // reply fields are read straight into the existing Order.
                    var f = Torlatec.Common.StreamingManagerReuse.Create(CompanyId, 0, data);
                    f.ToObject(Order);
                    f.Release();
                    res = ErrorCodes.Succes;
                }
                else
                    res = _LastError;
                tcs.TrySetResult(res);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(ErrorCodes.Exception);
            });
            if (hasEventHandler)
                callEvent(tcs.Task, new object[] { Order, Project, InvoiceCategory, InvoiceDate, FromDate, ToDate, Task, WorkSpace });
            return tcs.Task;
        }

        /// <summary>
        /// These shorter zero-invoice forms pass null for the parts they omit and forward to the
        /// full overload.
        /// </summary>
        public global::System.Threading.Tasks.Task<ZenmeTor.DebtorCreditor.InvoicePostingResult> CreateZeroInvoice(string Project, string InvoiceCategory, global::System.DateTime InvoiceDate, global::System.DateTime ToDate, bool Simulate, GLTrans GLTransType = null)
        {
            return CreateZeroInvoice(Project, InvoiceCategory, null, null, null, null, InvoiceDate, ToDate, Simulate, GLTransType);
        }
        public global::System.Threading.Tasks.Task<ZenmeTor.DebtorCreditor.InvoicePostingResult> CreateZeroInvoice(string Project, string InvoiceCategory, string AdjustmentCategory, string Employee, global::System.DateTime InvoiceDate, global::System.DateTime ToDate, bool Simulate, GLTrans GLTransType)
        {
            return CreateZeroInvoice(Project, InvoiceCategory, AdjustmentCategory, Employee, null,null, InvoiceDate, ToDate, Simulate, GLTransType);
        }
        /// <summary>
        /// Requests a zero invoice up to ToDate, optionally simulated. As in PostInvoice, failures
        /// come back in ledgerRes.Err rather than faulting the task.
        /// </summary>
        public global::System.Threading.Tasks.Task<ZenmeTor.DebtorCreditor.InvoicePostingResult> CreateZeroInvoice(string Project, string InvoiceCategory, string AdjustmentCategory, string Employee, string Task, string WorkSpace, global::System.DateTime InvoiceDate, global::System.DateTime ToDate, bool Simulate, GLTrans GLTransType)
        {
            var cs = InitCall(new Guid(0x2ddd13a9, 0x231b, 0x4cb4, 0x94, 0xe5, 0x30, 0xa4, 0x14, 0x4b, 0x13, 0x5b));
            // FromDate is always sent as DateTime.MinValue, and a fixed true is written before the
            // Simulate flag.
            Torlatec.DataModel.Streaming.writeSmallDate(DateTime.MinValue, cs);
            Torlatec.DataModel.Streaming.writeSmallDate(ToDate, cs);
            cs.write(Project);
            cs.write(InvoiceCategory);
            Torlatec.DataModel.Streaming.writeSmallDate(InvoiceDate, cs);
            cs.write(true);
            cs.write(Simulate);
            cs.write(AdjustmentCategory);
            cs.write(Employee);
            cs.write(Task);
            cs.write(WorkSpace);
            var tcs = new TaskCompletionSource<InvoicePostingResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(cs).ContinueWith(e =>
            {
                var result = new InvoicePostingResult();
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    result.ledgerRes.Err = ErrorCodes.Exception;
                }
                else
                {
                    var data = unpack(e.Result);
                    if (data != null)
                    {
                        var f = Torlatec.Common.StreamingManagerReuse.Create(CompanyId, 0, data);
                        // The reply is read with GLTransType's runtime class; with no template,
                        // type is null.
                        f.type = GLTransType?.GetType();
                        f.ToObject(result);
                        f.Release();
                    }
                    else
                        result.ledgerRes.Err = _LastError;
                }
                tcs.TrySetResult(result);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                var result = new InvoicePostingResult();
                _LastError = ErrorCodes.Exception;
                result.ledgerRes.Err = ErrorCodes.Exception;
                tcs.TrySetResult(result);
            });
            if (hasEventHandler)
                callEvent(tcs.Task, new object[] { Project, InvoiceCategory, Employee, Task, WorkSpace, InvoiceDate, ToDate, Simulate });
            return tcs.Task;
        }

        /// <summary>
        /// Writes only the lines whose _SendToOrder equals OrderNumber, using the same
        /// changed-project encoding as MarkAsInvoiced, and always ends with a zero byte. A null or
        /// fully filtered list therefore sends that byte alone. Example: with OrderNumber 5 and
        /// lines sent to orders 5, 7, 5, only the first and third are written.
        /// </summary>
        static void writeTrans(Torlatec.Common.StreamingManager cs, IEnumerable<Torlatec.DataModel.ProjectTrans> lst, int OrderNumber)
        {
            if (lst != null)
            {
                string lastProject = null;
                foreach (var l in lst)
                {
                    if (l._SendToOrder == OrderNumber)
                    {
                        cs.writeNum(l._LineNumber);
                        Torlatec.DataModel.Streaming.writeSmallDate(l._Date, cs);
                        if (l._Project != lastProject)
                        {
                            lastProject = l._Project;
                            cs.write(lastProject);
                        }
                        else
                            cs.writeByte0();
                    }
                }
            }
            cs.writeByte0();
        }

        /// <summary>
        /// Rebuilds an existing order on the server. The excluded list is filtered to lines on this
        /// order's number and the included list to lines whose _SendToOrder is 0. The two lists are
        /// written back to back, each with its own terminator, and the reply is read into Order in
        /// place.
        /// </summary>
        public global::System.Threading.Tasks.Task<Torlatec.Common.ErrorCodes> RegenerateOrderFromProject(Torlatec.DataModel.DCOrder Order, global::System.Collections.Generic.IEnumerable<Torlatec.DataModel.ProjectTrans> ExcludedTrans, global::System.Collections.Generic.IEnumerable<Torlatec.DataModel.ProjectTrans> IncludedTrans)
        {
            CheckCompany(Order);

            var cs = InitCall(new Guid(0x0f95395c, 0x52af, 0x435b, 0x93, 0x12, 0xd4, 0xb6, 0x76, 0x65, 0x23, 0xe3));
            cs.writeNum(Order.RowId);
            cs.writeByte(Order.__DCType());
            writeTrans(cs, ExcludedTrans, Order._OrderNumber);
            writeTrans(cs, IncludedTrans, 0);

            var tcs = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(cs).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(ErrorCodes.Exception);
                    return;
                }
                var data = unpack(e.Result);
                ErrorCodes res;
                if (data != null)
                {
                    var f = Torlatec.Common.StreamingManagerReuse.Create(CompanyId, 0, data);
                    f.ToObject(Order);
                    f.Release();
                    res = ErrorCodes.Succes;
                }
                else
                    res = _LastError;
                tcs.TrySetResult(res);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(ErrorCodes.Exception);
            });
            if (hasEventHandler)
                callEvent(tcs.Task, new object[] { Order, ExcludedTrans });
            return tcs.Task;
        }

        /// <summary>
        /// Fetches project transactions in the date range for the order's project, task and
        /// workspace. SelectType is the element template UnpackCompression uses to build the array.
        /// A failed call, or a throw during unpacking that reaches OnThrow, faults the returned
        /// task.
        /// </summary>
        public global::System.Threading.Tasks.Task<Torlatec.DataModel.ProjectTrans[]>GetTransNotOnOrder(DCOrder Order, DateTime FromDate, DateTime ToDate, ProjectTrans SelectType)
        {
            CheckCompany(Order);

            var cs = InitCall(new Guid(0x685d20b2, 0x1c1d, 0x4852, 0xa7, 0xfe, 0x9a, 0x7b, 0x2e, 0x8f, 0x7d, 0x2a));
            Torlatec.DataModel.Streaming.writeSmallDate(FromDate, cs);
            Torlatec.DataModel.Streaming.writeSmallDate(ToDate, cs);
            cs.write(Order._Project);
            cs.write(Order._Task);
            cs.write(Order._WorkSpace);
            cs.writeByte(Order.__DCType());

            var tcs = new TaskCompletionSource<ProjectTrans[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(cs).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                    return;
                }

                var trans = (ProjectTrans[])UnpackCompression(SelectType, e.Result, null, false);
                tcs.TrySetResult(trans);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            if (hasEventHandler)
                callEvent(tcs.Task, new object[] { Order, FromDate, ToDate });
            return tcs.Task;
        }
    }
}
