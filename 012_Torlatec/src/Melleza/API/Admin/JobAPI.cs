/*
 * Client-side admin calls, each opening a request with InitCall and a fixed Guid, writing its
 * arguments into the request stream in a set order and sending it through the BaseAPI helpers.
 * JobAPI reads and changes queued jobs and user reports. UserAPI lists and ends other users'
 * logins, accepts terms, changes passwords and reassigns partners, subscriptions and accountants.
 * Calls that return arrays complete a TaskCompletionSource from Call's continuation and turn the
 * reply bytes into typed arrays with StreamingManager.ToArray. UserLoginInfo is the entity those
 * login replies are read into, field by field in a fixed order.
 */
using System;
using ZenmeTor.Service;
using Torlatec.Common;
using System.Threading.Tasks;
using Torlatec.DataModel;

namespace Melleza.API.Admin
{
    #region JobAPI

    /// <summary>
    /// Calls about the job queue and about user reports, run through the session and company
    /// context handed to BaseAPI.
    /// </summary>
    public class JobAPI : BaseAPI
    {
        public JobAPI(Session session, Company CompanyEntity) : base(session, CompanyEntity) { }
        public JobAPI(BaseAPI api) : base(api) { }

        /// <summary>
        /// Get information about the job queue.
        /// </summary>

