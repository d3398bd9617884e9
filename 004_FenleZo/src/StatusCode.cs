using System.Runtime.InteropServices;

namespace FenleZo
{
	/// <summary>
	/// Indicates the outcome of a PsdkDevice command
	/// </summary>
	[ComVisible(true)]
	public struct StatusCode
	{
		/// <summary>
		/// Indicates that the device aborted the command.
		/// </summary>
		public static int ABORTED = -12;

		/// <summary>
		/// If the network has passed a cached configuration to the PSDK and the PSDK has a different cached configuration, the PSDK returns this error.
		/// </summary>
		public static int CACHED_CONFIGURATION_MISMATCH = -33;

		/// <summary>
		/// Indicates that the command was cancelled.
		/// </summary>
		public static int CANCELLED = -11;

		/// <summary>
		/// Indicates that the PSDK is currently performing another command on the device, so the command cannot be processed.
		/// </summary>
		public static int COMMAND_IN_PROGRESS = -23;

		/// <summary>
		/// Indicates that the command has timed out waiting for the operation to complete on the device.
		/// </summary>
		public static int COMMAND_TIMED_OUT = -25;

		/// <summary>
		/// Indicates that the device has not been configured for payment transactions and cannot process this command.
		/// </summary>
		public static int CONFIGURATION_REQUIRED = -30;

		/// <summary>
		/// Indicates that the transaction cannot be performed because it has exceeded the manual transaction limit. Manual entry indicates that the card details were manually typed into the device. The merchant should have the customer contact their issuer to authorize the transaction. Once authorized, the customer should be instructed to present the card to the device.
		/// </summary>
		public static int CONTACT_ACQUIRER = -14;

		/// <summary>
		/// Indicates that the device did not respond and could not complete the command.
		/// </summary>
		public static int DEVICE_BUSY = -6;

		/// <summary>
		/// Connection failure reported as a command status. It is distinct from
		/// InitializationStatus 304.
		/// </summary>
		public static int DEVICE_CONNECTION_FAILED = -4;

		/// <summary>
		/// Lost connection reported as a command result. It is distinct from CommunicationStatus
		/// 200.
		/// </summary>
		public static int DEVICE_CONNECTION_LOST = -5;

		/// <summary>
		/// Indicates that the device encountered a hardware or internal error.
		/// </summary>
		public static int DEVICE_ERROR = -8;

		/// <summary>
		/// Indicates that the device could not be found on the network.
		/// </summary>
		public static int DEVICE_NOT_FOUND = -2;

		/// <summary>
		/// Indicates that the device is offline. Usually, the device has disconnected on a user-initiated side-load.
		/// </summary>
		public static int DEVICE_NOT_READY = -3;

		/// <summary>
		/// Indicates that the device rejected the requested pairing code from the PSDK.
		/// </summary>
		public static int DEVICE_REJECTED_PAIRING = -9;

		/// <summary>
		/// Indicates that the device rejected the command due to constraints in the data or the device state (e.g. a void command using a batch number which does match the current batch number).
		/// </summary>
		public static int DEVICE_WARNING = -7;

		/// <summary>
		/// Indicates that the command encountered an unrecoverable error - consult the error description or passed parameters for additional information about the error.
		/// </summary>
		public static int GENERAL_ERROR = -1;

		/// <summary>
		/// Indicates the command could not be performed because one or more required parameters was missing or malformatted.
		/// </summary>
		public static int INVALID_ARGUMENTS = -22;

		/// <summary>
		/// Indicates that the command could not be processed due to missing or out-of-range argument values.
		/// </summary>
		public static int INVALID_CONFIGURATION = -21;

		/// <summary>
		/// Indicates that the command cannot be performed at this time.
		/// </summary>
		public static int INVALID_STATE = -20;

		/// <summary>
		/// One of the -30 to -33 codes, which mark missing setup or listeners.
		/// </summary>
		public static int MISSING_LISTENER = -31;

		/// <summary>
		/// Indicates that the device is not authorized to perform the operation. Usually, the device's configuration status on Evolve (DAC) is insufficient.
		/// </summary>
		public static int NOT_ALLOWED = -10;

		/// <summary>
		/// Negative codes from -1 to -33 mark failures, and only 0 means success. Gaps such as -15
		/// to -19 and -26 to -29 are unused.
		/// </summary>
		public static int REAUTHENTICATION_REQUIRED = -13;

		/// <summary>
		/// Indicates that the PSDK has no FenleZo.Printing.LinePrintListener registered when the transaction requests printer services (i.e. signature-required CVMs).
		/// </summary>
		public static int RECEIPT_SUPPORT_REQUIRED = -32;

		/// <summary>
		/// Indicates that the command was successful.
		/// </summary>
		public static int SUCCESS = 0;

		/// <summary>
		/// Indicates that the device does not support the provided command.
		/// </summary>
		public static int UNSUPPORTED_COMMAND = -24;
	}
}
