/*
 * Wraps a native configuration-request event pointer with Equals, an internal Target accessor and
 * disposal. Dispose() calls ReleaseTarget and suppresses finalization, while ReleaseTarget deletes
 * the block once and clears target_.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo;

public class ConfigurationRequestBase : IDisposable
{
    unsafe private NativeStd.NativeConfigurationRequestEvent* target_;

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe override Boolean Equals(Object obj)
    {
        if (obj != null)
        {
            Type thisType;
            Type otherType;
            ConfigurationRequestBase other;
            bool same;
            thisType = this.GetType();
            otherType = obj.GetType();
            if ((bool)thisType.Equals(otherType))
            {
                other = (ConfigurationRequestBase)obj;
                // Compares only the first int of each native block, after requiring identical
                // runtime types, so a subclass instance never equals a base instance.
                same = *(int*)target_ == *(int*)other.target_;
                System.GC.KeepAlive(this);
                return (byte)(same ? 1 : 0) != 0;
            }
        }

        return false;
    }

    unsafe internal NativeStd.NativeConfigurationRequestEvent* Target
    {
        get
        {
            return (NativeStd.NativeConfigurationRequestEvent*)target_;
        }
    }

    unsafe private void ReleaseTarget()
    {
        NativeStd.NativeConfigurationRequestEvent* native;
        native = target_;
        if (native != null)
        {
            uint handle;
            // Offset 4 holds an int that, when nonzero, goes to Module1.dbt ahead of the delete.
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

    /// <summary>
    /// Both branches call ReleaseTarget, so the flag changes nothing in this class; overrides can
    /// still tell the two paths apart.
    /// </summary>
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
