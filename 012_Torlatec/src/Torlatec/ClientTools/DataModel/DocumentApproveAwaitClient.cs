/*
 * Read-only view of a document awaiting approval, adding a local-time sent date and approver name
 * and reference lookups for display and reports.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.DataModel;
using Newtonsoft.Json;
using Torlatec.ClientTools;
using Torlatec.ClientTools.Util;
using Torlatec.ClientTools.DataModel;
using ZenmeTor.DebtorCreditor;
using ZenmeTor.Service;
using ZenmeTor;
using System.ComponentModel.Design;
using Torlatec.Common.Utility;

namespace Torlatec.ClientTools.DataModel
{
  public class DocumentApproveAwaitClient : DocumentApproveAwait
  {
    [DisplayAttribute(Name = "RowId", ResourceType = typeof(VouchersClientText))]
    public int PrimaryKeyId { get { return _RowId; } }

    [DisplayAttribute(Name = "Sent", ResourceType = typeof(VouchersClientText))]
    public DateTime Created { get { return _Created.ToLocalTime(); } }

    [DisplayAttribute(Name = "Approver", ResourceType = typeof(DCOrderText))]
    [ForeignKeyAttribute(ForeignKeyTable = typeof(Employee))]
    public string Approver { get { return _Approver; } }

    /// <summary>
    /// Looked up by employee number on each read. NoSQL marks it as a computed column.
    /// </summary>
    [DisplayAttribute(Name = "ApproverName", ResourceType = typeof(VouchersClientText))]
    [NoSQL]
    public string ApproverName { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.Employee), _Approver); } }

    [JsonIgnore]
    [Reporting]
    public EmployeeClient ApproverRef
    {
      get { return ClientHelper.GetRefClient<EmployeeClient>(CompanyId, typeof(Torlatec.DataModel.Employee), _Approver); }
    }

    [JsonIgnore]
    [Reporting]
    public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
  }
}
