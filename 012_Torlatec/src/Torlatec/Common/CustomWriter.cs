using System;
using System.Collections.Generic;
using System.Linq;

namespace Torlatec.Common
{
    /// <summary>
    /// Writes records in the layout CustomReader reads (see there).
    /// </summary>
    public class CustomWriter : CustomReader
    {
        public CustomWriter() { }

        public void writeMoney(double val) { StreamingManager.writeMoney(val, this); }
        public void writeMoney(double? val) { StreamingManager.writeMoney(val.GetValueOrDefault(), this); }
        public void writeSmallDate(DateTime d) { StreamingManager.writeSmallDateNull(d, this); }
        public void writeSmallDate(DateTime? d) { StreamingManager.writeSmallDateNull(d, this); }
        public void writeSmallDateTime(DateTime d) { StreamingManager.writeSmallDateTime(d, this); }
        public void writeSmallDateTime(DateTime? d) { StreamingManager.writeSmallDateTime(d, this); }
        public void writeDouble(double val) { StreamingManager.writeDouble(val, this); }
        public void writeShortId(short val) { StreamingManager.writeShortId(val, this); }
        public void writeBytes(byte[] b) { StreamingManager.writeBytes(b, this); }
        public void writeBytes(Unistream b) { StreamingManager.writeBytes(b, this); }

        public void ToStream(TorlatecStreamableEntity rec)
        {
            if (rec == null)
            {
                writeByte0();
                return;
            }
            int version = rec.Version(ClientAPIVersion);
            writeNum(rec.ClassId());
            writeNum(version);
            rec.saveFields(this, version);
        }

        /// <summary>
        /// Writes a list and gives the number of records written; null entries are left out.
        /// MixedTypes writes the class id and version before every record, otherwise only before
        /// the first. Records that all share one class are written as one class either way, so the
        /// reader gives them back in an array of their class (StreamingManager.Clone).
        /// </summary>
        public int ToStream(IEnumerable<TorlatecStreamableEntity> lst, bool MixedTypes = false)
        {
            if (MixedTypes && lst != null)
                MixedTypes = lst.Where(rec => rec != null).Select(rec => rec.GetType()).Distinct().Skip(1).Any();
            int start = PrepareListStreaming();
            writeByte(MixedTypes ? (byte)1 : (byte)0);
            int count = 0;
            if (lst != null)
                foreach (var rec in lst)
                {
                    if (rec == null)
                        continue;
                    int version = rec.Version(ClientAPIVersion);
                    if (count == 0 || MixedTypes)
                    {
                        writeNum(rec.ClassId());
                        writeNum(version);
                    }
                    rec.saveFields(this, version);
                    count++;
                }
            EndListStreaming(start, count, true);
            return count;
        }

        /// <summary>
        /// Reserves the uint32 count of a list and gives its position for EndListStreaming.
        /// </summary>
        public int PrepareListStreaming()
        {
            int start = position;
            write(0u);
            return start;
        }

        /// <summary>
        /// Writes the trailing byte (ok) and puts count into the place PrepareListStreaming kept.
        /// </summary>
        public void EndListStreaming(long start, int count, bool ok)
        {
            write(ok);
            int end = position;
            SetPosition((int)start);
            write((uint)count);
            SetPosition(end);
        }
    }
}
