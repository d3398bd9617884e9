using System;
using Torlatec.DataModel;
using Torlatec.Common;
using System.Threading.Tasks;
using Torlatec.ClientTools;
using System.IO;
using ZenmeTor.GeneralLedger;
using ZenmeTor.System;
using ZenmeTor.Service;

namespace ZenmeTor.System
{
    public class CompanyAPI : ZenmeTor.Service.BaseAPI
    {
        static readonly Guid CopyBaseDataId = new Guid(3688396939u, (ushort)26864, (ushort)16948, (byte)145, (byte)73, (byte)15, (byte)137, (byte)131, (byte)223, (byte)9, (byte)166);
        static readonly Guid CreateCopyId = new Guid(1843824676, (short)16163, (short)20388, (byte)183, (byte)103, (byte)195, (byte)146, (byte)126, (byte)187, (byte)68, (byte)83);
        static readonly Guid DeleteCompanyId = new Guid(341645194, (short)6723, (short)16883, (byte)165, (byte)45, (byte)11, (byte)223, (byte)248, (byte)213, (byte)103, (byte)162);
        static readonly Guid DeactivateCompanyId = new Guid(195849426, (short)31514, (short)18121, (byte)188, (byte)160, (byte)130, (byte)69, (byte)94, (byte)142, (byte)68, (byte)122);
        static readonly Guid RefreshCacheId = new Guid(1916536779, (short)24852, (short)16730, (byte)154, (byte)141, (byte)147, (byte)243, (byte)115, (byte)220, (byte)173, (byte)168);
        static readonly Guid SwapDoInvoiceId = new Guid(483248174, (short)27186, (short)17483, (byte)187, (byte)232, (byte)114, (byte)10, (byte)163, (byte)7, (byte)81, (byte)48);
        static readonly Guid EraseCompanyId = new Guid(1056522628u, (ushort)56126, (ushort)17166, (byte)163, (byte)5, (byte)7, (byte)156, (byte)161, (byte)2, (byte)165, (byte)174);
        static readonly Guid EraseAllTransactionsId = new Guid(979735690, (short)1241, (short)17489, (byte)146, (byte)190, (byte)171, (byte)115, (byte)101, (byte)168, (byte)22, (byte)13);
        static readonly Guid GDPRCleanupId = new Guid(1747299587, (short)27600, (short)16602, (byte)181, (byte)191, (byte)240, (byte)78, (byte)246, (byte)93, (byte)234, (byte)89);
        static readonly Guid ReadAttachmentId = new Guid(1392633176u, (ushort)46432, (ushort)19732, (byte)179, (byte)98, (byte)208, (byte)205, (byte)11, (byte)72, (byte)63, (byte)89);
        static readonly Guid SetServerValueId = new Guid(986632945, (short)32605, (short)18064, (byte)158, (byte)233, (byte)162, (byte)92, (byte)36, (byte)248, (byte)179, (byte)190);
        static readonly Guid GetServerValueId = new Guid(1103650454, (short)20125, (short)17355, (byte)173, (byte)246, (byte)154, (byte)57, (byte)116, (byte)200, (byte)155, (byte)197);
        static readonly Guid DeleteAllId = new Guid(4130596980u, (ushort)58872, (ushort)19065, (byte)160, (byte)125, (byte)210, (byte)55, (byte)195, (byte)178, (byte)24, (byte)182);
        static readonly Guid SetDefaultCompanyId = new Guid(180333291, (short)2951, (short)17375, (byte)157, (byte)195, (byte)99, (byte)19, (byte)89, (byte)119, (byte)39, (byte)247);
        static readonly Guid JoinTwoEmployeesId = new Guid(444014687, (short)29606, (short)20132, (byte)175, (byte)37, (byte)26, (byte)136, (byte)195, (byte)120, (byte)129, (byte)140);
        static readonly Guid GetResellerLogoId = new Guid(4049238606u, (ushort)5067, (ushort)18487, (byte)163, (byte)222, (byte)41, (byte)18, (byte)9, (byte)112, (byte)154, (byte)133);

        /// <summary>
        /// This constructor passes false as a third argument to the base class, which the other API
        /// classes here do not do.
        /// </summary>
        public CompanyAPI(ZenmeTor.Service.Session session, Company CompanyEntity) : base(session, CompanyEntity, false)
        { }

        public CompanyAPI(ZenmeTor.Service.BaseAPI api) : base(api)
        { }



