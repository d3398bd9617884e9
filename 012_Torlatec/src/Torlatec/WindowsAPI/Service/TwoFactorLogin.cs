using System;
using ZenmeTor.Service;
using Torlatec.Common;
using CyriLor;
using System.Threading.Tasks;
using Torlatec.DataModel;

namespace Torlatec.WindowsAPI.Service
{
    /// <summary>
    /// Class for enabling two factor authentication on a users account.
    /// </summary>
    public class TwoFactorLogin : BaseAPI
    {
        public string WaitingFor;
        public TwoFactorLogin(Session session) : base(session)
        {
        }

        public class TwoFactorLoginValues
        {
            public int Uid;
            public Guid Code;
        }

        /// <summary>
        /// Requests two factor authentication on the current users account.
        /// </summary>
        /// <param name="LoginId">Mobile or email defined on the account</param>
        /// <param name="Password">Password defined on the account</param>
        public Task<ErrorCodes> RequestTwoFactorLogin(string LoginId, string Password)
        {
            var cs = session.InitCall(new Guid("502B1E7A-4425-3116-589B-A50599D4D101"));
            // The order of these writes is the message layout, so LoginId must precede Password.
            cs.write(LoginId);
            cs.write(Password);
            return CallErrorCode(cs);
        }

        /// <summary>
        /// This function will confirm that a valid code were given
        /// </summary>
        /// <param name="LoginId">Mobile or email defined on the account</param>
        /// <param name="Password">Password defined on the account</param>
        /// <param name="ConfirmationCode">Code recieved on cellphone or email</param>
        /// <returns>Uid and code, to be used when confirming logins</returns>
        public Task<TwoFactorLoginValues> SetTwoFactorLogin(string LoginId, string Password, long ConfirmationCode)
        {
            var cs = session.InitCall(new Guid("402B1E7A-4425-3116-589B-A50599D4D101"));
            cs.write(LoginId);
            cs.write(Password);
            cs.writeNum(ConfirmationCode);
            // RunContinuationsAsynchronously keeps the caller's continuations from running inline
            // on the thread that completes tcs.
            var tcs = new TaskCompletionSource<TwoFactorLoginValues>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(cs).ContinueWith((r) =>
            {
                // Faults set _LastError and are passed on to the returned task rather than turned
                // into a result.
                if (r.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(r.Exception);
                    return;
                }
                // A null from unpack yields a null result, not a fault.
                var ret = unpack(r.Result);
                TwoFactorLoginValues values;
                if (ret != null)
                {
                    var conn = StreamingManagerReuse.Create(0, 0, ret);
                    // The reply holds the user id as a number followed by a GUID, and they must be
                    // read in that order.
                    values = new TwoFactorLoginValues { Uid = (int)conn.readNum(), Code = conn.GetGuid() };
                    conn.Release();
                }
                else
                    values = null;
                tcs.TrySetResult(values);
            }).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Confirms a login with the Uid and code from the two factor login.
        /// </summary>
        public Task<ErrorCodes> ConfirmLogin(int Uid, Guid Id)
        {
            var cs = session.InitCall(new Guid("087450CB-D497-4516-B80B-2525B4BADED6"));
            cs.writeNum(Uid);
            StreamingManager.write(Id, cs);
            return CallErrorCode(cs);
        }

        /// <summary>
        /// Is used to query if the login is waiting for confirmation.
        /// </summary>
        public Task<ErrorCodes> IsWaitingForLogin(int Uid)
        {
            // Cleared first so a failed or empty reply leaves no value from an earlier query.
            WaitingFor = null;
            var cs = session.InitCall(new Guid("587450CB-3497-4517-B80B-5125B7BADE69"));
            cs.writeNum(Uid);
            var tcs = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(cs).ContinueWith((r) =>
            {
                if (r.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(r.Exception);
                    return;
                }
                var ret = unpack(r.Result);
                ErrorCodes result;
                if (ret != null)
                {
                    var conn = StreamingManagerReuse.Create(0, 0, ret);
                    // The reply starts with one status byte, followed by the string stored in
                    // WaitingFor.
                    result = (ErrorCodes)conn.readByte();
                    WaitingFor = conn.readString();
                    conn.Release();
                }
                else
                    result = ErrorCodes.NoSucces;
                tcs.TrySetResult(result);
            }).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Removes the users two factor login
        /// </summary>
        public Task<ErrorCodes> RemoveTwoFactorLogin(int Uid = 0)
        {
            var cs = InitCall(new Guid("09486460-5646-1BC5-A12B-919C59AB521D"));
            cs.writeNum(Uid);
            return CallErrorCode(cs);
        }
    }
}
