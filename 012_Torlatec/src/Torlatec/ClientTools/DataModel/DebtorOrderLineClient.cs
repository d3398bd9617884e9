/*
 * A client-side line of a debtor order. It gets its margin, storage, project and account members
 * from DebtorCommonOrderLineClient, and it returns DebtorOrder from RefMaster so that those
 * inherited lookups resolve against orders. Here the order number is a string key that maps onto
 * the inherited int field, with a fallback lookup by row id.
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
    [ClientTable(LabelKey = "OrdersLine")]
    public class DebtorOrderLineClient : DebtorCommonOrderLineClient, TorlatecChildEntity, TorlatecBaseEntity,TorlatecStreamableEntity
    {
        public override byte __DCType()
        {
            // Fixed type code for this line kind.
            return (byte)1;
        }

        public System.Type BaseEntityType()
        {
            return typeof(Torlatec.DataModel.DebtorOrderLine);
        }

        public System.Type GetMaster()
        {
            return typeof(DebtorOrderClient);
        }

        public override System.Type RefMaster()
        {
            // Master table that the inherited Name and Account lookups use for this line.
            return typeof(DebtorOrder);
        }
        [Display(Name = "OrderNumber", ResourceType = typeof(DCOrderText)), Key, ForeignKey(ForeignKeyTable = typeof(DebtorOrder))]
        public String OrderNumber
        {
            get
            {
                // The stored number is formatted when set. Otherwise the order key is looked up by
                // row id, and null is returned when neither is known.
                if (_OrderNumber != 0)
                    return NumberConvert.ToString(_OrderNumber);
                if (OrderRowId != 0)
                    return ClientHelper.GetKey(CompanyId, typeof(DebtorOrder), OrderRowId);
                return null;
            }
            set
            {
                // The string is parsed into the int field. Notices go out before the row id is
                // resolved, so a handler reading Name may still see the old order.
                _OrderNumber = (int)NumberConvert.ToInt(value);
                NotifyPropertyChanged("OrderNumber");
                 NotifyPropertyChanged("Name");
                // The order is force-loaded by the raw string, and the row id is replaced only
                // when it is found.
                var R = ClientHelper.GetRefForceLoad(CompanyId, typeof(DebtorOrder), value);
                if (R != null)
                    _OrderRowId = R.RowId;
            }
        }

        [Display(Name = "DeleteLine", ResourceType = typeof(DCOrderText))]
        public bool DeleteLine
        {
            // A plain flag with a change notice. No other shown code reads it.
            get { return _DeleteLine; }
            set
            {
                _DeleteLine = value;
                NotifyPropertyChanged("DeleteLine");
            }
        }

        public int OrderNumberOrg
        {
            get
            {
                // With no stored number, the key is read through OrderNumber and parsed, for
                // example row id key "1042" gives 1042.
                if (_OrderNumber == 0)
                    return (int)NumberConvert.ToInt(OrderNumber);
                return _OrderNumber;
            }
        }

        [JsonIgnore, Reporting]
        public DebtorOrderClient Order
        {
            get
            {
                // Row id first, then the stored number, otherwise null.
                if (OrderRowId != 0)
                    return ClientHelper.GetRefClient<DebtorOrderClient>(CompanyId, typeof(DebtorOrder), OrderRowId);
                if (_OrderNumber != 0)                    
                    return ClientHelper.GetRefClient<DebtorOrderClient>(CompanyId, typeof(DebtorOrder), NumberConvert.ToString(_OrderNumber));
                return null;
            }
        }
    }
}
