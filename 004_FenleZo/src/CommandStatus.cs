using System.Runtime.InteropServices;

namespace FenleZo
{
	/// <summary>
	/// Command failure codes in the 400 to 413 range. The order is not sequential (unsupported is
	/// 403, not-allowed is 404), and 408 and 409 are unused. The fields are static and mutable, not
	/// const.
	/// </summary>
	[ComVisible(true)]
	public struct CommandStatus
	{
		/// <summary>
		/// The command was aborted by the user.
		/// </summary>
		public static int ABORTED = 400;

		/// <summary>
		/// The command failed due to an authentication error.
		/// </summary>
		public static int AUTHENTICATION_ERROR = 401;

		/// <summary>
		/// The command failed because the request was malformed.
		/// </summary>
		public static int BAD_FORMAT = 402;

		/// <summary>
		/// The command failed due to the command not being permitted by the network.
		/// </summary>
		public static int COMMAND_NOT_ALLOWED = 404;

		/// <summary>
		/// The command timed out waiting for the terminal to finish the operation.
		/// </summary>
		public static int COMMAND_TIMEOUT = 405;

		/// <summary>
		/// The PSDK version does not support the provided command version.
		/// </summary>
		public static int COMMAND_UNSUPPORTED_BY_TERMINAL = 403;

		/// <summary>
		/// The device has not been configured properly for the command to succeed.
		/// </summary>
		public static int CONFIG_ERROR = 406;

		/// <summary>
		/// The device is busy and could not process the command.
		/// </summary>
		public static int DEVICE_BUSY = 407;

		/// <summary>
		/// Inidcates an underlying error with the device.
		/// </summary>
		public static int TERMINAL_INTERNAL_ERROR = 410;

		/// <summary>
		/// Indicates a problem with the arguments provided to the command.
		/// </summary>
		public static int TERMINAL_INVALID_ARGUMENTS = 411;

		/// <summary>
		/// The user cancelled the command on the device.
		/// </summary>
		public static int USER_CANCELLED = 412;

		/// <summary>
		/// The time to complete the operation on the device expired.
		/// </summary>
		public static int USER_INPUT_TIMEOUT = 413;
	}
}
