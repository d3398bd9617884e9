/*
 * Shows export log rows read-only: who exported, the raw HTTP request and response texts, the
 * covered date and version, a status and a local time. The status enum is turned into fixed
 * display text, and the stored time is converted to local time on each read.
 */
using System;
using Torlatec.DataModel;
using Torlatec.Common;
using System.ComponentModel.DataAnnotations;

namespace Torlatec.ClientTools.DataModel
{
    public class DatevLogClient : DatevLog
    {
        [Display(Name = "ExportedBy", ResourceType = typeof(GLTransExportedClientText))]
        public int Uid
        {
            get { return _Uid; }
        }

        [Display(Name = "UserName", ResourceType = typeof(CompanyLogClientText))]
        public string UserName
        {
            get { return _UserName; }
        }

        /// <summary>
        /// Without a ResourceType, this label and the other HTTP labels show their literal text and
        /// are not translated.
        /// </summary>
        [Display(Name = "HTTP Body")]
        public string HTTPBody
        {
            get { return _HTTPBody; }
        }

        [Display(Name = "HTTP Header")]
        public string HTTPHeader
        {
            get { return _HTTPHeader; }
        }

        [Display(Name = "HTTP RESPONSE Body")]
        public string HTTPRESPONSEBody
        {
            get { return _HTTPRESPONSEBody; }
        }

        [Display(Name = "HTTP Conn Method")]
        public string HTTPConnMethod
        {
            get { return _HTTPConnMethod; }
        }

        /// <summary>
        /// ToDate and SuppVersion both carry Key, so a row is identified by the pair of values.
        /// </summary>
        [Display(Name = "ToDate", ResourceType = typeof(GLTransExportedClientText))]
        [Key]
        public DateTime ToDate
        {
            get { return _ToDate; }
        }

        [Display(Name = "SuppVersion", ResourceType = typeof(GLTransExportedClientText))]
        [Key]
        public int SuppVersion
        {
            get { return _SuppVersion; }
        }

        [Display(Name = "HTTP RESPONSE Code")]
        public string HTTPRESPONSECode
        {
            get 
            {
                // Each listed status maps to fixed English text. Any value not listed, including a
                // value added to DatevLogStatus later, shows as "Error".
                switch (_HTTPRESPONSECode)
                {
                    case DatevLogStatus.None: return "None";
                    case DatevLogStatus.Success200: return "200 Succeeded";
                    case DatevLogStatus.Processed202: return "202 Processed";
                    case DatevLogStatus.IncorrectInput401: return "401 Failed";
                    case DatevLogStatus.BadRequest400: return "400 WrongUuidFormatFault";
                    case DatevLogStatus.SysConflict409: return "409 KeyConflictFault";
                    case DatevLogStatus.NotFound500: return "500 NotFound";
                    default: return "Error";
                }
            }
        }

        [Display(Name = "Time", ResourceType = typeof(CompanyLogClientText))]
        public DateTime LogTime { get { return _Time.ToLocalTime(); } }
    }
}
