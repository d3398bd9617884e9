using System;
using Torlatec.DataModel;
using Torlatec.Common;
using System.Threading.Tasks;
using Torlatec.ClientTools;

namespace ZenmeTor.System
{
    public class CompanyAccessAPI : ZenmeTor.Service.BaseAPI
    {
        static readonly Guid GivAccountantAccessId = new Guid(1561409958, (short)27565, (short)16585, (byte)146, (byte)241, (byte)234, (byte)218, (byte)85, (byte)123, (byte)110, (byte)143);
        static readonly Guid RemAccountantAccessId = new Guid(3606740103u, (ushort)39186, (ushort)17441, (byte)132, (byte)223, (byte)100, (byte)56, (byte)102, (byte)55, (byte)27, (byte)167);
        static readonly Guid GetAccountantRightsId = new Guid(1071956780, (short)1924, (short)18740, (byte)138, (byte)128, (byte)210, (byte)184, (byte)5, (byte)202, (byte)60, (byte)181);
        static readonly Guid GiveNewUserAccessId = new Guid(1832651785, (short)21962, (short)16928, (byte)138, (byte)192, (byte)244, (byte)155, (byte)160, (byte)16, (byte)194, (byte)155);
        static readonly Guid TransferOwnershipOfCompanyId = new Guid(2658000920u, (ushort)12371, (ushort)17366, (byte)138, (byte)125, (byte)74, (byte)224, (byte)165, (byte)75, (byte)16, (byte)116);
        static readonly Guid CopyUsersToCompanyId = new Guid(3081649911u, (ushort)46101, (ushort)18146, (byte)148, (byte)173, (byte)49, (byte)103, (byte)8, (byte)93, (byte)42, (byte)64);
        static readonly Guid GiveCompanyAccessId = new Guid(1642303856, (short)2765, (short)17850, (byte)158, (byte)62, (byte)228, (byte)6, (byte)15, (byte)102, (byte)229, (byte)102);
        static readonly Guid GetUserRequestsId = new Guid(760097903, (short)11277, (short)18484, (byte)131, (byte)213, (byte)107, (byte)195, (byte)29, (byte)143, (byte)78, (byte)222);
        static readonly Guid GetUserRightsId = new Guid(1849743674, (short)13490, (short)19960, (byte)129, (byte)55, (byte)115, (byte)38, (byte)196, (byte)249, (byte)242, (byte)55);

        public CompanyAccessAPI(ZenmeTor.Service.Session session, Company CompanyEntity) : base(session, CompanyEntity)
        { }

        public CompanyAccessAPI(ZenmeTor.Service.BaseAPI api) : base(api)
        { }

        /// <summary>
        /// Give an accountant access to all your companies.
        /// </summary>
        /// <param name="accountant">The Partner has to be an accountant.</param>
        /// <param name="Rights">What rights the accountant should have</param>
        public Task<ErrorCodes> GiveAccountantAccess(Partner accountant, long Rights)
        {
            // The Guid selects the server method; request fields must follow in the order the
            // server reads them.
            var rq = InitCall(GivAccountantAccessId);
            // A null accountant is sent as Pid 0 rather than throwing, so the server decides how
            // to answer an absent partner.
            rq.writeNum(accountant != null ? accountant.Pid : 0);
            rq.writeNum(Rights);
            return CallErrorCode(rq);
        }


        /// <summary>
        /// Remove the users an accoutant have access to a Company
        /// </summary>
        public Task<ErrorCodes> RemoveAccountantAccess(Company Comp)
        {
            var rq = InitCall(RemAccountantAccessId);
            // Comp must not be null; its CompanyId is read without a check.
            rq.writeNum(Comp.CompanyId);
            return CallErrorCode(rq);
        }

        /// <summary>
        /// Returns a 8 byte value(long) with the rights the accountant has.
        /// </summary>
        public Task<long> GetAccountantRights()
        {
            var rq = InitCall(GetAccountantRightsId);
            return CallLong(rq);
        }

