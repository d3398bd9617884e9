/*
 * Distinguishes two error severities: exceptions and warnings.
 */
namespace Elterex.Pay.Pos.Common
{
    enum ErrorSeverityEnum
    {
        Exception,
        Warning
    }
}
