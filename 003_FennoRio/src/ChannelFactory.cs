/*
 * Names the kinds of channel and the string keys used in channel settings. It also asks the native
 * library for its channel names and returns them as a managed string list. Socket, SSL and serial
 * settings share one key set.
 */
using PelsaTra;
using System.Collections.Generic;

namespace FennoRio
{
    public class ChannelFactory
    {
        public enum ChannelType
        {
            CHANNEL_CLIENT_SOCKET,
            CHANNEL_CLIENT_SOCKET_SSL,
            CHANNEL_COMPORT,
            /// <summary>
            /// COUNT_CHANNEL_TYPE is not a channel kind: as the last member its value, 3, equals
            /// the number of members above it.
            /// </summary>
            COUNT_CHANNEL_TYPE
        }
        public const string KEY_CHANNEL = "channel";
        public const string KEY_HOST = "host";
        public const string KEY_IP = "ip";
        public const string KEY_PORT = "port";
        public const string KEY_TIMEOUT = "timeout";
        public const string KEY_CIPHERS = "ciphers";
        public const string KEY_PROTOCOLS = "protocols";
        public const string KEY_KEYSTORE = "keystore";
        public const string KEY_PASSWORD = "password";
        /// <summary>
        /// The certificate-authority key's text is "truststore", not "ca".
        /// </summary>
        public const string KEY_CA = "truststore";
        public const string KEY_COMPORT = "comport";
        public const string KEY_BAUD_RATE = "baudrate";
        public const string KEY_DATA_BITS = "databits";
        public const string KEY_STOP_BITS = "stopbits";
        public const string KEY_PARITY = "parity";
        public const string KEY_FLOW_CONTROL = "flowcontrol";
        public static unsafe List<string> getChannelList()
        {
            // NativeMethods.ToStringList turns the native result into a List<string>, so each call
            // builds a new list.
            return NativeMethods.ToStringList(NativeMethods.ChannelFactoryGetChannelList());
        }
    }
}
