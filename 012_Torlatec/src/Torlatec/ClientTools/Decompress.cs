/*
 * Lets code that works through the ZenmeTor.Decompress base type use the deflate decompression in
 * Compression, by forwarding DeCompressStream to it.
 */
using System.IO;
using System.Security.Cryptography;
using System.IO.Compression;
using Torlatec.Common;
using ZenmeTor.System;
using ZenmeTor.GeneralLedger;

namespace Torlatec.ClientTools
{
    public class Decompress : ZenmeTor.Decompress
    {
        public override void DeCompressStream(Stream outStream, Stream inStream)
        {
            Compression.DeCompressStream(outStream, inStream);
        }
    }
}
