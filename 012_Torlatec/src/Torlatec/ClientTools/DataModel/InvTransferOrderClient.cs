/*
 * Wraps a stored inventory transfer order row for client binding, in the same pattern as the
 * creditor order wrapper. Setters write the inherited backing field and raise PropertyChanged.
 * Setting Group also notifies GroupName, because GroupName is looked up through ClientHelper from
 * CompanyId, the CreditorOrderGroup table and _Group. KeyName returns that looked-up group name,
 * not the order number. Lines are kept in reference slot 4 as CreditorOrderLineClient items.
 */
using System;
using System.Collections.Generic;
#nullable enable

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Both printed dates return DateTime.MinValue unchanged when unset, and only a set value is
    /// converted with ToLocalTime. RelatedOrder maps a stored 0 to null, and its setter stores the
    /// result of NumberConvert.ToInt on the text. ProducedQty has no setter. OrderGroupRef resolves
    /// the whole group client object from the same _Group key, and JsonIgnore keeps it out of JSON
    /// output. PrimaryKeyId exposes RowId and is marked NoSQL, while OrderNumber carries the Key
    /// attribute as well.
    /// </summary>
    public class InvTransferOrderClient : Torlatec.DataModel.InvTransferOrder, Torlatec.Common.TorlatecChildEntity, System.ComponentModel.INotifyPropertyChanged
    {
        /// <inheritdoc/>
        public override string KeyName { get { return GroupName; }}

        /// <inheritdoc/>
        [System.ComponentModel.DataAnnotations.Key]
        [Torlatec.Common.NoSQL]
        public int PrimaryKeyId { get { return RowId; } }

        /// <summary>
        /// Order Group
        /// </summary>
        [Torlatec.Common.ForeignKey(ForeignKeyTable=typeof(Torlatec.DataModel.CreditorOrderGroup))][global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Group), ResourceType = typeof(Torlatec.ClientTools.DataModel.DCOrderText))]
        public string? Group { get { return _Group; } set{_Group=value;NotifyPropertyChanged("Group");NotifyPropertyChanged(nameof(GroupName));} }
        /// <summary>
        /// Order group name
        /// </summary>
        [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(GroupName), ResourceType = typeof(Torlatec.ClientTools.DataModel.DCOrderGroupText))][Torlatec.Common.NoSQL]
        public string? GroupName { get { return ClientHelper.GetNameKey(CompanyId, typeof(Torlatec.DataModel.CreditorOrderGroup), _Group); } }
        /// <summary>
        /// Lines
        /// </summary>
        public System.Collections.Generic.IEnumerable<CreditorOrderLineClient>? Lines { get { return (System.Collections.Generic.IEnumerable<CreditorOrderLineClient>?)this.getRef(4); } set { this.setRef(value, 4); } }
        /// <summary>
        /// Date requisition printed
        /// </summary>
        [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(RequisitionPrinted), ResourceType = typeof(Torlatec.ClientTools.DataModel.DCOrderText))]
        public new DateTime RequisitionPrinted { get{ if (_ConfirmPrinted == DateTime.MinValue) return DateTime.MinValue; return _ConfirmPrinted.ToLocalTime(); } }
        /// <summary>
        /// Date purchase order printed
        /// </summary>
        [global::System.ComponentModel.DataAnnotations.Display(Name = "PurchaseOrderPrinted", ResourceType = typeof(Torlatec.ClientTools.DataModel.DCOrderText))]
        public new DateTime PicklistPrinted { get{ if (_PicklistPrinted == DateTime.MinValue) return DateTime.MinValue; return _PicklistPrinted.ToLocalTime(); } }
        /// <summary>
        /// Order number
        /// </summary>
        [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(OrderNumber), ResourceType = typeof(Torlatec.ClientTools.DataModel.DCOrderText))][global::System.ComponentModel.DataAnnotations.Key]
        public new int OrderNumber { get { return _OrderNumber; } set { _OrderNumber = value; NotifyPropertyChanged("OrderNumber"); } }
        /// <summary>
        /// Sales order
        /// </summary>
        [Torlatec.Common.ForeignKey(ForeignKeyTable=typeof(Torlatec.DataModel.DebtorOrder))][global::System.ComponentModel.DataAnnotations.Display(Name = "SalesOrder", ResourceType = typeof(Torlatec.ClientTools.DataModel.DCOrderText))]
        public string? RelatedOrder { get{ if ( _RelatedOrder != 0) return Torlatec.Common.Utility.NumberConvert.ToString(_RelatedOrder); return null;} set{ _RelatedOrder = (int)Torlatec.Common.Utility.NumberConvert.ToInt(value); NotifyPropertyChanged("RelatedOrder"); } }
        /// <summary>
        /// Qty received
        /// </summary>
        [global::System.ComponentModel.DataAnnotations.Display(Name = "QtyReceived", ResourceType = typeof(Torlatec.ClientTools.DataModel.DCOrderText))]
        public new double ProducedQty {get{ return _ProducedQty; }}
        /// <summary>
        /// Order Group Reference
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public Torlatec.ClientTools.DataModel.CreditorOrderGroupClient? OrderGroupRef { get { return ClientHelper.GetRefClient<Torlatec.ClientTools.DataModel.CreditorOrderGroupClient>(CompanyId, typeof(Torlatec.DataModel.CreditorOrderGroup), _Group); } }
    }
}