        /// <summary>
        /// You can only give read-access to the user. You company will be locked until the user accept.
        /// Transfering the ownership from a company can only be done when the use accept.
        /// The user will see in his menu that he have access to your company.
        /// </summary>
        /// <param name="SearchValue">Email address or the user name</param>
        /// <param name="DefaultRights">Default rights on all tables</param>
        public Task<ErrorCodes> GiveNewUserAccess(string SearchValue, Torlatec.Common.User.CompanyPermissions DefaultRights)
        {
            // DateTime.MinValue means the access never expires.
            return GiveNewUserAccess(SearchValue, DefaultRights, DateTime.MinValue);
        }

        /// <summary>
        /// You can only give read-access to the user. You company will be locked until the user accept.
        /// Transfering the ownership from a company can only be done when the use accept.
        /// The user will see in his menu that he have access to your company.
        /// </summary>
        /// <param name="SearchValue">Email address or the user name</param>
        /// <param name="DefaultRights">Default rights on all tables</param>
        /// <param name="Expire">When the access expire. Set to DateTime.MinValue if no access expire</param>
        public Task<ErrorCodes> GiveNewUserAccess(string SearchValue, Torlatec.Common.User.CompanyPermissions DefaultRights, DateTime Expire)
        {
            var rq = InitCall(GiveNewUserAccessId);
            rq.write(SearchValue);
            // DefaultRights is narrowed to one byte, so only permission values that fit in 0 to
            // 255 survive the cast.
            rq.write((byte)DefaultRights);
            // The expiry is written in the small date format, and MinValue stands for no expiry.
            Torlatec.DataModel.Streaming.writeSmallDate(Expire, rq);
            return CallErrorCode(rq);
        }

        /// <summary>
        /// Transfer the ownership of a company to a User.
        /// User will have FULL control over the company.
        /// Current owner (the caller of the API) will have ReadOnly access.
        /// Only the owner can transfer the ownership to other user.
        /// Only Admins can transfer the ownership of a company.
        /// If the user specified in ToUid already have a company in his tenant, it will be created with new GUID.
        /// This will result in relation to the original company to be broken for that user and link to the ToUid new company.
        /// This link will still hold for other users in respective companies.
        /// A transfer can only be done if the company does not have other users prior to the transfer.
        /// The other user(s) will otherwise not be able to access the company.
        /// Remove (RemoveCompanyAccess or RemoveCustomerAccess) other users from the company before transferring the ownership.
        /// </summary>
        /// <param name="ToUid">The user UID the ownership should be transfered to. Valid values are 2-MaxInt.</param>
        public Task<ErrorCodes> TransferOwnershipOfCompany(int ToUid)
        {
            return TransferOwnershipOfCompany(ToUid, null);
        }

        /// <summary>
        /// Comp may be null, in which case the call acts on the company this API was created for.
        /// </summary>
        public Task<ErrorCodes> TransferOwnershipOfCompany(int ToUid, Company Comp)
        {
            var rq = InitCall(TransferOwnershipOfCompanyId);
            rq.writeNum(ToUid);
            // The company is written as its RowId, while other calls in this class send CompanyId.
            if (Comp != null)
                rq.writeNum(Comp.RowId);
            else
                rq.writeByte0();
            return CallErrorCode(rq);
        }

        public Task<ErrorCodes> CopyUsersToCompany(Company From)
        {
            var rq = InitCall(CopyUsersToCompanyId);
            // From must not be null; its CompanyId is read without a check.
            rq.writeNum(From.CompanyId);
            return CallErrorCode(rq);
        }

