/*
 * Payment format for debtors: the DC type is fixed to Debtor, and the stored setup type is exposed
 * as a DebtorPaymFormatType.
 */
using System;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.DataModel
{
    public class DebtorPaymentFormat : DCPaymentFormat
    {
        public const int CLASSID = 158;

        public override byte __DCType()
        {
            return (byte)DCType.Debtor;
        }
        public Type BaseEntityType()
        {
            return typeof(DebtorPaymentFormat);
        }
        public virtual DebtorPaymFormatType __DebtorSetupType() { return (DebtorPaymFormatType)_SetupType; }
        /// <summary>
        /// Sealed, so subclasses can change the setup type only by overriding __DebtorSetupType.
        /// </summary>
        public sealed override byte __SetupType() { return (byte)__DebtorSetupType(); }
    }
}
