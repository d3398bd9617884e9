using System;
#if !SILVERLIGHT
using ZenmeTor.Service;
#endif
using Torlatec.DataModel;
using Torlatec.Common;

namespace Melleza.API.Admin
{
    /// <summary>
    /// Entity for Queued procedure/task. <br/>
    /// API read: GetJobQueueInfo <br/>
    /// API save: SetHoldState <br/>
    /// </summary>
    public class JobInfo : TorlatecStreamableEntity
    {
        public int _JobId;
        public int _CompanyId;
        public int _Uid;
        public int numberOfErrors;
        public JobState _State;
        public bool onHold;
        /// <summary>
        /// Is-job-running
        /// </summary>
        public bool running;
        public bool canrun;

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        
        public int ClassId()
        {
            return 1061;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.write(0L);
        }
        
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            _JobId =(int)StreamingManager.readNum(r);
            _CompanyId = (int) StreamingManager.readNum(r);
            _Uid = (int)StreamingManager.readNum(r);
            numberOfErrors = (int)StreamingManager.readNum(r);
            _State = (JobState)r.readByte();
            var b = r.readByte();
            canrun = (b & 4) != 0;
            if ((b & 1) != 0)
                running = true;
            else
                onHold = (b & 2) != 0;
        }

        
        public enum JobState
        {
             Created,
             Committed,
             Completed,
             Aborted
        };
    }
}
