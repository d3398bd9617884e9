/*
 * Holds a pointer to a native image buffer and frees it at most once, through Dispose or the
 * finalizer. Both paths end in DestroyTarget, which clears target_ after freeing, so any later
 * call finds null and does nothing. Dispose also suppresses finalization. Equals treats two
 * wrappers of the same runtime type as equal when the first int of their buffers match.
 */
using System;
using System.Security;

namespace FenleZo
{
    public partial class ImageHandle : IDisposable {
      /// <summary>
      /// Takes over the pointer as is, so the buffer is freed when this wrapper is disposed or
      /// finalized.
      /// </summary>
      internal unsafe ImageHandle(NativeStd.ImageBuffer* psdk_value) {
        unsafe {
          target_ = psdk_value;
      }
    }
   ~ImageHandle() {
      Release();
    }
    public override unsafe bool Equals(object obj) {
      if ((obj != null) && this.GetType().Equals(obj.GetType())){
        ImageHandle windows_value = ((ImageHandle)obj);
        bool return_status;
        unsafe {
          return_status = (*(int*)this.Target == *(int*)windows_value.Target);
        }
        GC.KeepAlive(this);
        return return_status;
      }
      return false;
    }
    internal unsafe NativeStd.ImageBuffer* Target {
      get {
        return target_;
      }
    }
    private void Release() {
      DestroyTarget();
    }
    private unsafe void DestroyTarget() {
      unsafe {
        if (target_ != null) {
          // The int at byte offset 4 goes to Module1.FreeBuffer only when it is nonzero; the
          // 8-byte block itself is deleted afterwards in both cases.
          uint wrapped_array_size__ = (uint)(*(int*)((byte*)target_ + 4));
          if (wrapped_array_size__ != 0)
          { 
            Module1.FreeBuffer(wrapped_array_size__);
        }
          Module1.delete(target_, 8);
          target_ = null;
        }
      }
      GC.KeepAlive(this);
   }

   protected virtual void Dispose(bool disposing) {
     if (disposing) {
       DestroyTarget();
     }
     else {
       DestroyTarget();
     }
   }

   public void Dispose() {
     Dispose(true);
     GC.SuppressFinalize(this);
   }
   private unsafe NativeStd.ImageBuffer* target_;
  }
}
