/*
 * Defines a COM-visible enumeration of transaction kinds.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace FenleZo
{
    /// <summary>
    /// Members take implicit integer values from zero in declaration order, so PAYMENT is 0 and
    /// RECURRING is 14; reordering or inserting members changes the numbers COM callers see.
    /// </summary>
    [ComVisible(true)]
    public enum TransactionType
    {
        PAYMENT,
        REFUND,
        VOID_TYPE,
        PRE_AUTHORIZATION,
        PRE_AUTHORIZATION_UPDATE,
        PRE_AUTHORIZATION_COMPLETION,
        DEFERRED_PAYMENT,
        DEFERRED_PAYMENT_COMPLETION,
        INSTALLMENT,
        DEPOSIT,
        GRATUITY_ADJUSTMENT,
        DELAYED_CHARGE,
        CASH_ADVANCE,
        STORED_VALUE,
        RECURRING
    }
}
