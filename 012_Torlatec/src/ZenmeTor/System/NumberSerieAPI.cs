using System;
using Torlatec.DataModel;
using Torlatec.Common;
using System.Threading.Tasks;
using Torlatec.ClientTools;

namespace ZenmeTor.System
{
    public class NumberSerieAPI : ZenmeTor.Service.BaseAPI
    {
        static readonly Guid NumberSerieGetNextNumberId = new Guid(256382560, (short)(-13338), (short)18461, (byte)137, (byte)141, (byte)106, (byte)50, (byte)205, (byte)74, (byte)1, (byte)112);
        static readonly Guid NumberSerieCancelNewNumberId = new Guid(1143382032, (short)18712, (short)20263, (byte)142, (byte)71, (byte)148, (byte)232, (byte)197, (byte)236, (byte)65, (byte)229);

        public NumberSerieAPI(ZenmeTor.Service.Session session, Company CompanyEntity) : base(session, CompanyEntity)
        { }

        public NumberSerieAPI(ZenmeTor.Service.BaseAPI api) : base(api)
        { }
        /// <summary>
        /// Call this function to receive next number in number series
        /// </summary>
        /// <param name="Serie">Series</param>
        public Task<long> GetNewNumber(string Serie)
        {
            var rq = InitCall(NumberSerieGetNextNumberId);
            rq.write(Serie);
            // The first zero byte means take a number rather than only look at one. The second
            // zero byte is the increment, sent as 0 here.
            rq.writeByte0();
            rq.writeByte0();
            return CallLong(rq);
        }

        /// <summary>
        /// Call this function to receive next number in number series
        /// </summary>
        /// <param name="Serie">Series</param>
        public Task<long> GetNewNumber(string Serie, int Increment)
        {
            var rq = InitCall(NumberSerieGetNextNumberId);
            rq.write(Serie);
            rq.writeByte0();
            // Increment is written with writeNum in the place where the plain overload sends a
            // zero byte.
            rq.writeNum(Increment);
            return CallLong(rq);
        }

        /// <summary>
        /// Call this function to receive even the next number in number series
        /// </summary>
        /// <param name="Serie">Series</param>
        public Task<long> ViewNextNumber(string Serie)
        {
            var rq = InitCall(NumberSerieGetNextNumberId);
            rq.write(Serie);
            // A first byte of 1 means view only: the next number is shown without being used up.
            rq.write((byte)1);
            rq.writeByte0();
            return CallLong(rq);
        }


        /// <summary>
        /// Call to set/change value of number series. 
        /// </summary>
        /// <param name="Serie">Serie value</param>
        /// <param name="Number">Value to be set</param>
        public Task SetNumber(string Serie,int Number)
        {
            // SetNumber and CancelNumber share one server call; the last flag picks between
            // setting the series value and cancelling an issued number.
            return cancel(Serie, Number, true);
        }


        /// <summary>
        /// Call to cancel an issed number in a number series
        /// </summary>
        /// <param name="Serie">Series</param>
        /// <param name="Number">Number to cancel</param>
        public Task CancelNumber(string Serie, int Number)
        {
            return cancel(Serie, Number, false);
        }

        Task cancel(string Serie, int Number, bool setNewVal)
        {
            var rq = InitCall(NumberSerieCancelNewNumberId);
            rq.write(Serie);
            rq.writeNum(Number);
            rq.write(setNewVal);
            // The call has no reply, so a failed send or connection faults the returned task; the
            // server sends back no error code.
            return CallVoid(rq);
        }
    }
}
