/*
 * A nullable-style CardType holder for COM. It stores the enum boxed in value_, with has_value_ as
 * the presence flag. Implicit operators convert it to and from CardType and CardType?. Two
 * internal helpers move it to and from a native buffer that holds an int at offset 0 and a
 * presence byte at offset 4.
 */
namespace FenleZo {
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed partial class OptionalCardType : IOptionalCardType {
		private System.Enum value_ = default(System.Enum);
		private bool has_value_ = default(bool);
		public static implicit operator OptionalCardType(CardType value) {
			var result = new OptionalCardType();
			result.set_value(value);
			// The caller gets a copy made by the copy constructor, not the instance just filled.
			return new OptionalCardType(result);
		}

		public static implicit operator OptionalCardType(System.Nullable<CardType> value) {
			var result = new OptionalCardType();
			if (value.HasValue) {
				result.set_value(value.Value);
			}

			return new OptionalCardType(result);
		}

		public static implicit operator System.Nullable<CardType>(OptionalCardType value) {
			if (value.has_value()) {
				return value.get_value();
			} else {
				return null;
			}
		}

		public OptionalCardType(OptionalCardType orig) {
			value_ = orig.value_;
			has_value_ = orig.has_value();
		}

		public OptionalCardType() {
			value_ = default(System.Enum);
			has_value_ = false;
		}

		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool has_value() {
			return (bool)(has_value_);
		}

		public CardType get_value() {
			// On an empty instance value_ is null, and unboxing null throws
			// NullReferenceException, so check has_value first.
			return (CardType)(value_);
		}

		public void set_value(CardType value) {
			value_ = value;
			has_value_ = true;
		}

		internal unsafe static void op_Implicit(ref OptionalCardType a, NativeStd.CardTypeBuffer* value) {
			a = new OptionalCardType(value);
		}

		internal unsafe static NativeStd.CardTypeBuffer* op_Implicit(NativeStd.CardTypeBuffer* a, OptionalCardType value) {
			// For a value whose int form is 2, bytes 0–3 become 2 and byte 4 becomes 1. When the
			// instance is empty, only byte 4 is written (as 0) and the int slot keeps its old
			// contents.
			if (value.has_value()) {
				*((int*)(a)) = (int)(value.get_value());
				*(sbyte*)((nint)a + 4) = 1;
				return a;
			}
			else {
				*(sbyte*)((nint)a + 4) = 0;
				return a;
			}
		}

	}

}
