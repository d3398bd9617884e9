/*
 * Manages the lifetime of a native device-management event pointer: Dispose routes to
 * ReleaseTarget, which passes the 8-byte block to delete and nulls target_, so repeat calls are
 * no-ops. Equals matches wrappers of identical type whose native blocks begin with the same int.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo;

public class DeviceManagementEventBase : IDisposable
{
    unsafe private NativeStd.NativeDeviceManagementEvent* target_;

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe override Boolean Equals(Object obj)
    {
        if (obj != null)
        {
            Type thisType;
            Type otherType;
            DeviceManagementEventBase other;
            bool same;
            thisType = this.GetType();
            otherType = obj.GetType();
            if ((bool)thisType.Equals(otherType))
            {
                other = (DeviceManagementEventBase)obj;
                // Example: two blocks whose first ints are both 7 compare equal even at different
                // addresses.
                same = *(int*)target_ == *(int*)other.target_;
                System.GC.KeepAlive(this);
                return (byte)(same ? 1 : 0) != 0;
            }
        }

        return false;
    }

    unsafe internal NativeStd.NativeDeviceManagementEvent* Target
    {
        get
        {
            return (NativeStd.NativeDeviceManagementEvent*)target_;
        }
    }

    unsafe private void ReleaseTarget()
    {
        NativeStd.NativeDeviceManagementEvent* native;
        native = target_;
        if (native != null)
        {
            uint handle;
            // The int at offset 4 is read as unsigned and passed to Module1.dbt only when it is
            // not zero.
            handle = (uint)*(int*)((nint)native + 4);
            if (handle != 0u)
            {
                Module1.dbt((uint)handle);
            }

            Module1.delete((void*)native, 8u);
            // Clearing the field after the delete stops a second ReleaseTarget from passing the
            // same block to delete again.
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
