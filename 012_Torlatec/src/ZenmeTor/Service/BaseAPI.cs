using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Torlatec.Common;
using Torlatec.DataModel;

namespace ZenmeTor.Service
{
    public abstract class BaseAPI {
        public const TaskCreationOptions TaskCreationOptionsDefault = TaskCreationOptions.RunContinuationsAsynchronously;
        public readonly Session session;
        /// <summary>
        /// Accessing company information on server
        /// </summary>
        public readonly Torlatec.DataModel.Company CompanyEntity;
        ErrorCodes __LastError;

        /// <summary>
        /// This flag is used internally when calling methods e.g. insert. If AllowWarning is set in http header, 
        /// then a boolean is returned, and we can notify the user about info and warnings.
        /// </summary>
        protected internal bool _checkWarning;

        /// <summary>
        /// returns true if Query was truncated based on DataOption.Pagesize. If truncated more records than the DataOption.PageSize was returned
        /// </summary>
        public bool QueryTruncated;

        /// <summary>
        /// Disables network call compression
        /// </summary>
        public bool NoCompression;

        /// <summary>
        /// get the API version of server. 
        /// </summary>
        public virtual byte Version { get { return 1; } }

        /// <summary>
        /// get the current CompanyId
        /// </summary>
        public int CompanyId { get { return CompanyEntity.RowId; } }

        Guid CurrentCall;

        protected Torlatec.Common.ErrorCodes _LastError
        {
            get
            {
                return __LastError;
            }
            set
            {
                // The session always gets the raw code, but this API stores SlowDown as
                // UserNotLoggedIn. SlowDown sets takecare to 10 and UserNotLoggedIn sets it to 1.
                // Nothing runs when the value is unchanged, so repeating the same error leaves
                // takecare alone.
                if (__LastError != value)
                {
                    session._LastError = value;
                    if (value == ErrorCodes.SlowDown)
                    {
                        session.takecare = 10;
                        __LastError = ErrorCodes.UserNotLoggedIn;
                    }
                    else if(value == ErrorCodes.UserNotLoggedIn)
                    {
                        session.takecare = 1;
                        __LastError = ErrorCodes.UserNotLoggedIn;
                    }
                    else
                        __LastError = value;
                }
            }
        }

        public delegate void ApiCallHandler(BaseAPI sender, Guid method, Task task, object[] args);
        public event ApiCallHandler OnCall;

        protected internal bool hasEventHandler { get { return OnCall != null; } }

        protected internal void callEvent(Task task, params object[] args)
        {
            // This throws when no handler is attached, so callers test hasEventHandler first.
            // CurrentCall is the guid of the most recent InitCall on this API.
            OnCall(this, CurrentCall, task, args);
        }

        /// <summary>
        /// Returns an already completed task, so a method can return an error early without going
        /// to the server.
        /// </summary>
        public static Task<ErrorCodes> RetErr(ErrorCodes err)
        {
            var response = new TaskCompletionSource<ErrorCodes>();
            response.TrySetResult(err);
            return response.Task;
        }

        public async Task<object> GetOnCallResult(Task task)
        {
            await task.ConfigureAwait(false);
            return task.GetType().GetProperty("Result").GetValue(task);
        }

        /// <summary>
        /// gets information whether user is logged in or not. 
        /// </summary>
        public bool LoggedIn { get {  return session._LoggendIn; } }

        /// <summary>
        /// gets list of the last standard errors. LastError is the last of StandardError
        /// </summary>
        /// <returns>Array of standard errors</returns>
        public Task<StandardError[]> GetErrors()
        {
            return session.GetErrors();
        }

        /// <summary>
        /// Internal parameter. Get last error relates the last API call. If a API call is successfull then LastError is not set to Error, 
        /// even though a previous call was not successfull
        /// </summary>
        public ErrorCodes LastError
        {
            get { return __LastError; }
            // Unlike _LastError, this writes the field directly. It does not update the session
            // and does not map SlowDown.
            set { __LastError = value; }
        }

        /// <summary>
        /// Used to derive a sibling API. It shares the session, company and OnCall handlers, and
        /// skips the GetCompany check because the source API already passed it.
        /// </summary>
        protected internal BaseAPI(BaseAPI api) : this(api.session, api.CompanyEntity, false)
        {
            OnCall = api.OnCall;
        }

        protected internal BaseAPI(Session session) : this(session, null, false) { }

        protected internal BaseAPI(Session session, Company CompanyEntity) : this(session, CompanyEntity, true)
        {
        }

