using System.Threading.Tasks;
using Torlatec.Common;
using Torlatec.DataModel;
using ZenmeTor.Service;
using System;

using System.Collections.Generic;
using System.Linq;
using Torlatec.Common.User;
using System.ServiceModel;

using System.IO;
using Torlatec.Common.Utility;
using ZenmeTor.System;
using Torlatec.Common.Enums;


namespace ZenmeTor.GeneralLedger
{
    public class PostingAPI : BaseAPI
    {
        public override byte Version { get { return 4; } }

        public bool UsedInConversion;

        readonly QueryAPI orgApi;

        public string WorkSpace;

        public PostingAPI(Session session, Company CompanyEntity)
           : base(session, CompanyEntity)
        {
        }

        public PostingAPI(BaseAPI api) : base(api)
        {
            orgApi = api as QueryAPI;
        }

        void SetPrimary()
        {
            if (orgApi != null)
                orgApi.ForcePrimarySQL = true;
        }

        void setCacheDirty()
        {
            setCacheDirty(typeof(Debtor));
            setCacheDirty(typeof(Creditor));
        }

        #region GLPostingHeader API

        /// <summary>
        /// Used to check if the journal is correct.
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<PostingResult> CheckJournal(GLPostingHeader JournalHeader, IEnumerable<GLPostingLine> lines)
        {
            var cs = InitCall(new Guid(0x11F8EC07, 0xE5F1, 0x4D2A, 0xAC, 0xB6, 0x5C, 0xCE, 0xDE, 0x8B, 0x57, 0xAD));
            cs.writeByte0(); // 0 = check only
            cs.ToStream(JournalHeader);
            cs.ToStream(lines, false);
            var task = CallPost(cs);
            if (hasEventHandler)
                callEvent(task, JournalHeader, lines);
            SetPrimary();
            return task;
        }


        /// <summary>
        /// Used to post/simulate a journal.
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<PostingResult> PostJournal(GLPostingHeader JournalHeader, IEnumerable<GLPostingLine> lines, bool Simulate)
        {
            var cs = InitCall(new Guid(0x11F8EC07, 0xE5F1, 0x4D2A, 0xAC, 0xB6, 0x5C, 0xCE, 0xDE, 0x8B, 0x57, 0xAD));
            cs.write((Simulate) ? (byte)2 : (byte)1); // ( 1 = Post + 2 = simulate), if 0 then checkonly
            cs.ToStream(JournalHeader);
            cs.ToStream(lines, false);
            if (!Simulate)
                setCacheDirty();

            var task = CallPost(cs);
            if (hasEventHandler)
                callEvent(task, JournalHeader, lines, Simulate);
            SetPrimary();
            return task;
        }


        /// <summary>
        /// Used to check to post a GLDailyJournal
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<PostingResult> CheckDailyJournal(GLDailyJournal Journal, DateTime Date, bool Simulation, GLTrans TypeForSimulation, int LinesToPost, bool AddVoucherNumber = false, IEnumerable<GLDailyJournalLine> lines = null)
        {
            CheckCompany(Journal);
            if (!Simulation)
                setCacheDirty();
            var cs = InitCall(new Guid(0xFA17146A, 0xA5BB, 0x4D44, 0x8C, 0xB6, 0x3B, 0xA1, 0xF1, 0x54, 0xB2, 0x6B)); //CheckDailyJournal
            cs.write(Journal._Journal);
            if (Journal._DateFunction == GLJournalDate.Today)
                Date = DateTime.Now;
            else if (Journal._DateFunction == GLJournalDate.NA)
                Date = DateTime.MinValue;
            Streaming.writeSmallDate(Date, cs);
            cs.writeByte0();
            cs.writeByte0();
            cs.write(Simulation);
            cs.writeNum(LinesToPost); // -1 for all lines, else 1
            cs.write(AddVoucherNumber);
            if (lines != null)
            {
                cs.write(true);
                cs.ToStream(lines, false);
            }
            else
                cs.writeByte0();
            var task = CallPost(cs, TypeForSimulation);

            if (hasEventHandler)
                callEvent(task, Journal, Date, Simulation, LinesToPost, AddVoucherNumber, lines);

            return task;
        }

        /// <summary>
        /// Used to post a GLDailyJournal
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<PostingResult> PostDailyJournal(GLDailyJournal Journal, DateTime Date, string Comment, int LinesToPost, bool AddVoucherNumber = false, IEnumerable<GLDailyJournalLine> lines = null)
        {
            CheckCompany(Journal);
            var cs = InitCall(new Guid(0xFA17146A, 0xA5BB, 0x4D44, 0x8C, 0xB6, 0x3B, 0xA1, 0xF1, 0x54, 0xB2, 0x6B)); //CheckDailyJournal
            cs.write(Journal._Journal);
            if (Journal._DateFunction == GLJournalDate.Today || (Journal._DateFunction == GLJournalDate.Fixed && Date == DateTime.MinValue))
                Date = DateTime.Now;
            Streaming.writeSmallDate(Date, cs);
            cs.write(Comment);
            cs.write(true); // Fixed voucher
            cs.writeByte0();// flags
            cs.writeNum(LinesToPost); // -1 for all lines, else 1
            cs.write(AddVoucherNumber);
            if (lines != null)
            {
                cs.write(true);
                cs.ToStream(lines, false);
            }
            else
                cs.writeByte0();

            setCacheDirty();
            var task = CallPost(cs);
            if (hasEventHandler)
                callEvent(task, Journal, Date, Comment, LinesToPost, AddVoucherNumber, lines);

            return task;
        }

