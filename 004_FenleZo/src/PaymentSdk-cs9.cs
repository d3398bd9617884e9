/*
 * LoyaltyHandle owns a native loyalty data buffer pointer, and LoyaltyData is the sealed
 * COM-visible type that only forwards its constructors. Calling Dispose frees the buffer and
 * suppresses finalization; without it, the finalizer frees it through Release. DestroyTarget
 * clears target_ once done, so any repeated release does nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace FenleZo
{
  public partial class LoyaltyHandle : IDisposable {
      internal unsafe LoyaltyHandle(NativeStd.LoyaltyDataBuffer* psdk_value) {
        unsafe {
          target_ = psdk_value;
      }
    }
   ~LoyaltyHandle() {
      Release();
    }
    public override unsafe bool Equals(object obj) {
      if ((obj != null) && this.GetType().Equals(obj.GetType())){
        LoyaltyHandle windows_value = ((LoyaltyHandle)obj);
        bool return_status;
        unsafe {
          // Only objects of exactly this runtime type can be equal, and then only when their
          // buffers begin with the same int; GC.KeepAlive prevents finalization during the read.
          return_status = (*(int*)this.Target == *(int*)windows_value.Target);
        }
        GC.KeepAlive(this);
        return return_status;
      }
      return false;
    }
    internal unsafe NativeStd.LoyaltyDataBuffer* Target {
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
          // If the int at byte offset 4 is nonzero it goes to Module1.FreeBuffer, and the 8-byte
          // block is then deleted.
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
   private unsafe NativeStd.LoyaltyDataBuffer* target_;
  }
  [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
  public sealed class LoyaltyData : LoyaltyHandle , ILoyaltyData {
    internal LoyaltyData (LoyaltyData windows_value) : base((LoyaltyHandle)windows_value){

    }
    internal unsafe LoyaltyData (NativeStd.LoyaltyDataBuffer* psdk_value) : base(psdk_value){

    }
  }
}
