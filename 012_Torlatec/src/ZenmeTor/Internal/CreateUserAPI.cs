using System;
using System.Threading.Tasks;
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.DataModel;

namespace ZenmeTor.Internal
{
    public class CreateUserAPI : BaseAPI
    {
        public CreateUserAPI(Session session) : base(session, null)
        {
        }

        /// <summary>
        /// Creates a user
        /// </summary>
        /// <param name="user">user data to create</param>
        /// <param name="password">password for user</param>
        public Task<int> Create(User user, string password)
        {
            // This overload always passes partner 0, not created by partner, univisor 0, and sends
            // the e-mail.
            return Create(user, 0, password, false, 0, true);
        }

        /// <summary>
        /// Creates a user for the partner
        /// </summary>
        /// <param name="user">information for the user to create</param>
        /// <param name="partner">the partner the user belongs to</param>
        /// <param name="createdByPartner">true if partner should be a partnerForCompany on created user</param>
        public Task<int> Create(User user, Partner partner, bool createdByPartner = false)
        {
            // No password is sent, and the welcome e-mail stays on.
            return Create(user, partner.Pid, null, createdByPartner, 0);
        }

        /// <summary>
        /// Creates a user
        /// </summary>
        /// <param name="user">information for the user to create</param>
        /// <param name="partnerId">The Torlatec partner Id, in case you have a partner connected to your account. Else 0 should be passed</param>
        /// <param name="password">initial password for the user</param>
        /// <param name="createdByPartner">true if partner should be a partnerForCompany on created user</param>
        /// <param name="univisorId">if the user and the partner should be associated with a Univisor id that should be passed</param>
        public Task<int> Create(User user, int partnerId, string password, bool createdByPartner = false, int univisorId = 0)
        {
            return Create(user, partnerId, password, createdByPartner, univisorId, true);
        }

        /// <summary>
        /// Creates a user
        /// </summary>
        /// <param name="user">information for the user to create</param>
        /// <param name="partnerId">The Torlatec partner Id, in case you have a partner connected to your account. Else 0 should be passed</param>
        /// <param name="password">initial password for the user</param>
        /// <param name="createdByPartner">true if partner should be a partnerForCompany on created user</param>
        /// <param name="univisorId">if the user and the partner should be associated with a Univisor id that should be passed</param>
        /// <param name="SendEmail">Send email to new user. If not set, email will not be sent</param>
        public Task<int> Create(User user, int partnerId, string password, bool createdByPartner, int univisorId, bool SendEmail)
        {
            // Fixed call id for user creation; the fields below must stay in this exact order.
            var guid = new Guid("BDF6093E-FB6B-4B6B-8145-145F7C84AB48");
            var r = session.InitCall(guid, 0, Version);
            r.write(password);
            r.ToStream(user);
            r.writeNum(partnerId);
            // Flag byte: bit 0 is set when created by the partner, and bit 1 is set when no e-mail
            // should be sent. For example, partner-created with no e-mail gives 3.
            int i = createdByPartner ? 1 : 0;
            if (!SendEmail)
                i |= 2;
            r.write((byte)i);
            r.writeNum(univisorId);
            var tcs = new TaskCompletionSource<int>();
            CallLong(r).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                }
                else
                {
                    var res = e.Result;
                    // The reply packs the error code into the low 16 bits and the new user id into
                    // the high 32 bits. For example, 0x0000002A00000000 gives uid 42 with error 0.
                    _LastError = (ErrorCodes)(res & 0xffff);
                    Int32 uid = (Int32)(res >> 32);
                    // Sets the uid on the caller's object even when an error code is returned, so
                    // check LastError as well.
                    user.Uid = uid;
                    tcs.TrySetResult(uid);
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
