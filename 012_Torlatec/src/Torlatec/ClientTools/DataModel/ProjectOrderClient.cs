/*
 * Wraps a project order for the client side as a debtor-facing document: the account is a debtor
 * account. The debtor name and the project name are both looked up on read by code through
 * ClientHelper. Cost, margin and sales values come from inherited stored fields, and the margin
 * ratio is derived from cost and net amount. Order group and offer are editable and raise change
 * notifications. The debtor and order group references are resolved on demand for reporting and
 * kept out of JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using Torlatec.Common;
using Torlatec.DataModel;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Torlatec.ClientTools;
using Torlatec.Common.Utility;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "ProjectOrders", CanDelete = false, CanUpdate = true, CanInsert = false)]
    public class ProjectOrderClient : DCInvoiceClient, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public override byte __DCType()
        {
            return (byte)DCType.ProjectOrder;
        }

        public override Type BaseEntityType()
        {
            return typeof(Torlatec.DataModel.ProjectOrder);
        }

        [Key]
        [NoSQL]
        public Int32 PrimaryKeyId { get { return RowId; } }

        [Key]
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Debtor))]
        [Display(Name = "DAccount", ResourceType = typeof(GLTableText))]
        public string Account
        {
            get { return _DCAccount; }
        }

        [Display(Name = "Name", ResourceType = typeof(GLTableText))]
        [NoSQL]
        public string Name
        {
            get
            {
                return ClientHelper.GetName(_CompanyId, typeof(Torlatec.DataModel.Debtor), _DCAccount);
            }
        }
        [Display(Name = "Name", ResourceType = typeof(ProjectText))]
        [NoSQL]
        public string ProjectName
        {
            get
            {
                // Uses the stored project code. Like Name, it is resolved on every read and not
                // kept on the object.
                return ClientHelper.GetName(_CompanyId, typeof(Torlatec.DataModel.Project), _Project);
            }
        }

        [Display(Name = "CostValue", ResourceType = typeof(InventoryText))]
        public double CostValue
        {
            set
            {
                _CostValue = value;
                NotifyPropertyChanged("CostValue");
            }
            get
            {
                return _CostValue;
            }
        }
        [Display(Name = "Margin", ResourceType = typeof(DCInvoiceText))]
        [NoSQL]
        public double Margin
        {
            get
            {
                // Returns the stored margin field as is; it is not recomputed from CostValue here.
                return _Margin;
            }
        }
        [Display(Name = "MarginRatio", ResourceType = typeof(DCInvoiceText))]
        [NoSQL]
        public double MarginRatio
        {
            get
            {
                double salesValue = _NetAmountCur;
                // Guards against dividing by zero when the net amount is 0.
                if (salesValue == 0)
                    return 0;
                // For example, net 80 and cost 100 give (80 - 100) * 100 / 80 = -25, so a loss
                // shows as a negative percentage. Results round to two decimals.
                return Math.Round((salesValue - _CostValue) * 100 / salesValue, 2);
            }
        }
        [Display(Name = "SalesValue", ResourceType = typeof(DCOrderText))]
        public double SalesValue
        {
            get
            {
                return _NetAmountCur;
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.DebtorOrderGroup))]
        [Display(Name = "OrderGroup", ResourceType = typeof(DCOrderText))]
        public string OrderGroup
        {
            get
            {
                return _OrderGroup;
            }
            set
            {
                _OrderGroup = value;
                NotifyPropertyChanged("OrderGroup");
            }
        }

        [Display(Name = "Offer", ResourceType = typeof(DCOrderText))]
        public int Offer
        {
            get
            {
                return _Offer;
            }
            set
            {
                _Offer = value;
                NotifyPropertyChanged("Offer");
            }
        }

        #region Virtual exports

        [JsonIgnore]
        [Reporting]
        public DebtorClient Debtor { get { return ClientHelper.GetRefClient<DebtorClient>(_CompanyId, typeof(Torlatec.DataModel.Debtor), _DCAccount); } }

        [JsonIgnore]
        [Reporting]
        public DebtorOrderGroupClient OrderGroupRef { get { return ClientHelper.GetRefClient<DebtorOrderGroupClient>(CompanyId, typeof(Torlatec.DataModel.DebtorOrderGroup), _OrderGroup); } }

        /// <summary>
        /// Holds whatever lines a caller assigns. This class does not fill it and raises no
        /// notification for it.
        /// </summary>
        public IEnumerable<DebtorInvoiceLines> InvoiceLines { get; set; }
        #endregion
    }

}
