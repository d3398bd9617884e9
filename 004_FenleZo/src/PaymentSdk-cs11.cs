/*
 * MerchantAccountHandle owns the pointer to a native merchant account buffer, and the sealed
 * COM-visible MerchantAccount adds only constructors that pass through to it. Release, called from
 * the finalizer, and Dispose both lead to DestroyTarget. DestroyTarget frees the buffer and sets
 * target_ to null, so a second call skips the work.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace FenleZo
{
  public partial class MerchantAccountHandle : IDisposable {
      internal unsafe MerchantAccountHandle(NativeStd.MerchantAccountBuffer* psdk_value) {
        unsafe {
          target_ = psdk_value;
      }
    }
   ~MerchantAccountHandle() {
      Release();
    }
    /// <summary>
    /// Compares only the first int of both native buffers, and only when the runtime types match
    /// exactly, so an instance of a derived type never equals a base instance.
    /// </summary>
    public override unsafe bool Equals(object obj) {
      if ((obj != null) && this.GetType().Equals(obj.GetType())){
        MerchantAccountHandle windows_value = ((MerchantAccountHandle)obj);
        bool return_status;
        unsafe {
          return_status = (*(int*)this.Target == *(int*)windows_value.Target);
        }
        GC.KeepAlive(this);
        return return_status;
      }
      return false;
    }
    internal unsafe NativeStd.MerchantAccountBuffer* Target {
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
          // When the int at byte offset 4 is nonzero it goes to Module1.FreeBuffer first; the
          // 8-byte block is deleted in both cases.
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

   /// <summary>
   /// Frees the buffer now and suppresses the finalizer, which would otherwise find target_ already
   /// null.
   /// </summary>
   public void Dispose() {
     Dispose(true);
     GC.SuppressFinalize(this);
   }
   private unsafe NativeStd.MerchantAccountBuffer* target_;
  }
  [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
  public sealed class MerchantAccount : MerchantAccountHandle , IMerchantAccount {
    internal MerchantAccount (MerchantAccount windows_value) : base((MerchantAccountHandle)windows_value){

    }
    internal unsafe MerchantAccount (NativeStd.MerchantAccountBuffer* psdk_value) : base(psdk_value){

    }
  }
}
