using System.Runtime.InteropServices;

namespace FenleZo
{
	/// <summary>
	/// PSDK internal status codes.
	/// </summary>
	[ComVisible(true)]
	public struct PsdkInternalStatus
	{
		/// <summary>
		/// The PSDK did not understand the command - the command is not supported or does not exist.
		/// </summary>
		public static int COMMAND_UNSUPPORTED = 103;

		/// <summary>
		/// The PSDK attempted to perform work using invalid information.
		/// </summary>
		public static int INVALID_ARGUMENTS = 100;

		/// <summary>
		/// The PSDK attempted to perform work when it was not valid to do so - e.g. the PSDK is in the wrong state to process the requested command.
		/// </summary>
		public static int INVALID_STATE = 101;

		/// <summary>
		/// The PSDK encountered some unexpected state and could not successfully complete the operation.
		/// </summary>
		public static int PSDK_INTERNAL_ERROR = 102;
	}
}
