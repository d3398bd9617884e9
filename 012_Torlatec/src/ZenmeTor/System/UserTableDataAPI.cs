/*
 * Sends the server command that deletes a user table record identified by its RowId, after
 * checking that the header belongs to this API's company. It also holds static Guid fields grouped
 * under report and company-transfer regions.
 */
using System;
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.DataModel;
using System.Threading.Tasks;

namespace ZenmeTor.System
{
    public class UserTableDataAPI : BaseAPI
    {
        public UserTableDataAPI(Session session, Torlatec.DataModel.Company CompanyEntity) : base(session, CompanyEntity) { }
        public UserTableDataAPI(BaseAPI api) : base(api) { }

        /// <summary>
        /// The edited user settings will be deleted.
        /// </summary>
        /// <param name="Header">The data to delete</param>
        /// <returns>The return value is an enum-value which is 0 if everything went right, see ErrorCodes for details.</returns>
        public Task<ErrorCodes> DeleteAllData(TableHeader Header)
        {
            // If the companies differ, the mismatch is passed to CompanyErr and the method returns
            // null without contacting the server.
            if (Header.CompanyId != CompanyId)
            {
                CompanyErr(Header);
                return null;
            }
            var ApicmdId = new Guid(1761008541, 32232, 16547, 138, 187, 144, 234, 15, 214, 46, 81);
            var StmManager = InitCall(ApicmdId);
            // Only the RowId is sent, and it is written through WriteStream.
            StmManager.WriteStream.write(Header.RowId);
            return CallErrorCode(StmManager);
        }

        #region Reports
        /// <summary>
        /// These Guid fields are parsed from their string form once, when the class is initialized.
        /// </summary>
        static Guid ListRightsCompanyAccessGuid = new Guid("6E40D93A-34B2-4df8-8137-7326C4F9F237");
        static Guid ListRequestCompanyAccessGuid = new Guid("2D4E2C6F-2C0D-4834-83D5-6BC31D8F4EDE");
        static Guid GiveCompanyAccessGuid = new Guid("61E39170-0ACD-45ba-9E3E-E4060F66E566");
        static Guid GiveNewUserAccessGuid = new Guid("6D3C0C09-55CA-4220-8AC0-F49BA010C29B");
        #endregion

        #region CompanyTransfers
        static Guid TransferGuid = new Guid("9E6DE018-3053-43d6-8A7D-4AE0A54B1074");
        #endregion
    }
}