        protected internal BaseAPI(Session session, Company CompanyEntity, bool checkForCode)
        {
            // With no company given, the session default is used. Both may be null, and the API is
            // then built without a company, which CheckCompany later rejects.
            if (CompanyEntity == null)
                CompanyEntity = session?.DefaultCompany;

            if (CompanyEntity != null)
            {
                // IdKey must equal this exact value or the object is refused as a company.
                if (CompanyEntity.IdKey != 0x7B)
                    throw new TorlatecException("Not a valid Company");

                // A company that did not come from GetCompany is swapped for the cached one with
                // the same RowId when there is one. Only if it is still not loaded does the check
                // below throw, unless checkForCode is off or session.NoCheck is set.
                if (!CompanyEntity.LoadedInGetCompany)
                    CompanyEntity = Company.Get(CompanyEntity.RowId) ?? CompanyEntity;

                if ((checkForCode && !session.NoCheck) && !CompanyEntity.LoadedInGetCompany)
                    throw new TorlatecException("Company object is not from GetCompany() or OpenCompany()");
            }

            this.CompanyEntity = CompanyEntity;
            this.session = session;
        }

        protected internal void CompanyErr(int CompanyId)
        {
            throw new TorlatecException(string.Format("Api and Classes have different Companies. {0}, {1}", CompanyEntity != null ? CompanyEntity.RowId : 0, CompanyId));

        }
        protected internal void CompanyErr(TorlatecBaseEntity rec) { CompanyErr(rec.CompanyId); }

        protected internal void CheckCompany(Torlatec.Common.TorlatecBaseEntity rec)
        {
            if (rec != null)
            {
                // we first check if the API is ready
                if (this.CompanyEntity == null)
                    throw new TorlatecException("Company is not set");

                // now check if the record has set the correct id
                if (rec.CompanyId != CompanyId && rec.CompanyId != 0)
                    CompanyErr(rec);
            }
        }

        protected internal void CheckCompany(Torlatec.Common.TorlatecBaseEntity rec, int ClassId) {
            CheckCompany(rec);
            // rec must not be null here: CheckCompany(rec) accepts null, but the ClassId call does
            // not.
            if (rec.ClassId()!=ClassId)
                throw new TorlatecException("Update records are not of same type");
        }
        protected internal void CheckCompany(Torlatec.Common.TorlatecStreamableEntity rec)
        {
            int rc = ((object)rec as Torlatec.Common.TorlatecBaseEntity).CompanyId;
            // Only positive ids are compared, so 0 or negative values pass.
            if (rc != CompanyId && rc > 0)
                CompanyErr(rc);
        }

        protected internal void MasterErr()
        {
            throw new TorlatecException("SetMaster is not called for this class");
        }

        protected internal byte[] unpack(byte[] buf)
        {
            if (buf == null)
            {
                _LastError = Torlatec.Common.ErrorCodes.Exception;
                return null;
            }

            // A one-byte reply is an error code sent by the server, not data, so nothing is
            // decrypted. Every longer reply counts as success before it is decrypted.
            if (buf.Length == 1)
            {
                _LastError = (Torlatec.Common.ErrorCodes)buf[0];
                return null;
            }

            _LastError = Torlatec.Common.ErrorCodes.Succes;
            return Torlatec.Common.Encryption.Decrypt(buf, session.DecryptionKey);
        }

        protected internal Task<byte[]> Call(Torlatec.Common.StreamingManagerReuse cs)
        {
            // The flag is copied into the stream on every call, so changing NoCompression affects
            // the next call without rebuilding the API.
            cs.NoCompression = NoCompression;
            return session.ServiceConnection.Call(session, cs);
        }

        protected internal Task<long> CallLong(Torlatec.Common.StreamingManagerReuse cs)
        {
            cs.NoCompression = NoCompression;
            return session.ServiceConnection.CallLong(session, cs);
        }


        protected internal Task<Torlatec.Common.ErrorCodes> CallErrorCode(Torlatec.Common.StreamingManagerReuse cs)
        {
            cs.NoCompression = NoCompression;
            return session.ServiceConnection.CallErrorCode(session, cs);
        }

        /// <summary>
        /// makes an async call. In essence it is the same as CallErrorCode. But
        /// CallErrorCodeAsync allow UserWarning which means that an end user can allow an update (error) in which case it returns Succes. 
        /// Thus it allow the user to be warned on any actions before calling an API
        /// </summary>
        /// <param name="cs">The appropriate streaming</param>
        /// <returns>ErrorCodes</returns>
        protected internal Task<Torlatec.Common.ErrorCodes> CallErrorCodeAsync(Torlatec.Common.StreamingManagerReuse cs)
        {
            cs.NoCompression = NoCompression;
            return session.ServiceConnection.CallErrorCodeAsync(session, cs);
        }

        protected internal Task CallVoid(Torlatec.Common.StreamingManagerReuse cs)
        {
            cs.NoCompression = NoCompression;
            return session.ServiceConnection.CallVoid(session, cs);
        }

