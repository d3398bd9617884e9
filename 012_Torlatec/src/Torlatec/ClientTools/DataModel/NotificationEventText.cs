/*
 * Static label properties for Data, Reference and Level, each fetched through Localization.lookup
 * on every read, for use as a Display attribute ResourceType.
 */
using Torlatec.DataModel;
using Torlatec.Common;
using System.ComponentModel.DataAnnotations;

namespace  Torlatec.ClientTools.DataModel
{
    public class NotificationEventText
    {
        public static string Data { get { return Torlatec.ClientTools.Localization.lookup("Data"); } }
        public static string Reference { get { return Torlatec.ClientTools.Localization.lookup("Reference"); } }
        public static string Level { get { return Torlatec.ClientTools.Localization.lookup("Level"); } }
    }
}
