/*
 * Carries statistics for one job queue as a streamable entity with class ID 1060 and version 3.
 * loadFields reads the counters in a fixed wire order. saveFields writes a zero number and two
 * zero bytes, none of them taken from the instance fields.
 */
using Torlatec.Common;
using Torlatec.DataModel;
using System;
using System.Threading.Tasks;

namespace Melleza.API.Admin
{
    public class JobQueueInfo : TorlatecStreamableEntity
    {
        public string _Name;
        public int _JobsCompleted;
        public int _JobsCreated;
        public int _JobsAborted;
        public int _JobsWaiting;
        public int _MsSpend;
        public int _TotalCount;

        public int _nRunning;
        public int _CompanyRunning;
        public int _JobId;
        public TaskStatus _TaskStatus;

        public DateTime _LastRun;

        public int Version(int ClientAPIVersion) { return 3; }
        public int ClassId() { return 1060; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // The last of the three writes is marked as the task status slot, matching the single
            // status byte loadFields reads at the end.
            w.write(0L);
            w.writeByte0();
            w.writeByte0(); // _TaskStatus
        }

        /// <summary>
        /// Fields are read in wire order, which differs from declaration order, so any change must
        /// match the order the data was written in. The job ID and running count follow only when
        /// the company value is not -1. For example, with _CompanyRunning -1 the next value read is
        /// the status byte, and _JobId and _nRunning keep whatever they held before.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            _Name = r.readString();
            _JobsCompleted = (int)StreamingManager.readNum(r);
            _JobsAborted = (int)StreamingManager.readNum(r);
            _MsSpend = (int)StreamingManager.readNum(r);
            _TotalCount = (int)StreamingManager.readNum(r);
            _JobsCreated = (int)r.readNum();
            _LastRun = StreamingManager.readSmallDateTime(r);
            _JobsWaiting = (int)StreamingManager.readNum(r);
            _CompanyRunning = (int)StreamingManager.readNum(r);
            if (_CompanyRunning != -1)
            {
                _JobId = (int)StreamingManager.readNum(r);
                _nRunning = (int)StreamingManager.readNum(r);
            }
            // The status is one byte, cast directly to the TaskStatus enum value with that number.
            _TaskStatus = (TaskStatus)r.readByte();
        }
    }
}
