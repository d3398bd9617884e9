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
	public sealed partial class OptionalBluetoothSetupStatus : IOptionalBluetoothSetupStatus
	{
		/// <summary>
		/// Boxed BluetoothSetupStatus, null while undefined.
		/// </summary>
		private Enum value_;

		private bool has_value_;

		/// <summary>
		/// Any status, including zero, produces a defined optional.
		/// </summary>
		public static unsafe implicit operator OptionalBluetoothSetupStatus(BluetoothSetupStatus value)
		{
			OptionalBluetoothSetupStatus obj = new OptionalBluetoothSetupStatus();
			obj.set_value(value);
			return new OptionalBluetoothSetupStatus(obj);
		}

		public static unsafe implicit operator OptionalBluetoothSetupStatus(Nullable<BluetoothSetupStatus> value)
		{
			OptionalBluetoothSetupStatus obj = new OptionalBluetoothSetupStatus();
			if (value.HasValue)
			{
				obj.set_value(value.Value);
			}
			return new OptionalBluetoothSetupStatus(obj);
		}

		/// <summary>
		/// Fails if the wrapper reference itself is null; undefined maps to an empty Nullable.
		/// </summary>
		public static unsafe implicit operator Nullable<BluetoothSetupStatus>(OptionalBluetoothSetupStatus value)
		{
			if (value.has_value())
			{
				BluetoothSetupStatus value2 = value.get_value();
				return value2;
			}
			Nullable<BluetoothSetupStatus> result = default(Nullable<BluetoothSetupStatus>);
			return result;
		}

		/// <summary>
		/// Copies the value to the current optional value.
		/// </summary>
		public OptionalBluetoothSetupStatus(OptionalBluetoothSetupStatus orig)
		{
			// Copies the boxed value and the flag as they are; an undefined source stays
			// undefined.
			value_ = orig.value_;
			has_value_ = orig.has_value();
		}

		/// <summary>
		/// Constructs an undefined optional.
		/// </summary>
		public OptionalBluetoothSetupStatus()
		{
			value_ = null;
			has_value_ = false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool has_value()
		{
			return has_value_;
		}

		public unsafe BluetoothSetupStatus get_value()
		{
			// Valid only after has_value returns true; a null box throws.
			return (BluetoothSetupStatus)value_;
		}

		public unsafe void set_value(BluetoothSetupStatus value)
		{
			value_ = value;
			has_value_ = true;
		}

		/// <summary>Implicitly converts the given native Optional&lt;T&gt; to the equivalent managed wrapper.</summary>
		/// <remarks>For internal use only.</remarks>
		/// <param name="value">A pointer to a native Optional&lt;T&gt;.</param>
		[SpecialName]
		internal static unsafe void op_Implicit(ref OptionalBluetoothSetupStatus result, NativeStd.BluetoothSetupStatusOptional* value)
		{
			result = new OptionalBluetoothSetupStatus(value);
		}

		/// <summary>Implicitly converts the given managed wrapper of an optional value to the corresponding native Optional&lt;T&gt;.</summary>
		/// <remarks>For internal use only.</remarks>
		/// <param name="value">A managed wrapper of an optional value.</param>
		/// <returns>A pointer to the native Optional&lt;T&gt;.</returns>
		[SpecialName]
		internal static unsafe NativeStd.BluetoothSetupStatusOptional* op_Implicit(NativeStd.BluetoothSetupStatusOptional* target, OptionalBluetoothSetupStatus value)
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
