/*
 * Shows a debtor delivery note through the debtor invoice client. It overrides the type code and
 * base entity type, and exposes the inherited invoice number read-only as the pack-note number.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "PackNotes", CanDelete = false, CanUpdate = true, CanInsert = false)]
    public class DebtorDeliveryNoteClient : DebtorInvoiceClient
    {
        public override byte __DCType()
        {
            return (byte)DCType.Order;
        }

        public override Type BaseEntityType()
        {
            return typeof(Torlatec.DataModel.DebtorDeliveryNote);
        }

        [Display(Name = "PackNoteNumber", ResourceType = typeof(DCInvoiceText))]
        public Int64 PackNoteNumber
        {
            get
            {
                return _InvoiceNumber;
            }
        }
    }
}
