/*
 * Client calls for server-side admin diagnostics; each is sent through BaseAPI as a call
 * identified by a fixed Guid, with its arguments written after it. The Serverlog queries share one
 * pattern. A TaskCompletionSource is completed from the Call continuation, and a faulted call or a
 * throwing continuation sets _LastError to Exception and yields null rather than an exception.
 * getServerlog turns a good reply into an array. Download fetches a result in fixed-size chunks,
 * chaining one request per chunk into one stream, and ServerMethodNames decodes index–name pairs
 * into a sparse array.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;
using ZenmeTor.Service;

namespace Melleza.Admin.API
{
    public class ServerlogAPI : BaseAPI
    {
        public ServerlogAPI(ZenmeTor.Service.Session session, Company CompanyEntity) : base(session, CompanyEntity) { }
        public ServerlogAPI(BaseAPI api) : base(api)
        {
        }

        /// <summary>
        /// A reply longer than one byte is unpacked and streamed into an array of objectType's
        /// runtime type, so passing a subclass instance yields elements of that subclass. A
        /// one-byte reply is taken as an error code and stored in _LastError. Null and one-byte
        /// replies both return an empty array, not null.
        /// </summary>
        Serverlog[] getServerlog(byte[] buf, Serverlog objectType)
        {
            if (buf != null && buf.Length > 1)
                return (Serverlog[])StreamingManager.ToArray(objectType.GetType(), unpack(buf), 94, CompanyId);
            else
            {
                if (buf != null)
                    _LastError = (ErrorCodes)buf[0];
                return (Serverlog[])Array.CreateInstance(objectType.GetType(), 0);
            }
        }

        public Task<Serverlog[]> CheckOpenTrans(Serverlog objectType, bool fix)
        {
            // RunContinuationsAsynchronously keeps code awaiting the task from running inline on
            // the thread that completes the source.
            var tcs = new TaskCompletionSource<Serverlog[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            var write = InitCall(new Guid("5E1331C4-1281-4575-8B13-942AE0A3F8D4"));
            // fix is the only argument, written right after the call header.
            write.write(fix);

            // A faulted call completes the task with null and sets _LastError, so callers check
            // for null instead of catching. TrySetResult keeps a second completion attempt from
            // throwing.
            Call(write).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                    return;
                }

                var retVal = getServerlog(e.Result, objectType);
                tcs.TrySetResult(retVal);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });

            return tcs.Task;
        }

        public Task<Serverlog[]> CountMethodCalls(Serverlog objectType)
        {
            var tcs = new TaskCompletionSource<Serverlog[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Takes no arguments beyond the Guid; the reply is decoded exactly as in
            // CheckOpenTrans.
            var write = InitCall(new Guid("6D8A9579-1196-4838-AFA1-D1DCFB81F47A"));

            Call(write).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                    return;
                }

                var retVal = getServerlog(e.Result, objectType);
                tcs.TrySetResult(retVal);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });

            return tcs.Task;
        }

        public Task<Serverlog[]> ServerValues(Serverlog objectType)
        {
            var tcs = new TaskCompletionSource<Serverlog[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Same flow as CountMethodCalls; only the call Guid differs.
            var write = InitCall(new Guid("2E1331C3-5281-3575-7B23-932BE0B3E834"));

            Call(write).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                    return;
                }

                var retVal = getServerlog(e.Result, objectType);
                tcs.TrySetResult(retVal);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });

            return tcs.Task;
        }

        public Task<long> ServerCommand(string Command, string Arg)
        {
            var write = InitCall(new Guid("2A4B8417-38AF-4A22-B8CF-37E84E4CE5CC")); // ServerCommand
            write.write(Command);
            write.write(Arg);
            // Unlike the other calls here, this returns a single long from CallLong, with no array
            // decoding.
            return CallLong(write);
        }

        /// <summary>
        /// downloadSize is the chunk size per request, not the total. All chunks go into one stream
        /// from UnistreamReuse.Create, and the returned task completes when DownloadPart receives
        /// the last chunk.
        /// </summary>
        public Task<UnistreamReuse> Download(string Command, int downloadSize)
        {
            var tcs = new TaskCompletionSource<UnistreamReuse>(TaskCreationOptions.RunContinuationsAsynchronously);
            DownloadPart(Command, downloadSize, 0, tcs, UnistreamReuse.Create(50000000));
            return tcs.Task;
        }

        /// <summary>
        /// Each request sends the command, the chunk size and the running byte offset. The next
        /// request is issued from this call's continuation, so chunks are fetched strictly one
        /// after another and the same tcs and stream pass through the whole chain.
        /// </summary>
        void DownloadPart(string Command, int downloadSize, int offset, TaskCompletionSource<UnistreamReuse> tcs, UnistreamReuse st)
        {
            var write = InitCall(new Guid("5B5CA069-2243-4341-B1C4-9357BEFA47B2")); // Download
            write.write(Command);
            write.writeNum(downloadSize);
            write.writeNum(offset);
            Call(write).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                    return;
                }

                var retVal = unpack(e.Result);
                // A null unpacked reply ends the whole download with a null result, dropping the
                // chunks already written.
                if (retVal == null)
                {
                    tcs.TrySetResult(null);
                    return;
                }
                st.write(retVal);
                var len = retVal.Length;
                // A chunk shorter than downloadSize is the last one. With downloadSize 1000 and
                // 2500 bytes in all, offsets 0 and 1000 return 1000 bytes each and offset 2000
                // returns 500, which ends the loop. The stream is then rewound so the caller reads
                // from the start. A chunk of exactly downloadSize always triggers another request.
                if (len < downloadSize)
                {
                    st.SetPosition(0);
                    tcs.TrySetResult(st);
                }
                else
                    DownloadPart(Command, downloadSize, offset + len, tcs, st);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });
        }

        public Task<string[]> ServerMethodNames()
        {
            var tcs = new TaskCompletionSource<string[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            var write = InitCall(new Guid("2A10541B-2E77-48A3-1A4C-4237295DB2E3"));

            Call(write).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                    return;
                }

                // Each name is stored at the index sent with it, so the array is sparse: indexes
                // that are never sent, including 0, stay null.
                var arr = new string[200];
                var retVal = unpack(e.Result);
                // A null unpacked reply completes with a null array instead of an empty one.
                if (retVal != null)
                {
                    var reader = Torlatec.Common.StreamingManagerReuse.Create(retVal);
                    int index;
                    // Index–name pairs are read until an index of 0 marks the end.
                    while ((index = (int)reader.readNum()) != 0)
                    {
                        var value = reader.readString();
                        // When an index is past the end, the array grows to index + 100. For
                        // example, index 250 with length 200 resizes it to 350, leaving room so
                        // nearby indexes need no further resizing.
                        if (index >= arr.Length)
                            Array.Resize(ref arr, index + 100);
                        arr[index] = value;
                    }
                    reader.Release();
                }
                else
                    arr = null;

                tcs.TrySetResult(arr);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });

            return tcs.Task;
        }
    }
}
