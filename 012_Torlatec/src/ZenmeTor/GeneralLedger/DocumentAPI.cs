/*
 * Client-side wrappers that build binary requests for server document operations and turn the
 * replies into results. The operations cover attaching stored documents to ledger records,
 * managing envelopes, reading documents by Guid key, setting approval status, uploading and moving
 * files, and scan requests. Each public method sends its request through `InitCall` or
 * `session.InitCall`, writes its arguments in a fixed order, and then calls `CallErrorCode`,
 * `Call` or `CallLong`. Calls that return data bridge the reply continuation to a
 * `TaskCompletionSource` and record failures in the shared `_LastError`. Several public methods
 * are thin front-ends that choose an operation or status code and pass it to one private worker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Torlatec.Common;
using Torlatec.DataModel;
using ZenmeTor.Service;

namespace ZenmeTor.GeneralLedger
{
    public class DocumentAPI : BaseAPI
    {
        /// <summary>
        /// Passed as the version argument to every `session.InitCall` in this class:
        /// `ReadDocument`, the Guid-keyed `DocumentSetStatus` and `DocumentUpload`.
        /// </summary>
        public override byte Version => 2;
        public DocumentAPI(Session session, Company CompanyEntity) : base(session, CompanyEntity) { }
        public DocumentAPI(BaseAPI api) : base(api) { }

        /// <summary>
        /// Attaches the document to a creditor account. It sends type byte 2 and then a single zero
        /// byte in the slot where the order overload sends an order row id.
        /// </summary>
        public Task<ErrorCodes> CreateAttachment(Document doc, bool DeleteDocument)
        {
            CheckCompany(doc);
            var req = InitCall(new Guid(0x599B0268, 0x7579, 0x4D7D, 0x9E, 0x22, 0x79, 0xF5, 0x86, 0xB2, 0x97, 0xA4));
            StreamingManager.writeNum(doc.RowId, req);
            Streaming.writeString(doc._CreditorAccount, req);
            req.write(DeleteDocument);
            req.write((byte)2);
            req.writeByte0();
            return CallErrorCode(req);
        }

        /// <summary>
        /// Attaches the document to an order: the order's account, its `__DCType` value and its row
        /// id are sent in the same layout as the other overloads.
        /// </summary>
        public Task<ErrorCodes> CreateAttachment(Document doc, DCOrder ForOrder, bool DeleteDocument)
        {
            CheckCompany(doc);
            var req = InitCall(new Guid(0x599B0268, 0x7579, 0x4D7D, 0x9E, 0x22, 0x79, 0xF5, 0x86, 0xB2, 0x97, 0xA4));
            req.writeNum(doc.RowId);
            req.write(ForOrder._DCAccount);
            req.write(DeleteDocument);
            req.write(ForOrder.__DCType());
            req.writeNum(ForOrder.RowId);
            return CallErrorCode(req);
        }

        /// <summary>
        /// Attaches the document to an account. It sends the account's `__DCType` value, and a zero
        /// byte takes the place of a row id because no order is involved.
        /// </summary>
        public Task<ErrorCodes> CreateAttachment(Document doc, DCAccount ForAccount, bool DeleteDocument)
        {
            CheckCompany(doc);
            var req = InitCall(new Guid(0x599B0268, 0x7579, 0x4D7D, 0x9E, 0x22, 0x79, 0xF5, 0x86, 0xB2, 0x97, 0xA4));
            req.writeNum(doc.RowId);
            req.write(ForAccount._Account);
            req.write(DeleteDocument);
            req.write(ForAccount.__DCType());
            req.writeByte0();
            return CallErrorCode(req);
        }

        /// <summary>
        /// Works out the account string, the type byte and the row id from the key's `ClassId`.
        /// Unlike the other overloads, this one does not call `CheckCompany`.
        /// </summary>
        public Task<ErrorCodes> CreateAttachment(Document doc, IdKey Key, bool DeleteDocument)
        {
            var req = InitCall(new Guid(0x599B0268, 0x7579, 0x4D7D, 0x9E, 0x22, 0x79, 0xF5, 0x86, 0xB2, 0x97, 0xA4));
            int tp, rowId = 0;
            string account = Key.KeyStr;
            var type = Key.ClassId();
            // Class ids 4 and 91 keep `KeyStr` as the account and a row id of 0, with types 0 and
            // 3.
            if (type == 4)
            {
                tp = 0;
            }
            else if (type == 91)
            {
                tp = 3;
            }
            else
            {
                // The `DCOrder` test runs before the 50/51/243 checks, so an order uses its own
                // account, row id and `__DCType`. A `__DCType` of 3 is sent as 1.
                DCOrder order = Key as DCOrder;
                if (order != null)
                {
                    account = order._DCAccount;
                    rowId = order.RowId;
                    tp = order.__DCType();
                    if (tp == 3)
                        tp = 1;
                }
                else if (type == 50)
                {
                    tp = 1;
                }
                else if (type == 51)
                {
                    tp = 2;
                }
                else if (type == 243)
                {
                    // Only class 243 sends the key's own `RowId` along with its type code.
                    tp = 7;
                    rowId = Key.RowId;
                }
                else
                {
                    // For any other class id, the row id slot carries the class id itself. For
                    // example, `ClassId` 120 is sent as type 8 with row id 120.
                    tp = 8;  // private value to indicate we need another ClassId();
                    rowId = type;
                }
            }

            req.writeNum(doc.RowId);
            req.write(account);
            req.write(DeleteDocument);
            req.write((byte)tp);
            req.writeNum(rowId);
            return CallErrorCode(req);
        }

        /// <summary>
        /// Lists the documents inside an envelope, optionally with their data. A faulted call or a
        /// thrown continuation does not raise an exception: the task completes with null and
        /// `_LastError` is set to `Exception`.
        /// </summary>
        public Task<Document[]> GetEnvelopeContent(Document folder, bool LoadData)
        {
            CheckCompany(folder);
            var req = InitCall(new Guid(0x1AF56976, 0x74F0, 0x4E92, 0xBC, 0x68, 0xB1, 0x27, 0x22, 0xBB, 0xDC, 0x8B));
            req.writeNum(folder.RowId);
            req.write(LoadData);

            var tcs = new TaskCompletionSource<Document[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(req).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                    return;
                }
                // The array comes from `UnpackCompression`, applied to `folder` and the raw reply.
                tcs.TrySetResult((Document[])UnpackCompression(folder, e.Result, null, false));
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Returns the row ids the server reports for the `DocumentsInJournals` call. The result is
        /// null on a fault or when `unpack` yields no data.
        /// </summary>
        public Task<List<int>> DocumentsInJournals()
        {
            var tcs = new TaskCompletionSource<List<int>>(TaskCreationOptions.RunContinuationsAsynchronously);
            var req = InitCall(new Guid(0x120C78E7, 0x2E72, 0x3683, 0x9F, 0xAA, 0xA2, 0xD5, 0x11, 0x4A, 0xAD, 0x83));
            Call(req).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                    return;
                }
                List<int> res;
                var arr = unpack(e.Result);
                if (arr != null)
                {
                    var strm = StreamingManagerReuse.Create(CompanyId, 0, arr);
                    res = new List<int>();
                    int rowId;
                    // The reply is a run of numbers ended by a 0, so a row id of 0 can never
                    // appear in the list. For example, the stream 12, 40, 0 gives [12, 40].
                    while ((rowId = (int)strm.readNum()) != 0)
                        res.Add(rowId);
                    // Releases the stream taken from `StreamingManagerReuse.Create` once reading
                    // is done.
                    strm.Release();
                }
                else
                    res = null;

                tcs.TrySetResult(res);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });
            return tcs.Task;
        }

        public Task<ErrorCodes> CreateEnvelope(Document Envelope, IEnumerable<Document> documents)
        {
            return ToEnvelope(Envelope, documents, 1);
        }

        public Task<ErrorCodes> DeleteEnvelope(Document Envelope)
        {
            return ToEnvelope(Envelope, null, 2);
        }

        public Task<ErrorCodes> AppendToEnvelope(Document Envelope, IEnumerable<Document> documents)
        {
            return ToEnvelope(Envelope, documents, 3);
        }

        public Task<ErrorCodes> RemoveFromEnvelope(Document Envelope, IEnumerable<Document> documents)
        {
            return ToEnvelope(Envelope, documents, 4);
        }

        /// <summary>
        /// Shared worker for the four envelope operations: 1 create, 2 delete, 3 append, 4 remove.
        /// On success, the reply is read back into `Envelope`, updating the caller's object.
        /// </summary>
        Task<ErrorCodes> ToEnvelope(Document Envelope, IEnumerable<Document> documents, byte operation)
        {
            // Create skips the company check and the `_Envelope` test because the envelope does
            // not exist on the server yet. All other operations require an existing envelope
            // document.
            if (operation != 1)
            {
                CheckCompany(Envelope);
                if (!Envelope._Envelope)
                    throw new TorlatecException("Document is not an Envelope");
            }

            var req = InitCall(new Guid(0x1082EADB, 0x6EA9, 0x44B7, 0x86, 0x95, 0xA3, 0xAB, 0x29, 0x09, 0x22, 0xBB));
            req.write(operation);
            req.writeNum(Envelope.RowId);
            if (documents != null)
            {
                // Each listed document must not itself be an envelope and must pass
                // `CheckCompany`. The first document that fails throws, so the request is never
                // sent.
                var data = new List<DocumentEnvelope>(documents.Count());
                foreach (var d in documents)
                {
                    if (d._Envelope)
                        throw new TorlatecException("Cannot have Envelope in Envelope");
                    CheckCompany(d);
                    var e = new DocumentEnvelope(d);
                    data.Add(e);
                }
                req.ToStream(data, false);
            }
            else
            {
                // With no document list (used by delete), this fixed sequence is written in place
                // of the serialized list.
                req.write(0);
                req.writeByte0();
                req.write(true);
            }

            // Only create appends the envelope's text and content byte, after the document list.
            if (operation == 1)
            {
                req.write(Envelope._Text);
                req.write((byte)Envelope._Content);
            }

            var tcs = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(req).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    // Unlike the listing calls, a failure here faults the returned task instead of
                    // completing it with null.
                    tcs.TrySetException(e.Exception);
                    return;
                }
                ErrorCodes err;
                var arr = unpack(e.Result);
                if (arr != null)
                {
                    var strm = StreamingManagerReuse.Create(CompanyId, 0, arr);
                    strm.ToObject(Envelope);
                    strm.Release();
                    err = ErrorCodes.Succes;
                }
                else
                    err = _LastError;
                tcs.TrySetResult(err);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Reads through the GL method Guid, with index 0.
        /// </summary>
        public Task<ErrorCodes> ReadDocumentGL(Document Doc, Guid Key)
        {
            return ReadDocumentGL(Doc, Key, 0);
        }

        public Task<ErrorCodes> ReadDocumentGL(Document Doc, Guid Key, int Index)
        {
            var method = new Guid(0x4A865651, 0xF2A4, 0x40D5, 0x9F, 0x4D, 0x60, 0x64, 0xB0, 0x26, 0xAC, 0x3A);
            return ReadDocument(Doc, Key, method, Index);
        }

        public Task<ErrorCodes> ReadDocument(Document Doc, Guid Key)
        {
            return ReadDocument(Doc, Key, 0);
        }

        public Task<ErrorCodes> ReadDocument(Document Doc, Guid Key, int Index)
        {
            var method = new Guid(0x66371555, 0x6EB9, 0x4652, 0x84, 0x94, 0xEC, 0x7D, 0x64, 0x07, 0x61, 0xDF);
            return ReadDocument(Doc, Key, method, Index);
        }

        /// <summary>
        /// Fetches a document by its 16-byte Guid key instead of a row id. The request is started
        /// with `session.InitCall`, company argument 0 and `Version`.
        /// </summary>
        Task<ErrorCodes> ReadDocument(Document Doc, Guid Key, Guid Method, int Index)
        {
            var req = session.InitCall(Method, 0, Version);
            req.write(Key.ToByteArray(), 0, 16);
            // The index is cast to a byte, so values above 255 wrap; for example, 256 is sent as
            // 0.
            req.writeByte((byte)Index);

            var tcs = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(req).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                    return;
                }
                ErrorCodes err;
                var arr = unpack(e.Result);
                if (arr != null)
                {
                    // The stream is created with company id 0, matching the company-less request.
                    // On success, the reply fills `Doc` in place.
                    var strm = StreamingManagerReuse.Create(0, 0, arr);
                    strm.ToObject(Doc);
                    strm.Release();
                    err = ErrorCodes.Succes;
                }
                else
                    err = _LastError;
                tcs.TrySetResult(err);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Row-id based status change. The folder codes used by the public wrappers are 2 approve,
        /// 3 reject and 4 wait. A null `ApproveFor` sends a null employee number.
        /// </summary>
        Task<ErrorCodes> DocumentSetStatus(Document Doc, Employee ApproveFor, byte Folder, string Note)
        {
            CheckCompany(Doc);
            var req = InitCall(new Guid(0x77B0701F, 0x5960, 0x418C, 0xA5, 0xB6, 0x15, 0x09, 0x8C, 0x5F, 0xCE, 0xDF));
            req.writeNum(Doc.RowId);
            req.write(ApproveFor != null ? ApproveFor._Number : null);
            req.write(Folder);
            req.write(Note);
            return CallErrorCode(req);
        }

        public Task<ErrorCodes> DocumentSetApprove(Document Doc, string Note, Employee ApproveFor = null)
        {
            return DocumentSetStatus(Doc, ApproveFor, 2, Note);
        }

        public Task<ErrorCodes> DocumentSetReject(Document Doc, string Note, Employee ApproveFor = null)
        {
            return DocumentSetStatus(Doc, ApproveFor, 3, Note);
        }

        public Task<ErrorCodes> DocumentSetWait(Document Doc, string Note, Employee ApproveFor = null)
        {
            return DocumentSetStatus(Doc, ApproveFor, 4, Note);
        }

        /// <summary>
        /// Guid-keyed status change. It writes folder, note and then the key, which is a different
        /// field order from the row-id variant.
        /// </summary>
        Task<ErrorCodes> DocumentSetStatus(Guid Key, byte Folder, string Note)
        {
            var req = session.InitCall(new Guid(0x2C93F649, 0x4E7A, 0x43AC, 0xB1, 0x4E, 0xAA, 0xE5, 0xD8, 0x85, 0x4A, 0x15), 0, Version);
            req.write(Folder);
            req.write(Note);
            req.write(Key.ToByteArray(), 0, 16);
            return CallErrorCode(req);
        }

        public Task<ErrorCodes> DocumentSetApprove(Guid Key, string Note)
        {
            return DocumentSetStatus(Key, 2, Note);
        }

        public Task<ErrorCodes> DocumentSetReject(Guid Key, string Note)
        {
            return DocumentSetStatus(Key, 3, Note);
        }

        public Task<ErrorCodes> DocumentSetWait(Guid Key, string Note)
        {
            return DocumentSetStatus(Key, 4, Note);
        }

        /// <summary>
        /// `SelectType` is not sent; it is used only when unpacking the reply. As with
        /// `GetEnvelopeContent`, failures complete the task with null and set `_LastError`.
        /// </summary>
        public Task<Document[]> DocumentsForApproval(Document SelectType, Employee ApproveFor = null)
        {
            var req = InitCall(new Guid(0x3324D602, 0x48F1, 0x4B82, 0x91, 0xA8, 0xEA, 0x70, 0x1B, 0xD4, 0x2E, 0xC0));
            req.write(ApproveFor != null ? ApproveFor._Number : null);

            var tcs = new TaskCompletionSource<Document[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(req).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                    return;
                }
                tcs.TrySetResult((Document[])UnpackCompression(SelectType, e.Result, null, false));
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });
            return tcs.Task;
        }

        public Task<ErrorCodes> SendEmail2Approver(Document Doc, string Approver, string Note)
        {
            CheckCompany(Doc);
            var req = InitCall(new Guid(0x3A92C127, 0x4BD5, 0x7F54, 0xBF, 0x9F, 0xFF, 0xB3, 0xDB, 0x60, 0xE0, 0x1C));
            req.writeNum(Doc.RowId);
            req.write(Approver);
            req.write(Note);
            return CallErrorCode(req);
        }

        /// <summary>
        /// Besides the new approver and the message, the document's current `_Text` is also sent.
        /// </summary>
        public Task<ErrorCodes> ChangeApprover(Document Doc, string NewApprover, string UserMessage)
        {
            CheckCompany(Doc);
            var req = InitCall(new Guid(0x76AC7D66, 0x5F2D, 0x44C0, 0xA8, 0xD4, 0x66, 0xB4, 0xF2, 0x80, 0xA9, 0x07));
            req.writeNum(Doc.RowId);
            req.write(NewApprover);
            req.write(Doc._Text);
            req.write(UserMessage);
            return CallErrorCode(req);
        }

        public Task<ErrorCodes> DocumentUpload(Document Doc, string ScanEmail, string Employee = null)
        {
            return DocumentUpload(Doc, ScanEmail, Employee, null);
        }

        /// <summary>
        /// Uploads the document, with optional files to merge into it. It sets `NoCompression` on
        /// this API object and uses `CallLong`, whose 64-bit result carries either the new row id
        /// or an error code.
        /// </summary>
        public Task<ErrorCodes> DocumentUpload(Document Doc, string ScanEmail, string Employee, IEnumerable<Document> ToMerge = null)
        {
            NoCompression = true;
            var req = session.InitCall(new Guid(0x78C17A79, 0x064B, 0x4840, 0x99, 0x2E, 0x67, 0xAE, 0x58, 0xEF, 0xB5, 0xF4), 0, Version);
            req.write(ScanEmail);
            req.write(Employee);
            req.ToStream(Doc);
            // Without merge files, a single zero byte follows. Otherwise, the count is written,
            // then each document's extension byte and data bytes.
            if (ToMerge == null)
                req.writeByte0();
            else
            {
                req.writeNum(ToMerge.Count());
                foreach (var d in ToMerge)
                {
                    req.writeByte((byte)d._Fileextension);
                    StreamingManager.writeBytes(d._Data, req);
                }
            }

            var tcs = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            CallLong(req).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(ErrorCodes.Exception);
                    return;
                }
                var res = e.Result;
                // A value above `int.MaxValue` means success, with the row id in the upper 32
                // bits. For example, (5 << 32) = 21474836480 sets `RowId` to 5.
                if (res > int.MaxValue)
                {
                    Doc.RowId = (int)(res >> 32); // higher 32 bits in int64 is the rowid
                    tcs.TrySetResult(ErrorCodes.Succes);
                    return;
                }
                // Otherwise, the row id is cleared and the value, cast to `Int32`, becomes both
                // the result and `_LastError`.
                Doc.RowId = 0;
                _LastError = (ErrorCodes)(Int32)res;
                tcs.TrySetResult((ErrorCodes)(Int32)res); // lower 32 bits in int64 is the ErrorCodes
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(ErrorCodes.Exception);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Moves the document to another company, identified by that company's row id; the file
        /// extension is sent too.
        /// </summary>
        public Task<ErrorCodes> DocumentMove(Document Doc, Company ToCompany)
        {
            CheckCompany(Doc);
            var req = InitCall(new Guid(0xC4347425, 0x27CD, 0x4546, 0xAC, 0xDC, 0x27, 0x0D, 0xA4, 0xDB, 0xEC, 0x1B));
            req.writeNum(Doc.RowId);
            req.write((byte)Doc._Fileextension);
            req.writeNum(ToCompany.RowId);
            return CallErrorCode(req);
        }

        public Task<ErrorCodes> SendVoucherReminder(string Employee, DateTime Date, double Amount, Currencies Currency, string Text, string Comment = null)
        {
            var req = InitCall(new Guid(0xF217C6B3, 0x5E83, 0x4B47, 0xBE, 0x56, 0xE6, 0x01, 0xB4, 0xA4, 0x05, 0xE1));
            req.write(Employee);
            // The date, amount and currency are written with the compact date, money and byte
            // encodings.
            Streaming.writeSmallDate(Date, req);
            Streaming.writeMoney(Amount, req);
            req.writeByte((byte)Currency);
            req.write(Text);
            req.write(Comment);
            return CallErrorCode(req);
        }

        public Task<ErrorCodes> UploadDocumentsForScan(global::System.Collections.Generic.IEnumerable<int> voucherRowIdList)
        {
            var req = InitCall(new Guid(0x602D7516, 0x8C24, 0x4630, 0x99, 0xD2, 0xFC, 0x6B, 0x91, 0xFF, 0x30, 0x3B));

            // Each row id is followed by two zero bytes, and a final zero byte ends the list.
            foreach (int rowId in voucherRowIdList)
            {
                req.writeNum(rowId);
                req.writeByte0();
                req.writeByte0();
            }
            req.writeByte0();
            return CallErrorCode(req);
        }

        public Task<ErrorCodes> UploadDocumentsForScan(IEnumerable<Document> voucherRowIdList)
        {
            var req = InitCall(new Guid(0x602D7516, 0x8C24, 0x4630, 0x99, 0xD2, 0xFC, 0x6B, 0x91, 0xFF, 0x30, 0x3B));

            foreach (var d in voucherRowIdList)
            {
                // Documents with row id 0 are skipped. The others send their `_RowId`, extension
                // and `_Url`, and a zero byte ends the list.
                if (d.RowId != 0)
                {
                    req.writeNum(d._RowId);
                    req.write((byte)d._Fileextension);
                    req.write(d._Url);
                }
            }
            req.writeByte0();
            return CallErrorCode(req);
        }
    }
}
