/*
 * Seven order line kinds, each a DCOrderLine subclass that adds no fields and only returns
 * constants: a class id, a one-byte type code from __DCType, its own type as base entity type, and
 * the master entity type. A line's kind can therefore be told from its type alone, with every
 * stored value shared through DCOrderLine. The type codes run 1 to 7 in the order the classes
 * appear here, and each code is used once.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    /// <summary>
    /// The order line kinds. Each only fixes its type code (see DCOrderLine.ClassIdForSQL) and
    /// the master it belongs to.
    /// </summary>
    public class DebtorOrderLine : DCOrderLine, TorlatecChildEntity
    {
        /// <summary>
        /// The class ids are not consecutive across the kinds: 74, 75 and 76 for the first three,
        /// then 206, 208, 209 and 382.
        /// </summary>
        public const int CLASSID = 74;
        /// <summary>
        /// The type code is the value that tells the kinds apart inside DCOrderLine, so a new kind
        /// needs a code not yet taken here.
        /// </summary>
        public override byte __DCType() { return 1; }
        /// <summary>
        /// This returns the declaring class itself, so a further subclass would still report this
        /// type unless it overrides the method.
        /// </summary>
        public Type BaseEntityType() { return typeof(DebtorOrderLine); }
        public Type GetMaster() { return typeof(DebtorOrder); }
    }

    public class CreditorOrderLine : DCOrderLine, TorlatecChildEntity
    {
        public const int CLASSID = 75;
        public override byte __DCType() { return 2; }
        public Type BaseEntityType() { return typeof(CreditorOrderLine); }
        public Type GetMaster() { return typeof(CreditorOrder); }
    }

    public class DebtorOfferLine : DCOrderLine, TorlatecChildEntity
    {
        public const int CLASSID = 76;
        public override byte __DCType() { return 3; }
        public Type BaseEntityType() { return typeof(DebtorOfferLine); }
        public Type GetMaster() { return typeof(DebtorOffer); }
    }

    public class ProductionOrderLine : DCOrderLine, TorlatecChildEntity
    {
        public const int CLASSID = 206;
        public override byte __DCType() { return 4; }
        public Type BaseEntityType() { return typeof(ProductionOrderLine); }
        public Type GetMaster() { return typeof(ProductionOrder); }
    }

    /// <summary>
    /// Type 5 lines hang directly on a project (see DCOrderLine.SetMaster).
    /// </summary>
    public class ProjectReservationLine : DCOrderLine, TorlatecChildEntity
    {
        public const int CLASSID = 208;
        public override byte __DCType() { return 5; }
        public Type BaseEntityType() { return typeof(ProjectReservationLine); }
        public Type GetMaster() { return typeof(Project); }
    }

    public class ProjectInvoiceProposalLine : DCOrderLine, TorlatecChildEntity
    {
        public const int CLASSID = 209;
        public override byte __DCType() { return 6; }
        public Type BaseEntityType() { return typeof(ProjectInvoiceProposalLine); }
        public Type GetMaster() { return typeof(ProjectInvoiceProposal); }
    }

    public class InvTransferOrderLine : DCOrderLine, TorlatecChildEntity
    {
        public const int CLASSID = 382;
        public override byte __DCType() { return 7; }
        public Type BaseEntityType() { return typeof(InvTransferOrderLine); }
        public Type GetMaster() { return typeof(InvTransferOrder); }
    }
}