        /// <summary>
        /// Copy base data from one company to an other.
        /// Please note that none of the existing data will be deleted.
        /// </summary>
        public Task<ErrorCodes> CopyBaseData(Company FromCompany, Company ToCompany, bool CopyDimensions, bool CopyTransTypes, bool CopyNummerSerie, bool CopyPayments, bool CopyJournals, bool CopyGroups, bool CopyCharOfAccounts, bool CopyVat, bool CopyProject = false)
        {
            var rq = InitCall(CopyBaseDataId);
            // Both companies are given by RowId, and neither may be null.
            rq.writeNum(FromCompany.RowId);
            rq.writeNum(ToCompany.RowId);
            // Each copy option sets one bit: dimensions 1, transaction types 2, number series 4,
            // payments 8, journals 16, groups 32, chart of accounts 64, VAT 128 and project 256.
            // For example, dimensions together with VAT gives 129.
            int flags = 0;
            if (CopyDimensions)
                flags |= 1;
            if (CopyTransTypes)
                flags |= 2;
            if (CopyNummerSerie)
                flags |= 4;
            if (CopyPayments)
                flags |= 8;
            if (CopyJournals)
                flags |= 16;
            if (CopyGroups)
                flags |= 32;
            if (CopyCharOfAccounts)
                flags |= 64;
            if (CopyVat)
                flags |= 128;
            if (CopyProject)
                flags |= 256;
            rq.writeNum(flags);
            return CallErrorCode(rq);
        }

        public Task<ErrorCodes> CreateCopy(string name, bool copyTrans, bool copyPhysicalVouchers, bool copyAttachments)
        {
            // Users are not copied unless the five-argument overload is used.
            return CreateCopy(name, copyTrans, copyPhysicalVouchers, copyAttachments, false);
        }

        public Task<ErrorCodes> CreateCopy(string name, bool copyTrans, bool copyPhysicalVouchers, bool copyAttachments, bool copyUsers)
        {
            var rq = InitCall(CreateCopyId);
            // The source is always the company this API was created for, and name is used for the
            // new copy.
            rq.writeNum(CompanyId);
            // The options are bits: transactions 1, physical vouchers 2, attachments 4 and users
            // 8. They are sent as a single byte, so all four together make 15.
            int flags = copyTrans ? 1 : 0;
            if (copyPhysicalVouchers)
                flags |= 2;
            if (copyAttachments)
                flags |= 4;
            if (copyUsers)
                flags |= 8;
            rq.write((byte)flags);
            rq.write(name);
            return CallErrorCode(rq);
        }

        /// <summary>
        /// Delete your company
        /// </summary>
        public Task<ErrorCodes> Delete()
        {
            return _deleteCompany(false);
        }

        /// <summary>
        /// Undelete your company after it has been deleted.
        /// </summary>
        public Task<ErrorCodes> Undelete()
        {
            return _deleteCompany(true);
        }


        private Task<ErrorCodes> _deleteCompany(bool recover)
        {
            var rq = InitCall(DeleteCompanyId);
            // One server method handles both directions: false deletes the company and true
            // recovers it.
            rq.write(recover);
            return CallErrorCode(rq);
        }

        /// <summary>
        /// Deactivate your company
        /// </summary>
        public Task<ErrorCodes> Deactivate()
        {
            return _deactivateCompany(false);
        }


        /// <summary>
        /// Activate a deactivated company
        /// </summary>
        public Task<ErrorCodes> Activate()
        {
            return _deactivateCompany(true);
        }

        private Task<ErrorCodes> _deactivateCompany(bool recover)
        {
            var rq = InitCall(DeactivateCompanyId);
            // false deactivates the company and true activates it again.
            rq.write(recover);
            return CallErrorCode(rq);
        }

        /// <summary>
        /// Refreshes cache for company in memory.
        /// </summary>
        public Task<ErrorCodes> RefreshCache()
        {
            var rq = InitCall(RefreshCacheId);
            return CallErrorCode(rq);
        }


        /// <summary>
        ///  Swaps the `DoInvoice` field with the `BatchInvoice` field for <see cref="Torlatec.DataModel.DCOrder">DCOrder</see>
        ///  and `DoInvoice` with `BatchPrint` for <see cref="Torlatec.DataModel.DebtorOrderClient">DebtorOrderClient</see>.
        /// </summary>
        public Task<ErrorCodes> SwapDoInvoice()
        {
            var rq = InitCall(SwapDoInvoiceId);
            return CallErrorCode(rq);
        }

