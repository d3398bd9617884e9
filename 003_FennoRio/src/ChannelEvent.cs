/*
 * Wraps a string dictionary of event options, reading its "statusCode" entry as a ChannelEventType
 * and its "statusMessage" entry as the name.
 */
using System.Collections.Generic;
using PelsaTra;

namespace FennoRio
{
    public class ChannelEvent
    {
        private Dictionary<string, string> options;

        public ChannelEvent(Dictionary<string, string> options)
        {
            this.options = options;
        }
        
        public Dictionary<string, string> getOptions()
        {
            return options;
        }

        public ChannelEventType getType()
        {
            // Throws if "statusCode" is absent or not an integer. For example, "2" becomes
            // (ChannelEventType)2, and the cast does not check whether 2 is a defined member.
            return (ChannelEventType)int.Parse(options["statusCode"]);
        }

        public string getName()
        {
            // The dictionary indexer throws KeyNotFoundException when "statusMessage" is missing,
            // rather than returning null.
            return options["statusMessage"];
        }
    }
}
