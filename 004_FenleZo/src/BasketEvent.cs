/*
 * Sealed COM-visible event wrapper that adds only an EVENT_TYPE static and forwards both
 * constructors to BasketEventBase, which owns the native pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo;

[ComVisible(true)]
[ClassInterface(ClassInterfaceType.None)]
public sealed class BasketEvent : BasketEventBase, IBasketEvent
{
    public static String EVENT_TYPE;

    internal BasketEvent(BasketEvent windows_value) : base((BasketEventBase)windows_value)
    {
    }

    unsafe internal BasketEvent(NativeStd.NativeBasketEvent* psdk_value) : base(psdk_value)
    {
    }
}
