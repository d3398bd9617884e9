/*
 * A client-side line of a project invoice proposal. It follows the same pattern as the debtor
 * order line: RefMaster returns ProjectInvoiceProposal for the inherited Name and Account lookups,
 * and the proposal number is a string key backed by the inherited int field, with a lookup by row
 * id when it is unset.
 */
using System;
using Torlatec.DataModel;
using Torlatec.Common;
using Newtonsoft.Json;
using Torlatec.ClientTools;
using System.ComponentModel.DataAnnotations;
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools.Util;
using Torlatec.Common.Utility;
using ZenmeTor.DebtorCreditor;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "ProjectInvoiceProposalLine")]
    public class ProjectInvoiceProposalLineClient : DebtorCommonOrderLineClient, TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public override byte __DCType()
        {
            // Fixed type code for this line kind.
            return (byte)6;
        }

        public System.Type BaseEntityType()
        {
            return typeof(Torlatec.DataModel.ProjectInvoiceProposalLine);
        }

        public System.Type GetMaster()
        {
            return typeof(ProjectInvoiceProposalClient);
        }

        public override System.Type RefMaster()
        {
            // Master table that the inherited Name and Account lookups use here.
            return typeof(ProjectInvoiceProposal);
        }
        [Display(Name = "OrderNumber", ResourceType = typeof(DCOrderText)), Key, ForeignKey(ForeignKeyTable = typeof(ProjectInvoiceProposal))]
        public String OrderNumber
        {
            get
            {
                // The stored number wins. Otherwise the proposal key is found by row id, or null
                // is returned.
                if (_OrderNumber != 0)
                    return NumberConvert.ToString(_OrderNumber);
                if (OrderRowId != 0)
                    return ClientHelper.GetKey(CompanyId, typeof(ProjectInvoiceProposal), OrderRowId);
                return null;
            }
            set
            {
                // The number is parsed and stored, and the notices fire before the row id is
                // looked up.
                _OrderNumber = (int)NumberConvert.ToInt(value);
                NotifyPropertyChanged("OrderNumber");
                NotifyPropertyChanged("Name");
                // Force-loads the proposal by the given string, and updates the row id only if the
                // proposal exists.
                var R = ClientHelper.GetRefForceLoad(CompanyId, typeof(ProjectInvoiceProposal), value);
                if (R != null)
                    _OrderRowId = R.RowId;
            }
        }

        public int OrderNumberOrg
        {
            get
            {
                // Falls back to parsing the key from OrderNumber when no number is stored, for
                // example key "205" gives 205.
                if (_OrderNumber == 0)
                    return (int)NumberConvert.ToInt(OrderNumber);
                return _OrderNumber;
            }
        }

        [JsonIgnore, Reporting]
        public ProjectInvoiceProposalClient Order
        {
            get
            {
                // Returns the proposal client by row id, then by number, otherwise null.
                if (OrderRowId != 0)
                    return ClientHelper.GetRefClient<ProjectInvoiceProposalClient>(CompanyId, typeof(ProjectInvoiceProposal), OrderRowId);
                if (_OrderNumber != 0)                    
                    return ClientHelper.GetRefClient<ProjectInvoiceProposalClient>(CompanyId, typeof(ProjectInvoiceProposal), NumberConvert.ToString(_OrderNumber));
                return null;
            }
        }
    }
}
