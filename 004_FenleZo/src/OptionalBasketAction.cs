/*
 * Holds a BasketAction that may be absent, boxed in value_ with a separate has_value_ flag. It
 * converts to and from BasketAction, BasketAction? and a native NativeBasketAction, whose layout
 * is an int value at offset 0 followed by a one-byte presence flag at offset 4. COM clients reach
 * it only through IOptionalBasketAction.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo {

[ClassInterface(ClassInterfaceType.None)]
[ComVisible(true)]
public sealed partial class OptionalBasketAction : IOptionalBasketAction
{
    private Enum value_;
    private bool has_value_;

    public OptionalBasketAction()
    {
    }

    public OptionalBasketAction(OptionalBasketAction orig)
    {
      Enum value1 = orig.value_;
      this.value_ = value1;
      int num = orig.has_value_ ? 1 : 0;
      this.has_value_ = num != 0;
    }

    public static implicit operator OptionalBasketAction(BasketAction value)
    {
      OptionalBasketAction optionalBasketAction = new OptionalBasketAction();
      optionalBasketAction.set_value(value);
      return optionalBasketAction;
    }

    public static implicit operator OptionalBasketAction(BasketAction? value)
    {
      OptionalBasketAction optionalBasketAction = new OptionalBasketAction();
      if (value.HasValue)
        optionalBasketAction.set_value((BasketAction) value);
      return optionalBasketAction;
    }

    public static implicit operator BasketAction?(OptionalBasketAction value)
    {
      return value.has_value() ? new BasketAction?(value.get_value()) : new BasketAction?();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool has_value()
    {
      return this.has_value_;
    }

    public BasketAction get_value()
    {
      // Unboxing fails when no value was ever set, because value_ is then null, so check has_value
      // first.
      return (BasketAction) this.value_;
    }

    public void set_value(BasketAction value)
    {
      this.value_ = (Enum) value;
      this.has_value_ = true;
    }

    internal static unsafe void op_Implicit(ref OptionalBasketAction a, NativeStd.NativeBasketAction* value) => a = new OptionalBasketAction(value);

    internal static unsafe NativeStd.NativeBasketAction* op_Implicit(NativeStd.NativeBasketAction* a, OptionalBasketAction value)
    {
      // An empty value writes only 0 to the flag byte and leaves the int untouched. A BasketAction
      // with underlying value 2 writes 2 and then flag 1.
      if (value.has_value())
      {
        *(int*) a = (int) value.get_value();
        *(sbyte*) ((nint) a + 4) = (sbyte) 1;
      }
      else
        *(sbyte*) ((nint) a + 4) = (sbyte) 0;
      return a;
    }
}
}