        private Task<PostingResult> CallPost(StreamingManagerReuse cs, GLTrans TypeForSimulation = null)
        {
            var tcs = new TaskCompletionSource<PostingResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(cs).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                }
                else
                {
                    var ret = new PostingResult();
                    var response = unpack(e.Result);
                    if (response != null)
                    {
                        var cs1 = StreamingManagerReuse.Create(CompanyId, 0, response);
                        cs1.type = TypeForSimulation?.GetType();
                        cs1.ToObject(ret);
                        cs1.Release();
                    }
                    else
                        ret.Err = _LastError;
                    tcs.TrySetResult(ret);
                }
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        #endregion

        #region GLTrans API

        /// <summary>
        /// Used to change dimensions for a voucher or all transactions on a voucher.
        /// </summary>
        /// <param name="Dim1">Department</param>
        /// <param name="Dim2">Project</param>
        /// <param name="Dim3"></param>
        /// <param name="Dim4"></param>
        /// <param name="Dim5"></param>
        /// <param name="ForAllTransactionsOnVoucher">Change for this transaction or all on the voucher</param>
        /// <param name="VoucherPost">Voucher/Transaction to update</param>
        /// <param name="NewAccount"></param>
        /// <returns>different from -1 if the update failed, and the value returned is the failed line within the lines</returns>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> SetNewDimensions(GLTrans VoucherPost, bool ForAllTransactionsOnVoucher, int? Dim1, int? Dim2 = null,
            int? Dim3 = null, int? Dim4 = null, int? Dim5 = null, GLAccount NewAccount = null)
        {
            CheckCompany(VoucherPost);
            if (NewAccount != null)
                CheckCompany(NewAccount);

            setCacheDirty(typeof(GLAccount));
            var cs = InitCall(new Guid(0x756DFC19, 0x7098, 0x4F72, 0x9E, 0x4F, 0x46, 0xD8, 0x33, 0x93, 0x3A, 0xD3));
            Streaming.writeSmallDate(VoucherPost._Date, cs);
            if (ForAllTransactionsOnVoucher && NewAccount == null)
            { // zero means update on all trans on the voucher
                cs.writeByte0(); // date not used
                cs.writeByte0(); // voucherline not used
                cs.writeByte0(); // account not used
            }
            else
            {
                cs.write(VoucherPost._Account);
                StreamingManager.writeMoney(VoucherPost._Amount, cs);
                cs.writeNum(VoucherPost._VoucherLine);
            }
            cs.writeNum(VoucherPost._Voucher);
            cs.writeNum(VoucherPost._JournalPostedId);
            cs.write(VoucherPost._NumberSerie);
            cs.writeNum(Dim1 ?? -1);
            cs.writeNum(Dim2 ?? -1);
            cs.writeNum(Dim3 ?? -1);
            cs.writeNum(Dim4 ?? -1);
            cs.writeNum(Dim5 ?? -1);
            cs.write((NewAccount != null) ? NewAccount._Account : null);
            var task = CallErrorCode(cs);
            if (hasEventHandler)
                callEvent(task, VoucherPost, ForAllTransactionsOnVoucher, Dim1, Dim2, Dim3, Dim4, Dim5, NewAccount);
            SetPrimary();
            return task;
        }

