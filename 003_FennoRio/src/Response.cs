/*
 * Holds a string dictionary of response options. getOptions returns that same dictionary instance,
 * so changes made by either holder are visible to the other.
 */
using System.Collections.Generic;

namespace FennoRio
{
    public class Response
    {
        private Dictionary<string, string> options;

        public Response(Dictionary<string, string> options)
        {
            this.options = options;
        }
        
        public Dictionary<string, string> getOptions()
        {
            return options;
        }
    }
}
