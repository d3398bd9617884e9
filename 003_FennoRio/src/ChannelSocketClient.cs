/*
 * Wraps a native client-socket channel, either built by the library from host, port and timeout,
 * or left to the internal constructor.
 */
using PelsaTra;

namespace FennoRio
{
    public class ChannelSocketClient : IChannel
    {
        public const string CHANNEL_TYPE_VALUE = "ChannelSocketClient";

        internal ChannelSocketClient()
        {
        }

        public unsafe ChannelSocketClient(string host, int port, int timeout)
        {
            // The created native pointer goes into the inherited myChannel field, which getChannel
            // hands back.
            myChannel = PelsaTra.IChannel.Create(host, port, timeout);
        }

        public override unsafe PelsaTra.IChannel* getChannel()
        {
            return myChannel;
        }
    }
}
