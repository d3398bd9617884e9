/*
 * Wraps System.IO.Compression.DeflateStream to turn pooled buffers and streams from
 * Torlatec.Common into raw deflate data and back. The private CompressStream overloads and the
 * internal DeCompressStream do the actual work. The public Compress and Uncompress methods create
 * a result stream, run one of those helpers and rewind the result to position 0, so the caller can
 * read it at once. Every DeflateStream is opened with leaveOpen set to true, so the streams passed
 * in stay open. Callers keep ownership of their arguments, except in CompressAndRelease, which
 * releases its argument.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Torlatec.Common;

namespace Torlatec.ClientTools
{
    public static class Compression
    {
        #region decompress stream
        /// <summary>
        /// Decompresses inStream from its current position to its end into outStream. The caller
        /// keeps using inStream afterwards, since disposing the DeflateStream leaves it open.
        /// </summary>
        internal static void DeCompressStream(Stream outStream, Stream inStream)
        {
            var dc = new DeflateStream(inStream, CompressionMode.Decompress, true);
            dc.CopyTo(outStream);
            dc.Dispose();
        }
        #endregion
        #region CompressStream
        static void CompressStream(byte[] buffer, int offset, int length, Stream zipStream)
        {
            var dc = new DeflateStream(zipStream, CompressionMode.Compress, true);
            dc.Write(buffer, offset, length);
            dc.Flush();
            // Dispose, not Flush, writes the final deflate block, so the output is incomplete
            // until this line runs. zipStream stays open because leaveOpen was true.
            dc.Dispose();
        }

        static void CompressStream(Stream From, int length, Stream zipStream)
        {
            var dc = new DeflateStream(zipStream, CompressionMode.Compress, true);
            // length only sets the copy buffer size. CopyTo rejects a size of zero, so an empty
            // source (length 0) uses a 1-byte buffer instead.
            From.CopyTo(dc, Math.Max(length, 1));
            dc.Flush();
            dc.Dispose();
        }
        #endregion

        #region Compress
        public static StreamingManagerReuse Compress(StreamingManagerReuse cs, int Offset)
        {
            // Create receives half of cs.length, for example 500 for a 1000-byte input. Only the
            // bytes from Offset to the end of cs are compressed.
            var reuse = StreamingManagerReuse.Create(0, cs.length >> 1);
            CompressStream(cs.GetBuffer(), Offset, cs.length - Offset, reuse);
            reuse.SetPosition(0);
            return reuse;
        }

        public static UnistreamReuse Compress(Unistream cs)
        {
            var reuse = UnistreamReuse.Create(cs.length >> 1);
            var length = cs.length;
            // cs is rewound first, so data before its current position is compressed too.
            cs.Seek(0, SeekOrigin.Begin);
            CompressStream(cs, length, reuse);
            reuse.SetPosition(0);
            return reuse;
        }

        /// <summary>
        /// Compress and releases cs
        /// </summary>
        /// <param name="cs">buffer to be compressed, after calling this methods this buffer is released and should not be used!</param>
        public static byte[] CompressAndRelease(StreamingManagerReuse cs)
        {
            // The compressed copy is taken before cs is released, so these two steps must stay in
            // this order.
            var retBuffer = Compress(cs);
            cs.Release();
            return retBuffer.ToArrayAndRelease();
        }
        #endregion

        #region Uncompress streams
        public static StreamingManagerReuse Uncompress(byte[] buf)
        {
            var reuse = StreamingManagerReuse.Create(buf);

            // Create receives four times the compressed length, for example 4000 for a 1000-byte
            // input.
            var reuseOut = StreamingManagerReuse.Create(0, buf.Length << 2);
            reuseOut.SizeUnlimited = true;
            DeCompressStream(reuseOut, reuse);
            // The input wrapper is released once decompression is done. The output is then rewound
            // so reading starts at the first decompressed byte.
            reuse.Release();
            reuseOut.SetPosition(0);
            return reuseOut;
        }

        public static StreamingManagerReuse Uncompress(Unistream st)
        {
            var reuseOut = StreamingManagerReuse.Create(0, st.length << 2);
            reuseOut.SizeUnlimited = true;
            // st is read from its current position. It is neither rewound nor released here, so
            // the caller still owns it.
            DeCompressStream(reuseOut, st);
            reuseOut.SetPosition(0);            
            return reuseOut;
        }

        public static UnistreamReuse UncompressStream(Stream st)
        {
            var reuseOut = UnistreamReuse.Create();
            reuseOut.SizeUnlimited = true;
            DeCompressStream(reuseOut, st);
            reuseOut.Seek(0, SeekOrigin.Begin);
            return reuseOut;
        }

        public static byte[] UncompressBuf(byte[] buf)
        {
            var reuse = StreamingManagerReuse.Create(buf);

            var reuseOut = StreamingManagerReuse.Create(0, buf.Length << 2);
            reuseOut.SizeUnlimited = true;
            DeCompressStream(reuseOut, reuse);
            reuse.Release();
            // Unlike Uncompress, this returns plain bytes through ToByteArrayAndExit instead of a
            // rewound stream.
            return reuseOut.ToByteArrayAndExit();
        }
        #endregion
    }
}
