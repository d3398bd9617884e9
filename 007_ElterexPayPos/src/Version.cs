/*
 * Holds the application's current version as a compile-time string constant.
 */
namespace Elterex.Pay.Pos
{
    static class Version
    {
        public const string Current = "3.3";
    }
}
