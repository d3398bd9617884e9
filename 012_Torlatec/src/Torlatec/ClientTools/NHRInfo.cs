/*
 * Holds plain public fields with no behaviour: status text, flags, endpoint details, and a GLNList
 * whose NHRGLN entries each repeat the endpoint fields along with an Id and a Name.
 */
using System.Collections.Generic;

namespace Torlatec.ClientTools
{
    public class NHRInfo
    {
        public string GLNNew;
        public string StatusInfo;

        public string EndPointURL;
        public string EndPointContactName;
        public string EndPointRegisterName;
        public string EndPointRegisterCVR;

        public bool NotRegistered;
        public NemhandelStatus Status;
        /// <summary>
        /// Has no initializer and starts null, so a caller must create the list before adding
        /// entries.
        /// </summary>
        public List<NHRGLN> GLNList;
        public bool Found;
    }
    public class NHRGLN
    {
        public string Id;
        public string Name;
        public string EndPointURL;
        public string EndPointContactName;
        public string EndPointRegisterName;
        public string EndPointRegisterCVR;
    }
}
