/*
 * Static bridges from the managed wrappers to the native terminal library. They list the channel
 * and datalink types it offers, start, stop and query a communication context, and set
 * auto-reconnect and the message timeout on an Integra.
 */
using System;
using System.Collections.Generic;

namespace FennoRio
{
    /// <summary>
    /// The calls into the native terminal library that the wrappers make, each passing its
    /// arguments straight through.
    /// </summary>
    internal static unsafe class NativeMethods
    {
        internal static string[] ChannelFactoryGetChannelList() => PelsaTra.ChannelFactory.GetChannelList();
        internal static string[] DatalinkFactoryGetDatalinkList() => PelsaTra.DatalinkFactory.GetDatalinkList();
        /// <summary>
        /// Copies a name array from the factory lists into a List.
        /// </summary>
        internal static List<string> ToStringList(string[] names) => new List<string>(names);

        /// <summary>
        /// The IntPtr is cast back to a native CommunicationContext pointer, so it must point to a
        /// context that has not been released.
        /// </summary>
        internal static void StartCommunicationContext(IntPtr context) => PelsaTra.CommunicationContext.Start((PelsaTra.CommunicationContext*)context);
        internal static void StopCommunicationContext(IntPtr context) => PelsaTra.CommunicationContext.Stop((PelsaTra.CommunicationContext*)context);
        internal static bool IsCommunicationContextConnected(IntPtr context) => PelsaTra.CommunicationContext.IsConnected((PelsaTra.CommunicationContext*)context);

        internal static void AutoReconnectSetEnabled(PelsaTra.Integra* integra, bool enable) => PelsaTra.Integra.AutoReconnectSetEnabled(integra, enable);
        internal static bool AutoReconnectIsEnabled(PelsaTra.Integra* integra) => PelsaTra.Integra.AutoReconnectIsEnabled(integra);
        /// <summary>
        /// The timeout is in milliseconds.
        /// </summary>
        internal static void MessageTimeoutSet(PelsaTra.Integra* integra, int milliseconds) => PelsaTra.Integra.MessageTimeoutSet(integra, milliseconds);
        internal static int MessageTimeoutGet(PelsaTra.Integra* integra) => PelsaTra.Integra.MessageTimeoutGet(integra);
    }
}
