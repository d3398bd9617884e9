/*
 * Owns a pointer to a native card-information event, set by the constructor and released by
 * ReleaseTarget when Dispose is called. ReleaseTarget nulls the pointer after passing the block to
 * delete, so repeated Dispose calls do nothing further. Equals treats two wrappers as equal when
 * they share a runtime type and the first 32-bit values of their native blocks match.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo;

public class CardInformationEventBase : IDisposable
{
    unsafe private NativeStd.NativeCardInformationReceivedEvent* target_;

    unsafe internal CardInformationEventBase(NativeStd.NativeCardInformationReceivedEvent* psdk_value)
    {
        // The wrapper keeps the pointer as given, and ReleaseTarget later deletes it, so the
        // caller hands the block over rather than sharing it.
        target_ = psdk_value;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe override Boolean Equals(Object obj)
    {
        if (obj != null)
        {
            Type thisType;
            Type otherType;
            CardInformationEventBase other;
            bool same;
            thisType = this.GetType();
            otherType = obj.GetType();
            if ((bool)thisType.Equals(otherType))
            {
                other = (CardInformationEventBase)obj;
                // Reads the leading int of both blocks; with equal types and equal leading values
                // the result is true even for different blocks.
                same = *(int*)target_ == *(int*)other.target_;
                System.GC.KeepAlive(this);
                return (byte)(same ? 1 : 0) != 0;
            }
        }

        return false;
    }

    unsafe internal NativeStd.NativeCardInformationReceivedEvent* Target
    {
        get
        {
            return (NativeStd.NativeCardInformationReceivedEvent*)target_;
        }
    }

    unsafe private void ReleaseTarget()
    {
        NativeStd.NativeCardInformationReceivedEvent* native;
        native = target_;
        if (native != null)
        {
            uint handle;
            handle = (uint)*(int*)((nint)native + 4);
            if (handle != 0u)
            {
                Module1.dbt((uint)handle);
            }

            Module1.delete((void*)native, 8u);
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

    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }
}
