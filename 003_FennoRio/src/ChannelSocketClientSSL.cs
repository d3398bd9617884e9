/*
 * Exposes a native channel pointer tagged "ChannelSocketClientSSL"; its one constructor is
 * internal, so instances come only from this assembly.
 */
using PelsaTra;

namespace FennoRio
{
    public class ChannelSocketClientSSL : IChannel
    {
        public const string CHANNEL_TYPE_VALUE = "ChannelSocketClientSSL";

        internal ChannelSocketClientSSL()
        {
        }

        public override unsafe PelsaTra.IChannel* getChannel()
        {
            return myChannel;
        }
    }
}