        /// <summary>
        /// One server method handles granting, removing and denying access, chosen by method: 1
        /// grants, 0 removes and 2 denies. Fields go out in the order Uid, Rights, method, flags,
        /// menu.
        /// </summary>
        private Task<ErrorCodes> giveAccess(int Uid, long Rights, byte method, int flags = 0, byte menu = 0)
        {
            var rq = InitCall(GiveCompanyAccessId);
            rq.writeNum(Uid);
            rq.writeNum(Rights);
            rq.write(method);
            rq.writeNum(flags);
            rq.write(menu);
            return CallErrorCode(rq);
        }

        /// <summary>
        /// Only owner of a company can give access to other users
        /// The other user will see your company in the menu, in the <see cref="CompanyAccessAPI.GetUserRights(CompanyUserAccess)">GetUserRights</see>-list and in the <see cref="CompanyAccessAPI.GetUserRequests(CompanyUserAccess)">GetUserRequests</see>-list.
        /// The other users can use a list of companies in e.g. ListWebBrowserSession (UserCompanies property).
        /// Only owner of a company can remove access of a user form a company
        /// A user can remove him/herself 
        /// </summary>
        public Task<ErrorCodes> GiveCompanyAccess(int Uid, long Rights)
        {
            // Method 1 grants access, with flags and menu left at 0.
            return giveAccess(Uid, Rights, 1);
        }

        public Task<ErrorCodes> GiveCompanyAccess(int Uid, long Rights, short Flags, byte Menu)
        {
            // The short Flags is widened to int when passed on.
            return giveAccess(Uid, Rights, 1, Flags, Menu);
        }

        public Task<ErrorCodes> GiveCompanyAccess(CompanyUserAccess us)
        {
            // All four access fields are taken from the CompanyUserAccess object, which must not
            // be null.
            return giveAccess(us._Uid, us._Rights, 1, us._Flags, us._Menu);
        }

        public Task<ErrorCodes> RemoveCompanyAccess(int Uid)
        {
            // Method 0 removes access, and the rights sent are 0.
            return giveAccess(Uid, 0, 0);
        }

        public Task<ErrorCodes> DenyCompanyAccess(int Uid)
        {
            // Method 2 denies access, and the rights sent are 0.
            return giveAccess(Uid, 0, 2);
        }

        /// <summary>
        /// ObjectType serves only to give the element type for deserialising, so any instance of
        /// the right type will do.
        /// </summary>
        Task<CompanyUserAccess[]> GetUsers(CompanyUserAccess ObjectType, Guid Func)
        {
            var tcs = new TaskCompletionSource<CompanyUserAccess[]>();

            var rq = InitCall(Func);
            Call(rq).ContinueWith(e =>
            {
                // A faulted call does not fault the returned task. It completes with null, and
                // _LastError is set to Exception.
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                }
                else
                {
                    // The literal 94 is passed through to StreamingManager.ToArray unchanged, and
                    // the company id of this API is passed with it.
                    try
                    {
                        var array = StreamingManager.ToArray(ObjectType.GetType(), unpack(e.Result), 94, this.CompanyId) as CompanyUserAccess[];
                        tcs.TrySetResult(array);
                    }
                    catch
                    {
                        _LastError = ErrorCodes.Exception;
                        tcs.TrySetResult(null);
                    }
                }
            }, TaskContinuationOptions.None);

            return tcs.Task;
        }

        /// <summary>
        /// Get a list of users requesting access to your company/ies
        /// This will be the users waiting for your approval
        /// </summary>
        /// <param name="ObjectType">The object type of the objects in the array. Use new CompanyUserAccess() as argument</param>
        public Task<CompanyUserAccess[]> GetUserRequests(CompanyUserAccess ObjectType)
        {
            return GetUsers(ObjectType, GetUserRequestsId);
        }

        /// <summary>
        /// Get a list of users with rights from your company/ies.
        /// </summary>
        /// <param name="ObjectType">The object type of the objects in the array. Use new CompanyUserAccess() as argument</param>
        public Task<CompanyUserAccess[]> GetUserRights(CompanyUserAccess ObjectType)
        {
            return GetUsers(ObjectType, GetUserRightsId);
        }
    }
}
