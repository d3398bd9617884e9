/*
 * Wraps an optional PaymentType as a boxed enum plus a presence flag. It converts between that
 * wrapper, PaymentType?, and an unmanaged buffer that holds the enum as an int at offset 0 and a
 * presence byte at offset 4. Each managed conversion into the wrapper fills a temporary instance
 * and returns a copy made by the copy constructor.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenleZo
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed partial class OptionalPaymentType : IOptionalPaymentType
	{
		public static implicit operator OptionalPaymentType(PaymentType value)
		{
			OptionalPaymentType optionalPaymentType = new OptionalPaymentType();
			optionalPaymentType.set_value(value);
			return new OptionalPaymentType(optionalPaymentType);
		}

		public static implicit operator OptionalPaymentType(PaymentType? value)
		{
			OptionalPaymentType optionalPaymentType = new OptionalPaymentType();
			if (value != null)
			{
				optionalPaymentType.set_value(value.Value);
			}
			return new OptionalPaymentType(optionalPaymentType);
		}

		public static implicit operator PaymentType?(OptionalPaymentType value)
		{
			if (value.has_value())
			{
				return value.get_value();
			}
			return default(PaymentType?);
		}

public OptionalPaymentType(OptionalPaymentType orig)
		{
			value_ = orig.value_;
			has_value_ = orig.has_value();
		}

		public OptionalPaymentType()
		{
			value_ = null;
			has_value_ = false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool has_value()
		{
			return has_value_;
		}

		/// <summary>
		/// Call only when has_value is true; an empty instance holds null, and unboxing null to the
		/// enum throws NullReferenceException.
		/// </summary>
		public PaymentType get_value()
		{ 
			return (PaymentType)(object)value_;
		}

		public void set_value(PaymentType value)
		{
			value_ = (Enum)(object)value;
			has_value_ = true;
		}

		[SpecialName]
		internal static unsafe void op_Implicit(ref OptionalPaymentType result, NativeStd.OptionalPaymentType3* value)
		{
			result = new OptionalPaymentType(value);
		}

		/// <summary>
		/// Fills the caller's buffer in place and returns the same pointer; when empty only the
		/// flag byte is cleared, so the int slot keeps whatever it held.
		/// </summary>
		[SpecialName]
		internal static unsafe NativeStd.OptionalPaymentType3* op_Implicit(NativeStd.OptionalPaymentType3* native, OptionalPaymentType value)
		{
			if (value.has_value())
			{
				*(int*)native = (int)value.get_value();
				*((sbyte*)native + 4) = 1;
				return native;
			}
			*((sbyte*)native + 4) = 0;
			return native;
		}

		Enum value_;

		bool has_value_;
	}
}
