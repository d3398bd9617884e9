/*
 * Wraps a DeliveryMethod that may be absent, stored as a boxed enum plus a presence flag, and
 * converts it to and from Nullable<DeliveryMethod> and a native optional slot. set_value stores
 * the enum and marks it present, and the copy constructor shares the boxed enum rather than boxing
 * it again. The pointer overload of op_Implicit writes the value into native storage and returns
 * the same pointer it was given.
 */
using System;

namespace FenleZo
{
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed partial class OptionalDeliveryMethod : FenleZo.IOptionalDeliveryMethod
	{
		private System.Enum value_;
		private bool has_value_;


		public static implicit operator OptionalDeliveryMethod(FenleZo.DeliveryMethod value)
		{
			FenleZo.OptionalDeliveryMethod wrapper = new FenleZo.OptionalDeliveryMethod();
			wrapper.set_value(value);
			return new FenleZo.OptionalDeliveryMethod(wrapper);
		}

		public static implicit operator OptionalDeliveryMethod(Nullable<FenleZo.DeliveryMethod> value)
		{
			FenleZo.OptionalDeliveryMethod wrapper = new FenleZo.OptionalDeliveryMethod();
			if (value.HasValue)
			{
				wrapper.set_value(value.Value);
			}
			return new FenleZo.OptionalDeliveryMethod(wrapper);
		}

		public static implicit operator Nullable<FenleZo.DeliveryMethod>(FenleZo.OptionalDeliveryMethod value)
		{
			return value.has_value()? (Nullable<FenleZo.DeliveryMethod>)value.get_value(): default(Nullable<FenleZo.DeliveryMethod>);
		}

		public OptionalDeliveryMethod(FenleZo.OptionalDeliveryMethod orig)
		{
			this.value_ = orig.value_;
			this.has_value_ = orig.has_value();
		}

		public OptionalDeliveryMethod()
		{
			this.value_ = null;
			this.has_value_ = false;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool has_value()
		{
			return has_value_;
		}

		public FenleZo.DeliveryMethod get_value()
		{
			return (FenleZo.DeliveryMethod)value_;
		}

		public void set_value(FenleZo.DeliveryMethod value)
		{
			value_ = value;
			has_value_ = true;
		}

		internal static unsafe void op_Implicit(ref FenleZo.OptionalDeliveryMethod a, NativeStd.DeliveryMethodStorage* value)
		{
			a = new FenleZo.OptionalDeliveryMethod(value);
		}

		internal static unsafe NativeStd.DeliveryMethodStorage* op_Implicit(NativeStd.DeliveryMethodStorage* a, FenleZo.OptionalDeliveryMethod value)
		{
			// The native slot holds the enum as a 32-bit integer at offset 0 and a presence byte
			// at offset 4. A present value whose integer is 3 writes 3 and then 1, while an absent
			// one writes only the 0 flag and leaves the first four bytes untouched.
			if (value.has_value())
			{
				*(int*)a = (int)value.get_value();
				*(sbyte*)((byte*)a + 4) = 1;
				return a;
			}
			*(sbyte*)((byte*)a + 4) = 0;
			return a;
		}
	}
}
