/*
 * InstallmentHandle keeps a native installment buffer pointer and frees it either when Dispose is
 * called or when the finalizer runs Release. The sealed COM-visible Installment only routes its
 * constructors to the handle. DestroyTarget sets target_ to null after freeing, so only the first
 * call frees anything.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace FenleZo
{
  public partial class InstallmentHandle : IDisposable {
      internal unsafe InstallmentHandle(NativeStd.InstallmentBuffer* psdk_value) {
        unsafe {
          target_ = psdk_value;
      }
    }
   ~InstallmentHandle() {
      Release();
    }
    public override unsafe bool Equals(object obj) {
      if ((obj != null) && this.GetType().Equals(obj.GetType())){
        InstallmentHandle windows_value = ((InstallmentHandle)obj);
        bool return_status;
        unsafe {
          // Two handles of the same exact runtime type are equal when the first int of each native
          // buffer matches; GC.KeepAlive holds this object alive until the comparison ends.
          return_status = (*(int*)this.Target == *(int*)windows_value.Target);
        }
        GC.KeepAlive(this);
        return return_status;
      }
      return false;
    }
    internal unsafe NativeStd.InstallmentBuffer* Target {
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
          // A nonzero int at byte offset 4 is first passed to Module1.FreeBuffer, and then the
          // 8-byte block is deleted.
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
   private unsafe NativeStd.InstallmentBuffer* target_;
  }
  [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
  public sealed class Installment : InstallmentHandle , IInstallment {
    internal Installment (Installment windows_value) : base((InstallmentHandle)windows_value){

    }
    internal unsafe Installment (NativeStd.InstallmentBuffer* psdk_value) : base(psdk_value){

    }
  }
}
