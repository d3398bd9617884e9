/*
 * Holds a native configuration-response pointer for ConfigurationEventResponse and releases it
 * through ReleaseTarget. Target exposes the raw pointer internally, and after release it returns
 * null, so internal callers must not dereference it once Dispose has run.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo;

public class ConfigurationResponseBase : IDisposable
{
    unsafe private NativeStd.NativeConfigurationEventResponse* target_;

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe override Boolean Equals(Object obj)
    {
        if (obj != null)
        {
            Type thisType;
            Type otherType;
            ConfigurationResponseBase other;
            bool same;
            thisType = this.GetType();
            otherType = obj.GetType();
            if ((bool)thisType.Equals(otherType))
            {
                other = (ConfigurationResponseBase)obj;
                // With matching runtime types, equality is decided by the leading int in each
                // native block.
                same = *(int*)target_ == *(int*)other.target_;
                System.GC.KeepAlive(this);
                return (byte)(same ? 1 : 0) != 0;
            }
        }

        return false;
    }

    unsafe internal NativeStd.NativeConfigurationEventResponse* Target
    {
        get
        {
            return (NativeStd.NativeConfigurationEventResponse*)target_;
        }
    }

    unsafe private void ReleaseTarget()
    {
        NativeStd.NativeConfigurationEventResponse* native;
        native = target_;
        if (native != null)
        {
            uint handle;
            // Only a nonzero int at offset 4 reaches Module1.dbt; the 8-byte delete happens either
            // way.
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

    /// <summary>
    /// SuppressFinalize follows the release, so the GC skips finalizing an object that has already
    /// been released.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }
}
