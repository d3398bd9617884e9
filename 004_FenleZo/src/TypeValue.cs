/*
 * An immutable COM-visible pair of strings, type and value. An internal op_Implicit fills it from
 * a native buffer that holds two optional strings.
 */
namespace FenleZo {
	[System.Runtime.InteropServices.ComVisible(true)]
	public struct TypeValue {
		private string type_;
		private string value_;
		public TypeValue(string type, string value) {
			this.type_ = type;
			this.value_ = value;
		}

		public string Type {
			get {
				return type_;
			}
		}

		public string Value {
			get {
				return value_;
			}
		}

		internal unsafe static TypeValue op_Implicit(fenlezo.TypeValue* value) {
			string local_type = default(string);
			string local_value = default(string);
			// The value string begins at offset 28, and its presence byte is 24 bytes further on.
			// The type string begins at offset 0, with its presence byte at offset 24.
			var cpp_value = (NativeStd.NativeOptionalString*)((nint)value + 28);
			// A presence byte of 0 yields null rather than an empty string. Any nonzero byte reads
			// the UTF-8 text.
			if (*(byte*)((nint)cpp_value + 24) == 0) {
				local_value = null;
			}
			else {
				local_value = Module1.ReadUtf8String((NativeStd.NativeString*)cpp_value);
			}
			if (*(byte*)((nint)value + 24) == 0) {
				local_type = null;
			}
			else {
				local_type = Module1.ReadUtf8String((NativeStd.NativeString*)value);
			}
			TypeValue result_;
			result_.type_ = local_type;
			result_.value_ = local_value;
			return result_;
		}
	}

}
