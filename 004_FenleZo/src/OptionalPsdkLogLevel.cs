using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenleZo
{
	/// <summary>
	/// This type represents a value that may or may not be defined. Attempting to access the value without checking has_value() first results in undefined behavior.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed partial class OptionalPsdkLogLevel : IOptionalPsdkLogLevel
	{
		/// <summary>
		/// Boxed enum; null while undefined.
		/// </summary>
		private Enum value_;

		private bool has_value_;

		/// <summary>
		/// Always produces a defined optional, even for the enum's zero value.
		/// </summary>
		public static unsafe implicit operator OptionalPsdkLogLevel(PsdkLogLevel value)
		{
			OptionalPsdkLogLevel obj = new OptionalPsdkLogLevel();
			obj.set_value(value);
			return new OptionalPsdkLogLevel(obj);
		}

		public static unsafe implicit operator OptionalPsdkLogLevel(Nullable<PsdkLogLevel> value)
		{
			OptionalPsdkLogLevel obj = new OptionalPsdkLogLevel();
			if (value.HasValue)
			{
				obj.set_value(value.Value);
			}
			return new OptionalPsdkLogLevel(obj);
		}

		public static unsafe implicit operator Nullable<PsdkLogLevel>(OptionalPsdkLogLevel value)
		{
			if (value.has_value())
			{
				PsdkLogLevel psdkLogLevel = value.get_value();
				return psdkLogLevel;
			}
			Nullable<PsdkLogLevel> result = default(Nullable<PsdkLogLevel>);
			return result;
		}

		/// <summary>
		/// Copies the value to the current optional value.
		/// </summary>
		public OptionalPsdkLogLevel(OptionalPsdkLogLevel orig)
		{
			// Copies the boxed value directly, so undefined optionals copy as undefined.
			value_ = orig.value_;
			has_value_ = orig.has_value();
		}

		/// <summary>
		/// Constructs an undefined optional.
		/// </summary>
		public OptionalPsdkLogLevel()
		{
			value_ = null;
			has_value_ = false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool has_value()
		{
			return has_value_;
		}

		public unsafe PsdkLogLevel get_value()
		{
			// Unboxing a null box throws, so check has_value first.
			return (PsdkLogLevel)value_;
		}

		public unsafe void set_value(PsdkLogLevel value)
		{
			value_ = value;
			has_value_ = true;
		}

		/// <summary>Implicitly converts the given native Optional&lt;T&gt; to the equivalent managed wrapper.</summary>
		/// <remarks>For internal use only.</remarks>
		/// <param name="value">A pointer to a native Optional&lt;T&gt;.</param>
		[SpecialName]
		internal static unsafe void op_Implicit(ref OptionalPsdkLogLevel result, NativeStd.NativeLogLevel* value)
		{
			result = new OptionalPsdkLogLevel(value);
		}

		/// <summary>Implicitly converts the given managed wrapper of an optional value to the corresponding native Optional&lt;T&gt;.</summary>
		/// <remarks>For internal use only.</remarks>
		/// <param name="value">A managed wrapper of an optional value.</param>
		/// <returns>A pointer to the native Optional&lt;T&gt;.</returns>
		[SpecialName]
		internal static unsafe NativeStd.NativeLogLevel* op_Implicit(NativeStd.NativeLogLevel* target, OptionalPsdkLogLevel value)
		{
			if (value.has_value())
			{
				*(int*)target = (int)value.get_value();
				*(sbyte*)((nint)target + 4) = 1;
				return target;
			}
			*(sbyte*)((nint)target + 4) = 0;
			return target;
		}
	}
}
