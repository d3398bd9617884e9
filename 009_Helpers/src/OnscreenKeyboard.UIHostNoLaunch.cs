using System.Runtime.InteropServices;

namespace Helpers
{
    public static partial class OnScreenKeyboard
    {
        /// <summary>
        /// The touch keyboard's COM host (Windows only): created without starting TabTip, it is
        /// cast to ITipInvocation to toggle a running one.
        /// </summary>
        [ComImport]
        [Guid("4ce576fa-83dc-4f88-951c-9d0782b4e376")]
        private class UIHostNoLaunch
        {
        }
    }
}
