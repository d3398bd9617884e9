/*
 * A COM-visible optional TokenCreationMethod. It keeps the enum boxed in value_ beside a
 * has_value_ flag, and the default constructor leaves it empty. Implicit operators convert between
 * it, TokenCreationMethod and TokenCreationMethod?, with an empty instance turning into null.
 * Internal op_Implicit helpers exchange it with a native buffer laid out as an int at offset 0 and
 * a presence byte at offset 4.
 */
namespace FenleZo {
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public sealed partial class OptionalTokenCreationMethod : IOptionalTokenCreationMethod {
		private System.Enum value_ = default(System.Enum);
		private bool has_value_ = default(bool);
		public static implicit operator OptionalTokenCreationMethod(TokenCreationMethod value) {
			var result = new OptionalTokenCreationMethod();
			result.set_value(value);
			return new OptionalTokenCreationMethod(result);
		}

		/// <summary>
		/// A TokenCreationMethod? without a value produces an empty instance, never a null
		/// reference.
		/// </summary>
		public static implicit operator OptionalTokenCreationMethod(System.Nullable<TokenCreationMethod> value) {
			var result = new OptionalTokenCreationMethod();
			if (value.HasValue) {
				result.set_value(value.Value);
			}

			return new OptionalTokenCreationMethod(result);
		}

		public static implicit operator System.Nullable<TokenCreationMethod>(OptionalTokenCreationMethod value) {
			if (value.has_value()) {
				return value.get_value();
			} else {
				return null;
			}
		}

		public OptionalTokenCreationMethod(OptionalTokenCreationMethod orig) {
			value_ = orig.value_;
			has_value_ = orig.has_value();
		}

		public OptionalTokenCreationMethod() {
			value_ = default(System.Enum);
			has_value_ = false;
		}

		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool has_value() {
			return (bool)(has_value_);
		}

		public TokenCreationMethod get_value() {
			// has_value must be true before this call. Otherwise value_ is null, and the unboxing
			// cast throws NullReferenceException.
			return (TokenCreationMethod)(value_);
		}

		public void set_value(TokenCreationMethod value) {
			value_ = value;
			has_value_ = true;
		}

		internal unsafe static void op_Implicit(ref OptionalTokenCreationMethod a, NativeStd.NativeTokenCreationMethod* value) {
			// Assigns the caller's variable a new instance built from the native buffer.
			a = new OptionalTokenCreationMethod(value);
		}

		internal unsafe static NativeStd.NativeTokenCreationMethod* op_Implicit(NativeStd.NativeTokenCreationMethod* a, OptionalTokenCreationMethod value) {
			// When set, writes the enum as an int and a flag of 1. When empty, it writes only the
			// flag as 0 and leaves the int slot unchanged. Either way it returns a for chaining.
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
