/*
 * Sealed COM-visible image wrapper whose two constructors pass either an existing Image or a
 * native image buffer pointer to ImageHandle.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace FenleZo
{
  [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
  public sealed class Image : ImageHandle , IImage {
    internal Image (Image windows_value) : base((ImageHandle)windows_value){

    }
    internal unsafe Image (NativeStd.ImageBuffer* psdk_value) : base(psdk_value){

    }
  }
}