        /// <summary>
        /// Moves dimensions from one to another on all vouchers- if a dimension is 0 then all will be copied for the number. If dimFrom = dimTo then no update.
        /// </summary>
        /// <param name="Dim1">The from dimensions. If 1 is specified only the to-dimensions will be set.</param>
        /// <param name="Dim2"></param>
        /// <param name="Dim3"></param>
        /// <param name="Dim4"></param>
        /// <param name="Dim5"></param>
        /// <param name="DimTo1">the to-dimensions. If 0 then not used. </param>
        /// <param name="DimTo2"></param>
        /// <param name="DimTo3"></param>
        /// <param name="DimTo4"></param>
        /// <param name="DimTo5"></param>
        /// <returns>different from -1 if the update failed, and the value returned is the failed line if the is a paramerror</returns>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> MoveDimensions(int? Dim1, int? Dim2, int? Dim3, int? Dim4, int? Dim5,
            int? DimTo1, int? DimTo2, int? DimTo3, int? DimTo4, int? DimTo5)
        {
            var cs = InitCall(new Guid(0x617FB227, 0x217C, 0x40DC, 0x87, 0x8E, 0xF4, 0xE0, 0x2D, 0x72, 0xC6, 0x0D));
            cs.writeNum(Dim1 ?? 0);
            cs.writeNum(Dim2 ?? 0);
            cs.writeNum(Dim3 ?? 0);
            cs.writeNum(Dim4 ?? 0);
            cs.writeNum(Dim5 ?? 0);
            cs.writeNum(DimTo1 ?? 0);
            cs.writeNum(DimTo2 ?? 0);
            cs.writeNum(DimTo3 ?? 0);
            cs.writeNum(DimTo4 ?? 0);
            cs.writeNum(DimTo5 ?? 0);
            var task = CallErrorCode(cs);
            if (hasEventHandler)
                callEvent(task, Dim1, Dim2, Dim3, Dim4, Dim5, DimTo1, DimTo2, DimTo3, DimTo4, DimTo5);
            SetPrimary();
            return task;
        }

        /// <summary>
        /// Used to change void state for a voucher or a transaction.
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> ChangeVoidState(GLTrans VoucherPost)
        {
            CheckCompany(VoucherPost);
            var cs = InitCall(new Guid(0x3F6FE638, 0x3FFC, 0x4317, 0x94, 0xCD, 0x8E, 0xBF, 0xF3, 0x43, 0xC6, 0xCC));
            Streaming.writeSmallDate(VoucherPost._Date, cs);
            StreamingManager.writeShortId((short)VoucherPost._VoucherLine, cs);
            cs.writeNum(VoucherPost._Voucher);
            cs.writeNum(VoucherPost._JournalPostedId);
            cs.writeByte0(); // not used
            cs.write(VoucherPost._Account);
            StreamingManager.writeMoney(VoucherPost._Amount, cs);
            cs.write(VoucherPost._Void);
            cs.writeNum(0x100);
            cs.writeNum(VoucherPost.Flags);
            var task = CallErrorCode(cs);
            if (hasEventHandler)
                callEvent(task, VoucherPost);
            SetPrimary();
            return task;
        }

        /// <summary>
        /// Used to change transtext for a voucher or all transactions on a voucher.
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> UpdateTransText(GLTrans VoucherPost, string Text, bool ForAllTransactionsOnVoucher)
        {
            CheckCompany(VoucherPost);
            var cs = InitCall(new Guid(0x318CC9CC, 0x13B7, 0x449B, 0x9B, 0x72, 0xB2, 0x19, 0x1A, 0x57, 0xE2, 0x47));
            Streaming.writeSmallDate(VoucherPost._Date, cs);
            cs.writeNum(VoucherPost._Voucher);
            cs.writeNum(VoucherPost._JournalPostedId);
            cs.write(Text);
            if (ForAllTransactionsOnVoucher)
            {
                cs.writeByte0(); // not used
                cs.writeByte0(); // not used
            }
            else
            {
                cs.writeNum(VoucherPost._VoucherLine);
                cs.write(VoucherPost._Account);
                cs.writeNum(VoucherPost._AmountCent);
            }
            var task = CallErrorCode(cs);
            if (hasEventHandler)
                callEvent(task, VoucherPost, Text, ForAllTransactionsOnVoucher);
            SetPrimary();
            return task;
        }

        /// <summary>
        /// Used to change reference for a voucher or all transactions on a voucher.
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> UpdateTransReference(GLTrans VoucherPost, string Text, bool ForAllTransactionsOnVoucher)
        {
            CheckCompany(VoucherPost);
            var cs = InitCall(new Guid(0x2B20696A, 0x5870, 0x483F, 0x8D, 0xE0, 0xD3, 0x8E, 0x87, 0x3F, 0x52, 0xFB));
            Streaming.writeSmallDate(VoucherPost._Date, cs);
            cs.writeNum(VoucherPost._Voucher);
            cs.writeNum(VoucherPost._JournalPostedId);
            cs.write(Text);
            if (ForAllTransactionsOnVoucher)
            {
                cs.writeByte0(); // not used
                cs.writeByte0(); // not used
            }
            else
            {
                cs.writeNum(VoucherPost._VoucherLine);
                cs.write(VoucherPost._Account);
                cs.writeNum(VoucherPost._AmountCent);
            }
            var task = CallErrorCode(cs);
            if (hasEventHandler)
                callEvent(task, VoucherPost, Text, ForAllTransactionsOnVoucher);
            SetPrimary();
            return task;
        }

        /// <summary>
        /// Used to change qty for a voucher or a transaction.
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> UpdateTransQty(GLTrans VoucherPost, double Qty, bool ForAllTransactionsOnVoucher)
        {
            CheckCompany(VoucherPost);
            var cs = InitCall(new Guid(0x7B8CC9CC, 0x13B7, 0x549B, 0x9B, 0x72, 0xB2, 0x91, 0x1A, 0x57, 0xE2, 0x93));
            Streaming.writeSmallDate(VoucherPost._Date, cs);
            cs.writeNum(VoucherPost._Voucher);
            cs.writeNum(VoucherPost._JournalPostedId);
            StreamingManager.writeMoney(Qty, cs);
            if (ForAllTransactionsOnVoucher)
            {
                cs.writeByte0(); // not used
                cs.writeByte0(); // not used
            }
            else
            {
                cs.writeNum(VoucherPost._VoucherLine);
                cs.write(VoucherPost._Account);
                cs.writeNum(VoucherPost._AmountCent);
            }
            var task = CallErrorCode(cs);
            if (hasEventHandler)
                callEvent(task, VoucherPost, Qty, ForAllTransactionsOnVoucher);
            SetPrimary();
            return task;
        }

        /// <summary>
        /// Used to change date for a voucher or a transaction.
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> UpdateTransDate(GLTrans VoucherPost, DateTime NewDate)
        {
            CheckCompany(VoucherPost);
            setCacheDirty(typeof(GLAccount));
            var cs = InitCall(new Guid(0x51391C97, 0x3D03, 0x4250, 0x8F, 0xF8, 0x74, 0xF6, 0xE0, 0xF0, 0xAE, 0x60));
            Streaming.writeSmallDate(VoucherPost._Date, cs);
            cs.writeNum(VoucherPost._Voucher);
            cs.writeNum(VoucherPost._JournalPostedId);
            Streaming.writeSmallDate(NewDate, cs);
            cs.writeNum(VoucherPost._DocumentRef);
            if (VoucherPost._DCType != GLTransRefType.None && VoucherPost._DCAccount != null)
            {
                cs.writeByte((byte)VoucherPost._DCType);
                cs.write(VoucherPost._DCAccount);
            }
            else
                cs.writeByte0();

            var task = CallErrorCode(cs);
            if (hasEventHandler)
                callEvent(task, VoucherPost, NewDate);
            SetPrimary();
            return task;
        }

        /// <summary>
        /// Used to change Project for a voucher or all transactions on a voucher.
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> UpdateTransProject(GLTrans VoucherPost, string Project, bool ForAllTransactionsOnVoucher)
        {
            CheckCompany(VoucherPost);
            var cs = InitCall(new Guid(0xE7C037B7, 0x5E6F, 0x42C9, 0xA6, 0x96, 0xB9, 0xF0, 0xAE, 0x2B, 0xB7, 0x28));
            Streaming.writeSmallDate(VoucherPost._Date, cs);
            cs.writeNum(VoucherPost._Voucher);
            cs.writeNum(VoucherPost._JournalPostedId);
            cs.write(Project);
            if (ForAllTransactionsOnVoucher)
            {
                cs.writeByte0(); // not used
                cs.writeByte0(); // not used
            }
            else
            {
                cs.writeNum(VoucherPost._VoucherLine);
                cs.write(VoucherPost._Account);
                cs.writeNum(VoucherPost._AmountCent);
            }
            var task = CallErrorCode(cs);
            if (hasEventHandler)
                callEvent(task, VoucherPost, Project, ForAllTransactionsOnVoucher);
            SetPrimary();
            return task;
        }

        /// <summary>
        /// Used to change contact/debtor/creditor account for a transactions.
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> SetNewDCAccount(GLTrans VoucherPost, DCAccount Account)
        {
            CheckCompany(VoucherPost);
            CheckCompany(Account);
            setCacheDirty(Account.__DCType() == 1 ? typeof(Debtor) : typeof(Creditor));

            var cs = InitCall(new Guid(0x5467EAE3, 0x41BD, 0x4980, 0x81, 0x21, 0xE8, 0xD1, 0x8D, 0xC9, 0xFE, 0x12));
            Streaming.writeSmallDate(VoucherPost._Date, cs);
            cs.writeNum(VoucherPost._Voucher);
            cs.writeNum(VoucherPost._JournalPostedId);
            cs.writeNum(VoucherPost._VoucherLine);
            cs.writeByte(Account.__DCType());
            cs.write(Account._Account);
            var task = CallErrorCode(cs);
            if (hasEventHandler)
                callEvent(task, VoucherPost, Account);
            SetPrimary();
            return task;
        }

        /// <summary>
        /// Used to add a document/physical voucher to transactions.
        /// </summary>
        /// <param name="doc">the document/physcial voucher to add</param>
        /// <param name="ForAllTransactionsOnVoucher">Change for all transactions on the voucher</param>
        /// <param name="VoucherPost">Defines the transaction, either the voucher or the voucher/transaction</param>
        /// <returns></returns>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> AddPhysicalVoucher(GLTrans VoucherPost, Document doc, bool ForAllTransactionsOnVoucher, bool AppendDoc = false)
        {
            CheckCompany(VoucherPost);
            if (doc != null)
                CheckCompany(doc);
            var cs = InitCall(new Guid(0x138CC9BB, 0x31B7, 0x559A, 0x9B, 0x72, 0x2B, 0x4C, 0x1A, 0xB7, 0x9F, 0x74));
            Streaming.writeSmallDate(VoucherPost._Date, cs);
            if (ForAllTransactionsOnVoucher)
                cs.writeByte0(); // not used
            else
                cs.writeNum(VoucherPost._VoucherLine);
            cs.writeNum(VoucherPost._Voucher);
            cs.writeNum(VoucherPost._JournalPostedId);

            cs.writeByte0(); // Flags
            if (doc != null)
                cs.writeNum(doc.RowId);
            else
                cs.writeByte0();
            if (ForAllTransactionsOnVoucher)
                cs.writeByte0();  // not used
            else
                cs.write(VoucherPost._Account);
            int v = AppendDoc ? 1 : 0;
            if (UsedInConversion)
                v |= 2;

            cs.writeByte((byte)v);
            var task = CallErrorCode(cs);
            if (hasEventHandler)
                callEvent(task, VoucherPost, doc, ForAllTransactionsOnVoucher, AppendDoc);
            SetPrimary();
            return task;
        }

        /// <summary>
        /// Used to remove vat for a transaction.
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> RemoveVat(GLTrans VoucherPost, string Comment)
        {
            CheckCompany(VoucherPost);
            setCacheDirty(typeof(GLAccount));
            var cs = InitCall(new Guid(0x182988A1, 0x48CC, 0x4BA3, 0xB6, 0x63, 0xCD, 0x8F, 0x7B, 0xE9, 0x06, 0x70));
            Streaming.writeSmallDate(VoucherPost._Date, cs);
            cs.writeNum(VoucherPost._Voucher);
            cs.writeNum(VoucherPost._JournalPostedId);
            cs.writeNum(VoucherPost._VoucherLine);
            cs.write(VoucherPost._Account);
            cs.write(Comment);

            var task = CallErrorCode(cs);
            if (hasEventHandler)
                callEvent(task, VoucherPost, Comment);
            SetPrimary();
            return task;
        }
        /// <summary>
        /// Used to add vat for a transaction.
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> AddVat(GLTrans VoucherPost, string Vat, string Comment)
        {
            CheckCompany(VoucherPost);
            setCacheDirty(typeof(GLAccount));
            var cs = InitCall(new Guid(0x232B1653, 0x076C, 0x4D95, 0xB8, 0xA8, 0x6E, 0x6D, 0x6B, 0x78, 0x3A, 0xB1));
            Streaming.writeSmallDate(VoucherPost._Date, cs);
            cs.writeNum(VoucherPost._Voucher);
            cs.writeNum(VoucherPost._JournalPostedId);
            cs.writeNum(VoucherPost._VoucherLine);
            cs.write(VoucherPost._Account);
            cs.write(Vat);
            cs.write(Comment);

            var task = CallErrorCode(cs);
            if (hasEventHandler)
                callEvent(task, VoucherPost, Comment);
            SetPrimary();
            return task;
        }

        /// <summary>
        /// Used to cancel a voucher
        /// </summary>
        /// <param name="reverse">if false then it is a finance cancelation</param>
