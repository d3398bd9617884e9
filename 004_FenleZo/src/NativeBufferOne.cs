/*
 * Ties a native NativeBlockOne allocation to a managed object. Dispose() frees it through
 * ReleaseTarget and calls GC.SuppressFinalize, and Equals compares block contents rather than
 * pointers.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo {

public class NativeBufferOne : IDisposable
{
    private unsafe NativeStd.NativeBlockOne* target_;

    [return: MarshalAs(UnmanagedType.U1)]
    public override unsafe bool Equals(object obj)
    {
      if (obj != null && this.GetType().Equals(obj.GetType()))
      {
        NativeBufferOne other = (NativeBufferOne) obj;
        // Reading both targets as int compares only their first four bytes, and the rest of each
        // block is ignored.
        bool flag = *(int*) this.target_ == *(int*) other.target_;
        GC.KeepAlive((object) this);
        return flag;
      }
      return false;
    }

    internal unsafe NativeStd.NativeBlockOne* Target => this.target_;

    private unsafe void ReleaseTarget()
    {
      NativeStd.NativeBlockOne* targetAddress = this.target_;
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
        // The block is freed as 8 bytes only after any nonzero int at offset 4 has gone to
        // Module1.dbt. The order matters because that int lives inside the block.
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
