/*
 * Holds one error record (code, message, the function and property it arose in, a line number and
 * a time) and writes it to or reads it from a stream. saveFields and loadFields handle the same
 * fields in the same order: code, line, message, function, property, time. ErrorId and Next are
 * not part of that stream.
 */
using System;

namespace Torlatec.Common
{
    public class StandardError : TorlatecStreamableEntity
    {
        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId()
        {
            return 125;
        }
        public string message;
        public ErrorCodes error;
        public string inFunction;
        public string inProperty;
        public int LineNo;
        public int ErrorId;
        public DateTime time;
        public StandardError Next;

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeNum((int)error, w);
            StreamingManager.writeNum(LineNo, w);
            StreamingManager.writeString(message, w);
            w.write(inFunction);
            w.write(inProperty);

            StreamingManager.writeSmallDateTime(time, w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only layout version 1 is accepted, the value Version returns; any other saved
            // version throws.
            if (SavedWithVersion != 1)
                throw new VersionException(this, SavedWithVersion);

            error = (ErrorCodes)r.readNum();
            LineNo = (int)r.readNum();
            message = r.readString();
            inFunction = r.readString();
            inProperty = r.readString();

            time = StreamingManager.readSmallDateTime(r);
        }
    }
}
