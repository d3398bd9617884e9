/*
 * Names the application stages, from cart creation through processing to error.
 */
namespace Elterex.Pay.Pos.Common
{
    internal enum ApplicationStatusEnum
    {
        CartCreated,
        CartIdentitySet,
        CartConfirmed,
        Processing,
        Error
    }
}
