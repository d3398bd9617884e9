/*
 * Wraps a DeviceManagementCommand that may be absent, keeping it boxed in value_ beside a
 * has_value_ flag. Implicit operators convert from the plain struct and from Nullable, both by
 * filling a temporary and returning a copy of it, and back to Nullable, where an empty wrapper
 * becomes null. An internal conversion rebuilds the wrapper from a native optional.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed partial class OptionalDeviceManagementCommand : IOptionalDeviceManagementCommand
    {
        public
        static implicit operator OptionalDeviceManagementCommand(DeviceManagementCommand value)
        {
            var temp = new OptionalDeviceManagementCommand();
            temp.set_value(value);
            return new OptionalDeviceManagementCommand(temp);
        }

        public
        static implicit operator OptionalDeviceManagementCommand(Nullable<DeviceManagementCommand> value)
        {
            var temp = new OptionalDeviceManagementCommand();
            if(value.HasValue)
            {
                DeviceManagementCommand value_value = value.Value;
                temp.set_value(value_value);
            }
            return new OptionalDeviceManagementCommand(temp);
        }

        public
        static implicit operator Nullable<DeviceManagementCommand>(OptionalDeviceManagementCommand value)
        {
            if(!value.has_value())
                return new Nullable<DeviceManagementCommand>();
            return value.get_value();
        }


        public OptionalDeviceManagementCommand(OptionalDeviceManagementCommand orig)
        {
            // value_ is copied only when the source has one, so an empty copy keeps value_ at its
            // default null.
            if(orig.has_value())
            {
                var value = orig.get_value();
                value_ = value;
            }
            has_value_ = orig.has_value();
        }

		public OptionalDeviceManagementCommand()
		{

			value_ = null;
			has_value_ = false;
		}

		private ValueType value_;
		private bool has_value_;

		[return : MarshalAs(UnmanagedType.U1)]
		public bool has_value()
		{
			return has_value_;
		}

		public DeviceManagementCommand get_value()
		{
			// Check has_value() first: on an empty instance value_ is null and this unboxing cast
			// throws NullReferenceException.
			return (DeviceManagementCommand)value_;
		}

        [System.Runtime.CompilerServices.SpecialName]
        unsafe internal static void op_Implicit(ref OptionalDeviceManagementCommand a, NativeStd.DeviceManagementCommandOptional* value) {
            a = new OptionalDeviceManagementCommand(value);
        }
    }
}
