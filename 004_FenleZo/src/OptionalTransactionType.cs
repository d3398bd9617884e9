/*
 * Represents a TransactionType that may be absent, usable from COM. It stores the enum boxed in
 * value_ with has_value_ as the flag. Implicit operators convert from TransactionType and
 * TransactionType?, and back to TransactionType?, yielding null when empty. The internal
 * op_Implicit helpers read from and write to a native buffer holding an int at offset 0 and a
 * presence byte at offset 4.
 */
namespace FenleZo {
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed partial class OptionalTransactionType : IOptionalTransactionType {
		private System.Enum value_ = default(System.Enum);
		private bool has_value_ = default(bool);
		public static implicit operator OptionalTransactionType(TransactionType value) {
			var result = new OptionalTransactionType();
			result.set_value(value);
			// Hands back a copy produced by the copy constructor, not the temporary it filled.
			return new OptionalTransactionType(result);
		}

		public static implicit operator OptionalTransactionType(System.Nullable<TransactionType> value) {
			var result = new OptionalTransactionType();
			if (value.HasValue) {
				result.set_value(value.Value);
			}

			return new OptionalTransactionType(result);
		}

		public static implicit operator System.Nullable<TransactionType>(OptionalTransactionType value) {
			if (value.has_value()) {
				return value.get_value();
			} else {
				return null;
			}
		}

		public OptionalTransactionType(OptionalTransactionType orig) {
			value_ = orig.value_;
			has_value_ = orig.has_value();
		}

		public OptionalTransactionType() {
			value_ = default(System.Enum);
			has_value_ = false;
		}

		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool has_value() {
			return (bool)(has_value_);
		}

		public TransactionType get_value() {
			// Throws NullReferenceException on an empty instance, because unboxing a null value_
			// fails.
			return (TransactionType)(value_);
		}

		public void set_value(TransactionType value) {
			value_ = value;
			has_value_ = true;
		}

		internal unsafe static void op_Implicit(ref OptionalTransactionType a, NativeStd.NativeTransactionType* value) {
			// Replaces the caller's reference with an instance built from the native buffer.
			a = new OptionalTransactionType(value);
		}

		internal unsafe static NativeStd.NativeTransactionType* op_Implicit(NativeStd.NativeTransactionType* a, OptionalTransactionType value) {
			// For a value whose int is 1, bytes 0–3 hold 1 and byte 4 holds 1. When empty, only
			// byte 4 is set to 0.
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
