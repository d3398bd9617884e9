/*
 * Static properties returning localized labels for "eDeliveryTag" and "Version", referenced as
 * DisplayAttribute resource types.
 */
using System;

namespace Torlatec.ClientTools.DataModel
{
    public class eDeliveryMappingText
    {
        public static string eDeliveryTag
        {
            get { return Localization.lookup("eDeliveryTag"); }
        }

        public static string Version
        {
            get { return Localization.lookup("Version"); }
        }
    }
}
