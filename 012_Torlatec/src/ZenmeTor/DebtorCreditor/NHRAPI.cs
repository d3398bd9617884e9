/*
 * Sends e-delivery requests to a remote service and turns its replies into typed results. Each
 * call starts with InitCall and a fixed Guid, writes its parameters in a fixed order, and is sent
 * with Call or CallErrorCode. Most failures set _LastError to Exception and complete the task with
 * null. GetValidatedeDeliveryMappingDoc instead faults its task. GetMappingsByInvoice does not
 * call the service directly: it queries mapping members through CrudAPI, keeps them in an
 * instance-level cache, and picks a mapping group by document type.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ZenmeTor.Service;
using ZenmeTor.System;
using Torlatec.ClientTools;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.DataModel;
using static Torlatec.DataModel.Streaming;

namespace ZenmeTor.DebtorCreditor
{
    public class NHRAPI : BaseAPI
    {
        /// <summary>
        /// Cache of mapping members shared by all GetMappingsByInvoice calls on this instance.
        /// Entries are only ever added, and only when Contains finds no equal entry.
        /// </summary>
        global::System.Collections.Generic.List<eDeliveryMappingMemberClient> members = new global::System.Collections.Generic.List<eDeliveryMappingMemberClient>();

        public NHRAPI(Session session, Company CompanyEntity) : base(session, CompanyEntity) { }
        public NHRAPI(BaseAPI api) : base(api) { }

        public Task<ErrorCodes> NHROperation(global::System.Collections.Generic.IEnumerable<eDeliveryNHR> lst)
        {
            var reuse = InitCall(new Guid("{0F7C7F6F-52A6-4815-A8FE-6DABBE1B4936}"));
            // The count goes before the items so the receiver knows how many records to read. lst
            // is enumerated twice, once by Count and once by ToStream.
            reuse.writeNum(lst.Count());
            reuse.ToStream(lst, false);
            return CallErrorCode(reuse);
        }

        public Task<eDeliveryNHR[]> NHRLookup()
        {
            var reuse = base.InitCall(new Guid("{9BED0BE8-52A6-4367-9C2B-A62C3237A49C}"));
            
            // RunContinuationsAsynchronously stops awaiting code from running inline on the thread
            // that completes the continuation.
            var tcs = new TaskCompletionSource<eDeliveryNHR[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(reuse).ContinueWith(e =>
            {
                // A faulted call resolves to null rather than throwing, so callers must check for
                // null and read _LastError.
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                    return;
                }

                var arr = unpack(e.Result);
                // An empty or null unpacked reply gives null instead of an empty array.
                tcs.TrySetResult(arr != null ? (eDeliveryNHR[])StreamingManager.ToArray(typeof(eDeliveryNHR), arr, 94, this.CompanyId) : null);

            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                // Handles exceptions thrown inside the continuation itself, such as during
                // unpacking. TrySetResult lets only the first completion take effect.
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });
            return tcs.Task;
        }

        public Task<string> GetRegisteredCompanyId(NHREndPointType keyType, string key)
        {
            var reuse = InitCall(new Guid("{8CD7807D-C2EB-4077-B515-5D87236CCEB4}"));
            // The key type goes as one byte before the key string, and the server must read them
            // in this order.
            reuse.writeByte((byte)keyType);
            reuse.write(key);

            var tcs = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(reuse).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                    return;
                }

                string result;
                var arr = unpack(e.Result);
                if (arr != null)
                {
                    // The reply carries a single string, read through a temporary reuse stream
                    // that is released straight after.
                    var strReuse = StreamingManagerReuse.Create(this.CompanyId, 0, arr);
                    result = strReuse.readString();
                    strReuse.Release();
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

        public async Task<eDeliveryMappingClient[]> GetMappingsByInvoice(DebtorInvoiceClient inv, SQLCache eDeliveryMappingGroups)
        {
            var crudAPI = new CrudAPI(this);
            var deb = inv.Debtor;
            // The cache is checked by account first. The CrudAPI query runs only when nothing is
            // cached, so a debtor with no mappings is queried again on every call.
            var mapInDbDebtor = members.Where(m => m._Account == deb._Account).ToList();
            if (mapInDbDebtor == null || mapInDbDebtor.Count == 0)
            {
                mapInDbDebtor = (await crudAPI.Query<eDeliveryMappingMemberClient>(deb))?.ToList() ?? new global::System.Collections.Generic.List<eDeliveryMappingMemberClient>();
                foreach (var map in mapInDbDebtor)
                {
                    if (!members.Contains(map))
                        members.Add(map);
                }
            }

            // A positive total selects Invoice, while zero or a negative total selects CreditNote.
            // For example, a total of 0 gives CreditNote.
            var type = inv.TotalAmount > 0 ? eDeliveryDocumentType.Invoice : eDeliveryDocumentType.CreditNote;

            eDeliveryMappingGroupClient defaultGroup = null;
            // Takes the first of the debtor's groups that is found in the group cache and matches
            // the document type.
            if (mapInDbDebtor != null && mapInDbDebtor.Count > 0)
                defaultGroup = mapInDbDebtor.Select(dg => eDeliveryMappingGroups.Get(dg._Group) as eDeliveryMappingGroupClient).FirstOrDefault(g => g != null && g._DocType == type);

            if (defaultGroup == null)
                defaultGroup = eDeliveryMappingGroups.GetNotNullArray?.Select(g => g as eDeliveryMappingGroupClient)?.FirstOrDefault(g => g.IsDefault && g._DocType == type);//Set default account-mapping if none is defined

            // With no matching group, the result is null rather than an empty array.
            if (defaultGroup == null)
                return null;

            return await crudAPI.Query<eDeliveryMappingClient>(defaultGroup);
        }

        public Task<string> GetValidatedeDeliveryMappingDoc(DebtorInvoiceClient invoice, global::System.Collections.Generic.Dictionary<string, string> xmlPathAndValue)
        {
            var reuse = InitCall(new Guid("EDB28B3B-09E5-4494-947A-9A6BB6956E36"));
            reuse.write(invoice.__DCType());
            reuse.writeNum((long)invoice.RowId);
            writeString(invoice._DCAccount, reuse);
            writeSmallDate(invoice._Date, reuse);
            // Each entry is written as a path string followed by a value string.
            foreach (var kv in xmlPathAndValue)
            {
                writeString(kv.Key, reuse);
                writeString(kv.Value, reuse);
            }
            // The empty string marks the end of the pairs, and the zero byte follows it.
            writeString("", reuse);
            reuse.writeByte0();

            var cs = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(reuse).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    // Unlike the other lookups, failures here fault the task with the exception
                    // instead of returning null.
                    _LastError = ErrorCodes.Exception;
                    cs.TrySetException(e.Exception);
                    return;
                }

                string xml = null;
                var arr = unpack(e.Result);
                if (arr != null)
                {
                    var strReuse = StreamingManagerReuse.Create(this.CompanyId, 0, arr);
                    xml = strReuse.readString();
                    strReuse.Release();
                }
                cs.TrySetResult(xml);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                cs.TrySetException(ex);
            });
            return cs.Task;
        }
        
        public Task<ErrorCodes> SendOIOUBL(string xml)
        {
            var reuse = InitCall(new Guid("A1EF7FAE-67D9-498C-9762-B2242D8F7D9A"));
            // The document goes as one string, and the service answers with an error code only.
            writeString(xml, reuse);
            return CallErrorCode(reuse);
        }
    }
}