        /// <summary>
        /// Only COCKPIT users are allowed to erase companies.
        /// </summary>
        /// <param name="password">The admin password</param>
        /// <param name="force">
        /// If true the company will be completely removed regardless of the current DeleteMode settings
        /// It is always allowed to force-delete if the company was created less than 24 hours ago.
        /// </param>
        public Task<ErrorCodes> EraseCompany(string password, bool force = false)
        {
            var rq = InitCall(EraseCompanyId);
            rq.write(password);
            // force is sent straight after the password; the server reads the fields in this
            // order.
            rq.write(force);
            return CallErrorCode(rq);
        }

        /// <summary>
        /// Only COCKPIT users are allowed to erase companies.
        /// </summary>
        /// <param name="password">The admin password</param>
        public Task<ErrorCodes> EraseAllTransactions(string password)
        {
            var rq = InitCall(EraseAllTransactionsId);
            rq.write(password);
            return CallErrorCode(rq);
        }

        /// <summary>
        /// Cleanup company data to obey GDPR. This will remove relations to any patrons as well as
        /// removing discussions (old invoices, orders etc.)
        /// </summary>
        public Task<ErrorCodes> GDPRCleanup()
        {
            return CallErrorCode(InitCall(GDPRCleanupId));
        }

        /// <summary>
        /// Cleanup company data to obey GDPR. This will remove relations to any patrons as well as
        /// removing discussions (old invoices, orders etc.)
        /// </summary>
        public Task<int[]> GDPRTextCleanup()
        {
            // GDPRTextCleanup uses the same method id as GDPRCleanup but reads a result back from
            // the reply.
            var rq = InitCall(GDPRCleanupId);
            // RunContinuationsAsynchronously keeps the caller's continuations off the thread that
            // completes this callback.
            var res2 = new TaskCompletionSource<int[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(rq).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    // Unlike GetUsers, a failure here faults the returned task instead of
                    // completing it with null.
                    res2.TrySetException(e.Exception);
                }
                else
                {
                    var arr = unpack(e.Result);
                    int[] arr2;
                    if (arr != null)
                    {
                        // The reply is an element count followed by that many numbers; each number
                        // is narrowed to int.
                        var strm = StreamingManagerReuse.Create(0, 0, arr);
                        var Length = (int)strm.readNum();
                        arr2 = new int[Length];
                        for (int n = 0; n < Length; n++)
                            arr2[n] = (int)strm.readNum();
                        // The stream is released only when reading succeeds; if a read throws, the
                        // stream is not released and the task faults with that exception.
                        strm.Release();
                    }
                    else
                        arr2 = null;
                    res2.TrySetResult(arr2);
                }
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                res2.TrySetException(ex);
            });
            return res2.Task;
        }

        /// <summary>
        /// Reads an attachment for <see cref="TableAddOnData">TableAddOnData</see>
        /// </summary>
        public Task<ErrorCodes> ReadAttachment(TableAddOnData Doc, Guid Key)
        {
            // The call is made with company 0, so it does not depend on the current company.
            var rq = session.InitCall(ReadAttachmentId, 0, Version);
            // The key is sent as its 16 raw bytes in Guid.ToByteArray order.
            rq.write(Key.ToByteArray(), 0, 16);

            var tcs = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(rq).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                }
                else
                {
                    ErrorCodes result;
                    var arr = unpack(e.Result);
                    if (arr != null)
                    {
                        var strm = StreamingManagerReuse.Create(0, 0, arr);
                        // The attachment is read into the Doc passed in, so the caller owns the
                        // result.
                        strm.ToObject(Doc);
                        strm.Release();
                        result = ErrorCodes.Succes;
                    }
                    else
                        result = _LastError;
                    tcs.TrySetResult(result);
                }
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Set/Get a server value.
        /// A server value are data in the 'key-value' table (<see cref="Torlatec.DataModel.BackupServerData">Torlatec.DataModel.BackupServerData</see>). <br/>
        /// All users have access to this table. So server values should be used in public available methods.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="CompanyId"></param>
        public void SetServerValue(string value, int CompanyId = 0)
        {
            // The session company is sent as 0 when no company entity is set. This is separate
            // from the CompanyId argument, which selects the stored value.
            var rq = session.InitCall(SetServerValueId, CompanyEntity != null ? CompanyEntity.RowId : 0, Version);
            rq.writeNum(CompanyId);
            rq.write(value);
            CallVoid(rq);
        }

        /// <summary>
        /// Set/Get a server value. 
        /// A server value are data in the 'key-value' table (<see cref="Torlatec.DataModel.BackupServerData">Torlatec.DataModel.BackupServerData</see>). <br/>
        /// All users have access to this table. So server values should be used in public available methods.
        /// </summary>
        /// <param name="CompanyId"></param>
        public Task<string> GetServerValue(int CompanyId = 0)
        {
            var rq = session.InitCall(GetServerValueId, CompanyEntity != null ? CompanyEntity.RowId : 0, Version);

            rq.writeNum(CompanyId);
            var tcs = new TaskCompletionSource<string>();
            Call(rq).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                }
                else
                {
                    string result;
                    var arr = unpack(e.Result);
                    if (arr != null)
                    {
                        // The stream is created with the requested CompanyId, unlike the other
                        // readers here, which use 0.
                        var strm = StreamingManagerReuse.Create(CompanyId, 0, arr);
                        result = strm.readString();
                        strm.Release();
                    }
                    else
                        result = null;
                    tcs.TrySetResult(result);
                }
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Delete all rows in the given table.
        /// Note: This call should be preferred above multiple single deletes.
        /// </summary>
        public Task<ErrorCodes> DeleteAll(TableData Table)
        {
            return DeleteAll(Table.TableNo);
        }

        /// <summary>
        /// Delete all rows in the given table.
        /// Note: This call should be preferred above multiple single deletes.
        /// </summary>
        public Task<ErrorCodes> DeleteAll(TableTrans Table)
        {
            return DeleteAll(Table.TableNo);
        }

        /// <summary>
        /// Delete all rows in the given table.
        /// Note: This call should be preferred above multiple single deletes.
        /// </summary>
        public Task<ErrorCodes> DeleteAll(TableHeader Hdr)
        {
            // A header is identified by its RowId, while the other overloads use TableNo.
            return DeleteAll(Hdr.RowId);
        }

        Task<ErrorCodes> DeleteAll(int TableId)
        {
            var rq = InitCall(DeleteAllId);
            // TableId is written with write, not writeNum, unlike the ids in other calls.
            rq.write(TableId);
            return CallErrorCode(rq);
        }

        /// <summary>
        /// Set a company as default company.
        /// This will be the company that opens when the user logon
        /// </summary>
        public Task<ErrorCodes> SetDefaultCompany(CompanyUserAccess Uac)
        {
            var rq = InitCall(SetDefaultCompanyId);
            rq.writeNum(Uac.CompanyId);
            rq.writeNum(Uac._Uid);
            return CallErrorCode(rq);
        }

        /// <summary>
        /// Join employees.
        /// </summary>
        /// <param name="JoinInto"></param>
        /// <param name="ToBeDeleted"></param>
        public Task<ErrorCodes> JoinTwoEmployees(Employee ToBeDeleted, Employee JoinInto)
        {
            // Both employees must belong to this API's company before the request is built.
            CheckCompany(ToBeDeleted);
            CheckCompany(JoinInto);
            var rq = InitCall(JoinTwoEmployeesId);
            rq.writeNum(ToBeDeleted.RowId);
            rq.writeNum(JoinInto.RowId);
            // The task is returned before the cache clean-up below runs, so callers may still
            // briefly see the deleted employee in the cache.
            var res = CallErrorCode(rq);
            res.ContinueWith(((r) =>
            {
                // A result of 0 counts as success, and only then is the merged-away employee
                // removed from the local cache.
                if (r.Result == 0)
                {
                    // The cache is looked up by the entity's base type and may not exist, in which
                    // case nothing is removed.
                    var lst = CompanyEntity.GetCache(ToBeDeleted.BaseEntityType());
                    if (lst != null)
                        lst.Delete(ToBeDeleted);
                }
            }));
            return res;
        }

        public Task<ErrorCodes> GetResellerLogo(TableAddOnData Doc, int Pid)
        {
            // The logo is fetched with company 0 and is chosen only by Pid.
            var rq = session.InitCall(GetResellerLogoId, 0, Version);
            rq.writeNum(Pid);

            var tcs = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(rq).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                }
                else
                {
                    ErrorCodes result;
                    var arr = unpack(e.Result);
                    if (arr != null)
                    {
                        var strm = StreamingManagerReuse.Create(0, 0, arr);
                        strm.ToObject(Doc);
                        strm.Release();
                        result = ErrorCodes.Succes;
                    }
                    else
                        result = _LastError;
                    tcs.TrySetResult(result);
                }
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }
    }
}
