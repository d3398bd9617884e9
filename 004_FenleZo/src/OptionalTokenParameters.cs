/*
 * Holds an optional TokenParameters struct for COM clients. The struct is boxed into value_, and
 * has_value_ records whether it is present. Implicit operators convert from TokenParameters and
 * TokenParameters? and back to TokenParameters?, with an empty instance giving null. An internal
 * op_Implicit rebuilds an instance from a native handle.
 */
namespace FenleZo {
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public sealed partial class OptionalTokenParameters : IOptionalTokenParameters {
		private System.ValueType value_ = default(System.ValueType);
		private bool has_value_ = default(bool);
		public static implicit operator OptionalTokenParameters(TokenParameters value) {
			var result = new OptionalTokenParameters();
			result.set_value(value);
			return new OptionalTokenParameters(result);
		}

		public static implicit operator OptionalTokenParameters(System.Nullable<TokenParameters> value) {
			var result = new OptionalTokenParameters();
			if (value.HasValue) {
				var local_value = value.Value;
				result.set_value(local_value);
			}

			return new OptionalTokenParameters(result);
		}

		public static implicit operator System.Nullable<TokenParameters>(OptionalTokenParameters value) {
			if (value.has_value()) {
				return value.get_value();
			} else {
				return null;
			}
		}

		public OptionalTokenParameters(OptionalTokenParameters orig) {
			// Unboxes and reboxes the struct, so the copy gets its own box instead of sharing the
			// original's. An empty original leaves value_ null.
			if (orig.has_value()) {
				var tmpval = orig.get_value();
				value_ = (System.ValueType)tmpval;
			}
			has_value_ = orig.has_value();
		}

		public OptionalTokenParameters() {
			value_ = default(System.ValueType);
			has_value_ = false;
		}

		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool has_value() {
			return (bool)(has_value_);
		}

		public TokenParameters get_value() {
			// If the instance is empty, value_ is null and unboxing it throws
			// NullReferenceException.
			return (TokenParameters)(value_);
		}

		internal unsafe static void op_Implicit(ref OptionalTokenParameters a, NativeStd.EvcHandleNativeA* value) {
			a = new OptionalTokenParameters(value);
		}
	}

}
