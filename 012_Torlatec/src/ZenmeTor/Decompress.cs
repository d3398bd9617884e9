/*
 * Holds one process-wide decompressor. Each subclass instance registers itself in the static
 * Manager when constructed. run then feeds a buffer through it and returns the output ready for
 * reading.
 */
using Torlatec.Common;

namespace ZenmeTor
{
    public abstract class Decompress
    {
        static Decompress Manager;

        public abstract void DeCompressStream(global::System.IO.Stream outStream, global::System.IO.Stream inStream);

        public static bool Implemented { get { return Manager != null; } }

        protected Decompress()
        {
            // Each construction replaces Manager, so the most recently created instance is the one
            // run uses.
            Decompress.Manager = this;
        }

        public static StreamingManagerReuse run(byte[] buf, int CompanyId)
        {
            var inStream = StreamingManagerReuse.Create(CompanyId, 0, buf);
            // Output is sized at four times the input, for example 4000 for 1000 bytes.
            // SizeUnlimited lets it grow past that.
            var outStream = StreamingManagerReuse.Create(CompanyId, buf.Length * 4);
            outStream.SizeUnlimited = true;
            Manager.DeCompressStream(outStream, inStream);
            inStream.Release();
            outStream.SwapFromWriteToRead();
            return outStream;
        }
    }
}
