/*
 * Keeps one client's state for a remote service: the login cookie, the reply key, a message
 * counter, the last error code, the open companies and small caches, plus a static table that maps
 * web cookie strings to sessions. Almost every remote call is built the same way: InitCall writes
 * a fixed header (method id, login cookie, message number, company id, method version), the caller
 * appends its arguments, ServiceConnection sends the buffer, and a continuation decodes the reply
 * with unpack and completes a TaskCompletionSource. A reply longer than one byte is treated as
 * payload, and a single byte is read as an ErrorCodes value. Failures go into _LastError, whose
 * setter may clear the login state and raise a NotLoggedIn notification. Init must run before any
 * cookie method, and a successful login must come before calls that need LoggedInCookie.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Torlatec.ClientTools;
using Torlatec.Common;
using Torlatec.DataModel;

namespace ZenmeTor.Service
{
    /// <summary>
    /// The instance fields are read and written by the callers and by the task continuations with
    /// no lock; only the static cookie table is locked.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// Static table from web cookie string to session. It stays null until Init runs, and lock
        /// on a null reference throws, so every cookie method depends on Init having been called
        /// first.
        /// </summary>
        private static Dictionary<string, Session> userSessions;
        private string ThisCookie;
        private DateTime lastSessionRequestedOn;
        /// <summary>
        /// Companies opened through OpenCompany, with the rights and name for each. The constructor
        /// starts it as an empty array, and OpenCompany grows it by one element per new company.
        /// </summary>
        CompanyInfo[] openCompanies;

        /// <summary>
        /// Creates the cookie lazily as a new GUID string and registers this session under it.
        /// Repeat calls return the same string and do not add it twice, because the TryGetValue
        /// check skips an existing key.
        /// </summary>
        public string GetCookie()
        {
            if (ThisCookie == null)
                ThisCookie = Guid.NewGuid().ToString();
            lock (userSessions)
            {
                Session userSession;
                if (!userSessions.TryGetValue(ThisCookie, out userSession))
                    userSessions.Add(ThisCookie, this);
            }

            return ThisCookie;
        }

        /// <summary>
        /// Looks up a session by cookie and stamps its last request time in UTC. An unknown cookie
        /// gives null, and nothing is stamped in that case.
        /// </summary>
        public static Session GetSessionFromCookie(string Cookie)
        {
            lock (userSessions)
            {
                Session userSession;
                if (userSessions.TryGetValue(Cookie, out userSession))
                {
                    userSession.lastSessionRequestedOn = DateTime.UtcNow;
                    return userSession;
                }
            }
            return null;
        }

        /// <summary>
        /// Clears the field before removing the table entry, so a later GetCookie makes a fresh
        /// GUID. A second call does nothing because the saved cookie is then null. This only
        /// concerns the web cookie; the server login cookie is separate.
        /// </summary>
        public void DeleteCookie()
        {
            string cookie = ThisCookie;
            ThisCookie = null;
            if (cookie != null)
            {
                lock (userSessions)
                {
                    userSessions.Remove(cookie);
                }
            }
        }

        private Company _DefaultCompany;
        private Company _LastCompany;

        /// <summary>
        /// The setter stores only the instance returned by GetOpenCompany for the value's RowId,
        /// and only when that instance passes the loaded and IdKey checks. When those checks fail,
        /// the old default is kept, so assigning a non-null value can leave the property unchanged.
        /// Null always clears it.
        /// </summary>
        public Company DefaultCompany
        {
            get
            {
                return _DefaultCompany;
            }
            set
            {
                if (value != null)
                {
                    var Comp = GetOpenCompany(value.RowId);
                    if (Comp != null && Comp.LoadedInGetCompany && Comp.IdKey == 123)
                        _DefaultCompany = Comp;
                }
                else
                    _DefaultCompany = null;
            }
        }

        /// <summary>
        /// Looks up the id in openCompanies and fetches the company with Company.Get when it is
        /// found. An id that was never opened gives null, even if Company.Get could return it.
        /// </summary>
        public Company GetOpenCompany(int CompanyId)
        {
            foreach (var info in openCompanies)
            {
                if (info.CompanyId == CompanyId)
                    return Company.Get(CompanyId);
            }
            return null;
        }

        /// <summary>
        /// Name matching uses ordinary string equality, so it is case-sensitive. The first matching
        /// entry wins.
        /// </summary>
        public Company GetOpenCompany(string Name)
        {
            foreach (var info in openCompanies)
            {
                if (info.Name == Name)
                    return Company.Get(info.CompanyId);
            }
            return null;
        }

        /// <summary>
        /// Returns the rights stored when the company was opened through OpenCompany. It returns 0
        /// for a null company or for one that is not in openCompanies.
        /// </summary>
        public long GetRights(Company Comp)
        {
            if (Comp != null)
            {
                int CompanyId = Comp.RowId;
                foreach (var info in openCompanies)
                {
                    if (info.CompanyId == CompanyId)
                        return info.Rights;
                }
            }
            return 0;
        }

        /// <summary>
        /// Forces a fresh server load through GetCompany and then records the company in
        /// openCompanies. A new id adds an entry, and an existing id only has its rights refreshed;
        /// the stored name stays as it was. A null result, or a result with RowId 0, leaves the
        /// list and the default alone, and the task still completes with that result. A faulted
        /// load faults the returned task.
        /// </summary>
        public Task<Company> OpenCompany(int CompanyId, bool SetAsDefault = true, Company Comp = null)
        {
            TaskCompletionSource<Company> tcs = new TaskCompletionSource<Company>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Comp is passed as the object to fill, so the caller's instance can be reused. The
            // lambda then replaces Comp with whatever GetCompany produced.
            GetCompany(CompanyId, null, Comp, true).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    tcs.TrySetException(e.Exception);
                    return;
                }
                Comp = e.Result;
                if (Comp != null && Comp.RowId != 0)
                {
                    if (SetAsDefault)
                        _DefaultCompany = Comp;

                    var existing = GetOpenCompany(CompanyId);
                    var comps = openCompanies;
                    if (existing == null)
                    {
                        // The array is copied and resized, then the field is reassigned. Readers
                        // that already hold the old array keep seeing the old contents.
                        var pos = comps.Length;
                        Array.Resize(ref comps, pos + 1);
                        comps[pos] = new CompanyInfo()
                        {
                            CompanyId = CompanyId,
                            Rights = Comp.Rights,
                            Name = Comp._Name
                        };
                        openCompanies = comps;
                    }
                    else
                    {
                        for (int i = 0; i < comps.Length; i++)
                        {
                            if (comps[i].CompanyId == CompanyId)
                            {
                                comps[i].Rights = Comp.Rights;
                                break;
                            }
                        }
                    }
                }
                tcs.TrySetResult(Comp);
            }, TaskContinuationOptions.None);
            return tcs.Task;
        }

        internal const byte DefaultVersion = 1;
        public static Session GlobalSession;
        /// <summary>
        /// Set only by the constructor when a global connection exists. In GetCompany it suppresses
        /// user labels and menu data and forces AdValidated, and in CallLogin it drops MessageUrl.
        /// </summary>
        internal readonly bool restricted;
        public readonly TorlatecConnection Connection;
        internal readonly CyriLor.ICyriLor ServiceConnection;
        internal readonly CyriLor.ICyriLor ServiceAPIConnection;

        /// <summary>
        /// Runs only once: later calls return early because the table already exists. The
        /// localization and decompression setup happens before the table is created.
        /// </summary>
        internal static void Init()
        {
            if (userSessions != null)
                return;

            Torlatec.ClientTools.Localization.SetLocalizationStrings(null);
            new Torlatec.ClientTools.Decompress();
            userSessions = new Dictionary<string, Session>();
        }

        /// <summary>
        /// Inside the constructor, Connection refers to the parameter. When a global connection
        /// exists, that parameter is overwritten, so the session uses the global connection and is
        /// marked restricted. Both service channels are then taken from whichever connection was
        /// chosen.
        /// </summary>
        public Session(TorlatecConnection Connection)
        {
            openCompanies = new CompanyInfo[0];

            if (TorlatecConnection.GlobalConnection != null)
            {
                Connection = TorlatecConnection.GlobalConnection;
                restricted = true;
            }
            // Reads null.ServiceConnection if both the argument and the global connection are
            // null, so at least one of them must be set.
            this.Connection = Connection;
            ServiceConnection = Connection.ServiceConnection;
            ServiceAPIConnection = Connection.ServiceAPIConnection;
        }

        /// <summary>
        /// Holds the 16-byte server login cookie. InitCall sends it in every header, and
        /// LogoutCookie exposes it as a Guid.
        /// </summary>
        byte[] LoggedInCookie;
        /// <summary>
        /// Throttle interval in seconds used by InitCall; 0 turns the throttle off.
        /// </summary>
        internal byte takecare;
        public bool AdValidated;
        public bool TwoFactorLoginUsed;
        ErrorCodes __LastError;
        protected internal bool _checkWarning;
        Torlatec.ClientTools.DataModel.UserPreference _Preference;
        bool _useCompression;
        internal bool _LoggendIn;
        public readonly DateTime BuildTime;
        public DateTime ServerBuildTime;
        public int ServerVersion, ProgramVersion;
        public bool NeedToUpdate;
        public bool HasNotifications;
        /// <summary>
        /// Grows after each failed login on live and internal targets, up to 100, and is copied
        /// into takecare. Repeated failures therefore slow down every later call.
        /// </summary>
        byte needCheck;
        public bool NoCheck;
        public string MessageUrl;

        /// <summary>
        /// Decrypts a reply body with the current DecryptionKey. Replies must therefore be unpacked
        /// while the key set at login is still in place.
        /// </summary>
        byte[] unpack(byte[] buf)
        {
            return Encryption.Decrypt(buf, DecryptionKey);
        }

        /// <summary>
        /// The setter does nothing when the value has not changed. This means a repeated error
        /// never triggers a second notification.
        /// </summary>
        internal ErrorCodes _LastError
        {
            get
            {
                return __LastError;
            }
            set
            {
                if (__LastError != value)
                {
                    // SlowDown turns on a one-second throttle, records UserNotLoggedIn and goes
                    // through the not-logged-in path, so the session logs out locally.
                    if (value == ErrorCodes.SlowDown)
                    {
                        takecare = 1;
                        __LastError = ErrorCodes.UserNotLoggedIn; // this is done to avoid multiple notification.
                        TestForNotLoggedin(ErrorCodes.UserNotLoggedIn);
                    }
                    else
                    {
                        __LastError = value;
                        TestForNotLoggedin(value);
                    }
                }
            }
        }

        public ErrorCodes LastError { get { return __LastError; } }
        /// <summary>
        /// Clears the stored code directly without going through the setter, so no notification is
        /// raised.
        /// </summary>
        public void ClearLastError() { __LastError = ErrorCodes.Succes; }

        /// <summary>
        /// Writes the session state for transfer to another process or instance. The order of
        /// fields must match FromArray exactly. Only a logged-in session writes the cookie, user,
        /// server versions and throttle. After writing, this instance is marked logged out and its
        /// key is set to 0, so only the restored copy goes on using the login.
        /// </summary>
        public byte[] ToArray()
        {
            StreamingManagerReuse mgr = StreamingManagerReuse.Create();
            mgr.writeNum(MessageNumber);
            mgr.writeNum(DecryptionKey);
            mgr.writeByte(_useCompression ? (byte)1 : (byte)0);
            mgr.writeByte(_LoggendIn ? (byte)1 : (byte)0);
            if (_LoggendIn)
            {
                // Always writes exactly 16 bytes, so LoggedInCookie must be set whenever
                // _LoggendIn is true.
                mgr.write(LoggedInCookie, 0, 16);
                mgr.ToStream(user);
                StreamingManager.writeSmallDateTime(ServerBuildTime, mgr);
                mgr.writeNum(ServerVersion);
                mgr.writeNum(ProgramVersion);
                mgr.writeByte(takecare);
                _LoggendIn = false;
                DecryptionKey = 0;
            }
            return mgr.ToByteArrayAndExit(0);
        }

        /// <summary>
        /// Reads the same field order that ToArray writes. When the logged-in flag is 0, the cookie
        /// is set to null, and the user and version fields keep their old values.
        /// </summary>
        public void FromArray(byte[] buf)
        {
            var mgr = StreamingManagerReuse.Create(buf);
            MessageNumber = (int)mgr.readNum();
            DecryptionKey = mgr.readNum();
            _useCompression = mgr.readByte() != 0;
            _LoggendIn = mgr.readByte() != 0;
            if (_LoggendIn)
            {
                LoggedInCookie = mgr.readBytes(16);
                user = new Torlatec.DataModel.User();
                mgr.ToObject(user);
                ServerBuildTime = StreamingManager.readSmallDateTime(mgr);
                ServerVersion = (int)mgr.readNum();
                ProgramVersion = (int)mgr.readNum();
                takecare = mgr.readByte();
            }
            else
                LoggedInCookie = null;
            mgr.Release();
        }

        /// <summary>
        /// Always stores the code, skipping the change check that the _LastError setter makes. Both
        /// not-logged-in codes clear the login, the cookie and the key, and raise the NotLoggedIn
        /// notification.
        /// </summary>
        internal void TestForNotLoggedin(ErrorCodes err)
        {
            __LastError = err;
            if (err == ErrorCodes.UserNotLoggedIn || err == ErrorCodes.ADNotLoggedIn)
            {
                _LoggendIn = false;
                LoggedInCookie = null;
                DecryptionKey = 0;
                RaiseNotification(Torlatec.Common.User.UserNotificationType.NotLoggedIn);
            }
        }

        public Guid LogoutCookie
        {
            // Returns Guid.Empty while there is no login cookie. Otherwise it builds the Guid from
            // the 16 cookie bytes.
            get { return LoggedInCookie == null ? Guid.Empty : new Guid(LoggedInCookie); }
        }

        public event NotificationHandler NotificationRaised;
        /// <summary>
        /// The handler runs synchronously on the calling thread, and that can be a task
        /// continuation thread.
        /// </summary>
        public void RaiseNotification(Torlatec.Common.User.UserNotificationType Notification)
        {
            if (NotificationRaised != null)
                NotificationRaised(Notification);
        }

        public Torlatec.ClientTools.DataModel.UserPreference Preference { get { return _Preference; } }

        public bool UseCompression
        {
            get { return _useCompression; }
        }

        public bool LoggedIn
        {
            get { return _LoggendIn; }
        }

        /// <summary>
        /// Sets the reply key to 0, the same value used while logged out.
        /// </summary>
        public void SetInternalCall()
        {
            DecryptionKey = 0;
        }

        /// <summary>
        /// Uid and LoginId read from user, so they throw until a login or FromArray has set it.
        /// </summary>
        public int Uid { get { return user.Uid; } }
        public string LoginId { get { return user._LoginId; } }
        public Torlatec.DataModel.User User { get { return user; } }
        public bool Takecare { get { return takecare != 0; } }

        /// <summary>
        /// Shortcut for calls with no company context that use the default method version.
        /// </summary>
        internal StreamingManagerReuse InitCall(Guid MethodId) { return InitCall(MethodId, 0, DefaultVersion); }

        /// <summary>
        /// Builds the common request header. When throttling is on, it blocks the calling thread
        /// first. The layout is a 16-byte method id, then 16 cookie bytes and the next message
        /// number, or 16 empty bytes followed by -1 and 94. The company id and the method version
        /// byte come last.
        /// </summary>
        internal StreamingManagerReuse InitCall(Guid MethodId, int CompanyId, byte ApiMethodVersion)
        {
            if (takecare != 0)
            {
                // Example with takecare 2: msecs is 2000. At tick 10000, with NextCall already in
                // the past, NextCall becomes 12000 and the caller sleeps about 2 s. A second call
                // at tick 10050 pushes NextCall on to 14000, so calls made close together are
                // spaced out one after another.
                ulong now, msecs = 1000U * takecare;
                now = (uint)Environment.TickCount;
                if (now > NextCall)
                    NextCall = now + msecs;
                else
                    NextCall += msecs;
                now = NextCall;

                // Polls every 100 ms rather than sleeping the whole interval. It compares against
                // the tick count cast to uint, which is the same cast used when setting now.
                while (now > (uint)Environment.TickCount)
                    global::System.Threading.Thread.Sleep(100);
            }

            var buf = StreamingManagerReuse.Create(CompanyId);

            buf.write(MethodId.ToByteArray(), 0, 16);

            // The field is copied to a local so that a concurrent logout between the null check
            // and the write cannot cause a null to be written.
            var cookie = LoggedInCookie;
            if (cookie != null)
            {
                buf.write(cookie, 0, 16);
                // Interlocked makes every request get its own increasing number even when calls
                // are built at the same time. The number is also stored on the buffer.
                var _messageNumber = global::System.Threading.Interlocked.Increment(ref MessageNumber);
                buf.writeNum(_messageNumber);
                buf.MessageNumber = _messageNumber;
            }
            else
            {
                buf.FillEmpty(16); // no cookie
                buf.writeNum(-1L);
                buf.writeNum(94L); // no messages so no message number
            }
            buf.writeNum(CompanyId);
            buf.writeByte(ApiMethodVersion);

            return buf;
        }

        /// <summary>
        /// Clears local login state first: _LoggendIn, the last error and the web cookie. The
        /// header is built while LoggedInCookie is still set, so the server can tell which login is
        /// ending. After that the cookie, company caches and key are cleared before the returned
        /// logout task completes. A session that is not logged in returns a completed task and
        /// sends nothing.
        /// </summary>
        public Task LogOut()
        {
            if (_LoggendIn)
            {
                _LoggendIn = false;
                __LastError = ErrorCodes.Succes;
                DeleteCookie();
                var buf = InitCall(new Guid(31761746, 12193, 19871, 158, 6, 52, 105, 147, 231, 101, 36), 0, 1);
                LoggedInCookie = null;
                Torlatec.DataModel.Company.LastCompany = null;
                _DefaultCompany = null;
                _lastLoaded = null;
                var ret = ServiceConnection.CallErrorCode(this, buf);
                DecryptionKey = 0;
                // Clears GlobalSession only if this instance holds it.
                if (this == GlobalSession)
                    GlobalSession = null;
                return ret;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Logs in with a Windows token. If the same login id already has a good session, it
        /// returns Succes without calling the server. Otherwise it drops the web cookie, turns on
        /// compression when it is available, and sends a LoginCommon marked as a Windows token to
        /// the shared login routine.
        /// </summary>
        public Task<ErrorCodes> LoginWithWindows(string LiveId, string Token, Torlatec.Common.User.LoginType loginProfile, Guid AccessIdent, Language DefaultLanguage = Language.Default, string OSUser = null)
        {
            // The short path needs three things at once: the logged-in flag, a Succes last error
            // and a cookie. Any earlier failure forces a new login even for the same user.
            if (_LoggendIn && _LastError == ErrorCodes.Succes && LoggedInCookie != null)
            {
                if (user?._LoginId == LiveId)
                    return BaseAPI.RetErr(ErrorCodes.Succes);
            }
            DeleteCookie();
            _useCompression = Decompress.Implemented;
            var cmn = new Torlatec.Common.User.LoginCommon()
            {
                LoginId = LiveId,
                password = Token,
                isWindowsToken = true,
                loginProfile = loginProfile,
                DefaultLanguage = DefaultLanguage,
                compression = _useCompression,
                ClientAPIVersion = 94,
                AccessIdent = AccessIdent
            };
            return LoginAsync(cmn, OSUser);
        }

        /// <summary>
        /// Same short path and setup as the Windows login, but it sends a password and sets
        /// CoreClient. The clientInfo argument becomes the OSUser string written after the login
        /// data.
        /// </summary>
        public Task<ErrorCodes> LoginAsync(string LoginId, string Password, Torlatec.Common.User.LoginType loginProfile, Guid AccessIdent, Language language = Language.Default, string clientInfo = null)
        {
            if (_LoggendIn && _LastError == ErrorCodes.Succes && LoggedInCookie != null)
            {
                if (user?._LoginId == LoginId)
                    return BaseAPI.RetErr(ErrorCodes.Succes);
            }
            DeleteCookie();
            _useCompression = Decompress.Implemented;
            var cmn = new Torlatec.Common.User.LoginCommon()
            {
                LoginId = LoginId,
                password = Password,
                loginProfile = loginProfile,
                DefaultLanguage = language,
                compression = _useCompression,
                AccessIdent = AccessIdent,
                CoreClient = true
            };
            return LoginAsync(cmn, clientInfo);
        }

        /// <summary>
        /// Shared login routine. The previous cookie goes inside the login data before the local
        /// copy is cleared, so the server can see the earlier login while the header itself carries
        /// no cookie. It derives a fresh reply key from a random GUID, appends that key together
        /// with the raw value it came from, then hands off to CallLogin.
        /// </summary>
        private Task<ErrorCodes> LoginAsync(Torlatec.Common.User.LoginCommon loginCmn, string OSUser)
        {
            loginCmn.isEncrypted = true;
            loginCmn.ClientAPIVersion = 94;
            loginCmn.LoggedInCookie = LoggedInCookie;

            LoggedInCookie = null;
            _LoggendIn = false;

            var buf = InitCall(new Guid(3905186918u, 60592, 17337, 181, 15, 172, 97, 161, 49, 215, 86), 0, DefaultVersion);
            buf.ToStream(loginCmn);

            Guid g = Guid.NewGuid();
            byte[] b = g.ToByteArray();

            long step1 = 15L;
            int i = 16;

            // Folds the 16 GUID bytes into step1, with byte i shifted left by 4*i bits (0 to 60).
            // Example: if only b[1] is 1, step1 becomes 15 ^ 16 = 31. Shifts of neighbouring bytes
            // overlap, and XOR combines them.
            while (--i >= 0)
            {
                long tmp = (long)b[i] << (i << 2);
                if (tmp != 0L)
                    step1 ^= tmp;
            }
            // Folds the high 32 bits into the low ones, then masks the top four bits to zero.
            // Step1 of 31 gives a key of 31.
            long DecryptionKey = ((step1 ^ (step1 >> 32)) & 0x0fffffffffffffffL);

            buf.writeNum(DecryptionKey);
            // The raw step1 goes out with the request, and CallLogin compares it with the value
            // echoed in the reply.
            buf.write(step1);

            // The counter is advanced without Interlocked, unlike in InitCall.
            buf.writeNum(MessageNumber = MessageNumber + 1);
            buf.write(OSUser);
            buf.writeByte0(); // this is a trick so that we will be sure if client was using compression before.

            var tcs = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            CallLogin(buf, tcs, step1, DecryptionKey);
            return tcs.Task;
        }

        private void TestingAPIConnection(StreamingManagerReuse cs)
        {
            ServiceAPIConnection.Call(this, cs).ContinueWith((e) =>
            {
                if (!e.IsFaulted)
                {
                    string Str = Encoding.UTF8.GetString(e.Result);
                }
            });
        }

        /// <summary>
        /// Sends the login request with DecryptionKey set to 0. The new key is put in place right
        /// after, before the continuation is attached, so unpack in the continuation already uses
        /// it. A reply longer than 4 bytes is a login payload, and a shorter non-null reply carries
        /// an error code in its first byte. A null reply is NoSucces.
        /// </summary>
        private void CallLogin(StreamingManagerReuse cs, TaskCompletionSource<ErrorCodes> tcs, long callKey, long DecryptionKey)
        {
            this.DecryptionKey = 0;
            var ret = ServiceConnection.Call(this, cs);
            this.DecryptionKey = DecryptionKey;
            ret.ContinueWith((e) =>
            {
                _LoggendIn = false;
                if (e.IsFaulted)
                {
                    tcs.TrySetException(e.Exception);
                    return;
                }
                var buf = e.Result;

                ErrorCodes errorCode;
                if (buf != null)
                {
                    if (buf.Length > 4)
                    {
                        // The throttle is reset on a good reply, but it is only set again from the
                        // server value when the target is Live.
                        takecare = 0;
                        var reuse = StreamingManagerReuse.Create(unpack(buf));
                        user = new Torlatec.DataModel.User();
                        reuse.ToObject(user);
                        LoggedInCookie = reuse.readBytes(16);
                        ServerBuildTime = StreamingManager.readSmallDateTime(reuse);
                        ServerVersion = (int)reuse.readNum();
                        ProgramVersion = (int)reuse.readNum();
                        NeedToUpdate = reuse.readBoolean();
                        var taketake = reuse.readByte();
                        if (Connection.Target == APITarget.Live)
                            takecare = taketake;

                        // The echoed step1 must equal the sent value. A mismatch gives
                        // InvalidObject even though the cookie and user have already been stored.
                        // A match still needs a non-null cookie to count as Succes.
                        if (reuse.readInt64() == callKey)
                            errorCode = LoggedInCookie != null ? ErrorCodes.Succes : ErrorCodes.UserNotLoggedIn;
                        else
                            errorCode = ErrorCodes.InvalidObject;

                        // The fields from here to the end must be read in the order the server
                        // writes them: preference flags, then an optional preference object, the
                        // message URL and the two-factor flag.
                        var flags = reuse.readNum();
                        _Preference = new Torlatec.ClientTools.DataModel.UserPreference()
                        {
                            Flags = flags
                        };

                        var hasObj = reuse.readBoolean();
                        if (hasObj)
                            reuse.ToObject(_Preference);

                        MessageUrl = reuse.readString();
                        if (restricted) MessageUrl = null;

                        TwoFactorLoginUsed = reuse.readBoolean();
                        // The login flag is set even when errorCode is not Succes, for example
                        // after an InvalidObject mismatch. The first session to get this far
                        // becomes GlobalSession.
                        _LoggendIn = true;

                        _lastLoaded = null;
                        reuse.Release();
                        if (GlobalSession == null)
                            GlobalSession = this;
                    }
                    else
                    {
                        errorCode = (ErrorCodes)buf[0];
                        switch (errorCode)
                        {
                            case ErrorCodes.AppIdentBlocked:
                            case ErrorCodes.TooManyCallsOpen:
                            case ErrorCodes.VersionNoLongerSupported:
                            case ErrorCodes.NoRightsToRunApp:
                                // These four codes raise needCheck to at least 30, so after the
                                // adjustment below the next call waits at least 30 seconds.
                                needCheck = Math.Max(needCheck, (byte)30);
                                break;
                        }
                    }
                }
                else
                    errorCode = ErrorCodes.NoSucces;

                // Going through the setter means a not-logged-in code clears the cookie and key
                // and raises the notification.
                _LastError = errorCode;

                if (errorCode != ErrorCodes.Succes)
                {
                    // Example: needCheck 0 on a first plain failure gives takecare 0, then
                    // needCheck 1. The next failure gives a 1 s throttle, then needCheck 2. After
                    // AppIdentBlocked, takecare is 30 and needCheck becomes 31.
                    if (Connection.Target == APITarget.Live || Connection.Target == APITarget.Internal)
                    {
                        takecare = needCheck;
                        if (needCheck < 100)
                            needCheck++;
                    }
                }
                tcs.TrySetResult(errorCode);
            }).OnThrow(ex => tcs.TrySetException(ex));
        }

        public Task<StandardError[]> GetErrors()
        {
            return GetErrors(__LastError);
        }

        /// <summary>
        /// Succes returns an empty array without calling the server. Otherwise it asks the server
        /// for the error details. A fault or exception completes the task with null instead of
        /// faulting it.
        /// </summary>
        public Task<StandardError[]> GetErrors(ErrorCodes lastError)
        {
            if (lastError == ErrorCodes.Succes)
            {
                var taskAccumulator = new TaskCompletionSource<StandardError[]>();
                taskAccumulator.TrySetResult(new StandardError[0]);
                return taskAccumulator.Task;
            }

            var buf = InitCall(new Guid(1975298130, -5774, 18742, 144, 104, 118, 81, 70, 40, 169, 44), 0, 1);
            var tcs = new TaskCompletionSource<StandardError[]>(TaskCreationOptions.RunContinuationsAsynchronously);

            ServiceConnection.Call(this, buf).ContinueWith((e) =>
           {
               if (e.IsFaulted)
               {
                   tcs.TrySetResult(null);
                   return;
               }
               StandardError[] retValues = (StandardError[])StreamingManager.ToArray(typeof(StandardError), unpack(e.Result), 94, 0);
               tcs.TrySetResult(retValues);
           }).OnThrow(ex => tcs.TrySetResult(null));
            return tcs.Task;
        }

        /// <summary>
        /// Answers UserNotLoggedIn locally when the flag is off. Otherwise it checks with the
        /// server, and if the server replies UserNotLoggedIn, the cookie, key and flag are cleared
        /// without a notification. The returned task is the raw server result, so the caller may
        /// see it before the clearing is done.
        /// </summary>
        public Task<ErrorCodes> IsLoggedIn()
        {
            if (!_LoggendIn)
                return BaseAPI.RetErr(ErrorCodes.UserNotLoggedIn);
            var buf = InitCall(new Guid(2575464968u, 27447, 18473, 157, 84, 94, 244, 160, 183, 52, 139), 0, 1);
            var ret = ServiceConnection.CallErrorCode(this, buf);
            ret.ContinueWith((e) =>
            {
                if (!e.IsFaulted)
                {
                    if (e.Result == ErrorCodes.UserNotLoggedIn)
                    {
                        LoggedInCookie = null;
                        DecryptionKey = 0;
                        _LoggendIn = false;
                    }
                }
            });
            return ret;
        }

        /// <summary>
        /// The long reply packs two values: the low 32 bits are the server build time in packed
        /// small date-time form, and the high 32 bits are the version number. Only the version
        /// number is returned.
        /// </summary>
        public Task<int> GetServerVersion()
        {
            TaskCompletionSource<int> tcs = new TaskCompletionSource<int>();
            var buf = InitCall(new Guid(752604767u, 42639, 16577, 132, 208, 106, 155, 83, 206, 47, 92), 0, 1);
            var cs = ServiceConnection.CallLong(this, buf);
            cs.ContinueWith((tsk) =>
            {
                if (tsk.IsFaulted)
                {
                    tcs.TrySetException(tsk.Exception);
                    return;
                }
                var val = tsk.Result;
                ServerBuildTime = Torlatec.Common.Utility.SmallDateTime.Unpack((uint)val);
                ServerVersion = (int)(val >> 32);
                tcs.TrySetResult(ServerVersion);
            }).OnThrow(ex => tcs.TrySetException(ex));
            return tcs.Task;
        }

        /// <summary>
        /// Passes CompanyId as an argument after the header, while the header's company id stays 0.
        /// </summary>
        public Task<long> LastActiveMS(int CompanyId)
        {
            var buf = InitCall(new Guid(2049056567, 32355, 18285, 133, 213, 217, 255, 23, 34, 94, 70), 0, 1);
            buf.writeNum(CompanyId);
            return ServiceConnection.CallLong(this, buf);
        }

        /// <summary>
        /// Sends both passwords as strings followed by one zero byte.
        /// </summary>
        public Task<ErrorCodes> ChangePassword(string OldPsw, string NewPsw)
        {
            var buf = InitCall(new Guid(1637066707, 23544, 16499, 182, 192, 42, 123, 1, 189, 74, 71), 0, 1);
            buf.write(OldPsw);
            buf.write(NewPsw);
            buf.writeByte0();
            return ServiceConnection.CallErrorCode(this, buf);
        }

        public Task<ErrorCodes> RecoverPassword(string LoginId)
        {
            var buf = InitCall(new Guid(1894009758, 13309, 16759, 129, 171, 103, 138, 12, 226, 169, 205), 0, 1);
            buf.write(LoginId);
            return ServiceConnection.CallErrorCode(this, buf);
        }

        /// <summary>
        /// Throws when Comp is null, because the header reads Comp.CompanyId.
        /// </summary>
        public Task<ErrorCodes> ValidateToken(string token, Company Comp)
        {
            var buf = InitCall(new Guid(1150994288, 8634, 19027, 186, 160, 159, 236, 186, 164, 120, 144), Comp.CompanyId, 1);
            buf.write(token);
            return ServiceConnection.CallErrorCode(this, buf);
        }

        int MessageNumber;
        internal long DecryptionKey;
        internal Torlatec.DataModel.User user;
        ulong NextCall;

        public Task<ErrorCodes> MessageRecieved(int MessageNumber, int CompanyId)
        {
            var buf = InitCall(new Guid(1958336757, 4707, 20293, 137, 63, 121, 180, 27, 185, 221, 38), CompanyId, 1);
            buf.writeNum(MessageNumber);
            return ServiceConnection.CallErrorCode(this, buf);
        }

        /// <summary>
        /// Updates the local user's default company before the call is sent and without waiting for
        /// the result. It throws if no user is loaded. CallVoid's task is not kept, so any failure
        /// is not seen here.
        /// </summary>
        public void SetDefaultCompany(int CompanyId)
        {
            var buf = InitCall(new Guid(180333291, 2951, 17375, 157, 195, 99, 19, 89, 119, 39, 247), 0, 1);
            user._DefaultCompany = CompanyId;
            buf.writeNum(CompanyId);
            buf.writeByte0();
            ServiceConnection.CallVoid(this, buf);
        }

        /// <summary>
        /// Sends the preference only when one exists and it is marked updated. The object is
        /// serialized into a separate buffer, then sent as its flags plus a length-prefixed byte
        /// block. The updated mark is cleared before the fire-and-forget call, so a failed send is
        /// not retried automatically.
        /// </summary>
        public void UpdateUserPreference()
        {
            if (Preference == null)
                return;
            if (!_Preference.Updated)
                return;
            var tempbuf = StreamingManagerReuse.Create();
            tempbuf.ToStream(_Preference);
            var tempArr = tempbuf.ToByteArrayAndExit(0);
            var buf = InitCall(new Guid(1581370089, 8648, 18247, 157, 161, 190, 229, 4, 75, 235, 252), 0, 1);
            _Preference.Updated = false;
            buf.writeNum(_Preference.Flags);
            StreamingManager.writeBytes(tempArr, buf);
            ServiceConnection.CallVoid(this, buf);
        }

        /// <summary>
        /// Cached result of the plain company list query. Logins, logouts, CreateCompany and
        /// ClearCompaniesCache reset it to null.
        /// </summary>
        Company[] _lastLoaded;

        /// <summary>
        /// Returns a company by id, or by name when the id is 0. The default company, or
        /// Company.LastCompany, serves as a local hit unless force is set. A miss or a forced load
        /// asks the server and fills Comp, an open company, or a new CompanyClient from the reply.
        /// When the user field count or the user table count has changed, it also rebuilds the user
        /// fields and the generated type. When not logged in, it sets UserNotLoggedIn and returns
        /// null.
        /// </summary>
        Task<Company> GetCompany(int CompanyId, string Name, Company Comp, bool force = false)
        {
            TaskCompletionSource<Company> tcs;

            if (!_LoggendIn)
            {
                _LastError = ErrorCodes.UserNotLoggedIn;
                tcs = new TaskCompletionSource<Company>();
                tcs.TrySetResult(null);
                return tcs.Task;
            }
            Company Retcomp = _DefaultCompany ?? Torlatec.DataModel.Company.LastCompany;

            // With an id, a non-matching candidate is replaced by Company.Get(CompanyId), which
            // may be null. With no id, the candidate is kept only if its name equals Name,
            // ignoring case.
            if (CompanyId != 0)
            {
                if ((Retcomp == null) || (Retcomp.CompanyId != CompanyId))
                    Retcomp = Company.Get(CompanyId);
            }
            else if (Retcomp != null && String.Compare(Retcomp._Name, Name, StringComparison.OrdinalIgnoreCase) != 0)
                Retcomp = null;
            if (Retcomp != null && !force)
            {
                __LastError = ErrorCodes.Succes;
                tcs = new TaskCompletionSource<Company>();
                tcs.TrySetResult(Retcomp);
                return tcs.Task;
            }
            // On a forced reload the local candidate becomes the object that is filled, so the
            // cached instance is updated in place.
            if (Comp == null)
                Comp = Retcomp;

            var buf = InitCall(new Guid(3757064975u, 57330, 17698, 131, 237, 243, 58, 211, 84, 125, 78), CompanyId, 1);
            buf.write(Name);
            tcs = new TaskCompletionSource<Company>(TaskCreationOptions.RunContinuationsAsynchronously);
            this.ServiceConnection.Call(this, buf).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                    return;
                }
                var buf1 = e.Result;
                if (buf1 != null && buf1.Length > 1)
                {
                    // The reply is read in this order: the company object, user field arrays keyed
                    // by a non-zero table key and ended by key 0, user table headers while a
                    // non-zero byte precedes them, a count of label entries, then the AD control
                    // block.
                    var reuse = StreamingManagerReuse.Create(CompanyId, 0, unpack(buf1));
                    if (Comp == null)
                    {
                        if (force)
                            Comp = GetOpenCompany(CompanyId);
                        if (Comp == null)
                            Comp = new Torlatec.ClientTools.DataModel.CompanyClient();
                    }

                    reuse.ToObject(Comp);
                    reuse.CompanyId = Comp.RowId;
                    Dictionary<int, TableField[]> userTables = null;
                    bool archieveupdated = false;
                    int key, count = 0;
                    while ((key = (int)reuse.readNum()) != 0)
                    {
                        var fields = (TableField[])reuse.ToArray(typeof(TableField));
                        if (userTables == null)
                            userTables = new Dictionary<int, TableField[]>();
                        count += fields.Length;
                        userTables.Add(key, fields);
                    }
                    List<TableHeader> userTableNames = null;
                    while (reuse.readByte() != 0)
                    {
                        var uTable = new Torlatec.ClientTools.DataModel.TableHeaderClient();
                        reuse.ToObject(uTable);
                        if (userTableNames == null)
                            userTableNames = new List<TableHeader>();
                        userTableNames.Add(uTable);
                    }
                    // Example: if the fields read add up to 12 but Comp.CountUserFields is 10, the
                    // user type is rebuilt. With equal counts, it is rebuilt only when the number
                    // of user tables differs, or when tables arrived and Comp had none.
                    if (count != Comp.CountUserFields)
                        archieveupdated = true;
                    else if (Comp.UserTables != null && userTableNames != null)
                    {
                        if (userTableNames.Count != Comp.UserTables.Count)
                            archieveupdated = true;
                    }
                    else if (Comp.UserTables == null && userTableNames != null)
                        archieveupdated = true;
                    int len = (int)reuse.readNum();
                    if (len > 0)
                    {
                        int lastLang = -1;
                        Localization TextArchive = null;
                        // The label count goes down to 0. Each entry starts with a language byte,
                        // and the localization is looked up again only when the language changes
                        // from the previous entry. Restricted sessions still read past the key and
                        // value so the following fields stay aligned.
                        while (--len >= 0)
                        {
                            var lang = reuse.readByte();
                            if (lang != lastLang)
                            {
                                lastLang = lang;
                                TextArchive = Localization.GetLocalization((Language)lastLang);
                            }
                            if (!restricted)
                                TextArchive.AddUserLabel(reuse.readString(), reuse.readString(), len + 1);
                            else
                            {
                                reuse.SkipString();  // skip key
                                reuse.SkipString(); // skip value
                            }
                        }
                    }
                    // Only a company with AD control sets AdValidated from the server. In every
                    // other case it becomes true.
                    if (reuse.readBoolean())
                    {
                        Comp._HasADControl = true;
                        Comp._ADClientId = reuse.GetGuid();
                        Comp._ADTenantId = reuse.GetGuid();
                        AdValidated = reuse.readBoolean();
                    }
                    else
                    {
                        // if not ad control then assumption is that it is not needed to validate.
                        AdValidated = true;
                    }
                    reuse.Release();

                    // The company is registered before any rebuild. If a clone of the generated
                    // type is made, it is registered too and replaces Comp, and the AD fields are
                    // copied over by hand after Copy.
                    Torlatec.DataModel.Company.AddCompany(Comp);

                    if (archieveupdated)
                    {
                        Comp.SetUserField(userTables);
                        Comp.UserTables = userTableNames;
                        Comp.GenerateUserType();
                        // we need to get the type after that we have created GenerateUserType
                        // we need Clone to becomet the same type as GenerateUserType
                        if (Comp.GetType() == typeof(Torlatec.ClientTools.DataModel.CompanyClient))
                        {
                            var CloneType = Comp.GetUserType(typeof(Torlatec.DataModel.Company));
                            if (CloneType != null && CloneType != typeof(Torlatec.ClientTools.DataModel.CompanyClient))
                            {
                                var newClone = Activator.CreateInstance(CloneType) as Torlatec.ClientTools.DataModel.CompanyClient;
                                newClone.Copy(Comp);
                                newClone._HasADControl = Comp._HasADControl;
                                newClone._ADClientId = Comp._ADClientId;
                                newClone._ADTenantId = Comp._ADTenantId;
                                Torlatec.DataModel.Company.AddCompany(newClone);
                                Comp = newClone;
                            }
                        }
                    }
                    Comp.LoadedInGetCompany = true;
                    // Restricted sessions get no menu XML or menu flags and are always treated as
                    // AD validated.
                    if (restricted)
                    {
                        Comp.XmlMenu = null;
                        Comp.menuFlags = 0;
                        AdValidated = true;
                    }
                    _LastError = ErrorCodes.Succes;
                }
                else
                {
                    Comp = null;
                    // A one-byte reply is an error code. An empty or null reply gives a null
                    // company and leaves the last error unchanged.
                    if (buf1 != null && buf1.Length == 1)
                        _LastError = (ErrorCodes)buf1[0];
                }
                tcs.TrySetResult(Comp);
            }).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        /// <summary>
        /// This overload passes false explicitly; the other overloads take it from the default or
        /// from ForceLoad.
        /// </summary>
        public Task<Company> GetCompany(int CompanyId)
        {
            return GetCompany(CompanyId, null, null, false);
        }

        public Task<Company> GetCompany(int CompanyId, Company Comp)
        {
            return GetCompany(CompanyId, null, Comp);
        }

        public Task<Company> GetCompany(int CompanyId, Company Comp, bool ForceLoad)
        {
            return GetCompany(CompanyId, null, Comp, ForceLoad);
        }

        public Task<Company> GetCompany(string Name)
        {
            return GetCompany(0, Name, null);
        }

        public Task<Company> GetCompany(string Name, Company Comp)
        {
            return GetCompany(0, Name, Comp);
        }

        public void ClearCompaniesCache()
        {
            _lastLoaded = null;
        }

        /// <summary>
        /// Standard selects the list kind, and 0 with code 0 and uid 0 means the user's own
        /// companies. Only that plain query is cached in _lastLoaded, and it is served from the
        /// cache when present. Replies longer than one byte are decoded as an array of CompanyType
        /// and sorted by name. A one-byte reply is an error code, and a null reply gives NoSucces
        /// with a null array.
        /// </summary>
        internal Task<Company[]> GetCompanies(byte Standard, CountryCode Code, int Uid, Type CompanyType)
        {
            TaskCompletionSource<Company[]> tcs = new TaskCompletionSource<Company[]>(TaskCreationOptions.RunContinuationsAsynchronously);

            if (Standard == 0 && Uid == 0 && Code == 0 && _lastLoaded != null)
            {
                _LastError = ErrorCodes.Succes;
                tcs.TrySetResult(_lastLoaded);
                return tcs.Task;
            }

            var buf = InitCall(new Guid(3051300617u, 60808, 18027, 167, 204, 106, 239, 220, 175, 32, 182), 0, 1);
            buf.writeByte(Standard);
            buf.writeByte((byte)Code);
            buf.writeNum(Uid);

            ServiceConnection.Call(this, buf).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                    return;
                }
                ErrorCodes errorCode = ErrorCodes.NoSucces;
                Company[] retValues = null;
                var buf1 = e.Result;
                if (buf1 != null)
                {
                    if (buf1.Length > 1)
                    {
                        retValues = (Company[])StreamingManager.ToArray(CompanyType, unpack(buf1), 94, 0);
                        if (retValues != null)
                        {
                            // The comparer is created once and shared through a static field.
                            if (Compsort == null)
                                Compsort = new CompanySort();
                            Array.Sort(retValues, Compsort);
                            errorCode = ErrorCodes.Succes;
                            if (Standard == 0 && Uid == 0 && Code == 0)
                                _lastLoaded = retValues;
                        }
                    }
                    else
                        errorCode = (ErrorCodes)buf1[0];
                }
                _LastError = errorCode;
                tcs.TrySetResult(retValues);
            }).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        static CompanySort Compsort;

        class CompanySort : IComparer<Company>
        {
            /// <summary>
            /// Sorting ignores case and uses the current culture. It reads _Name directly, so the
            /// array must contain no null entries.
            /// </summary>
            public int Compare(Company x, Company y)
            {
                return String.Compare(x._Name, y._Name, StringComparison.CurrentCultureIgnoreCase);
            }
        }

        public Task<Company[]> GetCompanies()
        {
            return GetCompanies(0, 0, 0, typeof(Torlatec.DataModel.Company));
        }

        /// <summary>
        /// Only the runtime type of the argument is used, and it tells the decoder which company
        /// class to build.
        /// </summary>
        public Task<Company[]> GetCompanies(Company CompanyType)
        {
            return GetCompanies(0, 0, 0, CompanyType.GetType());
        }

        /// <summary>
        /// Standard 1 asks for the standard companies of a country, and the result is never cached.
        /// </summary>
        public Task<Company[]> GetStandardCompanies(CountryCode Code)
        {
            return GetCompanies(1, Code, 0, typeof(Company));
        }

        /// <summary>
        /// Standard 2 asks for the read-only companies of a country.
        /// </summary>
        public Task<Company[]> GetReadonlyCompanies(CountryCode Code)
        {
            return GetCompanies(2, Code, 0, typeof(Company));
        }

        public Task<ErrorCodes> RequestCompanyAccess(string CompanyName, int CompanyId = 0)
        {
            var buf = InitCall(new Guid(881969928u, 43647, 18848, 154, 130, 83, 120, 128, 112, 84, 99), 0, 1);
            buf.write(CompanyName);
            buf.writeNum(CompanyId);
            return ServiceConnection.CallErrorCode(this, buf);
        }

        public Task<ErrorCodes> CreateCompany(Company Comp)
        {
            return CreateCompany(Comp, null);
        }

        /// <summary>
        /// Sends the company object followed by the owner uid, or a zero byte when there is no
        /// user. On success, the server's copy is read back into the same Comp instance and the
        /// cached company list is cleared, so the next GetCompanies call asks the server again.
        /// </summary>
        public Task<ErrorCodes> CreateCompany(Company Comp, Torlatec.DataModel.User usr)
        {
            var buf = InitCall(new Guid(2856823662u, 32563, 17948, 187, 19, 232, 250, 211, 21, 85, 223), 0, 1);
            buf.ToStream(Comp);
            if (usr != null)
                buf.writeNum(usr.Uid);
            else
                buf.writeByte0();

            TaskCompletionSource<ErrorCodes> tcs = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            ServiceConnection.Call(this, buf).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                    return;
                }
                var buf1 = e.Result;
                ErrorCodes errorCode;
                if (buf1 == null)
                    errorCode = ErrorCodes.NoSucces;
                else if (buf1.Length > 1)
                {
                    var reuse = StreamingManagerReuse.Create(unpack(buf1));
                    reuse.ToObject(Comp);
                    reuse.Release();
                    Comp.LoadedInGetCompany = true;
                    _lastLoaded = null;
                    errorCode = ErrorCodes.Succes;
                }
                else
                    errorCode = (ErrorCodes)buf1[0];

                _LastError = errorCode;
                tcs.TrySetResult(errorCode);
            }).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        string lastExMessage, lastExStackTrace;
        int ExceptionCnt;

        /// <summary>
        /// Sends an exception report without waiting for it and swallows anything it throws.
        /// TorlatecException, a null message and a few fixed message texts are never sent. A
        /// message or stack trace equal to the last one sent is skipped, as are texts over 20000
        /// characters and messages that mention sockets or plugins. A null exception sends only the
        /// comment.
        /// </summary>
        public void ReportException(Exception ex, string Comment, int CompanyId)
        {
            try
            {
                string exStackTrace = null, exMessage = null;
                if (ex != null)
                {
                    if (ex is TorlatecException)
                        return;
                    exStackTrace = ex.StackTrace;
                    exMessage = ex.Message;
                    if (exMessage == null || exMessage.StartsWith("En Hwnd på nul er ikke gyldig.") || exMessage.StartsWith("En ItemsControl er ikke konsistent med sin elementkilde."))
                        return;
                    // The inner exception's text is appended before the duplicate check, so the
                    // check compares the combined message.
                    if (ex.InnerException != null)
                        exMessage += " " + ex.InnerException?.ToString();

                    if ((exMessage == lastExMessage) || (exStackTrace == lastExStackTrace))
                        return;

                    if (exStackTrace.Length > 20000 || exMessage.Length > 20000)
                        return;
                    if (exMessage.Contains("Socket"))
                        return;
                    if (exMessage.Contains("Plugin"))
                        return;
                    lastExMessage = exMessage;
                    lastExStackTrace = exStackTrace;
                }
                // A CompanyId of 0 falls back to the default company's RowId when a default is
                // set.
                if (CompanyId == 0 && _DefaultCompany != null)
                    CompanyId = _DefaultCompany.RowId;

                // The counter goes up only after the filters have passed, so skipped exceptions do
                // not use up the five reports.
                if (++ExceptionCnt > 5) // only 5 messages pr login session
                    return;

                var buf = InitCall(new Guid(3951386310u, 63892, 17262, 190, 204, 116, 245, 152, 214, 213, 145), CompanyId, 1);
                if (Comment != null && Comment.Length > 500)
                    Comment = Comment.Substring(0, 500); // prevent overflows

                buf.write(Comment);
                if (ex != null)
                {
                    buf.write(exMessage);
                    buf.write(exStackTrace);
                }
                else
                {
                    buf.writeByte0();
                    buf.writeByte0();
                }
                // Two trailing zero bytes follow the report fields in every case.
                buf.writeByte0();
                buf.writeByte0();

                ServiceConnection.CallVoid(this, buf);
            }
            catch { }
        }

        /// <summary>
        /// Cache of the last exchange rate fetched: the currency pair, the packed date and the raw
        /// rate.
        /// </summary>
        Currencies from, to;
        short Time;
        long Rate;

        /// <summary>
        /// Returns 1 when both currencies are the same, and the cached rate when the pair and
        /// packed date match the last fetch. Otherwise it asks the server. The raw long is a
        /// fixed-point value scaled by 10^10, so 74500000000 means 7.45. A fault or exception gives
        /// 0 rather than an error, and the cache keeps its old value.
        /// </summary>
        public Task<double> ExchangeRate(Currencies from, Currencies to, DateTime Time, Company Cmp)
        {
            TaskCompletionSource<double> tcs = new TaskCompletionSource<double>(TaskCreationOptions.RunContinuationsAsynchronously);

            if (from == to)
                tcs.TrySetResult(1d);
            else if (from == this.from && to == this.to && this.Time == Torlatec.Common.Utility.SmallDate.Pack(Time))
                tcs.TrySetResult(Rate / 10000000000.0d);
            else
            {
                // The header carries the company's RowId, or 0 when no company is given.
                var buf = InitCall(new Guid(2906387299u, 28517, 17522, 173, 111, 51, 216, 212, 160, 227, 42), (Cmp != null) ? Cmp.RowId : 0, 1);
                Torlatec.DataModel.Streaming.writeSmallDate(Time, buf);
                buf.writeByte((byte)from);
                buf.writeByte((byte)to);
                buf.writeByte(1);  // read ExchangeRate

                ServiceConnection.CallLong(this, buf).ContinueWith((e) =>
                {
                    if (e.IsFaulted)
                    {
                        tcs.TrySetResult(0);
                        return;
                    }
                    // The cache is replaced only after a successful reply.
                    Rate = e.Result;
                    this.to = to;
                    this.from = from;
                    this.Time = Torlatec.Common.Utility.SmallDate.Pack(Time);
                    tcs.TrySetResult(e.Result / 10000000000.0d);
                }).OnThrow(ex => tcs.TrySetResult(0));
            }
            return tcs.Task;
        }

        /// <summary>
        /// Prefixes the namespace to the name. Type.GetType returns null when no such type can be
        /// found in the assemblies it searches.
        /// </summary>
        static public Type GetBaseTableType(string Name)
        {
            return Type.GetType("Torlatec.DataModel." + Name);
        }

        static public async Task<bool> VerifyGraphContentWithToken(string loginId, string token)
        {
            return true;
        }

        /// <summary>
        /// A reply longer than one byte holds two strings, and they are returned in the order they
        /// were read. A one-byte reply stores the error code and returns null. A null reply also
        /// returns null, but leaves the last error unchanged.
        /// </summary>
        public Task<string[]> GetKeys()
        {
            var buf = InitCall(new Guid(1290904815, 28364, 17273, 186, 147, 31, 107, 162, 145, 26, 232), 0, 1);
            TaskCompletionSource<string[]> tcs = new TaskCompletionSource<string[]>(TaskCreationOptions.RunContinuationsAsynchronously);

            ServiceConnection.Call(this, buf).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                    return;
                }
                var buf1 = e.Result;
                string[] keys;
                if (buf1 == null)
                    keys = null;
                else if (buf1.Length > 1)
                {
                    var reuse = StreamingManagerReuse.Create(unpack(buf1));
                    keys = new string[2] { reuse.readString(), reuse.readString() };
                    reuse.Release();
                }
                else
                {
                    _LastError = (ErrorCodes)buf1[0];
                    keys = null;
                }

                tcs.TrySetResult(keys);
            }).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }
    }
}
