/*
 * Exposes the native channel pointer kept in the inherited myChannel field through getChannel,
 * under the type tag "ChannelComPort".
 */
using PelsaTra;

namespace FennoRio
{
    public class ChannelComPort : IChannel
    {
        public const string CHANNEL_TYPE_VALUE = "ChannelComPort";

        internal ChannelComPort()
        {
        }

        public override unsafe PelsaTra.IChannel* getChannel()
        {
            return myChannel;
        }
    }
}
