/*
 * Keeps a native NativeBasket pointer and frees it at a known point. ReleaseTarget is the single
 * cleanup path, guarded by a null check and followed by clearing the field, so repeated disposal
 * is harmless.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo {

public class NativeBufferTwo : IDisposable
{
    private unsafe NativeStd.NativeBasket* target_;

    [return: MarshalAs(UnmanagedType.U1)]
    public override unsafe bool Equals(object obj)
    {
      if (obj != null && this.GetType().Equals(obj.GetType()))
      {
        NativeBufferTwo other = (NativeBufferTwo) obj;
        // This is a content comparison: equal first ints mean equal wrappers, regardless of where
        // each block lives.
        bool flag = *(int*) this.target_ == *(int*) other.target_;
        GC.KeepAlive((object) this);
        return flag;
      }
      return false;
    }

    internal unsafe NativeStd.NativeBasket* Target => this.target_;

    private unsafe void ReleaseTarget()
    {
      NativeStd.NativeBasket* targetAddress = this.target_;
      if (targetAddress != null)
      {
        // A nonzero int at offset 4 is handed to Module1.dbt first.
        IntPtr num = (IntPtr) (*(int*) ((nint) targetAddress + 4));
        switch (num.ToInt32())
        {
          case 0:
            break;
          default:
            Module1.dbt((uint) num.ToInt32());
            break;
        }
        // delete receives a size of 8, which is the block size this wrapper frees.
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
