using System.Runtime.InteropServices;

namespace FenleZo
{
    /// <summary>
    /// Holds transaction status codes as plain ints, which is how they cross to COM callers.
    /// </summary>
    [ComVisible(true)]
    public struct TransactionStatus
    {
        /// <summary>
        /// Transaction was approved
        /// </summary>
        public static int APPROVED = 500;
        /// <summary>
        /// The issuer wants to call the cardholder before authorizing.
        /// </summary>
        public static int CALL_FOR_AUTH = 501;
    }
}
