/*
 * States of a locally stored payment, saved as integers: Pending 0, Confirmed 1.
 */
namespace Elvelix.Data.Enums;

public enum PaymentStatus
{
    Pending,
    Confirmed
}
