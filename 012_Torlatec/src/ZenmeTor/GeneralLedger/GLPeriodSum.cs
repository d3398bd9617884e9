using Torlatec.Common;
using Torlatec.DataModel;
using System;
using ZenmeTor.System;

namespace ZenmeTor.GeneralLedger
{
    /// <summary>
    /// Summerized GL Transactions grouped by Account, Date and dimensions
    /// </summary>
    public class GLPeriodSum : TorlatecStreamableEntity
    {
        public double Debit, Credit;
        public DateTime Date;
        public long DimCombi;
        public int Account;
        public short Dim1;
        public short Dim2;
        public short Dim3;
        public short Dim4;
        public short Dim5;

        /// <summary>
        /// (Public) Return the serialized version. The serialized version is always the current version. Older version are used when parsing old data(Deserialize).
        ///   1 = initial version
        /// </summary>
        /// <param name="ClientAPIVersion">The version used for communication with the client</param>
        /// <returns>The serialized version</returns>
        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 117; }
        /// <summary>
        /// (Public) Serialize a header that says what version is being serialized and then serialize the fields.
        /// </summary>
        /// <param name="w">A destination stream</param>
        /// <param name="SaveVersion">The desired version</param>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                throw new VersionException(this, SavedWithVersion);
            // Records are delta-encoded: any field whose flag is clear is copied from the previous
            // record. That means the first record in a stream must set every flag.
            var prv = r.clientParm as GLPeriodSum;

            var flags = r.readByte();
            // Debit and credit are always present, without a flag.
            Debit = Streaming.readMoney(r);
            Credit = Streaming.readMoney(r);
            if ((flags & 32) != 0)
                Account = (int)r.readNum();
            else
                Account = prv.Account;
            if ((flags & 64) != 0)
                Date = Streaming.readSmallDate(r);
            else
                Date = prv.Date;
            if ((flags & 1) != 0)
                Dim1 = StreamingManager.readShortId(r);
            else
                Dim1 = prv.Dim1;
            if ((flags & 2) != 0)
                Dim2 = StreamingManager.readShortId(r);
            else
                Dim2 = prv.Dim2;
            if ((flags & 4) != 0)
                Dim3 = StreamingManager.readShortId(r);
            else
                Dim3 = prv.Dim3;
            if ((flags & 8) != 0)
                Dim4 = StreamingManager.readShortId(r);
            else
                Dim4 = prv.Dim4;
            if ((flags & 16) != 0)
                Dim5 = StreamingManager.readShortId(r);
            else
                Dim5 = prv.Dim5;

            // This record becomes the reference for the next one in the stream.
            r.clientParm = this;
        }
    }
}
