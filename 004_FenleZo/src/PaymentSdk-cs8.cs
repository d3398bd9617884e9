/*
 * PromotionHandle owns a pointer to a NativeHandle21 buffer, and the sealed COM-visible Promotion
 * only passes its constructors through to it. The buffer is released by Dispose or, failing that,
 * by the finalizer via Release. Both reach DestroyTarget, which nulls target_ after freeing so
 * later calls find nothing to free.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace FenleZo
{
  public partial class PromotionHandle : IDisposable {
      internal unsafe PromotionHandle(NativeStd.NativeHandle21* psdk_value) {
        unsafe {
          target_ = psdk_value;
      }
    }
   ~PromotionHandle() {
      Release();
    }
    public override unsafe bool Equals(object obj) {
      if ((obj != null) && this.GetType().Equals(obj.GetType())){
        PromotionHandle windows_value = ((PromotionHandle)obj);
        bool return_status;
        unsafe {
          // Reads the first int of both buffers; the objects must also share the exact runtime
          // type, and GC.KeepAlive keeps this wrapper alive through the read.
          return_status = (*(int*)this.Target == *(int*)windows_value.Target);
        }
        GC.KeepAlive(this);
        return return_status;
      }
      return false;
    }
    internal unsafe NativeStd.NativeHandle21* Target {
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
          // The int at byte offset 4 is passed to Module1.FreeBuffer only when nonzero, and the
          // 8-byte block is deleted after that.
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
   private unsafe NativeStd.NativeHandle21* target_;
  }
  [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
  public sealed class Promotion : PromotionHandle , IPromotion {
    internal Promotion (Promotion windows_value) : base((PromotionHandle)windows_value){

    }
    internal unsafe Promotion (NativeStd.NativeHandle21* psdk_value) : base(psdk_value){

    }
  }
}
