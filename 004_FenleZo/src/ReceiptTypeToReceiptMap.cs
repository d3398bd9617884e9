/*
 * A sealed, COM-visible receipt map exposed through IReceiptTypeToReceiptMap. All of its behavior
 * comes from ReceiptTypeMapBase.
 */
namespace FenleZo {
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public sealed class ReceiptTypeToReceiptMap : ReceiptTypeMapBase, IReceiptTypeToReceiptMap {
		public ReceiptTypeToReceiptMap() {
		}

	}

}