        public Task<JobQueueInfo[]> GetJobQueueInfo(JobQueueInfo ObjectType) => GetJobQueueInfo(ObjectType, false);
        /// <summary>
        /// The one-argument overload passes All as false. ObjectType is only read for its runtime
        /// type, which picks the element type that StreamingManager.ToArray builds, so a subclass
        /// instance gives an array built from that subclass.
        /// </summary>
        public Task<JobQueueInfo[]> GetJobQueueInfo(JobQueueInfo ObjectType, bool All)
        {
            // The payload after the Guid is only the All flag.
            var cs = InitCall(new Guid(487609371, 11895, 18595, 161, 76, 66, 253, 41, 93, 178, 62));
            cs.write(All);
            TaskCompletionSource<JobQueueInfo[]> tcs = new TaskCompletionSource<JobQueueInfo[]>();

            // The returned task never faults here. A faulted call or an exception caught by
            // OnThrow sets _LastError to Exception and yields null, and a null unpack result also
            // yields null, so callers must check for null.
            Call(cs).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    // TrySetResult is used so that a second completion attempt, such as one from
                    // the OnThrow handler, cannot throw.
                    tcs.TrySetResult(default);
                }
                else
                {
                    JobQueueInfo[] res;
                    // unpack gives the byte payload of the reply; only a non-null payload is
                    // handed to ToArray.
                    var data = unpack(e.Result);
                    if (data != null)
                        res = (JobQueueInfo[])StreamingManager.ToArray(ObjectType.GetType(), data, 94, CompanyId);
                    else
                        res = default;
                    tcs.TrySetResult(res);
                }
            }).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(default);
            });
            return tcs.Task;
        }


        /// <summary>
        /// Get job queue information based on a procedure/task. Login and company user
        /// </summary>
        public Task<JobInfo[]> GetJobQueueInfo(JobInfo ObjectType, string Name)
        {
            // Same flow as the queue overload, but the request carries the procedure or task name,
            // and the elements are filled by JobInfo.loadFields.
            var cs = InitCall(new Guid(756044827, 11895, 18595, 161, 76, 66, 253, 41, 93, 178, 61));
            cs.write(Name);
            TaskCompletionSource<JobInfo[]> tcs = new TaskCompletionSource<JobInfo[]>();

            Call(cs).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(default);
                }
                else
                {
                    JobInfo[] res;
                    byte[] data = unpack(e.Result);
                    if (data != null)
                        res = (JobInfo[])StreamingManager.ToArray(ObjectType.GetType(), data, 94, CompanyId);
                    else
                        res = default;
                    tcs.TrySetResult(res);
                }
            }).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(default);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Update hold state on the Job/Procedure
        /// <para>Required App Owner</para>
        /// </summary>
        public Task<ErrorCodes> SetHoldState(string JobQueue, int JobId, byte State)
        {
            var cs = InitCall(new Guid(1024480283, 11895, 18595, 161, 76, 66, 253, 41, 93, 178, 60));
            var w = cs.WriteStream;

            // The order here is JobQueue as a string, JobId as a packed number and State as one
            // raw byte. The server reads these fields by position, so the order must not change.
            Streaming.writeString(JobQueue, w);
            StreamingManager.writeNum(JobId, w);
            w.write(State);

            // CallErrorCode sends the request and yields the server's ErrorCodes rather than data.
            return CallErrorCode(cs);
        }

        /// <summary>
        /// Force running the job
        /// </summary>
        public Task<ErrorCodes> ForceRun(int JobId)
        {
            var cs = InitCall(new Guid(1474470572, 6203, 18290, 148, 41, 52, 112, 18, 140, 51, 191));
            var w = cs.WriteStream;
            // The job is named by its id alone, written as a packed number.
            StreamingManager.writeNum(JobId, w);
            return CallErrorCode(cs);
        }

        /// <summary>
        /// Method for app-owners to check progress 
        /// </summary>
        public Task<UserReport[]> GetReports(int uid)
        {
            var cs = InitCall(new Guid(805189511, 22719, 19416, 146, 204, 130, 32, 204, 105, 183, 119));
            // The user id is the only argument. Unlike the job queue calls, the element type is
            // fixed to UserReport instead of taken from a sample object.
            StreamingManager.writeNum(uid, cs.WriteStream);

            TaskCompletionSource<UserReport[]> tcs = new TaskCompletionSource<UserReport[]>();

            Call(cs).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    // On failure the task completes with null rather than an exception, and
                    // _LastError records Exception.
                    tcs.TrySetResult(default);
                }
                else
                {
                    UserReport[] reports;
                    var data = unpack(e.Result);
                    if (data != null)
                        reports = (UserReport[])StreamingManager.ToArray(typeof(UserReport), data, 94, CompanyId);
                    else
                        reports = default;
                    tcs.TrySetResult(reports);
                }
            }).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(default);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Method updates comment about job completion status <br/>
        /// Only App owner can call this API
        /// </summary>
        public void SaveReport(UserReport rep)
        {
            var cs = InitCall(new Guid(536754055, 6335, 19416, 146, 204, 130, 32, 204, 105, 183, 153));
            // The whole report entity is serialized with ToStream. CallVoid returns nothing, so
            // this method gives the caller no result or error code.
            cs.WriteStream.ToStream(rep);
            CallVoid(cs);
        }
    }
    #endregion

    #region UserInfoAPI
    /// <summary>
    /// One login, as read by GetLoginInfo. RemoveLogin sends back its _Uid and _LoginTime to name
    /// the login to end.
    /// </summary>
    public class UserLoginInfo : TorlatecStreamableEntity
    {
        public string _Name;
        public string _LoginId;
        public int _Uid;
        public int _ClientAPIVersion;
        public int _calls;
        public int _Pid;
        public int _CallsInProgress;
        public int _IdInProgress;
        public int _Origin;
        public byte _LoginProfile;
        public DateTime _LoginTime;
        public DateTime _LastActive;

        public int Version(int ClientAPIVersion)
        {
            // The ClientAPIVersion argument is ignored, and the result is always 3.
            return 3;
        }
        
        public int ClassId()
        {
            return 1113;
        }
        
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // Writes a zero long and a zero int and none of the fields.
            w.write(0L);
            w.write(0);
        }
        
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // The fields are read in stream order, not declaration order. Packed numbers come from
            // readNum and are narrowed to int, _Origin is read as a short id and both times are
            // read as small date-times. Any reorder breaks every later field.
            _Uid = (int)r.readNum();
            _LoginProfile = r.readByte();
            _Origin = StreamingManager.readShortId(r);
            _ClientAPIVersion = (int)r.readNum();
            _LoginId = r.readString();
            _Name = r.readString();
            _LoginTime = StreamingManager.readSmallDateTime(r);
            _LastActive = StreamingManager.readSmallDateTime(r);
            _calls = (int)r.readNum();
            _Pid = (int)r.readNum();
            _CallsInProgress = (int)r.readNum();
            _IdInProgress = r.readByte();
        }


    }
    #endregion UserInfo

    #region UserAPI
    /// <summary>
    /// API for checking login information for other users in the gateway if the user
    /// is a appowner or for user with appownerpermission.
    /// <para>SecurityUser: appowner or appowner user permission</para>
    /// </summary>
    public class UserAPI : BaseAPI
    {
        public UserAPI(Session session, Company CompanyEntity) : base(session, CompanyEntity) { }
        public UserAPI(BaseAPI api) : base(api) { }

        /// <summary>
        /// Get Login Information for other users currently logged in to the tenants. 
        /// <para>Login for licenseUser or user with LoginInfo permission</para>
        /// </summary>
        public Task<UserLoginInfo[]> GetLoginInfo(UserLoginInfo ObjectType)
        {
            // No arguments follow the Guid.
            var cs = InitCall(new Guid(1932112734, -29067, 17708, 170, 19, 224, 13, 99, 55, 214, 39));
            // RunContinuationsAsynchronously keeps code that awaits this task from running inline
            // on the thread that completes tcs.
            TaskCompletionSource<UserLoginInfo[]> tcs = new TaskCompletionSource<UserLoginInfo[]>(TaskCreationOptions.RunContinuationsAsynchronously);

            Call(cs).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    // Unlike the JobAPI calls, a failure faults the returned task with the
                    // exception instead of returning null.
                    tcs.TrySetException(e.Exception);
                }
                else
                {
                    var data = e.Result;
                    // The reply is unpacked only while session._LoggendIn is true; otherwise the
                    // raw bytes go straight to ToArray.
                    if (session._LoggendIn)
                        data = unpack(data);

                    UserLoginInfo[] userInfo = (UserLoginInfo[])StreamingManager.ToArray(ObjectType.GetType(), data, 94, CompanyId);
                    tcs.TrySetResult(userInfo);
                }
            }).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Accepts terms and conditions for for user with Owner - rights in a company.
        /// </summary>
        public void AcceptTerms()
        {
            var cs = InitCall(new Guid(725208817, 21492, 17348, 165, 24, 94, 105, 155, 147, 216, 93));
            CallVoid(cs);
        }

        /// <summary>
        /// The flag is sent as given, so passing Marketing true writes true; the parameterless
        /// overload writes no flag at all.
        /// </summary>
        public void AcceptTerms(bool Marketing)
        {
            // Uses the same Guid as the parameterless overload, so both reach one server
            // operation.
            var cs = InitCall(new Guid(725208817, 21492, 17348, 165, 24, 94, 105, 155, 147, 216, 93));
            cs.write(Marketing);
            CallVoid(cs);
        }

        /// <summary>
        /// Force Logoff for other users currently logged in to the tenants. 
        /// <para>Login for licenseUser or user with LoginInfo permission</para>
        /// </summary>
        public Task<ErrorCodes> RemoveLogin(UserLoginInfo LoggedinUser)
        {
            var cs = InitCall(new Guid(742637033, 20884, 19436, 169, 217, 168, 231, 127, 63, 68, 49));
            // The login is named by the pair _Uid and _LoginTime, the time written as a small
            // date-time.
            cs.writeNum(LoggedinUser._Uid);
            StreamingManager.writeSmallDateTime(LoggedinUser._LoginTime, cs);

            return CallErrorCode(cs);
        }

        public Task<ErrorCodes> ChangePassword(string OldPsw, string NewPsw, string LoginId)
        {
            // The three strings go in the order old password, new password, login id.
            var cs = InitCall(new Guid(1637066707, 23544, 16499, 182, 192, 42, 123, 1, 189, 74, 71));
            cs.write(OldPsw);
            cs.write(NewPsw);
            cs.write(LoginId);

            return CallErrorCode(cs);
        }

        public Task<ErrorCodes> AssignUserToPartner(Torlatec.DataModel.Partner partner, Torlatec.DataModel.User usr, bool SetValue, bool MakePartner)
        {
            var cs = InitCall(new Guid(2091408323, 4458, 20287, 141, 46, 179, 2, 223, 57, 255, 215));
            // When partner is null, a zero byte takes the place of both Pid and the partner type,
            // so the later fields keep their positions. For example, null gives 0, the login id,
            // 0, SetValue, MakePartner.
            if (partner != null)
                cs.writeNum(partner.Pid);
            else
                cs.writeByte0();
            cs.write(usr._LoginId);
            if (partner != null)
                cs.write(partner.__PType());
            else
                cs.writeByte0();

            cs.write(SetValue);
            cs.write(MakePartner);
           
            return CallErrorCode(cs);
        }

        public Task<Torlatec.DataModel.Partner[]> GetPartners(Torlatec.DataModel.Partner PartnerType, Torlatec.Common.CountryCode Code)
        {
            // Calls session.InitCall directly with 0 and Version instead of the InitCall helper.
            // The reply is likewise read with 0 in place of CompanyId.
            var cs = session.InitCall(new Guid(480795585, 4458, 20287, 141, 46, 179, 2, 223, 57, 255, 198), 0, Version);
            // The country code is sent as one byte, followed by the partner type taken from the
            // sample object.
            cs.write((byte)Code);
            cs.write(PartnerType.__PType());

            TaskCompletionSource<Torlatec.DataModel.Partner[]> tcs = new TaskCompletionSource<Torlatec.DataModel.Partner[]>(TaskCreationOptions.RunContinuationsAsynchronously);

            Call(cs).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    // Failures complete with null here, not with an exception as in GetLoginInfo.
                    tcs.TrySetResult(default);
                }
                else
                {
                    var data = e.Result;
                    if (session._LoggendIn)
                        data = unpack(data);
                    Torlatec.DataModel.Partner[] Partners = (Torlatec.DataModel.Partner[])StreamingManager.ToArray(PartnerType.GetType(), data, 94, 0);
                    tcs.TrySetResult(Partners);
                }
            }).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(default);
            });
            return tcs.Task;
        }


        public Task<ErrorCodes> ChangeResellerOnSubscription(Torlatec.DataModel.Subscription Subs, Torlatec.DataModel.Partner partner)
        {
            var cs = InitCall(new Guid(3285358615u, 26414, 19883, 128, 35, 144, 181, 53, 84, 76, 77));
            // The subscription's Sid is sent first, then the partner's Pid.
            cs.writeNum(Subs.Sid);
            cs.writeNum(partner.Pid);
            return CallErrorCode(cs);
        }

        public Task<ErrorCodes> ChangeOwnerForAccountant(Torlatec.DataModel.Accountant Accountant, int FromUid)
        {
            var cs = InitCall(new Guid(1625953571u, 40952, 19714, 176, 3, 182, 29, 58, 103, 75, 62));
            // The accountant's Pid is sent first, then the uid it moves from.
            cs.writeNum(Accountant.Pid);
            cs.writeNum(FromUid);
            return CallErrorCode(cs);
        }
        
    }
    #endregion UserAPI
}
