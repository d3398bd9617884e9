/*
 * Client calls for change logging that send entities to a remote service and read its reply.
 * GetPropertyNames streams a record and returns a map from property number to name.
 * FillChangeValues streams a field log and the record as it was before the change, then reads the
 * reply back into the before and after objects. Both bridge the Call task through a
 * TaskCompletionSource, completing it with TrySetResult; failures show up as a null result or as
 * ErrorCodes.Exception in _LastError.
 */
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.DataModel;


namespace ZenmeTor.System
{
    public class LoggingAPI : BaseAPI
    {
        public LoggingAPI(Session session, Company CompanyEntity) : base(session, CompanyEntity) { }

        public LoggingAPI(BaseAPI api) : base(api) { }

        public Task<global::System.Collections.Generic.Dictionary<int,string>> GetPropertyNames(TorlatecStreamableEntity record)
        {
            var sm = InitCall(new global::System.Guid(258561179,31169,16764,157,250,208,44,85,102,26,32));
            sm.ToStream(record);

            var tcs = new global::System.Threading.Tasks.TaskCompletionSource<global::System.Collections.Generic.Dictionary<int, string>>();
            // A faulted call, or a reply that unpack does not turn into a stream, completes the
            // task with null.
            Call(sm).ContinueWith((e) => {
                if (e.IsFaulted)
                    _LastError = ErrorCodes.Exception;
                else {
                    var stream = unpack(e.Result);
                    if (stream != null) {
                        // From here sm refers to a reader over the reply, and it is released only
                        // after all pairs are read.
                        sm = StreamingManagerReuse.Create(stream, CompanyId);
                        var creader = sm.ReadStream;
                        var dict = new global::System.Collections.Generic.Dictionary<int, string>();
                        int key;
                        // The reply is a list of number/name pairs ended by a zero key, so zero
                        // can never be a property key; a repeated key makes Add throw, and the
                        // task then completes with null.
                        while ((key = (int)StreamingManager.readNum(creader)) != 0)
                            dict.Add(key, creader.readString());
                        sm.Release();
                        tcs.TrySetResult(dict);
                        return;
                    }
                }
                tcs.TrySetResult(null);
            }, TaskContinuationOptions.None).OnThrow(ex => {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });
            return tcs.Task;
		}

        public Task<ErrorCodes> FillChangeValues(TableFieldChangeLog FieldLog, TorlatecStreamableEntity before, TorlatecStreamableEntity after)
        {
            // Only FieldLog and before are sent; after is not streamed and is filled solely from
            // the reply.
            var sm = InitCall(new global::System.Guid(1514200047,31807,17749,148,164,146,215,38,161,181,34));
            var creader = sm.WriteStream;
            creader.ToStream(FieldLog);
            creader.ToStream(before);

            var tcs = new global::System.Threading.Tasks.TaskCompletionSource<ErrorCodes>();
            Call(sm).ContinueWith((e) => {
                if (e.IsFaulted)
                    _LastError = ErrorCodes.Exception;
                else
                {
                    var stream = unpack(e.Result);
                    if (stream != null) {
                        sm = StreamingManagerReuse.Create(stream, CompanyId);
                        // The reply holds before, then after, and is read in that order into the
                        // caller's objects.
                        sm.ToObject(before);
                        sm.ToObject(after);
                        sm.Release();
                    }
                }
                // unpack has set _LastError from this call's reply, so no earlier call's code is
                // returned.
                tcs.TrySetResult(_LastError);
            }, TaskContinuationOptions.None).OnThrow(ex => {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(_LastError);
            });
            return tcs.Task;
		}
		
    }
}
