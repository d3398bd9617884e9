/*
 * An immutable COM-visible struct holding a creation method, a scope string and a token type. An
 * internal op_Implicit converts it from a native buffer.
 */
namespace FenleZo {
	[System.Runtime.InteropServices.ComVisible(true)]
	public struct TokenParameters {
		private TokenCreationMethod creationMethod_;
		private string scope_;
		private TokenType tokenType_;
		public TokenParameters(TokenCreationMethod creationMethod, string scope, TokenType tokenType) {
			this.creationMethod_ = creationMethod;
			this.scope_ = scope;
			this.tokenType_ = tokenType;
		}

		public TokenCreationMethod CreationMethod {
			get {
				return creationMethod_;
			}
		}

		public string Scope {
			get {
				return scope_;
			}
		}

		public TokenType TokenType {
			get {
				return tokenType_;
			}
		}

		internal unsafe static TokenParameters op_Implicit(fenlezo.TokenParameters* value) {
			// Reads the creation method as an int at offset 0, the scope as a UTF-8 string at
			// offset 4, and the token type as an int at offset 28. The enum casts are not
			// range-checked, so an unlisted int becomes an undefined enum value without error.
			TokenParameters result;
			var cpp_tokenType = *((int*)((nint)value + 28));
			string local_scope = Module1.ReadUtf8String((NativeStd.NativeString*)((nint)value + 4));
			TokenType local_tokenType = (TokenType)(cpp_tokenType);
			result.creationMethod_ = (TokenCreationMethod)(*((int*)value));
			result.scope_ = local_scope;
			result.tokenType_ = local_tokenType;
			return result;
		}
	}

}
