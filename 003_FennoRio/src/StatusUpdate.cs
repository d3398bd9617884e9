/*
 * Holds a string dictionary of status options and returns the same instance. VALUE_TYPE is a
 * public static field that is not const or readonly, so any code can reassign it.
 */
using System.Collections.Generic;

namespace FennoRio
{
    public class StatusUpdate
    {
        public static string VALUE_TYPE = "EftTerminalStatus";

        private Dictionary<string, string> options;

        public StatusUpdate(Dictionary<string, string> options)
        {
            this.options = options;
        }
        
        public Dictionary<string, string> getOptions()
        {
            return options;
        }
    }
}
