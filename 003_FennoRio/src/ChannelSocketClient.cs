using PelsaTra;

namespace FennoRio
{
    /// <summary>
    /// Plain socket channel; getChannel returns the native pointer held by the base.
    /// </summary>
    public class ChannelSocketClient : IChannel
    {
        public const string CHANNEL_TYPE_VALUE = "ChannelSocketClient";

        internal ChannelSocketClient()
        {
        }

        public override unsafe PelsaTra.IChannel* getChannel()
        {
            return myChannel;
        }
    }
}
