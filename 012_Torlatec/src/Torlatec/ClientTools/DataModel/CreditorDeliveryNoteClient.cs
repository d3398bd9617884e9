/*
 * Presents a creditor delivery note as a creditor invoice client row. It overrides the type code
 * and the base entity type. It also exposes the inherited invoice number and alphanumeric number
 * under pack-note names, so both sets of names read and write the same stored fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "CreditorPackNote", CanDelete = false, CanUpdate = true, CanInsert = false)]
    public class CreditorDeliveryNoteClient : CreditorInvoiceClient
    {
        public override byte __DCType()
        {
            return (byte)DCType.DeliveryNote;
        }

        public override Type BaseEntityType()
        {
            return typeof(Torlatec.DataModel.CreditorDeliveryNote);
        }

        [Display(Name = "PackNoteNumber", ResourceType = typeof(DCInvoiceText))]
        public Int64 PackNoteNumber
        {
            get
            {
                return _InvoiceNumber;
            }
            set
            {
                // Writes the same backing field that InvoiceAN falls back to, so the invoice-named
                // values change too. Only PackNoteNumber is notified here.
                _InvoiceNumber = value;
                NotifyPropertyChanged("PackNoteNumber");
            }
        }

        [Display(Name = "PackNoteNumber", ResourceType = typeof(DCInvoiceText))]
        public string PackNoteAN
        {
            get
            {
                return InvoiceAN;
            }
            set
            {
                // Goes through the InvoiceAN setter, which raises InvoiceNumber and InvoiceAN
                // before PackNoteAN is raised here.
                InvoiceAN = value;
                NotifyPropertyChanged("PackNoteAN");
            }
        }
    }
}
