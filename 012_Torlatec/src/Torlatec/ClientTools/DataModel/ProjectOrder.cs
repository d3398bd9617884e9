/*
 * Client-side views of project invoice lines and debtor order project lines, plus a comparer for
 * ordering order project lines. Both line classes resolve their parent order from OrderRowId
 * through ClientHelper to give the order's name, its debtor account and the typed order object.
 * They return null for all three when OrderRowId is 0. The comparer sorts by line number, then by
 * RowId.
 */
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Torlatec.Common.Utility;
using Torlatec.Common;
using Torlatec.DataModel;
using ZenmeTor.System;
using System.Collections.Generic;

namespace Torlatec.ClientTools.DataModel
{
    public class DCProjectOrderLineSort : IComparer
    {
        /// <summary>
        /// Orders lines by _LineNumber, and ties fall back to the RowId difference: equal line
        /// numbers with RowIds 7 and 3 return 4, so the row with RowId 3 comes first. Any argument
        /// that is not a DCOrderProjectLine throws at the cast.
        /// </summary>
        public int Compare(object _x, object _y)
        {
            var x = (DCOrderProjectLine)_x;
            var y = (DCOrderProjectLine)_y;
            if (x._LineNumber > y._LineNumber)
                return 1;

            if (x._LineNumber < y._LineNumber)
                return -1;

            return (x.RowId - y.RowId);
        }
    }

    public class ProjectInvoiceProjectLineClient : ProjectInvoiceProjectLine, INotifyPropertyChanged
    {
        [NoSQL, Display(Name = "Name", ResourceType = typeof(GLTableText))]
        public string Name => OrderRowId != 0 ? ClientHelper.GetName(CompanyId, typeof(ProjectInvoiceProposal), OrderRowId) : null;

        [ForeignKey(ForeignKeyTable = typeof(Debtor)), NoSQL]
        [Display(Name = "DAccount", ResourceType = typeof(DCOrderText))]
        public string Account => OrderRowId != 0 ? (ClientHelper.GetRef(CompanyId, typeof(ProjectInvoiceProposal), OrderRowId) as DCOrder)?._DCAccount : null;

        [JsonIgnore]
        [Reporting]
        public ProjectInvoiceProposalClient Order => OrderRowId != 0 ? ClientHelper.GetRefClient<ProjectInvoiceProposalClient>(CompanyId, typeof(ProjectInvoiceProposal), OrderRowId) : null;
    }

    public class DebtorOrderProjectLineClient : DebtorOrderProjectLine, INotifyPropertyChanged
    {
        [NoSQL, Display(Name = "Name", ResourceType = typeof(GLTableText))]
        public string Name => OrderRowId != 0 ? ClientHelper.GetName(CompanyId, typeof(DebtorOrder), OrderRowId) : null;

        [ForeignKey(ForeignKeyTable = typeof(Debtor)), NoSQL]
        [Display(Name = "DAccount", ResourceType = typeof(DCOrderText))]
        public string Account => OrderRowId != 0 ? (ClientHelper.GetRef(CompanyId, typeof(DebtorOrder), OrderRowId) as DCOrder)?._DCAccount : null;

        [JsonIgnore]
        [Reporting]
        public DebtorOrderClient Order => OrderRowId != 0 ? ClientHelper.GetRefClient<DebtorOrderClient>(CompanyId, typeof(DebtorOrder), OrderRowId) : null;
    }


}
