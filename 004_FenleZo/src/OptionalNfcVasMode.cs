/*
 * A COM-visible NfcVasMode holder that may be empty. The enum is kept boxed in value_, and
 * has_value_ marks whether it is set. Implicit operators bridge it with NfcVasMode and
 * NfcVasMode?. The internal op_Implicit pair reads it from a native buffer or writes it into one,
 * using an int at offset 0 and a flag byte at offset 4.
 */
namespace FenleZo {
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed partial class OptionalNfcVasMode : IOptionalNfcVasMode {
		private System.Enum value_ = default(System.Enum);
		private bool has_value_ = default(bool);
		public static implicit operator OptionalNfcVasMode(NfcVasMode value) {
			var result = new OptionalNfcVasMode();
			result.set_value(value);
			return new OptionalNfcVasMode(result);
		}

		/// <summary>
		/// A null NfcVasMode? becomes an empty instance, not a null reference.
		/// </summary>
		public static implicit operator OptionalNfcVasMode(System.Nullable<NfcVasMode> value) {
			var result = new OptionalNfcVasMode();
			if (value.HasValue) {
				result.set_value(value.Value);
			}

			return new OptionalNfcVasMode(result);
		}

		public static implicit operator System.Nullable<NfcVasMode>(OptionalNfcVasMode value) {
			if (value.has_value()) {
				return value.get_value();
			} else {
				return null;
			}
		}

		public OptionalNfcVasMode(OptionalNfcVasMode orig) {
			value_ = orig.value_;
			has_value_ = orig.has_value();
		}

		public OptionalNfcVasMode() {
			value_ = default(System.Enum);
			has_value_ = false;
		}

		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool has_value() {
			return (bool)(has_value_);
		}

		public NfcVasMode get_value() {
			// Unboxing throws NullReferenceException when nothing was set, because value_ is then
			// null.
			return (NfcVasMode)(value_);
		}

		public void set_value(NfcVasMode value) {
			value_ = value;
			has_value_ = true;
		}

		internal unsafe static void op_Implicit(ref OptionalNfcVasMode a, NativeStd.NativeNfcVasMode* value) {
			a = new OptionalNfcVasMode(value);
		}

		internal unsafe static NativeStd.NativeNfcVasMode* op_Implicit(NativeStd.NativeNfcVasMode* a, OptionalNfcVasMode value) {
			// Writes the enum's int and a flag byte of 1 when set. Otherwise it writes only a flag
			// of 0. It returns the same pointer it was given.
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
