/*
 * Wraps a pointer to a native basket event and hands it to Module1.delete exactly once, whether
 * through Dispose or the finalizer. ReleaseTarget is the single release path: both Dispose
 * branches and the finalizer reach it, and it clears target_ so a second call does nothing. Equals
 * compares wrappers of the same runtime type by the first 32-bit value of their native blocks.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo;

public class BasketEventBase : IDisposable
{
    unsafe private NativeStd.NativeBasketEvent* target_;

    unsafe internal BasketEventBase(NativeStd.NativeBasketEvent* psdk_value)
    {
        target_ = psdk_value;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe override Boolean Equals(Object obj)
    {
        if (obj != null)
        {
            Type thisType;
            Type otherType;
            BasketEventBase other;
            bool same;
            thisType = this.GetType();
            otherType = obj.GetType();
            if ((bool)thisType.Equals(otherType))
            {
                other = (BasketEventBase)obj;
                // Equality rests on the first int of each native block, not on the pointers, so
                // two wrappers over distinct blocks with equal leading values compare equal.
                same = *(int*)target_ == *(int*)other.target_;
                System.GC.KeepAlive(this);
                return (byte)(same ? 1 : 0) != 0;
            }
        }

        return false;
    }

    unsafe internal NativeStd.NativeBasketEvent* Target
    {
        get
        {
            return (NativeStd.NativeBasketEvent*)target_;
        }
    }

    unsafe private void ReleaseTarget()
    {
        NativeStd.NativeBasketEvent* native;
        native = target_;
        if (native != null)
        {
            uint handle;
            // The int at offset 4 goes to Module1.dbt only when nonzero; a zero there skips that
            // call, but the block is still passed to delete.
            handle = (uint)*(int*)((nint)native + 4);
            if (handle != 0u)
            {
                Module1.dbt((uint)handle);
            }

            Module1.delete((void*)native, 8u);
            // Nulling the pointer makes a later Dispose or finalizer run skip the release
            // entirely.
            target_ = null;
        }

        System.GC.KeepAlive(this);
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            ReleaseTarget();
        }
        else
        {
            ReleaseTarget();
        }
    }

    ~BasketEventBase()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }
}
