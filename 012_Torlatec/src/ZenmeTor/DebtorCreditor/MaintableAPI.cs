using System;
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.DataModel;

namespace ZenmeTor.DebtorCreditor
{
    /// <summary>
    /// Class used for debtor creditor operations
    /// </summary>
    public class MaintableAPI : BaseAPI
    {
        /// <summary>
        /// Constructs an instance of the <see cref="MaintableAPI"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="CompanyEntity">The company entity.</param>
        public MaintableAPI(Session session, Company CompanyEntity)
            : base(session, CompanyEntity)
        {
        }

        /// <summary>
        /// Constructs an instance of the <see cref="MaintableAPI"/> class.
        /// </summary>
        /// <param name="api">The API.</param>
        public MaintableAPI(BaseAPI api) : base(api)
        {
        }

        /// <summary>
        /// Combined two content of debtors / creditors
        /// </summary>
        public global::System.Threading.Tasks.Task<ErrorCodes> JoinTwoAccounts(DCAccount ToBeDeleted, DCAccount JoinInto)
        {
            CheckCompany(ToBeDeleted);
            CheckCompany(JoinInto);
            // Both accounts must be the same kind. A debtor cannot be joined into a creditor.
            if (ToBeDeleted.__DCType() != JoinInto.__DCType())
                throw new TorlatecException("Arguments are not of same type.");
            var request = InitCall(new Guid("36ee20f0-7c33-49c0-b465-2811cc75c0b9"));
            // The account to delete is written first, then the one it is joined into. Swapping
            // them would reverse the merge.
            request.writeNum(ToBeDeleted.RowId);
            request.writeNum(JoinInto.RowId);
            request.write(JoinInto.__DCType());
            var res = CallErrorCode(request);
            // The deleted account leaves the local cache only after the server reports Succes.
            // This continuation is not part of the returned task, so callers may see the result
            // before the cache is updated.
            res.ContinueWith(r =>
            {
                if (r.Result == ErrorCodes.Succes)
                {
                    CompanyEntity.GetCache(((TorlatecBaseEntity)ToBeDeleted).BaseEntityType())?.Delete(ToBeDeleted as IdKey);
                }
            });
            // The event receives the pending task, not a finished result.
            if (hasEventHandler)
                callEvent(res, ToBeDeleted, JoinInto);
            return res;
        }

        /// <summary>
        /// Settle all open conversion transactions after accounting year was converted.
        /// </summary>
        public global::System.Threading.Tasks.Task<ErrorCodes> SettleAllAfterConversion()
        {
            return CallErrorCode(InitCall(new Guid("1cf33174-1c04-48ef-bd8b-465036bde4a2")));
        }

        /// <summary>
        /// Merge a creditor with a debtor. 
        /// </summary>
        /// <param name="Cred">Creditor</param>
        /// <param name="Deb">Debtor</param>
        public global::System.Threading.Tasks.Task<ErrorCodes> MergeCreditorWithDebtor(Creditor Cred, Debtor Deb)
        {
            CheckCompany(Cred);
            CheckCompany(Deb);
            // The two arguments must be of different types, one creditor and one debtor.
            if (Cred.__DCType() == Deb.__DCType())
                throw new TorlatecException("Arguments are not of same type.");
            var request = InitCall(new Guid("284f1488-6d91-4acb-abfb-2d2ba91598df"));
            // The debtor key is written before the creditor key.
            request.write(Deb._Account);
            request.write(Cred._Account);
            var res = CallErrorCode(request);
            res.ContinueWith(e =>
            {
                // After a successful merge each account holds the other's key in _D2CAccount. A
                // faulted call changes nothing locally.
                if (!e.IsFaulted)
                {
                    if (e.Result == ErrorCodes.Succes)
                    {
                        Deb._D2CAccount = Cred._Account;
                        Cred._D2CAccount = Deb._Account;
                    }
                }
            });
            // As with joining, handlers are given the task while it may still be running.
            if (hasEventHandler)
                callEvent(res, Cred, Deb);
            return res;
        }
    }
}
