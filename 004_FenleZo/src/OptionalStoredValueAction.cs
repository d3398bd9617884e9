/*
 * Holds an optional StoredValueAction for COM callers. The enum is boxed into value_, and
 * has_value_ records whether one is present. The implicit operators convert from StoredValueAction
 * and StoredValueAction?, and back to StoredValueAction?, where an empty instance becomes null.
 * The internal op_Implicit helpers rebuild an instance from a native buffer or fill one: an int at
 * offset 0 and a presence byte at offset 4.
 */
namespace FenleZo {
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public sealed partial class OptionalStoredValueAction : IOptionalStoredValueAction {
		private System.Enum value_ = default(System.Enum);
		private bool has_value_ = default(bool);
		public static implicit operator OptionalStoredValueAction(StoredValueAction value) {
			var result = new OptionalStoredValueAction();
			result.set_value(value);
			// Returns a fresh copy of the filled instance through the copy constructor.
			return new OptionalStoredValueAction(result);
		}

		public static implicit operator OptionalStoredValueAction(System.Nullable<StoredValueAction> value) {
			var result = new OptionalStoredValueAction();
			if (value.HasValue) {
				result.set_value(value.Value);
			}

			return new OptionalStoredValueAction(result);
		}

		public static implicit operator System.Nullable<StoredValueAction>(OptionalStoredValueAction value) {
			if (value.has_value()) {
				return value.get_value();
			} else {
				return null;
			}
		}

		public OptionalStoredValueAction(OptionalStoredValueAction orig) {
			value_ = orig.value_;
			has_value_ = orig.has_value();
		}

		public OptionalStoredValueAction() {
			value_ = default(System.Enum);
			has_value_ = false;
		}

		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool has_value() {
			return (bool)(has_value_);
		}

		public StoredValueAction get_value() {
			// Calling this on an empty instance unboxes a null value_ and throws
			// NullReferenceException.
			return (StoredValueAction)(value_);
		}

		public void set_value(StoredValueAction value) {
			value_ = value;
			has_value_ = true;
		}

		internal unsafe static void op_Implicit(ref OptionalStoredValueAction a, NativeStd.NativeStoredValueAction* value) {
			// Replaces the caller's reference with a new instance built from the native buffer by
			// the pointer-taking constructor.
			a = new OptionalStoredValueAction(value);
		}

		internal unsafe static NativeStd.NativeStoredValueAction* op_Implicit(NativeStd.NativeStoredValueAction* a, OptionalStoredValueAction value) {
			// If the value's int is 3, bytes 0–3 receive 3 and byte 4 receives 1. If it is empty,
			// byte 4 receives 0 and the int is not touched.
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
