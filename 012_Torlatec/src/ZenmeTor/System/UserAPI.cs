using System;
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.DataModel;
using System.Threading.Tasks;

namespace ZenmeTor.System
{
    /// <summary>
    /// Each public method builds one command stream keyed by a fixed Guid and sends it through the
    /// base class; the Guid must match the server-side command exactly.
    /// </summary>
    public class UserAPI : BaseAPI
    {
        /// <summary>
        /// Constructor UserAPI, which provides access to various companies.
        /// </summary>
        /// <param name="session">The session of the API</param>
        public UserAPI(Session session) : base(session, null)
        { }

        /// <summary>
        /// CompanyEntity is not passed on; the base is always built with a null company, as in the
        /// single-argument constructor.
        /// </summary>
        public UserAPI(Session session, Torlatec.DataModel.Company CompanyEntity) : base(session, null)
        { }

        public UserAPI(BaseAPI api) : base(api) { }

        /// <summary>
        /// This method signals that a specific notification should be closed.
        /// </summary>
        /// <param name="NotificationId"></param>
        /// <returns>The result of the operation.</returns>
        public Task<ErrorCodes> NotificationRead(int NotificationId)
        {
            // The command identity is this Guid; changing any of its parts sends a different
            // command.
            var ApiCmd = new Guid(1503968145, 3194, 17200, 181, 105, 248, 173, 232, 99, 143, 214);
            var stream = InitCall(ApiCmd);
            // The notification id is the only payload, written as a number after the command
            // header.
            stream.writeNum(NotificationId);
            return CallErrorCode(stream);
        }

        /// <summary>
        /// This method copies the layout from the user LoginId to the current user. This will overwrite any existing layout in the destination.
        /// </summary>
        /// <param name="FromLoginId">The Layout to copy from</param>
        /// <returns>The result of the operation, see ErrorCodes enum for details.</returns>
        public Task<ErrorCodes> CopyUserLayout(string FromLoginId)
        {
            // The first argument is negative because this Guid constructor takes a signed int.
            var ApiCmd = new Guid(-25282, 14524, 17154, 191, 26, 190, 120, 12, 75, 99, 2);
            var stream = InitCall(ApiCmd);
            stream.write(FromLoginId);
            return CallErrorCode(stream);
        }

        /// <summary>
        /// The method give access to all Companies of a certain Type to which the current user has rights.
        /// </summary>
        /// <param name="CompanyType">Send a Company Class / Type</param>
        /// <param name="Uid">Last uid</param>
        /// <returns>Instances of DataModel Company.</returns>
        public Task<Company[]> GetCompanies(Company CompanyType, int Uid)
        {
            // Only the runtime type of CompanyType is used, to choose which Company subclass to
            // return; its field values are ignored. A null CompanyType throws here.
            return session.GetCompanies(0, CountryCode.Unknown, Uid, CompanyType.GetType());
        }
    }
}