        protected internal Torlatec.Common.StreamingManagerReuse InitCall(Guid callGuid)
        {
            // The login check comes before CurrentCall is set, so a refused call does not change
            // the guid reported to OnCall.
            if (!session._LoggendIn)
            {
                _LastError = Torlatec.Common.ErrorCodes.UserNotLoggedIn;
                throw new TorlatecException("User not logged in");
            }
            CurrentCall = callGuid;
            // Company 0 is sent when the API has no company.
            return session.InitCall(callGuid, CompanyEntity != null ? CompanyEntity.RowId : 0, Version);
        }

        protected internal Torlatec.Common.TorlatecStreamableEntity[] UnpackCompression(Torlatec.Common.TorlatecStreamableEntity SelectType, byte[] buf, object ClientParm = null, bool InternalUse = false)
        {
            // A null result means the reply carried no data. With NoRights the caller gets an
            // empty array of the runtime type of SelectType instead of null, so "no rights" reads
            // as "no rows". Any other failure returns null, with the reason in _LastError.
            buf = unpack(buf); if (buf == null)
            {
                if (_LastError == Torlatec.Common.ErrorCodes.NoRights)
                    return (Torlatec.Common.TorlatecStreamableEntity[])Array.CreateInstance(SelectType.GetType(), 0);
                return null;
            }

            var ms = _unpack(buf, CompanyId, session.UseCompression);
            ms.InternalUse = InternalUse;
            ms.clientParm = ClientParm;
            ms.UpdateInto = SelectType;
            ms.TableCache = Company.GetStandardTableCache(CompanyId);
            var data = ms.ToArray(SelectType.GetType());
            // The trailing byte after the records is read only when warnings were requested and
            // the target is Live. Otherwise it stays unread and takecare keeps its value.
            if (data != null && _checkWarning && session.Connection.Target == APITarget.Live)
                session.takecare = ms.readByte();
            QueryTruncated = ms.QueryTruncated;
            ms.Release();
            return data;
        }

        protected internal static Torlatec.Common.StreamingManagerReuse _unpack(byte[] buf, int CompanyId, bool UseCompression)
        {
            if (UseCompression)
            {
                // When compression is on, four leading zero bytes mark an uncompressed payload
                // behind a 4-byte header. Any other start goes to Decompress. So with compression
                // on, buf must hold at least 4 bytes.
                if (buf[0] != 0 || buf[1] != 0 || buf[2] != 0 || buf[3] != 0)
                    return Decompress.run(buf, CompanyId);
                var ms2 = Torlatec.Common.StreamingManagerReuse.Create(CompanyId, 0, buf);
                ms2.Skip(4);
                return ms2;
            }
            return Torlatec.Common.StreamingManagerReuse.Create(CompanyId, 0, buf);
        }

        protected internal IEnumerable<TorlatecBaseEntity> UnpackCompressionReader(Type SelectType, byte[] buf, object ClientParm = null)
        {
            buf = unpack(buf);
            if (buf != null)
            {
                var ms = _unpack(buf, CompanyId, session.UseCompression);
                ms.clientParm = ClientParm;
                // The reader reads from ms lazily, so ms is not released here. QueryTruncated and
                // the takecare byte are not handled on this path.
                return (IEnumerable<TorlatecBaseEntity>)Activator.CreateInstance(typeof(Torlatec.Common.StreamingQueryReader<>).MakeGenericType(SelectType), ms);
            }
            return null;
        }

        /// <summary>
        /// handles generic torlatec Exception logging. 
        /// </summary>
        /// <param name="ex">The Exception</param>
        public void ReportException(Exception ex)
        {
            ReportException(ex, null);
        }

        /// <summary>
        /// handles generic torlatec Exception logging. 
        /// </summary>
        /// <param name="ex">The Exception</param>
        /// <param name="Comment">A comment from where the Exception originated. If null it uses the function name </param>
        public void ReportException(Exception ex, string Comment)
        {
            // With no session nothing is reported. Company 0 is passed when no company is set.
            session?.ReportException(ex, Comment, CompanyEntity != null ? CompanyEntity.CompanyId : 0);
        }

        protected internal void setCacheDirty(Type table)
        {
            // CompanyEntity must be set. A table without a cache is skipped.
            var cache = CompanyEntity.GetCache(table);
            if (cache != null)
                cache.IsUpdated = true;
        }
    }

    public static class ReplyContinuation
    {
        /// <summary>
        /// A continuation over a call's reply throws when the call was cancelled (reading Result)
        /// or the reply does not unpack. onThrow is then given that exception, to end the caller's
        /// task the way the continuation's own fault branch does, so no caller waits forever.
        /// </summary>
        public static void OnThrow(this Task continuation, Action<Exception> onThrow)
        {
            continuation.ContinueWith(t => onThrow(t.Exception.InnerException), TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
