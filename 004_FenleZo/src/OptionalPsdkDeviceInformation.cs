using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenleZo
{
	/// <summary>
	/// This type represents a value that may or may not be defined. Attempting to access the value without checking has_value() first results in undefined behavior.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public sealed partial class OptionalPsdkDeviceInformation : IOptionalPsdkDeviceInformation
	{
		/// <summary>
		/// Boxed copy of the struct; null while no value has been set.
		/// </summary>
		private ValueType value_;

		private bool has_value_;

		/// <summary>
		/// Wraps a defined value; the result is built through the copy constructor, so it holds its
		/// own box.
		/// </summary>
		public static unsafe implicit operator OptionalPsdkDeviceInformation(PsdkDeviceInformation value)
		{
			OptionalPsdkDeviceInformation obj = new OptionalPsdkDeviceInformation();
			obj.set_value(value);
			return new OptionalPsdkDeviceInformation(obj);
		}

		/// <summary>
		/// A null Nullable yields an undefined optional rather than a null reference.
		/// </summary>
		public static unsafe implicit operator OptionalPsdkDeviceInformation(Nullable<PsdkDeviceInformation> value)
		{
			OptionalPsdkDeviceInformation obj = new OptionalPsdkDeviceInformation();
			if (value.HasValue)
			{
				obj.set_value(value.Value);
			}
			return new OptionalPsdkDeviceInformation(obj);
		}

		/// <summary>
		/// Throws NullReferenceException if the wrapper itself is null; an undefined optional
		/// becomes a Nullable without a value.
		/// </summary>
		public static unsafe implicit operator Nullable<PsdkDeviceInformation>(OptionalPsdkDeviceInformation value)
		{
			if (value.has_value())
			{
				PsdkDeviceInformation psdkDeviceInformation = value.get_value();
				return psdkDeviceInformation;
			}
			Nullable<PsdkDeviceInformation> result = default(Nullable<PsdkDeviceInformation>);
			return result;
		}

		/// <summary>
		/// Copies the value to the current optional value.
		/// </summary>
		public OptionalPsdkDeviceInformation(OptionalPsdkDeviceInformation orig)
		{
			// get_value unboxes unconditionally, so it is only called when orig holds a
			// value; an undefined optional copies as undefined.
			has_value_ = orig.has_value();
			value_ = has_value_ ? (ValueType)orig.get_value() : null;
		}

		/// <summary>
		/// Constructs an undefined optional.
		/// </summary>
		public OptionalPsdkDeviceInformation()
		{
			value_ = null;
			has_value_ = false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool has_value()
		{
			return has_value_;
		}

		public unsafe PsdkDeviceInformation get_value()
		{
			return (PsdkDeviceInformation)value_;
		}

		/// <summary>Implicitly converts the given native Optional&lt;T&gt; to the equivalent managed wrapper.</summary>
		/// <remarks>For internal use only.</remarks>
		/// <param name="value">A pointer to a native Optional&lt;T&gt;.</param>
		[SpecialName]
		internal static unsafe void op_Implicit(ref OptionalPsdkDeviceInformation result, NativeStd.NativePsdkDeviceInformation* value)
		{
			result = new OptionalPsdkDeviceInformation(value);
		}
	}
}
