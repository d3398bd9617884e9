// Stands in for the vendor's native terminal library PelsaTra (absent): the native objects FennoRio
// holds pointers to, and the calls its wrappers make on them.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace PelsaTra
{
    /// <summary>
    /// Each native object is one cell of unmanaged memory holding a handle to the managed object
    /// that does its work, so FennoRio can keep a plain pointer to it.
    /// </summary>
    public static unsafe class Heap
    {
        internal static T* New<T>(object o) where T : unmanaged
        {
            IntPtr* p = (IntPtr*)NativeMemory.Alloc((nuint)sizeof(IntPtr));
            *p = GCHandle.ToIntPtr(GCHandle.Alloc(o));
            return (T*)p;
        }

        internal static T Of<T>(void* p) => (T)GCHandle.FromIntPtr(*(IntPtr*)p).Target;

        internal static void Destroy(void* p)
        {
            if (*(IntPtr*)p != IntPtr.Zero) { GCHandle.FromIntPtr(*(IntPtr*)p).Free(); *(IntPtr*)p = IntPtr.Zero; }
        }

        public static void Delete(void* p) { Destroy(p); NativeMemory.Free(p); }
    }

    public static class ChannelFactory
    {
        public static string[] GetChannelList() => new[] { "ChannelSocketClient" };
    }

    public static class DatalinkFactory
    {
        public static string[] GetDatalinkList() => new[] { "Datalink", "DatalinkStxEtxCrcSendAckSeqCounter" };
    }

    /// <summary>A channel to a terminal; the terminal is known by its address.</summary>
    public struct IChannel
    {
        public static unsafe IChannel* Create(string host, int port, int timeout) => Heap.New<IChannel>($"{host}:{port}");
    }

    public struct IDatalink
    {
        public static unsafe IDatalink* Create(string type) => Heap.New<IDatalink>(type);
    }

    public struct IProtocol { }

    public struct IRequest
    {
        internal record Data(string Type, Dictionary<string, string> Options);

        public static unsafe IRequest* Create(string type, Dictionary<string, string> options) =>
            Heap.New<IRequest>(new Data(type, new Dictionary<string, string>(options)));
    }

    public struct IntegraUpdateReceiver
    {
        internal record Data(Action<Dictionary<string, string>> Status, Action<Dictionary<string, string>> Response, Action<Dictionary<string, string>> Channel);

        public static unsafe IntegraUpdateReceiver* Create(Action<Dictionary<string, string>> status, Action<Dictionary<string, string>> response, Action<Dictionary<string, string>> channel) =>
            Heap.New<IntegraUpdateReceiver>(new Data(status, response, channel));
    }

    public struct CommunicationContext
    {
        internal class Data
        {
            public string Address;
            public volatile bool Connected;
            public readonly List<IntegraUpdateReceiver.Data> Receivers = new();
        }

        public static unsafe CommunicationContext* Create(IChannel* channel, IDatalink* datalink) =>
            Heap.New<CommunicationContext>(new Data { Address = Heap.Of<string>(channel) });

        public static unsafe void Start(CommunicationContext* c) => Start(Heap.Of<Data>(c));

        internal static void Start(Data c)
        {
            if (c.Connected) return;
            c.Connected = true;
            foreach (var r in c.Receivers.ToArray())
                r.Channel(new Dictionary<string, string> { ["statusCode"] = "1", ["statusMessage"] = "Connected" });
        }

        public static unsafe void Stop(CommunicationContext* c) => Heap.Of<Data>(c).Connected = false;

        public static unsafe bool IsConnected(CommunicationContext* c) => Heap.Of<Data>(c).Connected;
    }

    public struct Integra
    {
        internal class Data
        {
            public CommunicationContext.Data Context;
            public IntegraUpdateReceiver.Data Receiver;
            public bool AutoReconnect = true;
            public int MessageTimeout;
        }

        private static int lastId;

        public static unsafe Integra* Create(CommunicationContext* context, IntegraUpdateReceiver* receiver)
        {
            var d = new Data { Context = Heap.Of<CommunicationContext.Data>(context), Receiver = Heap.Of<IntegraUpdateReceiver.Data>(receiver) };
            d.Context.Receivers.Add(d.Receiver);
            return Heap.New<Integra>(d);
        }

        public static unsafe bool AutoReconnectIsEnabled(Integra* i) => Heap.Of<Data>(i).AutoReconnect;
        public static unsafe void AutoReconnectSetEnabled(Integra* i, bool enable) => Heap.Of<Data>(i).AutoReconnect = enable;
        public static unsafe int MessageTimeoutGet(Integra* i) => Heap.Of<Data>(i).MessageTimeout;
        public static unsafe void MessageTimeoutSet(Integra* i, int ms) => Heap.Of<Data>(i).MessageTimeout = ms;

        /// <summary>
        /// Sends the request to the terminal and returns 0, or 1 when the context is down and may
        /// not reconnect. The terminal's updates and response come later, on another thread.
        /// </summary>
        public static unsafe int SendRequest(Integra* i, IRequest* request, out int id)
        {
            var d = Heap.Of<Data>(i);
            var r = Heap.Of<IRequest.Data>(request);
            id = Interlocked.Increment(ref lastId);
            if (!d.Context.Connected)
            {
                if (!d.AutoReconnect) return 1;
                CommunicationContext.Start(d.Context);
            }
            int n = id;
            Task.Run(() => Terminal.Serve(d.Context, d.Receiver, r, n));
            return 0;
        }
    }

    public struct Logger
    {
        /// <summary>Levels 0 (fatal) to 5 (trace); those up to this one are written.</summary>
        public static int Level = 3;

        public static bool IsFatalEnabled() => Level >= 0;
        public static bool IsErrorEnabled() => Level >= 1;
        public static bool IsWarnEnabled() => Level >= 2;
        public static bool IsInfoEnabled() => Level >= 3;
        public static bool IsDebugEnabled() => Level >= 4;
        public static bool IsTraceEnabled() => Level >= 5;

        public static unsafe void Log(Logger* logger, int level, string message, int id)
        {
            if (level <= Level) Console.Error.WriteLine(id < 0 ? $"[{level}] {message}" : $"[{level}] {id}: {message}");
        }

        public static unsafe void DestroyLogger(Logger* logger) => Heap.Destroy(logger);

        public static unsafe void Delete(void* p, uint size) => NativeMemory.Free(p);
    }
}
