/*
 * Immutable COM-visible struct holding a purchase order number, set by the constructor or read as
 * UTF-8 from a native record whose string starts at offset zero.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace FenleZo
{
  [ComVisible(true)]
  public struct L2Data {
    public L2Data (string purchaseOrderNumber){
      purchaseOrderNumber_ = purchaseOrderNumber;
    }
    public string PurchaseOrderNumber {
      get {
        return purchaseOrderNumber_;
      }
    }
    internal static unsafe L2Data op_Implicit(fenlezo.L2Data* value) {
      L2Data ret;
      {
        ret.purchaseOrderNumber_ = Module1.ReadUtf8String((NativeStd.NativeString*)value);
      }
      return ret;
    }
    private string purchaseOrderNumber_;
  }
}
