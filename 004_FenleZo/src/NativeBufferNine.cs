/*
 * Manages the lifetime of one native NativeBasketAdjustedEvent block. Target lends out the raw
 * pointer without giving up ownership, and it becomes null after Dispose, so callers must not keep
 * it past disposal.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo {

public class NativeBufferNine : IDisposable
{
    private unsafe NativeStd.NativeBasketAdjustedEvent* target_;

    [return: MarshalAs(UnmanagedType.U1)]
    public override unsafe bool Equals(object obj)
    {
      if (obj != null && this.GetType().Equals(obj.GetType()))
      {
        NativeBufferNine other = (NativeBufferNine) obj;
        // Two wrappers are equal when the first ints of their blocks match, for example when both
        // are 3.
        bool flag = *(int*) this.target_ == *(int*) other.target_;
        GC.KeepAlive((object) this);
        return flag;
      }
      return false;
    }

    internal unsafe NativeStd.NativeBasketAdjustedEvent* Target => this.target_;

    private unsafe void ReleaseTarget()
    {
      NativeStd.NativeBasketAdjustedEvent* targetAddress = this.target_;
      if (targetAddress != null)
      {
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
        // Clearing the pointer makes another ReleaseTarget call harmless, because the null check
        // then skips all freeing.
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
