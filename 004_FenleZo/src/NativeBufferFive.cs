/*
 * Holds and releases a native NativeAmountAdjustedEventResponse block. Either Dispose path calls
 * ReleaseTarget, which clears target_, so disposing twice frees the block only once. GC.KeepAlive
 * keeps the wrapper reachable until the native reads are done.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo {

public class NativeBufferFive : IDisposable
{
    private unsafe NativeStd.NativeAmountAdjustedEventResponse* target_;

    [return: MarshalAs(UnmanagedType.U1)]
    public override unsafe bool Equals(object obj)
    {
      if (obj != null && this.GetType().Equals(obj.GetType()))
      {
        NativeBufferFive other = (NativeBufferFive) obj;
        // Only the leading int of each block is compared, so two separate allocations with equal
        // first values count as equal.
        bool flag = *(int*) this.target_ == *(int*) other.target_;
        GC.KeepAlive((object) this);
        return flag;
      }
      return false;
    }

    internal unsafe NativeStd.NativeAmountAdjustedEventResponse* Target => this.target_;

    private unsafe void ReleaseTarget()
    {
      NativeStd.NativeAmountAdjustedEventResponse* targetAddress = this.target_;
      if (targetAddress != null)
      {
        // Offset 4 holds an int. When it is 0, Module1.dbt is skipped and only the delete runs.
        IntPtr num = (IntPtr) (*(int*) ((nint) targetAddress + 4));
        switch (num.ToInt32())
        {
          case 0:
            break;
          default:
            Module1.dbt((uint) num.ToInt32());
            break;
        }
        Module1.delete((void*) targetAddress, 8U);
        this.target_ = null;
      }
      GC.KeepAlive((object) this);
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
    {
      if (A_0)
      {
        this.ReleaseTarget();
      }
      else
      {
        this.ReleaseTarget();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize((object) this);
    }
}
}