#if !SILVERLIGHT
        [OperationContract]
#endif
        Task<ErrorCodes> CancelVoucher(GLTrans VoucherPost, string Text, bool reverse, DateTime cancelDate)
        {
            CheckCompany(VoucherPost);
            setCacheDirty(typeof(GLAccount));
            if (VoucherPost._DCType == GLTransRefType.Creditor)
                setCacheDirty(typeof(Creditor));
            else if (VoucherPost._DCType == GLTransRefType.Debtor)
                setCacheDirty(typeof(Debtor));

            var cs = InitCall(new Guid(0x948CC9BB, 0xC1B7, 0x459A, 0x9B, 0x72, 0x2B, 0x4C, 0x1A, 0xB7, 0x9F, 0x85));
            Streaming.writeSmallDate(VoucherPost._Date, cs);
            StreamingManager.writeNum(VoucherPost._Voucher, cs);
            Streaming.writeString(VoucherPost._Text ?? VoucherPost._TransType, cs);
            Streaming.writeString(Text, cs);
            StreamingManager.writeNum(VoucherPost._JournalPostedId, cs);
            cs.write(reverse);
            Streaming.writeSmallDate(cancelDate, cs);
            StreamingManager.writeNum(VoucherPost._Invoice, cs);

            var task = CallErrorCode(cs);
            if (hasEventHandler)
                callEvent(task, VoucherPost, Text, reverse, cancelDate);
            SetPrimary();
            return task;
        }

        /// <summary>
        /// Used to cancel a voucher.
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> CancelVoucher(GLTrans VoucherPost, string Text, DateTime CancelDate)
        {
            return CancelVoucher(VoucherPost, Text, false, CancelDate);
        }

        /// <summary>
        /// Used to invert the sign on the voucher.
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> InvertSignOnVoucher(GLTrans VoucherPost)
        {
            return CancelVoucher(VoucherPost, null, true, DateTime.MinValue);
        }

        /// <summary>
        /// Used to delete all lines in a journal.
        /// </summary>
        /// <param name="Journal">Journal to clear</param>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> DeleteJournalLines(GLDailyJournal Journal)
        {
            CheckCompany(Journal);
            var cs = InitCall(new Guid(0x2C0FD5D9, 0xEC1E, 0x4F24, 0xBA, 0x8A, 0x7E, 0x12, 0x27, 0x4A, 0x5B, 0x19));
            cs.write(Journal._Journal);
            var task = CallErrorCode(cs);
            if (hasEventHandler)
                callEvent(task, Journal);
            return task;
        }
        /// <summary>
        /// Move jounal lines
        /// </summary>
        /// <param name="FromJournal">Journal to move from</param>
        /// <param name="ToJournal">Journal to move to</param>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> MoveJournalLines(GLDailyJournal FromJournal, GLDailyJournal ToJournal)
        {
            CheckCompany(FromJournal);
            CheckCompany(ToJournal);
            var cs = InitCall(new Guid(0x45846161, 0x5BE7, 0x49E0, 0x86, 0xCF, 0x32, 0xD7, 0xF4, 0x96, 0x23, 0x20));
            cs.write(FromJournal._Journal);
            cs.write(ToJournal._Journal);
            Task<ErrorCodes> task = CallErrorCode(cs);
            if (hasEventHandler)
                callEvent(task, FromJournal, ToJournal);

            return task;
        }

        /// <summary>
        /// returning the max linenumber in a journal
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif

        public Task<long> MaxLineNumber(string Journal)
        {
            var cs = InitCall(new Guid(0x4815B025, 0x745D, 0x4FEE, 0xa8, 0x25, 0x75, 0xbf, 0x5b, 0xe1, 0x5e, 0x97));
            cs.write(Journal);
            var task = CallLong(cs);
            if (hasEventHandler)
                callEvent(task, Journal);
            return task;
        }

        /// <summary>
        /// Used to import bankstatement into a GLDailyJournal
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> ImportJournalLines(BankImportFormat Format, Document BankStatement, bool Append, DateTime FromDate, DateTime ToDate)
        {
            CheckCompany(BankStatement);
            if (BankStatement.RowId == 0)
                return RetErr(ErrorCodes.Exception);
            var cs = InitCall(new Guid(0xD2655E1D, 0xF137, 0x4752, 0xB1, 0xDB, 0x88, 0x61, 0x69, 0x4B, 0xF9, 0xB7));
            cs.ToStream(Format);
            cs.write(Append);
            Streaming.writeSmallDate(FromDate, cs);
            Streaming.writeSmallDate(ToDate, cs);
            cs.writeNum(BankStatement.RowId);
            return CallErrorCode(cs);
        }

        /// <summary>
        /// Used to import bankstatement into a GLDailyJournal
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> ImportJournalLines(BankImportFormat Format, Stream ImportedFile, bool Append, DateTime FromDate, DateTime ToDate)
        {
            var cs = InitCall(new Guid(0xD2655E1D, 0xF137, 0x4752, 0xB1, 0xDB, 0x88, 0x61, 0x69, 0x4B, 0xF9, 0xB7));
            cs.ToStream(Format);
            cs.write(Append);
            Streaming.writeSmallDate(FromDate, cs);
            Streaming.writeSmallDate(ToDate, cs);
            cs.writeByte0();
            if (ImportedFile == null)
                cs.writeByte0();
            else
            {
                var size = ImportedFile.Position;
                if (size == 0)
                    size = ImportedFile.Length;
                cs.writeNum(size);
                ImportedFile.Seek(0, SeekOrigin.Begin);
                cs.CopyFrom(ImportedFile);
            }
            return CallErrorCode(cs);
        }

        /// <summary>
        /// Used to import bank statement lines into a GLDailyJournal
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> TransferBankStatementToJournal(BankStatement BankStmt, DateTime FromDate, DateTime ToDate, bool BankAsOffset, bool OnlyWithAccount, bool AddVoucherNumber = false)
        {
            return TransferBankStatementToJournal(BankStmt, FromDate, ToDate, BankAsOffset, OnlyWithAccount, false, AddVoucherNumber);
        }
        
        /// <summary>
        /// Used to import bank statement lines into a GLDailyJournal
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        
        public Task<ErrorCodes> TransferBankStatementToJournal(BankStatement BankStmt, DateTime FromDate, DateTime ToDate, bool BankAsOffset, bool OnlyWithAccount, bool OnlyWithPhysicalvoucher, bool AddVoucherNumber)
        {
            CheckCompany(BankStmt);
            var cs = InitCall(new Guid(0x7A2072C3, 0x296E, 0x4615, 0xbd, 0x12, 0x59, 0x53, 0x57, 0xd7, 0xf9, 0xba));
            cs.writeNum(BankStmt.RowId);
            cs.write(BankStmt._Journal);
            Streaming.writeSmallDate(FromDate, cs);
            Streaming.writeSmallDate(ToDate, cs);
            cs.write(BankAsOffset);

            byte mode = (byte)(OnlyWithAccount ? 1 : 0);

            if (AddVoucherNumber)
                mode |= 2;

            if (OnlyWithPhysicalvoucher)
                mode |= 4;

            cs.write(mode);

            return CallErrorCode(cs);
        }

        /// <summary>
        /// Used to import bank statement lines into a GLDailyJournal
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> TransferBankStatementToJournal(BankStatement BankStmt, IEnumerable<BankStatementLine> BankLines, bool BankAsOffset, bool AddVoucherNumber = false)
        {
            CheckCompany(BankStmt);
            var cs = InitCall(new Guid(0xDFE2C270, 0xDA17, 0x4C02, 0xaf, 0xd5, 0xda, 0x2e, 0xcf, 0xa0, 0x14, 0x5e));
            cs.writeNum(BankStmt.RowId);
            cs.write(BankStmt._Journal);
            foreach (var line in BankLines)
            {
                CheckCompany(line);
                Streaming.writeSmallDate(line._Date, cs);
                cs.writeNum(line.LineNumber);
            }

            cs.writeByte0(); // mark end
            cs.writeByte((byte)(BankAsOffset ? 1 : 0));
            cs.writeByte((byte)(AddVoucherNumber ? 2 : 0));
            return CallErrorCode(cs);
        }

        /// <summary>
        /// Used to generate a journal for documents
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> GenerateJournalFromDocument(string Journal, DateTime Date, bool AmountAsCredit, bool OnlyApproved, bool AddVoucherNumber)
        {
            var cs = InitCall(new Guid(0x11655E1D, 0x1137, 0x4752, 0xB1, 0xDB, 0x88, 0x61, 0x69, 0x4B, 0xF9, 0xAA));
            cs.write(Journal);
            Streaming.writeSmallDate(Date, cs);
            cs.write(AmountAsCredit);
            var v = OnlyApproved ? (byte)1 : (byte)0;
            if (AddVoucherNumber)
                v |= 2;
            cs.write(v);
            cs.writeByte0(); // no rows
            cs.write(WorkSpace);

            return CallErrorCode(cs);
        }

        /// <summary>
        /// Used to generate a journal for documents/physical vouchers
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> GenerateJournalFromDocument(string Journal, DateTime Date, bool AmountAsCredit, bool AddVoucherNumber, IEnumerable<Document> rows)
        {
            var cs = InitCall(new Guid(0x11655E1D, 0x1137, 0x4752, 0xB1, 0xDB, 0x88, 0x61, 0x69, 0x4B, 0xF9, 0xAA));
            cs.write(Journal);
            Streaming.writeSmallDate(Date, cs);
            cs.write(AmountAsCredit);
            var cash = AddVoucherNumber ? (byte)6 : (byte)4;
            cs.write(cash);
            if (rows != null)
            {
                foreach (var row in rows)
                {
                    CheckCompany(row);
                    cs.writeNum(row.RowId);
                }
                cs.writeByte0(); // end with 0
            }
            else
                cs.writeByte0(); // no rows
            cs.write(WorkSpace);

            return CallErrorCode(cs);
        }

        /// <summary>
        /// Used to post a journal for documents/physical vouchers.
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<PostingResult> PostJournalFromDocument(string Journal, DateTime Date, string Comment, bool Simulate, bool AmountAsCredit,
            bool OnlyApproved, GLTrans TypeForSimulation, IEnumerable<Document> rows)
        {
            var cs = InitCall(new Guid(0x2CFC95EE, 0x7BFD, 0x40F7, 0xBB, 0xC8, 0x40, 0x2B, 0x9D, 0xFA, 0x85, 0x35));
            cs.write(Comment);
            cs.write(Simulate);
            cs.write(Journal);
            Streaming.writeSmallDate(Date, cs);
            cs.write(AmountAsCredit);
            if (rows != null)
            {
                var approved = OnlyApproved ? (byte)5 : (byte)4;
                cs.write(approved);
                foreach (var row in rows)
                {
                    CheckCompany(row);
                    cs.writeNum(row.RowId);
                }
                cs.writeByte0(); // end with 0
            }
            else
                cs.writeByte0(); // no rows

            cs.write(WorkSpace);
            cs.writeByte0(); // reserved comment
            if (!Simulate)
                setCacheDirty();
            var task = CallPost(cs, TypeForSimulation);

            if (hasEventHandler)
                callEvent(task, Journal, Date, Comment, Simulate, AmountAsCredit, rows);
            SetPrimary();
            return task;
        }
        #endregion

        /// <summary>
        /// Used to check & post a Closing sheet
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<PostingResult> PostClosingSheet(GLClosingSheet Sheet, byte? Code, bool Simulation, DateTime Date, String Comment, int FixedVoucher, GLTrans TypeForSimulation)
        {
            CheckCompany(Sheet);
            var cs = InitCall(new Guid(0xD94F0972, 0x2E75, 0x468B, 0xAF, 0x75, 0x5B, 0xDF, 0x3D, 0xC7, 0xFD, 0x0D)); //CheckClosingSheet
            cs.write(Simulation);
            cs.writeNum(Code ?? -1);
            Streaming.writeSmallDate(Date, cs);
            Streaming.writeString(Comment, cs);
            cs.writeNum(FixedVoucher);
            cs.writeNum(Sheet.RowId);
            return CallPost(cs, TypeForSimulation);
        }

        /// <summary>
        /// Used to delete a closing sheet
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> DeleteJournalLines(GLClosingSheet Sheet, byte? Code)
        {
            CheckCompany(Sheet);
            var cs = InitCall(new Guid(0x9F94E28C, 0x9B0E, 0x4D55, 0x90, 0x30, 0x2f, 0x1d, 0x95, 0x83, 0x14, 0x9c));
            cs.writeNum(Code ?? -1);
            cs.writeNum(Sheet.RowId);
            return CallErrorCode(cs);
        }

        /// <summary>
        /// Used to delete a posted journal
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> DeletePostedJournal(GLDailyJournalPosted JournalPosted, string Comment)
        {
            CheckCompany(JournalPosted);
            var cs = InitCall(new Guid(0x0816F9E2, 0xE783, 0x4D12, 0xA7, 0x7E, 0x51, 0x06, 0xF0, 0x74, 0xD1, 0x38));
            cs.writeNum(JournalPosted.RowId);
            Streaming.writeString(Comment, cs);
            cs.writeByte0(); // Reserved type
            var task = CallErrorCode(cs);
            task.ContinueWith(e =>
            {
                if (!e.IsFaulted && e.Result == ErrorCodes.Succes)
                {
                    var User = session.User;
                    JournalPosted._DeletedBy = User._Name;
                    JournalPosted._DeletedByUser = User.Uid;
                    JournalPosted._Comment = Comment;
                    JournalPosted._Deleted = DateTime.UtcNow;
                    setCacheDirty();
                    setCacheDirty(typeof(GLAccount));
                }
            }, TaskContinuationOptions.None);
            SetPrimary();
            return task;
        }

        /// <summary>
        /// Used to delete a posted voucher
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> DeletePostedVoucher(GLTrans trans)
        {
            return DeletePostedVoucher(trans, null);
        }

        /// <summary>
        /// Used to delete voucher
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> DeletePostedVoucher(GLTrans trans, string Comment)
        {
            CheckCompany(trans);
            setCacheDirty(typeof(GLAccount));
            if (trans._DCType == GLTransRefType.Debtor)
                setCacheDirty(typeof(Debtor));
            else if (trans._DCType == GLTransRefType.Creditor)
                setCacheDirty(typeof(Creditor));
            var cs = InitCall(new Guid(0x0816F9E2, 0xE783, 0x4D12, 0xA7, 0x7E, 0x51, 0x06, 0xF0, 0x74, 0xD1, 0x38));
            cs.writeNum(trans._JournalPostedId);
            cs.write(Comment);
            cs.writeNum(trans._Voucher);
            Streaming.writeSmallDate(trans._Date, cs);
            SetPrimary();
            return CallErrorCode(cs);
        }

        /// <summary>
        /// Used to generate journal for currency regulation.
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> GenerateCurrencyRegulation(string Journal, DateTime Date, bool AddVoucherNumber, string TransType,
            string DebtorAccount, string DebtorOffset, string CreditorAccount, string CreditorOffset, string LedgerOffset = null)
        {
            var cs = InitCall(new Guid(0x3C8C439D, 0x25B3, 0x4E09, 0xA1, 0xEF, 0xB5, 0x41, 0x79, 0xC2, 0xD0, 0x7C));
            cs.write(Journal);
            Streaming.writeSmallDate(Date, cs);
            cs.write(TransType);
            cs.write(DebtorAccount);
            cs.write(DebtorOffset);
            cs.write(CreditorAccount);
            cs.write(CreditorOffset);
            int v = AddVoucherNumber ? 1 : 0;
            cs.write((byte)v);
            cs.write(LedgerOffset);
            return CallErrorCode(cs);
        }

        /// <summary>
        /// Used to generate journal for FAM depreciations.
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> GenerateDepreciation(IEnumerable<FAM> Assets, string Journal, string TransType, DateTime PostingDate)
        {
            var cs = InitCall(new Guid(0x5A9F43ED, 0x6B49, 0x4954, 0xbf, 0xa2, 0xff, 0x2f, 0x08, 0xc4, 0x80, 0x29));
            Streaming.writeSmallDate(PostingDate, cs);
            cs.write(TransType);
            cs.write(Journal);
            foreach (var fam in Assets)
            {
                CheckCompany(fam);
                cs.writeNum(fam.RowId);
            }
            cs.writeByte0(); // ends the list of rowid
            return CallErrorCode(cs);
        }

        /// <summary>
        /// Used for Balance Adjustment on some currency reevaluations.
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> BalanceAdjustment(GLTrans trans, GLTrans GeneratedTrans, long AmountCent)
        {
            CheckCompany(trans);
            var cs = InitCall(new Guid(0x6D303F16, 0xA9D8, 0x456D, 0x99, 0x7, 0x43, 0x38, 0xDE, 0xAE, 0xD4, 0xDE));
            cs.writeNum(AmountCent);
            Streaming.writeSmallDate(trans._Date, cs);
            cs.writeNum(trans._Voucher);
            cs.writeNum(trans._VoucherLine);
            cs.writeNum(trans._JournalPostedId);
            cs.write(trans._NumberSerie);
            cs.write(trans._Account);
            cs.writeByte(trans._Currency);

            GeneratedTrans.CompanyId = trans.CompanyId;
            GeneratedTrans._Account = trans._Account;
            GeneratedTrans._Voucher = trans._Voucher;
            GeneratedTrans._JournalPostedId = trans._JournalPostedId;
            GeneratedTrans._Date = trans._Date;
            GeneratedTrans._AmountCent = AmountCent;

            var tcs = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            CallLong(cs).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                }
                else
                {
                    var res = e.Result;
                    if (res < int.MaxValue)
                        tcs.TrySetResult((ErrorCodes)res);
                    else
                        GeneratedTrans._VoucherLine = (short)(res >> 32);
                    tcs.TrySetResult(ErrorCodes.Succes);
                }
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Used to change amount om a transactions.
        /// </summary>
        /// <param name="trans">The transaction</param>
        /// <param name="Amount">Amount to update with- the amount is inDebet currency</param>
        /// <returns></returns>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> ChangeAmountOnTrans(GLTrans trans, double Amount, string Comment)
        {
            var cs = InitCall(new Guid(0x756E1094, 0x62E9, 0x4503, 0xAB, 0xE1, 0xAD, 0x43, 0x2E, 0x70, 0x89, 0x22));
            Streaming.writeSmallDate(trans._Date, cs);
            cs.writeNum(trans._Voucher);
            cs.writeNum(trans._JournalPostedId);
            cs.writeNum(trans._VoucherLine);
            Streaming.writeMoney(Amount, cs);
            cs.write(Comment);

            SetPrimary();
            return CallErrorCode(cs);
        }
        /// <summary>
        /// Used to change amount om a transactions.
        /// </summary>
        /// <param name="trans">The transaction</param>
        /// <param name="AmountCur">The amount on the transaction is also delv defined</param>
        /// <param name="Cur">Currency on the transaction is also delv defined</param>
        /// <returns></returns>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> ChangeAmountCurOnTrans(GLTrans trans, double AmountCur, Currencies Cur)
        {
            var cs = InitCall(new Guid(0x8DF446BD, 0xE8D1, 0x4CC2, 0xBA, 0xCC, 0x00, 0xE1, 0xAD, 0x51, 0xBB, 0x71));
            cs.write(trans._Account);
            cs.write(trans._Dimension1);
            cs.write(trans._Dimension2);
            cs.write(trans._Dimension3);
            cs.write(trans._Dimension4);
            cs.write(trans._Dimension5);
            Streaming.writeSmallDate(trans._Date, cs);
            cs.writeNum(trans._Voucher);
            cs.writeNum(trans._JournalPostedId);
            cs.writeNum(trans._VoucherLine);
            cs.writeNum(trans.Flags);
            Streaming.writeMoney(trans._Amount, cs);
            Streaming.writeMoney(AmountCur, cs);
            cs.writeByte((byte)Cur);
            SetPrimary();
            return CallErrorCode(cs);
        }


