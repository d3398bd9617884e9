namespace ZenmeTor.GeneralLedger
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Threading.Tasks;
    using ZenmeTor.Service;
    using Torlatec.Common;
    using Torlatec.Common.Utility;
    using Torlatec.DataModel;


    /// <summary>
    /// Provides functions for merging accounts and dimensions together in the GeneralLedger application.
    /// </summary>
    public class MaintableAPI : BaseAPI
    {
        public MaintableAPI(Session session, Company CompanyEntity)
            : base(session, CompanyEntity)
        {
        }
        public MaintableAPI(BaseAPI api) : base(api) { }

        /// <summary>
        /// All transactions from the first account are moved to the second account, and the first account is deleted.
        /// </summary>
        /// <param name="ToBeDeleted">The first account is deleted.</param>
        /// <param name="JoinInto">All transactions from the first account are moved to the second account.</param>
        /// <returns>Returns the error code from request.</returns>
        public Task<ErrorCodes> JoinTwoAccounts(GLAccount ToBeDeleted, GLAccount JoinInto)
        {
            CheckCompany(ToBeDeleted);
            CheckCompany(JoinInto);

            // Each server operation is chosen by this fixed GUID; changing it sends the call to a
            // different request.
            var api = InitCall(new Guid("204FB47D-431C-4C1E-BFAB-0F1FB3E606C2"));
            // The row ids are written in this order: the account to delete first, then the one it
            // joins into.
            api.writeNum(ToBeDeleted.RowId);
            api.writeNum(JoinInto.RowId);

            var ok = CallErrorCode(api);

            // The cache is touched only after the server reports success (code 0), so a failed
            // merge leaves the cached account in place.
            ok.ContinueWith(r =>
            {
                if (r.Result == 0)
                    CompanyEntity.GetCache(ToBeDeleted.BaseEntityType())?.Delete(ToBeDeleted);
            });
            // The caller gets the server result task, not the continuation, so it may finish
            // before the cached account is removed.
            return ok;
        }

        /// <summary>
        /// All transactions from the first dimension on the first dimen type is moved to the second dimension, and the first dimension is deleted.
        /// </summary>
        /// <param name="ToBeDeleted">The first Dimension is deleted.</param>
        /// <param name="JoinInto">All transactions from the first dimension are moved to the second dimension.</param>
        /// <returns>Returns the error code from request.</returns>
        public Task<ErrorCodes> JoinTwoDimensions(GLDimType ToBeDeleted, GLDimType JoinInto)
        {
            CheckCompany(ToBeDeleted);
            // JoinInto may be null; then a zero byte is sent in place of its row id.
            if (JoinInto != null)
            {
                CheckCompany(JoinInto);
                // Both dimensions must be of the same dimension type; otherwise an error is raised
                // and no request is sent.
                if (ToBeDeleted.__DimType() != JoinInto.__DimType())
                {
                    CompanyErr(JoinInto.CompanyId);
                    // Callers must allow for a null task here.
                    return null;
                }
            }

            var api = InitCall(new Guid("0741DDDF-3C6A-4ACA-B8ED-D1A64008A7D4"));
            api.writeNum(ToBeDeleted.RowId);
            if (JoinInto != null) api.writeNum(JoinInto.RowId);
            else api.writeByte0();
            // The dimension type goes last, after both ids, so the server can tell which kind of
            // dimension the row ids belong to.
            api.write(ToBeDeleted.__DimType());

            var ok = CallErrorCode(api);
            ok.ContinueWith(r =>
            {
                if (r.Result == 0)
                    CompanyEntity.GetCache(((TorlatecChildEntity)(object)ToBeDeleted).BaseEntityType())?.Delete(ToBeDeleted as IdKey);
            });
            return ok;
        }
    }
}
