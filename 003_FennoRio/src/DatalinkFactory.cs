/*
 * Names the datalink framings and the string keys for datalink settings, and asks the native
 * library for its datalink names as managed strings.
 */
using PelsaTra;
using System.Collections.Generic;

namespace FennoRio
{
    public class DatalinkFactory
    {
        public enum DatalinkType
        {
            DATALINK,
            DATALINK_STX_ETX_ACK_LRC,
            DATALINK_STX_ETX_CRC_SEND_ACK,
            DATALINK_STX_ETX_CRC_SEND_ACK_SEQCOUNTER,
            /// <summary>
            /// COUNT_DATALINK_TYPE is not a framing: its value, 4, counts the members above it.
            /// </summary>
            COUNT_DATALINK_TYPE
        }
        public const string KEY_DATALINK = "datalink";
        public const string KEY_ACK_TIMEOUT = "acktimeout";
        public const string KEY_ACK_MAX_RETRIES = "ackmaxretries";
        public const string KEY_KEEP_ALIVE_INTERVAL = "keepalive";
        public const string KEY_DUPLICATE_CHECK = "duplicatecheck";
        public const string KEY_MASK_NON_ASCII = "masknonascii";
        public const string KEY_SYN_BYTES = "synbytes";
        public static unsafe List<string> getDatalinkList()
        {
            // ToStringList converts the native result, so each call returns a new List<string>.
            return NativeMethods.ToStringList( NativeMethods.DatalinkFactoryGetDatalinkList());
        }
    }
}