#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<ErrorCodes> ChangeAmountOnTrans(IEnumerable<GLTrans> trans, IEnumerable<double> Amounts)
        {
            var cs = InitCall(new Guid(0x6CE9A2C6, 0xEEBC, 0x44D0, 0x80, 0x03, 0x6f, 0x22, 0x6f, 0x8f, 0x94, 0xa1));
            GLTrans TopTrans = null;
            double sum = 0;

            cs.writeNum(trans.Count()); // number of transactions
            foreach (var t in trans)
            {
                if (t._Vat != null)
                    return RetErr(ErrorCodes.TryRemoveVat);

                if (TopTrans == null)
                {
                    TopTrans = t;
                    Streaming.writeSmallDate(t._Date, cs);
                    cs.writeNum(t._Voucher);
                    cs.writeNum(t._JournalPostedId);
                }
                else
                {
                    if (TopTrans._JournalPostedId != t._JournalPostedId || TopTrans._Date != t._Date || TopTrans._Voucher != t._Voucher)
                        return RetErr(ErrorCodes.NotAllowToChange);
                }
                cs.write(t._Account);
                cs.writeNum(t._VoucherLine);
                sum += t._Amount;

                Streaming.writeMoney(t._Amount, cs);
                cs.write(t._Dimension1);
                cs.write(t._Dimension2);
                cs.write(t._Dimension3);
                cs.write(t._Dimension4);
                cs.write(t._Dimension5);
                cs.writeByte((byte)t._DCType);
                if (t._DCType > GLTransRefType.None)
                    cs.write(t._DCAccount);
            }
            if (Math.Round(sum, 2) != 0)
                return RetErr(ErrorCodes.SumNotZero);

            sum = 0;
            foreach (var a in Amounts)
            {
                sum += a;
                Streaming.writeMoney(a, cs);
            }
            if (Math.Round(sum, 2) != 0)
                return RetErr(ErrorCodes.SumNotZero);

            SetPrimary();
            return CallErrorCode(cs);
        }

        /// <summary>
        /// Used to post vat
        /// </summary>
#if !SILVERLIGHT
        [OperationContract]
#endif
        public Task<PostingResult> PostVat(GLVatReported VatReported, string Journal, DateTime Date, String Comment, IEnumerable<GLTrans> lines)
        {
            CheckCompany(VatReported);
            var cs = InitCall(new Guid(0x2228C710, 0xE2AF, 0x4A17, 0x9D, 0xE5, 0x11, 0x8A, 0x8F, 0xCF, 0xE5, 0xBE));
            cs.write(Journal);
            Streaming.writeSmallDate(Date, cs);
            cs.write(Comment);
            Streaming.writeSmallDate(VatReported._ToDate, cs);
            cs.writeNum(lines.Count());
            foreach (var line in lines)
            {
                cs.write(line._Account);
                cs.writeNum(line._AmountCent);
                cs.write(line._Text);
            }

            var task = CallPost(cs);
            if (hasEventHandler)
                callEvent(task, VatReported, Journal, Date, Comment, lines);

            return task;
        }
    }
}
