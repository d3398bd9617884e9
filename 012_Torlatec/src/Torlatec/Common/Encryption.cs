#nullable enable
using System;
#if !SILVERLIGHT
using Microsoft.Win32;
using System.Security.Cryptography;
#endif

namespace Torlatec.Common
{
    public static class Encryption
    {
        public static unsafe byte[] Decrypt(byte[] buf, long x)
        {
            if (x != 0 && buf != null)
            {
                var end = buf.Length < 8;
                byte *pb;
                fixed (byte *pbb = buf)
                {
                    pb = pbb;
                    var len = end ? 0 : buf.Length >> 3;
                    var p = (long *)pb;
                    for (var i = 0; i < len; i++)
                    {
                        var d = p + i;
                        *d = (*d) ^ x;
                        x *= 37;
                    }
                }
            }
            return buf;
        }
        
        public static unsafe byte[]? Decrypt(byte[] buf, byte[] bufTo, int Offset, long x)
        {
            if (buf == null)
                return buf;
            if (x != 0)
            {
                var end = buf.Length < 8;
                var len = end ? 0 : buf.Length >> 3;
                fixed (byte* pbb = buf)
                fixed (byte* bb = bufTo)
                {
                    var p = (long*)pbb;
                    var d = (long*)(bb + Offset);
                    for (var i = 0; i < len; i++)
                    {
                        d[i] = p[i] ^ x;
                        x *= 37;
                    }
                    var l = buf.Length;
                    for (var i = len << 3; i < l; i++)
                    {
                        bb[Offset + i] = pbb[i];
                    }
                }
            }
            else
                Array.Copy(buf, 0, bufTo, Offset, buf.Length);
            return buf;
        }

        public static unsafe byte[] Encrypt(byte[] buf, long x)
        {
            if (x != 0 && buf != null)
            {
                var end = buf.Length < 8;
                byte* pb;
                fixed (byte* pbb = buf)
                {
                    pb = pbb;
                    var len = end ? 0 : buf.Length >> 3;
                    var p = (long*)pb;
                    for (var i = 0; i < len; i++)
                    {
                        var d = p + i;
                        *d = (*d) ^ x;
                        x *= 37;
                    }
                }
            }
            return buf;
        }
    }
}
