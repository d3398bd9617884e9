using System.Threading.Tasks;
using Torlatec.Common;
using ZenmeTor.Service;

namespace CyriLor
{
    /// <summary>
    /// The transport a Session sends its calls through; the suffix of the call decides the kind of
    /// answer (bytes, a number, an error code or nothing).
    /// </summary>
    public interface ICyriLor
    {
        Task<byte[]> Call(Session ses, StreamingManagerReuse cs);
        Task<long> CallLong(Session ses, StreamingManagerReuse cs);
        Task<ErrorCodes> CallErrorCode(Session ses, StreamingManagerReuse cs);
        Task<ErrorCodes> CallErrorCodeAsync(Session ses, StreamingManagerReuse cs);
        Task CallVoid(Session ses, StreamingManagerReuse cs);
        byte[] Encrypt(byte[] buf);
    }
}
