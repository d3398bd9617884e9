/*
 * Holds one shared, mutable success code of 0 for COM callers.
 */
using System.Runtime.InteropServices;

namespace FenleZo
{
	[ComVisible(true)]
	public struct SuccessStatus
	{
		public static int SUCCESS = 0;
	}
}
