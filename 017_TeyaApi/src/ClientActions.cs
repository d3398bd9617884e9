namespace TeyaApi
{
    public static class ClientActions
    {
        /// <summary>How a message ended; ReadError is the "No amount" status (5, as the Adyen flow gives it).</summary>
        public enum MessageStatus { ReadError = 5 }
    }
}
