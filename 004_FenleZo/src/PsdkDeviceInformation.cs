/*
 * Builds a managed copy of a native device-information block by reading each field at a fixed byte
 * offset, then serves the fields through getter-only properties. The conversion decodes strings
 * with Module1.ReadUtf8String and arrays with the Module1 array converters, and creates an
 * optional wrapper only when its native presence byte is nonzero, passing null otherwise. The
 * constructor stores its arguments as given, so a null optional means the native block marked that
 * value absent.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace FenleZo
{
	/// <summary>
	/// Provides various metadata about a payment device.
	/// </summary>
	[ComVisible(true)]
	public struct PsdkDeviceInformation
	{
		/// <summary>
		/// Reads fields from the highest offset down: the terminal config at 376, two strings,
		/// three 8-byte optional ints, the SAF amount block at 288, a string, the merchant array at
		/// 252, two scalars, four strings, the optional bool at 144, then six strings from 120 down
		/// to 0. The pointer must stay valid for the whole call, since every field is read straight
		/// from it.
		/// </summary>
		[SpecialName]
		internal static unsafe PsdkDeviceInformation op_Implicit(fenlezo.PsdkDeviceInformation* value)
		{
			// The terminal config block spans 128 bytes from 376 and its presence byte sits right
			// after it at 504; a zero there yields a null TerminalPaymentConfig rather than an
			// empty wrapper.
			NativeStd.NativeOptionalTerminalPaymentConfig* nativeTerminalPaymentConfig = (NativeStd.NativeOptionalTerminalPaymentConfig*)((nint)value + 376);
			OptionalTerminalPaymentConfig terminalPaymentConfig = *(byte*)((nint)nativeTerminalPaymentConfig + 128) != 0
				? new OptionalTerminalPaymentConfig(nativeTerminalPaymentConfig)
				: null;
			// Native strings are 24 bytes apart, so 328 and 352 hold the friendly name and the
			// port, each decoded from UTF-8.
			string port = Module1.ReadUtf8String((NativeStd.NativeString*)((nint)value + 352));
			string friendlyName = Module1.ReadUtf8String((NativeStd.NativeString*)((nint)value + 328));
			// Each optional 32-bit value takes 8 bytes, the int first and its presence byte at +4;
			// for the three at 304, 312 and 320 the flags are read at 308, 316 and 324.
			NativeStd.NativeOptionalInt32* nativeAllowedConnections = (NativeStd.NativeOptionalInt32*)((nint)value + 320);
			OptionalInt32 allowedConnections = *(byte*)((nint)nativeAllowedConnections + 4) != 0
				? new OptionalInt32(nativeAllowedConnections)
				: null;
			NativeStd.NativeOptionalInt32* nativeActiveConnections = (NativeStd.NativeOptionalInt32*)((nint)value + 312);
			OptionalInt32 activeConnections = *(byte*)((nint)nativeActiveConnections + 4) != 0
				? new OptionalInt32(nativeActiveConnections)
				: null;
			NativeStd.NativeOptionalInt32* nativePendingCount = (NativeStd.NativeOptionalInt32*)((nint)value + 304);
			OptionalInt32 allowedPendingSAFTransactionCount = *(byte*)((nint)nativePendingCount + 4) != 0
				? new OptionalInt32(nativePendingCount)
				: null;
			// The pending SAF amount block starts at 288 with its presence byte at +12, offset
			// 300; when that byte is zero the property is null, not an empty array.
			NativeStd.NativeAexHandle* nativePendingAmount = (NativeStd.NativeAexHandle*)((nint)value + 288);
			AllowedPendingSAFAmount[] allowedPendingSAFAmount = *(byte*)((nint)nativePendingAmount + 12) != 0
				? Module1.ConvertAllowedPendingSafAmountArray((NativeStd.AllowedPendingSafAmountHelper*)nativePendingAmount)
				: null;
			string pciRebootTimestamp = Module1.ReadUtf8String((NativeStd.NativeString*)((nint)value + 264));
			// The merchant array at 252 has no presence check here and is always passed through
			// the converter.
			Merchant[] merchantConfig = Module1.MerchantArrayFromNative((NativeStd.NativeMerchantArray*)((nint)value + 252));
			// Any nonzero byte at 248 reads as true.
			bool isListening = *(byte*)((nint)value + 248) != 0;
			// The 32-bit value at 244 is cast straight to PaymentDeviceState, so a number without
			// a named member is kept as that number.
			PaymentDeviceState state = (PaymentDeviceState)(*(int*)((nint)value + 244));
			string logicalDeviceId = Module1.ReadUtf8String((NativeStd.NativeString*)((nint)value + 220));
			string paymentAppVersion = Module1.ReadUtf8String((NativeStd.NativeString*)((nint)value + 196));
			string paymentAppName = Module1.ReadUtf8String((NativeStd.NativeString*)((nint)value + 172));
			string paymentProtocol = Module1.ReadUtf8String((NativeStd.NativeString*)((nint)value + 148));
			// The optional bool is two bytes, its value at 144 and its presence flag at 145.
			NativeStd.NativeOptionalBool* nativeHasNavigator = (NativeStd.NativeOptionalBool*)((nint)value + 144);
			Optionalbool hasNavigator = *(byte*)((nint)nativeHasNavigator + 1) != 0
				? new Optionalbool(nativeHasNavigator)
				: null;
			string model = Module1.ReadUtf8String((NativeStd.NativeString*)((nint)value + 120));
			string serialNumber = Module1.ReadUtf8String((NativeStd.NativeString*)((nint)value + 96));
			string addressType = Module1.ReadUtf8String((NativeStd.NativeString*)((nint)value + 72));
			string macAddress = Module1.ReadUtf8String((NativeStd.NativeString*)((nint)value + 48));
			string address = Module1.ReadUtf8String((NativeStd.NativeString*)((nint)value + 24));
			// The connection type string begins at offset 0, the start of the block.
			string connectionType = Module1.ReadUtf8String((NativeStd.NativeString*)value);
			// Arguments follow the constructor's parameter order, the reverse of the read order
			// above.
			return new PsdkDeviceInformation(connectionType, address, macAddress, addressType, serialNumber, model, hasNavigator, paymentProtocol, paymentAppName, paymentAppVersion, logicalDeviceId, state, isListening, merchantConfig, pciRebootTimestamp, allowedPendingSAFAmount, allowedPendingSAFTransactionCount, activeConnections, allowedConnections, friendlyName, port, terminalPaymentConfig);
		}

		/// <summary>
		/// The key names are public static fields without readonly, so one mutable value is shared
		/// by every instance.
		/// </summary>
		public static string ACCEPT_ANY_DEVICE_VALUE;

		public static string DEVICE_ADDRESS_KEY;

		public static string DEVICE_ADDRESS_TYPE_BTPAN;

		public static string DEVICE_ADDRESS_TYPE_KEY;

		public static string DEVICE_CONNECTION_TYPE_KEY;

		public static string DEVICE_HAS_NAVIGATOR_KEY;

		public static string DEVICE_LOGICAL_ID_KEY;

		public static string DEVICE_MAC_ADDRESS_KEY;

		public static string DEVICE_MODEL_KEY;

		public static string DEVICE_SERIAL_NUMBER_KEY;

		public static string DEVICE_STATE_KEY;

		public static string HOTSPOT_ADDRESS_KEY;

		public static string PCI_REBOOT_TIMESTAMP;

		public static string UNSOLICITED_PORT_KEY;

		/// <summary>
		/// May be undefined.
		/// </summary>
		OptionalInt32 activeConnections_;

		/// <summary>
		/// The requested IP address for the device 
		/// </summary>
		string address_;

		string addressType_;

		/// <summary>
		/// May be undefined.
		/// </summary>
		OptionalInt32 allowedConnections_;

		/// <summary>
		/// May be undefined.
		/// </summary>
		AllowedPendingSAFAmount[] allowedPendingSAFAmount_;

		/// <summary>
		/// May be undefined.
		/// </summary>
		OptionalInt32 allowedPendingSAFTransactionCount_;

		string connectionType_;

		string friendlyName_;

		/// <summary>
		/// Indicates whether the device has a navigator keypad.
		/// </summary>
		Optionalbool hasNavigator_;

		bool isListening_;

		string logicalDeviceId_;

		string macAddress_;

		Merchant[] merchantConfig_;

		/// <summary>
		/// Indicates the device's model.
		/// </summary>
		string model_;

		string paymentAppName_;

		string paymentAppVersion_;

		string paymentProtocol_;

		string pciRebootTimestamp_;

		string port_;

		/// <summary>
		/// Indicates the device's serial number.
		/// </summary>
		string serialNumber_;

		/// <summary>
		/// Provides the connection state of the device.
		/// </summary>
		PaymentDeviceState state_;

		/// <summary>
		/// May be undefined.
		/// </summary>
		OptionalTerminalPaymentConfig terminalPaymentConfig_;

		/// <summary>
		/// Stores every argument as given, with no null checks or copies; a null optional argument
		/// is how the conversion marks an absent native value.
		/// </summary>
		public PsdkDeviceInformation(string connectionType, string address, string macAddress, string addressType, string serialNumber, string model, Optionalbool hasNavigator, string paymentProtocol, string paymentAppName, string paymentAppVersion, string logicalDeviceId, PaymentDeviceState state, [MarshalAs(UnmanagedType.U1)] bool isListening, Merchant[] merchantConfig, string pciRebootTimestamp, AllowedPendingSAFAmount[] allowedPendingSAFAmount, OptionalInt32 allowedPendingSAFTransactionCount, OptionalInt32 activeConnections, OptionalInt32 allowedConnections, string friendlyName, string port, OptionalTerminalPaymentConfig terminalPaymentConfig)
		{
			activeConnections_ = activeConnections;
			address_ = address;
			addressType_ = addressType;
			allowedConnections_ = allowedConnections;
			allowedPendingSAFAmount_ = allowedPendingSAFAmount;
			allowedPendingSAFTransactionCount_ = allowedPendingSAFTransactionCount;
			connectionType_ = connectionType;
			friendlyName_ = friendlyName;
			hasNavigator_ = hasNavigator;
			isListening_ = isListening;
			logicalDeviceId_ = logicalDeviceId;
			macAddress_ = macAddress;
			merchantConfig_ = merchantConfig;
			model_ = model;
			paymentAppName_ = paymentAppName;
			paymentAppVersion_ = paymentAppVersion;
			paymentProtocol_ = paymentProtocol;
			pciRebootTimestamp_ = pciRebootTimestamp;
			port_ = port;
			serialNumber_ = serialNumber;
			state_ = state;
			terminalPaymentConfig_ = terminalPaymentConfig;
		}

		/// <summary>
		/// May be undefined.
		/// </summary>
		public unsafe OptionalInt32 ActiveConnections
		{
			get
			{
				// Null when the presence byte at offset 316 was zero.
				return activeConnections_;
			}
		}

		/// <summary>
		/// The requested IP address for the device 
		/// </summary>
		public unsafe string Address
		{
			get
			{
				return address_;
			}
		}

		public unsafe string AddressType
		{
			get
			{
				return addressType_;
			}
		}

		/// <summary>
		/// May be undefined.
		/// </summary>
		public unsafe OptionalInt32 AllowedConnections
		{
			get
			{
				// Null when the presence byte at offset 324 was zero.
				return allowedConnections_;
			}
		}

		/// <summary>
		/// May be undefined.
		/// </summary>
		public unsafe AllowedPendingSAFAmount[] AllowedPendingSAFAmount
		{
			get
			{
				// Returns the stored array itself, so element changes made by one caller are seen
				// by every later read of this value.
				return allowedPendingSAFAmount_;
			}
		}

		/// <summary>
		/// May be undefined.
		/// </summary>
		public unsafe OptionalInt32 AllowedPendingSAFTransactionCount
		{
			get
			{
				// Null when the presence byte at offset 308 was zero.
				return allowedPendingSAFTransactionCount_;
			}
		}

		public unsafe string ConnectionType
		{
			get
			{
				return connectionType_;
			}
		}

		public unsafe string FriendlyName
		{
			get
			{
				return friendlyName_;
			}
		}

		/// <summary>
		/// Indicates whether the device has a navigator keypad.
		/// </summary>
		public unsafe Optionalbool HasNavigator
		{
			get
			{
				// Null when the presence byte at offset 145 was zero.
				return hasNavigator_;
			}
		}

		public unsafe System.Boolean IsListening
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return isListening_;
			}
		}

		public unsafe string LogicalDeviceId
		{
			get
			{
				return logicalDeviceId_;
			}
		}

		public unsafe string MacAddress
		{
			get
			{
				return macAddress_;
			}
		}

		public unsafe Merchant[] MerchantConfig
		{
			get
			{
				// Returns the stored array itself, as AllowedPendingSAFAmount does.
				return merchantConfig_;
			}
		}

		/// <summary>
		/// Indicates the device's model.
		/// </summary>
		public unsafe string Model
		{
			get
			{
				return model_;
			}
		}

		public unsafe string PaymentAppName
		{
			get
			{
				return paymentAppName_;
			}
		}

		public unsafe string PaymentAppVersion
		{
			get
			{
				return paymentAppVersion_;
			}
		}

		public unsafe string PaymentProtocol
		{
			get
			{
				return paymentProtocol_;
			}
		}

		public unsafe string PciRebootTimestamp
		{
			get
			{
				return pciRebootTimestamp_;
			}
		}

		public unsafe string Port
		{
			get
			{
				return port_;
			}
		}

		/// <summary>
		/// Indicates the device's serial number.
		/// </summary>
		public unsafe string SerialNumber
		{
			get
			{
				return serialNumber_;
			}
		}

		/// <summary>
		/// Provides the connection state of the device.
		/// </summary>
		public unsafe PaymentDeviceState State
		{
			get
			{
				// May hold a number with no named PaymentDeviceState member.
				return state_;
			}
		}

		/// <summary>
		/// May be undefined.
		/// </summary>
		public unsafe OptionalTerminalPaymentConfig TerminalPaymentConfig
		{
			get
			{
				// Null when the presence byte at offset 504 was zero.
				return terminalPaymentConfig_;
			}
		}
	}
}
