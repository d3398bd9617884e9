#if !SILVERLIGHT
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.Common.Utility;
using System;
using Newtonsoft.Json;

namespace Torlatec.ClientTools.DataModel
{
    public class EmployeeRegistrationLineClientText
    {
        public static string CompanyAddress { get { return Torlatec.ClientTools.Localization.lookup("CompanyAddress"); } }
        public static string Activity { get { return Torlatec.ClientTools.Localization.lookup("Activity"); } }
        public static string Type { get { return Torlatec.ClientTools.Localization.lookup("Type"); } }
        public static string FromWork { get { return Torlatec.ClientTools.Localization.lookup("FromWork"); } }
        public static string ToWork { get { return Torlatec.ClientTools.Localization.lookup("ToWork"); } }
        public static string FromHome { get { return Torlatec.ClientTools.Localization.lookup("FromHome"); } }
        public static string ToHome { get { return Torlatec.ClientTools.Localization.lookup("ToHome"); } }
        public static string WorkingHours { get { return Torlatec.ClientTools.Localization.lookup("WorkingTime"); } }
        public static string ApprovedEmp { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Torlatec.ClientTools.Localization.lookup("Approved"), Torlatec.ClientTools.Localization.lookup("Employee")); } }
        public static string ApprovedAdm { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Torlatec.ClientTools.Localization.lookup("Approved"), Torlatec.ClientTools.Localization.lookup("Administrator")); } }
    }
}
#endif
