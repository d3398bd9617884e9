using System.Collections.Generic;

namespace FennoRio
{
    public delegate void StatusUpdateHandler(StatusUpdate statusUpdate);

    public delegate void ResponseUpdateHandler(Response response);

    public delegate void ChannelStatusListener(ChannelEvent channelEvent);

    /// <summary>A channel event's "statusCode"; 3 is the lost connection that PlanetPay reports.</summary>
    public enum ChannelEventType
    {
        CONNECTED = 1,
        DISCONNECTED = 3
    }

    public enum ErrorType
    {
        None,
        NotConnected
    }

    /// <summary>The key/value options of a terminal message, as read from a StatusUpdate.</summary>
    public class Options
    {
        private readonly Dictionary<string, string> options;

        public Options(Dictionary<string, string> options)
        {
            this.options = options;
        }

        public static implicit operator Options(Dictionary<string, string> options) => new Options(options);

        public bool TryGetValue(string key, out string value) => options.TryGetValue(key, out value);
    }
}
