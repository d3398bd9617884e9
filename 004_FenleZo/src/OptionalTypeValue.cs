/*
 * A COM-visible holder for a TypeValue that may be missing. The struct is boxed into value_, with
 * has_value_ as the presence flag. Implicit operators convert between it, TypeValue and
 * TypeValue?, where empty maps to null. An internal op_Implicit builds an instance from a native
 * TypeValue buffer.
 */
namespace FenleZo {
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public sealed partial class OptionalTypeValue : IOptionalTypeValue {
		private System.ValueType value_ = default(System.ValueType);
		private bool has_value_ = default(bool);
		public static implicit operator OptionalTypeValue(TypeValue value) {
			var result = new OptionalTypeValue();
			result.set_value(value);
			return new OptionalTypeValue(result);
		}

		public static implicit operator OptionalTypeValue(System.Nullable<TypeValue> value) {
			var result = new OptionalTypeValue();
			if (value.HasValue) {
				var local_value = value.Value;
				result.set_value(local_value);
			}

			return new OptionalTypeValue(result);
		}

		public static implicit operator System.Nullable<TypeValue>(OptionalTypeValue value) {
			if (value.has_value()) {
				return value.get_value();
			} else {
				return null;
			}
		}

		public OptionalTypeValue(OptionalTypeValue orig) {
			// Unboxing and reboxing gives the copy a separate box. If the original is empty,
			// value_ stays null.
			if (orig.has_value()) {
				var tmpval = orig.get_value();
				value_ = (System.ValueType)tmpval;
			}
			has_value_ = orig.has_value();
		}

		public OptionalTypeValue() {
			value_ = default(System.ValueType);
			has_value_ = false;
		}

		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool has_value() {
			return (bool)(has_value_);
		}

		public TypeValue get_value() {
			// Unboxing a null value_ throws NullReferenceException, so check has_value first.
			return (TypeValue)(value_);
		}

		internal unsafe static void op_Implicit(ref OptionalTypeValue a, NativeStd.NativeTypeValue* value) {
			a = new OptionalTypeValue(value);
		}
	}

}
