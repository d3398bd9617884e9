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
	public sealed partial class OptionalRoles : IOptionalRoles
	{
		/// <summary>
		/// Boxed Roles value, null when undefined.
		/// </summary>
		private Enum value_;

		private bool has_value_;

		public static unsafe implicit operator OptionalRoles(Roles value)
		{
			OptionalRoles obj = new OptionalRoles();
			obj.set_value(value);
			return new OptionalRoles(obj);
		}

		/// <summary>
		/// An empty Nullable produces an undefined optional.
		/// </summary>
		public static unsafe implicit operator OptionalRoles(Nullable<Roles> value)
		{
			OptionalRoles obj = new OptionalRoles();
			if (value.HasValue)
			{
				obj.set_value(value.Value);
			}
			return new OptionalRoles(obj);
		}

		public static unsafe implicit operator Nullable<Roles>(OptionalRoles value)
		{
			if (value.has_value())
			{
				Roles value2 = value.get_value();
				return value2;
			}
			Nullable<Roles> result = default(Nullable<Roles>);
			return result;
		}

		/// <summary>
		/// Copies the value to the current optional value.
		/// </summary>
		public OptionalRoles(OptionalRoles orig)
		{
			// Copies the boxed value as is, so an undefined source stays undefined.
			value_ = orig.value_;
			has_value_ = orig.has_value();
		}

		/// <summary>
		/// Constructs an undefined optional.
		/// </summary>
		public OptionalRoles()
		{
			value_ = null;
			has_value_ = false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool has_value()
		{
			return has_value_;
		}

		public unsafe Roles get_value()
		{
			return (Roles)value_;
		}

		public unsafe void set_value(Roles value)
		{
			value_ = value;
			has_value_ = true;
		}

		/// <summary>Implicitly converts the given native Optional&lt;T&gt; to the equivalent managed wrapper.</summary>
		/// <remarks>For internal use only.</remarks>
		/// <param name="value">A pointer to a native Optional&lt;T&gt;.</param>
		[SpecialName]
		internal static unsafe void op_Implicit(ref OptionalRoles result, NativeStd.NativeRoles* value)
		{
			result = new OptionalRoles(value);
		}

		/// <summary>Implicitly converts the given managed wrapper of an optional value to the corresponding native Optional&lt;T&gt;.</summary>
		/// <remarks>For internal use only.</remarks>
		/// <param name="value">A managed wrapper of an optional value.</param>
		/// <returns>A pointer to the native Optional&lt;T&gt;.</returns>
		[SpecialName]
		internal static unsafe NativeStd.NativeRoles* op_Implicit(NativeStd.NativeRoles* target, OptionalRoles value)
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
