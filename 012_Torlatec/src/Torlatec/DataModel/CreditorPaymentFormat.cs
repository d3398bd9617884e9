/*
 * Payment format for creditors: the DC type is fixed to Creditor, and the stored setup type is
 * exposed as an ExportFormatType.
 */
using System;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.DataModel
{
    public class CreditorPaymentFormat : DCPaymentFormat
    {
        public const int CLASSID = 159;
        public override byte __DCType()
        {
            return (byte)DCType.Creditor;
        }
        public Type BaseEntityType()
        {
            return typeof(CreditorPaymentFormat);
        }
        public virtual ExportFormatType __CreditorSetupType() { return (ExportFormatType)_SetupType; }
        /// <summary>
        /// Sealed, so subclasses can change the setup type only by overriding __CreditorSetupType.
        /// </summary>
        public sealed override byte __SetupType() { return (byte)__CreditorSetupType(); }
    }
}
