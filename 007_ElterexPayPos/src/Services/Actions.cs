/*
 * Holds relative service paths as compile-time constants, each a controller segment and an action
 * segment joined by a slash.
 */
namespace Elterex.Pay.Pos.Services
{
    /// <summary>
    /// Service paths, one for each ITalvonoApi method.
    /// </summary>
    static class Actions
    {
        public const string StatisticsRegisterCall = "Statistics/RegisterCall";
        public const string InsertCart = "Checkout/InsertCart";
        public const string ConfirmCart = "Checkout/ConfirmCart";
        public const string CheckCart = "Checkout/CheckCart";
        public const string CancelCart = "Checkout/CancelCart";
    }
}
