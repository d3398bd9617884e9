/*
 * Keeps each user's weekly work schedule (days, each with a work interval and optional pauses) as
 * a company parameter stored as a byte stream. LoadData and SaveData read and write the same
 * nested layout: a user count, then per user an id and a day count, then per day an interval and a
 * pause count followed by the pauses. Load reads the parameter once through the CRUD API and
 * returns the session user's week. Save then inserts on the first call and updates after that.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZenmeTor.DebtorCreditor;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;

namespace Torlatec.ClientTools
{
    public class WorkActivityDefaults : CompanyParameter
    {
        /// <summary>
        /// Null until LoadData or Load runs; Load treats null as not yet read.
        /// </summary>
        List<WorkWeek> Users;
        public override int TableId { get
            {
                return 129011984;
            } }
        public override int DataVersion
        {
            get
            {
                return 1;
            }
        }

        public override void LoadData(CustomReader r, int SavedWithVersion)
        {
            // Only the version 1 layout is accepted.
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);

            // Counts take one byte, so each list must stay within 255 entries for LoadData to read
            // back what SaveData wrote.
            int count = r.readByte();
            Users = new List<WorkWeek>(count);
            while (--count >= 0)
            {
                var w = new WorkWeek();
                w.Uid = (int)r.readNum();
                Users.Add(w);
                int days = r.readByte();
                w.Days = new List<WorkDay>(days);
                while (--days >= 0)
                {
                    var d = new WorkDay();
                    d.WorkInterval = new WorkInterval();
                    d.WorkInterval.Read(r);
                    w.Days.Add(d);
                    // A zero pause count leaves Pauses null, the same state SaveData writes as
                    // zero.
                    int pauses = r.readByte();
                    if (pauses > 0)
                    {
                        d.Pauses = new List<WorkInterval>(pauses);
                        while (--pauses >= 0)
                        {
                            var x = new WorkInterval();
                            x.Read(r);
                            d.Pauses.Add(x);
                        }
                    }
                }
            }
        }

        public override void SaveData(CustomWriter w)
        {
            if (Users != null)
            {
                w.writeByte((byte)Users.Count);
                foreach (var u in Users)
                {
                    w.writeNum(u.Uid);
                    // A null Days list is written as zero days and iterated as empty.
                    w.writeByte((byte)(u.Days?.Count ?? 0));
                    foreach (var d in u.Days ?? new List<WorkDay>())
                    {
                        d.WorkInterval.Write(w);
                        if (d.Pauses != null)
                        {
                            w.writeByte((byte)d.Pauses.Count);
                            foreach (var x in d.Pauses)
                                x.Write(w);
                        }
                        else
                            w.writeByte0();
                    }
                }
            }
        }

        bool loaded;
        public async Task<WorkWeek> Load(ZenmeTor.System.CrudAPI api)
        {
            if (Users == null)
            {
                // A failed read starts an empty list and leaves loaded false, so the next Save
                // inserts.
                var err = await api.Read(this);
                if (err != ErrorCodes.Succeeded)
                    Users = new List<WorkWeek>();
                else
                    loaded = true;
            }
            // A user with no entry gets a new week appended, so edits to it are kept by the next
            // Save.
            var priKey = api.session.Uid;
            foreach (var u in Users)
            {
                if (u.Uid == priKey)
                    return u;
            }
            WorkWeek w = new WorkWeek() { Uid  = priKey };
            Users.Add(w);
            return w;
        }
        public Task<ErrorCodes> Save(ZenmeTor.System.CrudAPI api)
        {
            if (loaded)
                return api.Update(this);
            // The flag is set before the insert task finishes, so any later Save calls Update.
            loaded = true;
            return api.Insert(this);
        }
    }

    public class WorkWeek
    {
        internal int Uid;
        public List<WorkDay> Days;
    }
    public class WorkDay
    {
        public WorkInterval WorkInterval;
        public List<WorkInterval> Pauses;
    }
    public class WorkInterval
    {
        public TimeSpan FromTime;
        public TimeSpan ToTime;
        /// <summary>
        /// Times are stored as whole minutes: 08:30 is written as 510 and read back as TimeSpan(0,
        /// 510, 0).
        /// </summary>
        internal void Read(CustomReader r)
        {
            FromTime = new TimeSpan(0, (int)r.readNum(), 0);
            ToTime = new TimeSpan(0, (int)r.readNum(), 0);
        }
        internal void Write(CustomWriter w)
        {
            w.writeNum(NumberConvert.ToLong(FromTime.TotalMinutes));
            w.writeNum(NumberConvert.ToLong(ToTime.TotalMinutes));
        }
    }
}
