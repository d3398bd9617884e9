/*
 * Holds a device-management action together with an optional string-to-string parameter map, and
 * builds that pair from a native command record.
 */
using System.Runtime.InteropServices;


using NativeStd;











namespace FenleZo
{
    [ComVisible(true)]
	public struct DeviceManagementCommand
	{
        private DeviceManagementAction deviceManagementAction_;
        /// <summary>
        /// Null when the native record carried no parameters.
        /// </summary>
        private StringToStringMap params_;

        public DeviceManagementCommand(DeviceManagementAction deviceManagementAction,StringToStringMap @params)
        {
            deviceManagementAction_ = deviceManagementAction;
            params_ = @params;
        }

        public DeviceManagementAction DeviceManagementAction
        {
            get
            {
                return deviceManagementAction_;
            }
        }
        public StringToStringMap Params
        {
            get
            {
                return params_;
            }
        }


        [System.Runtime.CompilerServices.SpecialName]
        unsafe internal static DeviceManagementCommand @op_Implicit(fenlezo.DeviceManagementCommand* value)
        {

			StringToStringMap 
			 temp_params;
			// The parameter block starts 4 bytes past the record, right after the 32-bit action
			// read from offset 0.
			NativeStd.NativeCommandBlock* __temp_params = (NativeStd.NativeCommandBlock*)((byte*)value + 4);
            // Byte 32 of the block, which is byte 36 of the record, flags whether parameters are
            // present: zero gives null, anything else is converted through Module1.def.
            if(((byte*)__temp_params)[32] == 0)
                temp_params = null;
            else
            temp_params = Module1.def((NativeStd.NativeStringMap*)__temp_params);
            return new DeviceManagementCommand((DeviceManagementAction)((int*)value)[0],
                temp_params);
        }
	}
}
