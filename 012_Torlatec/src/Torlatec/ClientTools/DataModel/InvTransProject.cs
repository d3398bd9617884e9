/*
 * Inventory transaction row shown as item consumption on projects; it only fixes its movement type
 * to Project and otherwise behaves as InvTransClient, with updates allowed but no inserts or
 * deletes.
 */
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools;
using Torlatec.ClientTools.Util;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using ZenmeTor.GeneralLedger;
using ZenmeTor.System;
using ZenmeTor.Service;
using Torlatec.Common.User;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "ItemConsumptionProject", CanDelete = false, CanUpdate = true, CanInsert = false, Backup = false)]
    public class InvTransProject : InvTransClient
    {
        public override byte __DCType() { return (byte)DCType.Project; }
    }
}
