using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;

namespace ZenmeTor.Inventory
{
    public class InventoryAPI : BaseAPI
    {
        public InventoryAPI(Session session, Company CompanyEntity) : base(session, CompanyEntity) { }

        public InventoryAPI(BaseAPI api) : base(api) { }

        /// <summary>
        /// Joins data from one item into another.
        /// </summary>
        /// <param name="ToBeDeleted">This is the item whose data will be moved into <paramref name="JoinInto"/>.</param>
        /// <param name="JoinInto">This is the item where the data will be moved.</param>
        /// <returns>Error codes</returns>
        public Task<ErrorCodes> JoinTwoItems(InvItem ToBeDeleted, InvItem JoinInto)
        {
            CheckCompany(ToBeDeleted);
            CheckCompany(JoinInto);

            var api = InitCall(new Guid(2051188723, 26466, 20438, 150, 6, 231, 2, 244, 172, 215, 16));
            api.writeNum(ToBeDeleted.RowId);
            api.writeNum(JoinInto.RowId);

            var returnTask = CallErrorCode(api);
            // The cache entry is removed only after a successful merge, because the item no longer
            // exists on the service.
            returnTask.ContinueWith(r => { if (r.Result == ErrorCodes.Succes) CompanyEntity.GetCache(ToBeDeleted.BaseEntityType())?.Delete(ToBeDeleted); });
            return returnTask;
        }

        /// <summary>
        /// Joins data from one warehouse into another.
        /// </summary>
        /// <param name="ToBeDeleted">This is the warehouse whose data will be moved into <paramref name="JoinInto"/>.</param>
        /// <param name="JoinInto">This is the warehouse where the data will be moved. This can be null if the warehouse data should simply be removed.</param>
        /// <returns>Error codes</returns>
        public Task<ErrorCodes> JoinTwoWarehouses(InvWarehouse ToBeDeleted, InvWarehouse JoinInto = default)
        {
            CheckCompany(ToBeDeleted);
            // JoinInto may be null here, in which case the warehouse data is just removed.
            CheckCompany(JoinInto);
            var api = InitCall(new Guid(133785884, 10647, 19069, 183, 29, 55, 1, 135, 72, 13, 203));
            api.write(ToBeDeleted._Warehouse);
            api.write(JoinInto?._Warehouse);

            var retTask = CallErrorCode(api);
            retTask.ContinueWith(r => { if (r.Result == ErrorCodes.Succes) CompanyEntity.GetCache(ToBeDeleted.BaseEntityType())?.Delete(ToBeDeleted); });
            return retTask;
        }

        /// <summary>
        /// Joins data from one location into another.
        /// </summary>
        /// <param name="ToBeDeleted">This is the location whose data will be moved into <paramref name="JoinInto"/>.</param>
        /// <param name="JoinIntoWarehouse">This is the warehouse the location belongs to. Overrules JoinInto, if they differ. Use null if the location should simply be removed.</param>
        /// <param name="JoinInto">This is the location where the data will be moved. This can be null if the location data should simply be removed.</param>
        /// <returns>Error codes</returns>
        public Task<ErrorCodes> JoinTwoLocations(InvLocation ToBeDeleted, InvWarehouse JoinIntoWarehouse = default, InvLocation JoinInto = default)
        {
            CheckCompany(ToBeDeleted);
            CheckCompany(JoinInto);
            var api = InitCall(new Guid(1602032453, 30614, 19404, 147, 111, 80, 200, 18, 29, 238, 186));
            api.write(ToBeDeleted._Warehouse);
            api.write(ToBeDeleted._Location);
            if (JoinInto != null)
            {
                api.write(JoinInto._Warehouse);
                api.write(JoinInto._Location);
            }
            else
            {
                api.write(JoinIntoWarehouse?._Warehouse);
                // An empty location together with an optional warehouse tells the service to
                // remove the location or move it to that warehouse.
                api.writeByte0();
            }
            if (JoinIntoWarehouse != null)
                JoinIntoWarehouse.Locations = null;//Recaching required, as the warehouses' survival indicates the locations' survival.
            return CallErrorCode(api);
        }

        /// <summary>
        /// Reruns all included BOM products and recalculates the prices
        /// </summary>
        /// <param name="items">List with rowid for the products to recalculate. If null, then all products with a BOM will be recalculated</param>
        /// <returns>Error codes</returns>
        public Task<ErrorCodes> RecalculateBOMPrices(bool UpdateCost, bool UpdateSales1, bool UpdateSales2, bool UpdateSales3, List<int> items = null)
        {
            var api = InitCall(new Guid(1928205187, 27673, 23581, 178, 137, 26, 177, 57, 33, 52, 162));
            // Bit 1 is cost, and bits 2, 4 and 8 are sales prices 1 to 3. For example, cost plus
            // sales 2 gives 5.
            int priceTypes = 0;
            if (UpdateCost) priceTypes |= 1;
            if (UpdateSales1) priceTypes |= 2;
            if (UpdateSales2) priceTypes |= 4;
            if (UpdateSales3) priceTypes |= 8;
            api.write((byte)priceTypes);

            if (items != null)
            {
                api.writeNum(items.Count);
                foreach (int rowid in items)
                    api.writeNum(rowid);
            }
            else
                api.writeByte0();

            return CallErrorCode(api);
        }
    }
}
