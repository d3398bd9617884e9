/*
 * Managed wrappers that own native objects: channels, datalinks, protocols, requests,
 * communication contexts, the Integra session and the logger. Each creates its native pointer in
 * its constructor and frees it in a Release method with Heap.Delete. The pointer is then set to
 * null, so a second release does nothing. GC.KeepAlive after each native call keeps the wrapper
 * reachable until that call has returned. A context holds its channel and datalink wrappers, and
 * an Integra holds its context, so lower layers stay referenced while upper ones use them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using PelsaTra;

namespace FennoRio
{
    public abstract unsafe partial class IChannel
    {
        private void ReleaseChannel()
        {
            if (myChannel != null) { Heap.Delete(myChannel); myChannel = null; }
            GC.KeepAlive(this);
        }
    }

    public abstract unsafe partial class IDatalink
    {
        private void ReleaseDatalink()
        {
            if (myDatalink != null) { Heap.Delete(myDatalink); myDatalink = null; }
            GC.KeepAlive(this);
        }
    }

    public unsafe partial class IProtocol
    {
        private void ReleaseProtocol()
        {
            if (myProtocol != null) { Heap.Delete(myProtocol); myProtocol = null; }
            GC.KeepAlive(this);
        }
    }

    public abstract unsafe partial class IRequest
    {
        /// <summary>
        /// One set for the process, shared by every request and filled on the first validateOptions
        /// call.
        /// </summary>
        private static HashSet<string> tags;
        private Dictionary<string, string> options;

        /// <summary>
        /// The options are kept for validateOptions. The native request is built from the same
        /// dictionary and the type name, which each subclass passes as its own class name.
        /// </summary>
        protected IRequest(string type, Dictionary<string, string> options) : this()
        {
            this.options = options;
            myRequest = PelsaTra.IRequest.Create(type, options);
        }

        /// <summary>True when every key of the options is one of the TAG_ names above.</summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool validateOptions()
        {
            // Reflection collects the constant value of every public literal field named TAG_…, so
            // a new TAG_ constant widens the allowed keys. An empty options dictionary passes, as
            // All over no keys is true.
            tags ??= typeof(IRequest).GetFields().Where(f => f.IsLiteral && f.Name.StartsWith("TAG_")).Select(f => (string)f.GetRawConstantValue()).ToHashSet();
            return options.Keys.All(tags.Contains);
        }

        private void ReleaseRequest()
        {
            if (myRequest != null) { Heap.Delete(myRequest); myRequest = null; }
            GC.KeepAlive(this);
        }
    }

    public unsafe partial class CommunicationContext
    {
        /// <summary>
        /// Holding both wrappers keeps the objects that own the native channel and datalink
        /// referenced for as long as the context is.
        /// </summary>
        public CommunicationContext(IChannel channel, IDatalink datalink)
        {
            myChannel = channel;
            myDatalink = datalink;
            myCommunicationContext = PelsaTra.CommunicationContext.Create(channel.getChannel(), datalink.getDatalink());
        }

        private void ReleaseCommunicationContext()
        {
            if (myCommunicationContext != null) { Heap.Delete(myCommunicationContext); myCommunicationContext = null; }
            GC.KeepAlive(this);
        }
    }

    public partial class Integra
    {
        /// <summary>
        /// The terminal's status updates, responses and channel events reach the handler fields
        /// as they stand when each arrives.
        /// </summary>
        public unsafe Integra(CommunicationContext context)
        {
            myContext = context;
            // With a handler field null, ?.Invoke skips the call, and the StatusUpdate, Response
            // or ChannelEvent wrapper is not even created.
            myReceiver = IntegraUpdateReceiver.Create(o => statusUpdateHandler?.Invoke(new StatusUpdate(o)),
                o => responseUpdateHandler?.Invoke(new Response(o)), o => channelStatusListener?.Invoke(new ChannelEvent(o)));
            myIntegra = PelsaTra.Integra.Create(context.getCommunicationContext(), myReceiver);
        }

        public unsafe ErrorType sendRequest(IRequest request, out int requestId)
        {
            // The native code is cast straight to ErrorType: 0 is None, 1 NotConnected. The
            // request id comes back through the out parameter.
            ErrorType result = (ErrorType)PelsaTra.Integra.SendRequest(myIntegra, request.getRequest(), out requestId);
            System.GC.KeepAlive(this);
            return result;
        }

        private unsafe void ReleaseNative()
        {
            // Freed in reverse order of creation: the Integra, which was created with the
            // receiver, goes before it.
            if (myIntegra != null) { Heap.Delete(myIntegra); myIntegra = null; }
            if (myReceiver != null) { Heap.Delete(myReceiver); myReceiver = null; }
            System.GC.KeepAlive(this);
        }
    }

    public unsafe partial class Logger
    {
        public void fatal(string szMessage, int nId) { log(0, szMessage, nId); }
        public void error(string szMessage, int nId) { log(1, szMessage, nId); }
        public void warn(string szMessage, int nId) { log(2, szMessage, nId); }
        public void info(string szMessage, int nId) { log(3, szMessage, nId); }
        public void debug(string szMessage, int nId) { log(4, szMessage, nId); }
        public void trace(string szMessage, int nId) { log(5, szMessage, nId); }

        /// <summary>
        /// Levels run from 0 for fatal to 5 for trace, as the six methods above pass them.
        /// </summary>
        private void log(int level, string szMessage, int nId)
        {
            PelsaTra.Logger.Log(myLogger, level, szMessage, nId);
            GC.KeepAlive(this);
        }
    }
}
