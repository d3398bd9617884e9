/*
 * Client calls for subscription and partner invoicing, each written as a Guid-identified call
 * followed by its arguments in a fixed order. Most return the server's ErrorCodes through
 * CallErrorCode. SubscriptionInvoicePDF instead returns the unpacked reply bytes and reports
 * failures as task exceptions. Several calls pick their target by writing a partner ID, a
 * subscription ID or zero into fixed slots, so the slot order matters more than the argument
 * names.
 */
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;
using System;
using System.Threading.Tasks;

namespace Melleza.Admin.API
{
    public class SubscriptionAPI : BaseAPI
    {
        public SubscriptionAPI(ZenmeTor.Service.Session session, Company CompanyEntity) : base(session, CompanyEntity) { }
        public SubscriptionAPI(BaseAPI api) : base(api) { }

        public Task<ErrorCodes> GenerateInternalInvoice(int FirstInvoiceNumber, DateTime Date, int OnlyForSid, bool ForReal = true)
        {
            // The arguments follow in this order: first invoice number, date, subscription filter,
            // then the ForReal flag, which defaults to true.
            var write = InitCall(new Guid("0EF044BC-3479-4798-BF67-3D65F2B63ACA"));
            write.writeNum(FirstInvoiceNumber);
            Torlatec.DataModel.Streaming.writeSmallDate(Date, write);
            write.writeNum(OnlyForSid);
            write.write(ForReal);
            return CallErrorCode(write);
        }

        /// <summary>
        /// Email invoice for specific subscription.
        /// </summary>
        public Task<ErrorCodes> EmailSubscriptionInvoice(Torlatec.DataModel.Partner partner, Subscription Sub, DateTime Date)
        {
            var write = InitCall(new Guid("2D481DBD-4543-490A-8B58-4FEAFF5CBA48"));
            // A null partner or subscription is sent as 0 in its slot, so the call still carries
            // two numbers before the date.
            StreamingManager.writeNum(partner != null ? partner.Pid : 0, write);
            StreamingManager.writeNum(Sub != null ? Sub.Sid : 0, write);
            StreamingManager.writeSmallDateNull(Date, write);
            return CallErrorCode(write);
        }

        public Task<ErrorCodes> EmailSubscriptionInvoice(SubscriptionInvoice Sub, bool sendAll)
        {
            var write = InitCall(new Guid("2D481DBD-4543-490A-8B58-4FEAFF5CBA48"));
            // With sendAll, the partner ID goes in the first slot and a zero byte in the second;
            // otherwise the order flips. Either way the call keeps the same two-slot layout as the
            // other overload, with only one ID set.
            if (sendAll)
            {
                write.writeNum(Sub._Pid);
                write.writeByte0();
            }
            else
            {
                write.writeByte0();
                write.writeNum(Sub._Sid);
            }
            StreamingManager.writeSmallDateNull(Sub._Date, write);
            return CallErrorCode(write);
        }

        public Task<byte[]> SubscriptionInvoicePDF(SubscriptionInvoice Sub)
        {
            // Uses the same Guid as EmailSubscriptionInvoice and writes both partner and
            // subscription IDs, then the date.
            var write = InitCall(new Guid("2D481DBD-4543-490A-8B58-4FEAFF5CBA48"));
            write.writeNum(Sub._Pid);
            write.writeNum(Sub._Sid);
            StreamingManager.writeSmallDateNull(Sub._Date, write);
            var tcs = new TaskCompletionSource<byte[]>(TaskCreationOptions.RunContinuationsAsynchronously);

            Call(write).ContinueWith(e =>
            {
                // Unlike the ErrorCodes calls, a faulted call or a throwing continuation fails the
                // task with the exception, so awaiting callers must catch it.
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                    return;
                }

                var retVal = unpack(e.Result);
                tcs.TrySetResult(retVal);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Post the internal invoice.
        /// </summary>
        /// <param name="Sub">The subscription</param>
        /// <param name="Date">The date of the invoice.</param>
        public Task<ErrorCodes> PostInternalInvoice(Partner partner, SubscriptionInvoice Sub, DateTime Date, string Journal)
        {
            var write = InitCall(new Guid("4D68DBCF-528F-4DE5-AE75-6C7FF638ADB9"));
            // With a subscription, the partner slot is zero and the subscription's own date is
            // sent; the partner and Date arguments are not used. Without one, the partner ID (or
            // 0) is sent with the Date argument, and the subscription slot is left zero.
            if (Sub != null)
            {
                write.writeByte0();
                write.writeNum(Sub._Sid);
                StreamingManager.writeSmallDateNull(Sub._Date, write);
            }
            else
            {
                write.writeNum(partner != null ? partner.Pid : 0);
                write.writeByte0();
                StreamingManager.writeSmallDateNull(Date, write);
            }
            // In both cases the journal name follows the target and the date.
            Torlatec.DataModel.Streaming.writeString(Journal, write);
            return CallErrorCode(write);
        }

        public Task<ErrorCodes> EmailPartnerInvoice(PartnerInvoice Invoice, bool SendAll)
        {
            var write = InitCall(new Guid("3EF2D9B5-5EE6-4991-BABD-AA20BBBC82CB"));
            // SendAll sends partner ID 0, so with SendAll true the invoice supplies only its date.
            write.writeNum(SendAll ? 0 : Invoice._Pid);
            StreamingManager.writeSmallDateNull(Invoice._Date, write);
            return CallErrorCode(write);
        }

        public Task<ErrorCodes> PostPartnerInvoice(PartnerInvoice Invoice, bool SendAll, string Journal)
        {
            var write = InitCall(new Guid("0C8B16FF-5AC1-4DDD-9E1B-1794A4398CFF"));
            // Uses the same target encoding as EmailPartnerInvoice, followed by the journal name.
            write.writeNum(SendAll ? 0 : Invoice._Pid);
            StreamingManager.writeSmallDateNull(Invoice._Date, write);
            write.write(Journal);
            return CallErrorCode(write);
        }
    }
}
