/*
 * Checks a company's and its debtors' registrations in the NemHandel register (NHR) and turns them
 * into rows and statuses for the client. ValidateEndPoints checks the company's CVR status and
 * GLN, Lookup(CrudAPI) builds the list of the company's own GLN and CVR endpoints, and
 * Lookup(Debtor, bool) classifies one debtor and caches the result in dictNHRInfo. The debtor
 * lookup and the GLN-versus-CVR check call the public NemHandel search API directly through
 * HttpClient, using the live or demo host according to a flag. The company lookup goes through
 * NHRAPI instead. CVR numbers are reduced to their digits with a regular expression before they
 * are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools.NHRLookupResponse;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using static ZenmeTor.DebtorCreditor.NHRAPI;
using eDelivery = ZenmeTor.DebtorCreditor.eDeliveryNHR;
using Newtonsoft.Json;
using NewtonsoftJson = Newtonsoft.Json.JsonConvert;
using ZenmeTor.System;
using ZenmeTor.DebtorCreditor;

namespace Torlatec.ClientTools
{
    /// <summary>
    /// Static holder for the registry checks. Its only state is the two static dictionaries, which
    /// every caller in the process shares.
    /// </summary>
    public static class NHR
    {
        /// <summary>
        /// Result cache for Lookup(Debtor, bool). The key holds the company id in the upper 32 bits
        /// and the debtor row id in the lower 32 bits. Every outcome that reaches the end of that
        /// lookup is stored, including not-registered ones, so later calls get the stored object
        /// back without querying the registry again.
        /// </summary>
        public static Dictionary<long, NHRInfo> dictNHRInfo = new Dictionary<long, NHRInfo>();
        internal static Dictionary<string, List<eDelivery>> dictEDeliveryNHR = new Dictionary<string, List<eDelivery>>();

        const int NHR_DOCUMENTSTANDARD_OIOUBL = 2;
        const int NHR_ROLE_CUSTOMER = 1;
        const int NHR_PROFILE_NESUBL5 = 4;
        const int NHR_PROFILE_BILSIM_1 = 3;
        const int NHR_NETWORKTYPE_AS4 = 4;
        const int NHR_NETWORKTYPE_PEPPOL = 3;
        /// <summary>
        /// Put in front of a GLN in ValidGLNvsCVR to form a receiver id of the shape 0088:&lt;13
        /// digits&gt;.
        /// </summary>
        const string PEPPOL_IDENTIFIER_GLN = "0088";
        /// <summary>
        /// Placeholder written to NHRInfo.GLNNew when the debtor's GLN has to be chosen from
        /// GLNList rather than replaced by one known value.
        /// </summary>
        public const string SELECTGLN = "<Vælg GLN-nummer>";
        /// <summary>
        /// Compared with a participant's OwnerBusinessId in Lookup(CrudAPI) to tell registrations
        /// owned by business id 3408 apart from those of other providers.
        /// </summary>
        public const int TORLATEC_OWNERBUSINESSID = 3408;
        /// <summary>
        /// Base address of the public participant page. It ends in keytype=, so the key type and
        /// the rest of the query have to be appended.
        /// </summary>
        public const string NHR_WEB = "https://registration.nemhandel.dk/NemHandelRegisterWeb/public/participant/info?keytype=";
        public const string NHR_WEB_DEMO = "https://registration-demo.nemhandel.dk/NemHandelRegisterWeb/public/participant/info?keytype=";

        #region ValidateEndPoints
        /// <summary>
        /// Returns null when the company passes every check, and otherwise a user-facing message.
        /// The order matters: the CVR number must exist and be active before the GLN is looked at,
        /// and the GLN must be syntactically valid before the network lookup in ValidGLNvsCVR is
        /// made.
        /// </summary>
        public static async Task<string> ValidateEndPoints(CrudAPI api, CompanyAddressClient companyAddress = null)
        {
            var company = api.CompanyEntity;
            // A GLN on the given address takes precedence over the company's GLN. Without an
            // address, or with an address that has no GLN, the company's GLN is used; if that is
            // null too, the GLN checks are skipped.
            string gln = companyAddress?._GLN != null ? companyAddress._GLN : company._GLN;
            if (company._Id == null)
                return Localization.lookup("NotValidVatNo");

            // Keeps only the digits, so an id written as DK-12 34 56 78 becomes 12345678.
            string cvrNumber = Regex.Replace(company._Id, "[^0-9]", "");
            CompanyInfo cvrInfo = await CVR.CheckCountry(cvrNumber, company._CountryId);
            // Accepted statuses are AKTIV or NORMAL in any letter case. A Greenland company is
            // also accepted when the register gives no status text. A failed lookup returns the
            // same message as an invalid number.
            if (cvrInfo == null || !(cvrInfo.companystatus.text?.Equals("AKTIV", StringComparison.OrdinalIgnoreCase) == true || cvrInfo.companystatus.text?.Equals("NORMAL", StringComparison.OrdinalIgnoreCase) == true ||
                                    (company._CountryId == CountryCode.Greenland && cvrInfo.companystatus.text == null)))
                return Localization.lookup("NotValidVatNo");

            if (gln != null)
            {
                string glnNumber = Regex.Replace(gln, "[^0-9]", "");
                // A GLN must be exactly 13 digits and pass the EAN check-digit test, and both are
                // checked before any network call.
                if (glnNumber.Length != 13 || !Torlatec.Common.Utility.Util.IsValidEAN(glnNumber))
                    return Localization.lookup("GLNinvalid");

                var isLive = api.session.Connection.Target == ZenmeTor.Service.APITarget.Live;
                // Asks the NemHandel network lookup whether the GLN belongs to a unit with this
                // CVR number. The demo or live host follows the session's connection target.
                var validGLN = await ValidGLNvsCVR(glnNumber, cvrNumber, isLive);
                if (!validGLN)
                    return "Der er uoverensstemmelse imellem CVR-nummer og GLN-nummer";
            }

            return null;
        }
        #endregion ValidateEndPoints

        /// <summary>
        /// Returns the register data for the company's CVR number, or null when the company has no
        /// id, the lookup gives nothing, or the status text is SLETTET. Any other status, including
        /// a missing one, is accepted.
        /// </summary>
        static async Task<CompanyInfo> GetCVRInfo(Torlatec.DataModel.Company company)
        {
            if (company._Id == null)
                return null;

            CompanyInfo cvrInfo = await CVR.CheckCountry(Regex.Replace(company._Id, "[^0-9]", ""), company._CountryId);
            if (cvrInfo == null || cvrInfo.companystatus.text == "SLETTET")
                return null;
            return cvrInfo;
        }

        #region Lookup eDelivery NHR
        /// <summary>
        /// Builds the rows shown for the company's own NemHandel endpoints, in this order: GLN keys
        /// of other addresses registered to this company, then the company or address GLN, then the
        /// company CVR. Returns null when the CVR register lookup gives nothing. A null participant
        /// list still yields one NotRegistered row, and the result may be an empty list.
        /// </summary>
        public static async Task<List<ZenmeTor.DebtorCreditor.eDeliveryNHR>> Lookup(CrudAPI api, CompanyAddressClient companyAddress = null)
        {
            Torlatec.DataModel.Company company = api.CompanyEntity;
            var isLive = api.session.Connection.Target == ZenmeTor.Service.APITarget.Live;
            var cvrInfo = await GetCVRInfo(company);
            if (cvrInfo == null)
                return null;
            // Uses the address cache if it is already loaded and loads it otherwise. The cache is
            // needed to name the other GLN endpoints below.
            var companyAddressCache = api.GetCache<CompanyAddressClient>() ?? await api.LoadCache<CompanyAddressClient>().ConfigureAwait(false);

            var cvrNumber = Regex.Replace(company._Id, "[^0-9]", "");
            // Same precedence as in ValidateEndPoints. The GLN is reduced to digits only when one
            // is present.
            var glnNumber = companyAddress?._GLN != null ? companyAddress._GLN : company._GLN;
            if (glnNumber != null)
                glnNumber = Regex.Replace(glnNumber, "[^0-9]", "");

            var EndPointLst = new List<eDelivery>();
            // One NHRAPI instance serves both the participant lookup and every
            // registered-company-id call in this method.
            var nhrAPI = new NHRAPI(api);
            // A null participant list means no registrations. In that case a single NotRegistered
            // row is returned: for the GLN if it passes the EAN check, and otherwise for the CVR
            // number.
            var participantLst = await nhrAPI.NHRLookup();
            if (participantLst == null)
            {
                if (glnNumber != null && Torlatec.Common.Utility.Util.IsValidEAN(glnNumber))
                    EndPointLst.Add(new eDelivery() { KeyType = NHREndPointType.GLN, Key = glnNumber, NotRegistered = true, Comment = "Der er ingen registreringer for GLN-nummer:" + cvrNumber });
                else
                    EndPointLst.Add(new eDelivery() { KeyType = NHREndPointType.CVR, Key = cvrNumber, NotRegistered = true, Comment = "Der er ingen registreringer for CVR-nummer:" + cvrNumber });
                return EndPointLst;
            }

            // Other units are listed only when no specific address was requested, so the view for
            // one address shows just that address's GLN and the company CVR.
            if (companyAddress == null && companyAddressCache != null)
            {
                // Keys that match neither the selected GLN nor the CVR number are candidates. Each
                // candidate costs one GetRegisteredCompanyId call.
                var EndPointLstOtherCompanies = participantLst.Where(s => (s.Key != glnNumber && s.Key != cvrNumber));
                if (EndPointLstOtherCompanies.Count() > 0)
                {
                    foreach (var participantOther in EndPointLstOtherCompanies)
                    {
                        var regCompanyIdOtherTxt = await nhrAPI.GetRegisteredCompanyId(participantOther.KeyType, participantOther.Key);
                        if (regCompanyIdOtherTxt != null)
                        {
                            int regCompanyIdOther = (int)NumberConvert.ToInt(regCompanyIdOtherTxt);
                            // Only GLN keys whose registered company id equals this company's id
                            // become rows. Keys of other companies, and keys of CVR type, are
                            // skipped.
                            if (regCompanyIdOther == company.CompanyId && participantOther.KeyType == NHREndPointType.GLN)
                            {
                                // The address is found by exact equality between its GLN field and
                                // the key, and is shown by Name, or by Number when Name is null.
                                // With no match, the row shows <None> and is flagged NoCompanyRef.
                                var unitOther = companyAddressCache.FirstOrDefault(s => s._GLN == participantOther.Key) as CompanyAddressClient;
                                var noCompanyRef = false;
                                string unitOtherName = null;
                                if (unitOther != null)
                                    unitOtherName = unitOther.Name != null ? unitOther.Name : unitOther.Number;
                                else
                                {
                                    unitOtherName = "<None>";
                                    noCompanyRef = true;
                                }
                                EndPointLst.Add(new eDelivery() { KeyType = NHREndPointType.GLN, Key = participantOther.Key, IsCompanyAddress = true, Comment = "(" + unitOtherName + ")", NoCompanyRef = noCompanyRef });
                            }
                        }
                    }
                }
            }
            // Set whenever the GLN section runs, so the CVR section below leaves out its own
            // NotRegistered row.
            bool GLNfound = false;

            eDelivery participantGLN;
            bool receiveOrder;
            bool receiveInvoice;
            bool receiveStatement;

            // The GLN section runs only for a GLN that passes the EAN check. An invalid GLN falls
            // through to the CVR section as if there were none.
            if (glnNumber != null && Torlatec.Common.Utility.Util.IsValidEAN(glnNumber))
            {
                GLNfound = true;
                var participantGLNLst = participantLst.Where(s => s.KeyType == NHREndPointType.GLN && s.Key == glnNumber);
                if (participantGLNLst.Count() == 0)
                    EndPointLst.Add(new eDelivery() { KeyType = NHREndPointType.GLN, Key = glnNumber, NotRegistered = true, Comment = "GLN er ikke registreret i NHR" });
                else
                {
                    // Among the entries for this GLN, an AS4 binding owned by business id 3408 is
                    // preferred. Only when there is none is an AS4 binding of another owner shown.
                    // Entries of other network types never produce a GLN row, so a GLN registered
                    // only on another network adds nothing.
                    participantGLN = participantGLNLst.Where(s => s.OwnerBusinessId == TORLATEC_OWNERBUSINESSID && s.NetworkTypeId == NHRNetworkType.AS4).FirstOrDefault();
                    if (participantGLN != null)
                    {
                        receiveOrder = false;
                        receiveInvoice = false;
                        receiveStatement = false;
                        // Maps the binding's service id to what can be received, with live and
                        // demo variants treated alike. OrdSim_Stat gives order, invoice and
                        // statement; OrdSim gives order and invoice; Stat gives invoice and
                        // statement; Standard gives invoice only. Any other service id leaves all
                        // three false.
                        if (NHRServiceId.AS4_OrdSim_Stat == participantGLN.ServiceId || NHRServiceId.AS4_Demo_OrdSim_Stat == participantGLN.ServiceId)
                        {
                            receiveOrder = true;
                            receiveInvoice = true;
                            receiveStatement = true;
                        }
                        else if (NHRServiceId.AS4_OrdSim == participantGLN.ServiceId || NHRServiceId.AS4_Demo_OrdSim == participantGLN.ServiceId)
                        {
                            receiveOrder = true;
                            receiveInvoice = true;
                        }
                        else if (NHRServiceId.AS4_Stat == participantGLN.ServiceId || NHRServiceId.AS4_Demo_Stat == participantGLN.ServiceId)
                        {
                            receiveInvoice = true;
                            receiveStatement = true;
                        }
                        else if (NHRServiceId.AS4_Standard == participantGLN.ServiceId || NHRServiceId.AS4_Demo_Standard == participantGLN.ServiceId)
                        {
                            receiveInvoice = true;
                        }

                        var regCompanyIdTxt = await nhrAPI.GetRegisteredCompanyId(participantGLN.KeyType, participantGLN.Key);
                        string regCompanyName = null;
                        bool changeCompanyNoAccess = false;
                        // The registry returns the company id as text, and it is converted here.
                        // When it differs from the session company, the other company's name is
                        // looked up for display.
                        int regCompanyId = (int)NumberConvert.ToInt(regCompanyIdTxt);
                        if (regCompanyId != company.CompanyId)
                        {
                            var lookupCompany = Torlatec.DataModel.Company.Get(regCompanyId);
                            if (lookupCompany != null)
                                regCompanyName = lookupCompany.Name;

                            // Reads the session's company list synchronously. The flag is true
                            // when no listed company has a RowId equal to the registered id.
                            changeCompanyNoAccess = api.session.GetCompanies().GetAwaiter().GetResult().FirstOrDefault(s => s.RowId == regCompanyId) == null;

                        }
                        // Unregister is set for any expiration date other than DateTime.MinValue,
                        // and FutureRegister when the activation date lies after the current local
                        // time.
                        var unregister = participantGLN.ExpirationDate == DateTime.MinValue ? false : true;
                        var futureRegister = participantGLN.ActivationDate > DateTime.Now;
                        // The participant name prefers the name from the CVR register's life data
                        // over the company's stored name.
                        EndPointLst.Add(new eDelivery()
                        {
                            UnitCVR = participantGLN.UnitCVR,
                            UnitName = participantGLN.UnitName,
                            RegisteredUC = true,
                            KeyType = participantGLN.KeyType,
                            Key = participantGLN.Key,
                            ParticipantName = cvrInfo.life != null ? cvrInfo.life.name : company.Name,
                            ParticipantId = participantGLN.ParticipantId,
                            ParticipantBindingId = participantGLN.ParticipantBindingId,
                            ServiceId = participantGLN.ServiceId,
                            NetworkTypeId = participantGLN.NetworkTypeId,
                            ReceiveInvoice = receiveInvoice,
                            ReceiveOrder = receiveOrder,
                            ReceiveStatement = receiveStatement,
                            ActivationDate = participantGLN.ActivationDate,
                            ExpirationDate = participantGLN.ExpirationDate,
                            Unregister = unregister,
                            FutureRegister = futureRegister,
                            EndPointContactName = participantGLN.EndPointContactName,
                            EndPointContactEmail = participantGLN.EndPointContactEmail,
                            EndPointURL = participantGLN.EndPointURL,
                            RegisteredCompanyId = regCompanyId,
                            RegisteredCompanyName = regCompanyName,
                            EndPointRegisterCVR = participantGLN.EndPointRegisterCVR,
                            EndPointRegisterName = participantGLN.EndPointRegisterName,
                            ChangeCompanyNoAccess = changeCompanyNoAccess,
                            Comment = "GLN er registreret til Torlatec"
                        });
                    }
                    else
                    {
                        // Fallback: the first AS4 binding of another owner becomes an
                        // OtherProvider row, without receive flags or registered-company data.
                        participantGLN = participantGLNLst.Where(s => s.OwnerBusinessId != TORLATEC_OWNERBUSINESSID && s.NetworkTypeId == NHRNetworkType.AS4).FirstOrDefault();
                        if (participantGLN != null)
                        {
                            var unregister = participantGLN.ExpirationDate == DateTime.MinValue ? false : true;
                            var futureRegister = participantGLN.ActivationDate > DateTime.Now;
                            EndPointLst.Add(new eDelivery()
                            {
                                UnitCVR = participantGLN.UnitCVR,
                                UnitName = participantGLN.UnitName,
                                OtherProvider = true,
                                KeyType = participantGLN.KeyType,
                                Key = participantGLN.Key,
                                ParticipantName = cvrInfo.life != null ? cvrInfo.life.name : company.Name,
                                ParticipantId = participantGLN.ParticipantId,
                                ParticipantBindingId = participantGLN.ParticipantBindingId,
                                ServiceId = participantGLN.ServiceId,
                                NetworkTypeId = participantGLN.NetworkTypeId,
                                ActivationDate = participantGLN.ActivationDate,
                                ExpirationDate = participantGLN.ExpirationDate,
                                Unregister = unregister,
                                FutureRegister = futureRegister,
                                EndPointContactName = participantGLN.EndPointContactName,
                                EndPointContactEmail = participantGLN.EndPointContactEmail,
                                EndPointRegisterCVR = participantGLN.EndPointRegisterCVR,
                                EndPointRegisterName = participantGLN.EndPointRegisterName,
                                EndPointURL = participantGLN.EndPointURL,
                                Comment = "GLN er registreret hos anden udbyder"
                            });
                        }
                    }

                }
            }

            // CVR
            var participantCVRLst = participantLst.Where(s => s.KeyType == NHREndPointType.CVR && s.Key == cvrNumber);
            // When no participant has the CVR key, a NotRegistered row is added only if no valid
            // GLN was handled above. A company with a valid GLN therefore never gets a CVR
            // not-registered row.
            if (participantCVRLst.Count() == 0)
            {
                if (!GLNfound)
                    EndPointLst.Add(new eDelivery() { KeyType = NHREndPointType.CVR, Key = cvrNumber, NotRegistered = true, Comment = "CVR er ikke registreret i NHR" });
            }
            else
            {
                // Unlike the GLN section, this owner filter has no network-type condition, so a
                // CVR binding owned by business id 3408 on any network is chosen first.
                participantGLN = participantCVRLst.Where(s => s.OwnerBusinessId == TORLATEC_OWNERBUSINESSID).FirstOrDefault();
                if (participantGLN != null)
                {
                    receiveStatement = false;
                    receiveInvoice = false;
                    receiveOrder = false;
                    // The local flag names are crossed with the properties below: ReceiveOrder
                    // takes receiveStatement, and ReceiveStatement takes receiveOrder. The
                    // resulting row flags therefore match the GLN section. For example, OrdSim
                    // sets receiveStatement and receiveInvoice here, and these end up as
                    // ReceiveOrder and ReceiveInvoice.
                    if (NHRServiceId.AS4_OrdSim_Stat == participantGLN.ServiceId || NHRServiceId.AS4_Demo_OrdSim_Stat == participantGLN.ServiceId)
                    {
                        receiveStatement = true;
                        receiveInvoice = true;
                        receiveOrder = true;
                    }
                    else if (NHRServiceId.AS4_OrdSim == participantGLN.ServiceId || NHRServiceId.AS4_Demo_OrdSim == participantGLN.ServiceId)
                    {
                        receiveStatement = true;
                        receiveInvoice = true;
                    }
                    else if (NHRServiceId.AS4_Stat == participantGLN.ServiceId || NHRServiceId.AS4_Demo_Stat == participantGLN.ServiceId)
                    {
                        receiveInvoice = true;
                        receiveOrder = true;
                    }
                    else if (NHRServiceId.AS4_Standard == participantGLN.ServiceId || NHRServiceId.AS4_Demo_Standard == participantGLN.ServiceId)
                    {
                        receiveInvoice = true;
                    }

                    var regCompanyIdTxt = await nhrAPI.GetRegisteredCompanyId(participantGLN.KeyType, participantGLN.Key);
                    string regCompanyName = null;
                    bool changeCompanyNoAccess = false;
                    int regCompanyId = (int)NumberConvert.ToInt(regCompanyIdTxt);
                    if (regCompanyId != company.CompanyId)
                    {
                        var lookupCompany = Torlatec.DataModel.Company.Get(regCompanyId);
                        if (lookupCompany != null)
                            regCompanyName = lookupCompany.Name;

                        changeCompanyNoAccess = api.session.GetCompanies().GetAwaiter().GetResult().FirstOrDefault(s => s.RowId == regCompanyId) == null;
                    }

                    var unregister = participantGLN.ExpirationDate == DateTime.MinValue ? false : true;
                    var futureRegister = participantGLN.ActivationDate > DateTime.Now;
                    EndPointLst.Add(new eDelivery()
                    {
                        UnitCVR = participantGLN.UnitCVR,
                        UnitName = participantGLN.UnitName,
                        RegisteredUC = true,
                        KeyType = participantGLN.KeyType,
                        Key = participantGLN.Key,
                        ParticipantName = cvrInfo.life != null ? cvrInfo.life.name : company.Name,
                        ParticipantId = participantGLN.ParticipantId,
                        ParticipantBindingId = participantGLN.ParticipantBindingId,
                        ServiceId = participantGLN.ServiceId,
                        NetworkTypeId = participantGLN.NetworkTypeId,
                        ReceiveInvoice = receiveInvoice,
                        ReceiveOrder = receiveStatement,
                        ReceiveStatement = receiveOrder,
                        ActivationDate = participantGLN.ActivationDate,
                        ExpirationDate = participantGLN.ExpirationDate,
                        Unregister = unregister,
                        FutureRegister = futureRegister,
                        EndPointContactName = participantGLN.EndPointContactName,
                        EndPointContactEmail = participantGLN.EndPointContactEmail,
                        EndPointURL = participantGLN.EndPointURL,
                        RegisteredCompanyId = regCompanyId,
                        RegisteredCompanyName = regCompanyName,
                        EndPointRegisterCVR = participantGLN.EndPointRegisterCVR,
                        EndPointRegisterName = participantGLN.EndPointRegisterName,
                        ChangeCompanyNoAccess = changeCompanyNoAccess,
                        Comment = "CVR er registreret til Torlatec"
                    });
                }
                else
                {
                    // This branch is reached only when CVR entries exist and none is owned by
                    // 3408, so this filter always finds an entry and participantGLN is not null
                    // here.
                    participantGLN = participantCVRLst.Where(s => s.OwnerBusinessId != TORLATEC_OWNERBUSINESSID).FirstOrDefault();
                    var unregister = participantGLN.ExpirationDate == DateTime.MinValue ? false : true;
                    var futureRegister = participantGLN.ActivationDate > DateTime.Now;

                    EndPointLst.Add(new eDelivery()
                    {
                        UnitCVR = participantGLN.UnitCVR,
                        UnitName = participantGLN.UnitName,
                        OtherProvider = true,
                        KeyType = participantGLN.KeyType,
                        Key = participantGLN.Key,
                        ParticipantName = cvrInfo.life != null ? cvrInfo.life.name : company.Name,
                        ParticipantId = participantGLN.ParticipantId,
                        ParticipantBindingId = participantGLN.ParticipantBindingId,
                        ServiceId = participantGLN.ServiceId,
                        NetworkTypeId = participantGLN.NetworkTypeId,
                        ActivationDate = participantGLN.ActivationDate,
                        ExpirationDate = participantGLN.ExpirationDate,
                        Unregister = unregister,
                        FutureRegister = futureRegister,
                        EndPointContactName = participantGLN.EndPointContactName,
                        EndPointContactEmail = participantGLN.EndPointContactEmail,
                        EndPointURL = participantGLN.EndPointURL,
                        EndPointRegisterCVR = participantGLN.EndPointRegisterCVR,
                        EndPointRegisterName = participantGLN.EndPointRegisterName,
                        Comment = "CVR er registreret hos anden udbyder"
                    });
                }
            }
            // Rows appear in the order other-unit GLNs, GLN, CVR, each present only when its
            // conditions held, so the list can be empty.
            return EndPointLst;
        }
        #endregion Lookup eDelivery NHR

        #region Lookup NemHandel
        /// <summary>
        /// Classifies one debtor's NemHandel setup into a NemhandelStatus and a message by
        /// comparing the debtor's CVR, EAN and XML invoice flag with the registry. Results are
        /// cached per debtor, and any exception returns null without caching anything.
        /// </summary>
        public static async Task<NHRInfo> Lookup(Debtor debtor, bool isLive)
        {
            try
            {
                // Packs both ids into one key. For example, CompanyId 5 and RowId 7 give 5 × 2^32
                // + 7 = 21474836487.
                long dictKey = ((long)debtor.CompanyId << 32) + debtor.RowId;
                if (dictNHRInfo.TryGetValue(dictKey, out NHRInfo res))
                {
                    // Found is set only on this path. It is false on the call that created the
                    // entry and true on every later hit, since the same object is returned each
                    // time.
                    res.Found = true;
                    return res;
                }
                var nhrInfo = new NHRInfo();
                // Debtors with no legal id, debtors outside Denmark, Greenland and the Faroe
                // Islands, and debtors marked for invoicing through Peppol are cached as
                // NotRegistered without any network call.
                if (string.IsNullOrWhiteSpace(debtor._LegalIdent) || ((debtor._Country != CountryCode.Denmark && debtor._Country != CountryCode.Greenland && debtor._Country != CountryCode.FaroeIslands) || debtor._InvoiceInPepPol))
                {
                    nhrInfo.NotRegistered = true;
                    dictNHRInfo.Add(dictKey, nhrInfo);
                    return nhrInfo;
                }

                var cvrNumber = Regex.Replace(debtor._LegalIdent, "[^0-9]", "");
                // Only an 8-digit CVR number is looked up. A 7-digit value, or a foreign VAT
                // number with more digits, is cached as NotRegistered.
                if (cvrNumber.Length != 8)
                {
                    nhrInfo.NotRegistered = true;
                    dictNHRInfo.Add(dictKey, nhrInfo);
                    return nhrInfo;
                }
                string nhrCVR = null;
                var nhrGLNLst = new List<NHRGLN>();
                NHRGLN nhrGLN = null;
                string endPointURL = null;
                string endPointContactName = null;
                string endPointRegisterName = null;
                string endPointRegisterCVR = null;

                // Null covers an empty response, no receivers, or any error in the lookup. A
                // non-null but empty list means receivers existed but none had a qualifying
                // binding. Both lead to the same status below.
                var nhrDeliveryLst = await NHRLookup(cvrNumber, isLive);
                if (nhrDeliveryLst != null)
                {
                    foreach (var delivery in nhrDeliveryLst)
                    {
                        // Only AS4 bindings count. GLN keys are collected together with their
                        // endpoint data. For CVR keys, the last one seen supplies nhrCVR and the
                        // endpoint fields.
                        if (delivery.NetworkTypeId == NHRNetworkType.AS4)
                        {
                            if (delivery.KeyType == NHREndPointType.GLN)
                            {
                                nhrGLNLst.Add(new NHRGLN()
                                {
                                    Id = delivery.Key,
                                    Name = delivery.UnitName,
                                    EndPointURL = delivery.EndPointURL,
                                    EndPointContactName = delivery.EndPointContactName,
                                    EndPointRegisterName = delivery.EndPointRegisterName,
                                    EndPointRegisterCVR = delivery.EndPointRegisterCVR
                                });
                            }
                            else if (delivery.KeyType == NHREndPointType.CVR)
                            {
                                nhrCVR = delivery.Key;
                                endPointURL = delivery.EndPointURL;
                                endPointContactName = delivery.EndPointContactName;
                                endPointRegisterName = delivery.EndPointRegisterName;
                                endPointRegisterCVR = delivery.EndPointRegisterCVR;
                            }
                        }
                    }

                    if (nhrGLNLst.Count > 0 || nhrCVR != null)
                    {
                        var glnCnt = nhrGLNLst.Count;
                        // With no GLN registered, the CVR registration decides. If XML invoicing
                        // is off, the debtor is told to activate sending; otherwise it is reported
                        // OK.
                        if (glnCnt == 0)
                        {
                            if (debtor._InvoiceInXML == false)
                            {
                                nhrInfo.Status = NemhandelStatus.ActivateNHR;
                                nhrInfo.StatusInfo = "Aktiver afsendelse via Nemhandel";
                            }
                            else
                            {
                                nhrInfo.Status = NemhandelStatus.OK;
                                nhrInfo.StatusInfo = "Er korrekt registreret (CVR-nummer)";
                            }

                        }
                        else if (glnCnt == 1)
                        {
                            nhrGLN = nhrGLNLst[0];
                            // With a single GLN, the stored EAN must equal it apart from letter
                            // case. The EAN is not reduced to digits first, so spaces or dashes
                            // make it differ.
                            if (string.Compare(nhrGLN.Id, debtor._EAN, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                if (debtor._InvoiceInXML == false)
                                {
                                    nhrInfo.Status = NemhandelStatus.ActivateNHR;
                                    nhrInfo.StatusInfo = "Aktiver afsendelse via Nemhandel";
                                }
                                else
                                {
                                    nhrInfo.Status = NemhandelStatus.OK;
                                    nhrInfo.StatusInfo = "Er korrekt registreret (GLN-nummer)";
                                }
                            }
                            else
                            {
                                // The registry's GLN is offered as the replacement, and GLNNew
                                // keeps it even when the final status is None.
                                nhrInfo.GLNNew = nhrGLN.Id;
                                // With no EAN stored, XML invoicing on asks to update the
                                // registration with the GLN, and XML invoicing off asks to
                                // activate sending.
                                if (debtor._EAN == null)
                                {
                                    if (debtor._InvoiceInXML)
                                    {
                                        nhrInfo.Status = NemhandelStatus.UpdateRegistration;
                                        nhrInfo.StatusInfo = "Opdater med GLN-nummer";
                                    }
                                    else
                                    {
                                        nhrInfo.Status = NemhandelStatus.ActivateNHR;
                                        nhrInfo.StatusInfo = "Aktiver afsendelse via Nemhandel";
                                    }
                                }
                                else if (debtor._InvoiceInXML)
                                {
                                    // A different EAN with XML invoicing on is an error, and
                                    // ValidGLNvsCVR picks the message. If the stored EAN belongs
                                    // to this CVR, or cannot be disproved, the user is asked to
                                    // replace it. If it belongs to another CVR, or the check
                                    // fails, GLNNew becomes the SELECTGLN placeholder.
                                    nhrInfo.Status = NemhandelStatus.ErrorRegistration;
                                    var validGLN = await ValidGLNvsCVR(debtor._EAN, cvrNumber, isLive);
                                    if (validGLN)
                                        nhrInfo.StatusInfo = "Udskift GLN-nummer, da det nuværende ikke er korrekt";
                                    else
                                    {
                                        nhrInfo.GLNNew = SELECTGLN;
                                        nhrInfo.StatusInfo = "Der er uoverensstemmelse imellem CVR-nummer og GLN-nummer";
                                    }
                                }
                                else
                                {
                                    // A differing EAN with XML invoicing off leaves Status at None
                                    // with no message.
                                    nhrInfo.Status = NemhandelStatus.None;
                                }
                            }
                        }
                        else
                        {
                            // With several GLNs, a case-sensitive exact match of the stored EAN
                            // against any of them counts as correct. No ValidGLNvsCVR call is made
                            // on this path.
                            if (nhrGLNLst.Exists(s => s.Id == debtor._EAN))
                            {
                                if (debtor._InvoiceInXML == false)
                                {
                                    nhrInfo.Status = NemhandelStatus.ActivateNHR;
                                    nhrInfo.StatusInfo = "Aktiver afsendelse via Nemhandel";
                                }
                                else
                                {
                                    nhrInfo.Status = NemhandelStatus.OK;
                                    nhrInfo.StatusInfo = "Er korrekt registreret (GLN-nummer)";
                                }
                            }
                            else
                            {
                                // With no matching GLN the user has to choose one from GLNList, so
                                // GLNNew gets the placeholder rather than a specific number.
                                nhrInfo.GLNNew = SELECTGLN;
                                if (debtor._EAN == null)
                                {
                                    nhrInfo.Status = NemhandelStatus.UpdateRegistration;
                                    nhrInfo.StatusInfo = "Vælg GLN-nummer fra listen";
                                }
                                else if (debtor._InvoiceInXML)
                                {
                                    nhrInfo.Status = NemhandelStatus.ErrorRegistration;
                                    nhrInfo.StatusInfo = "Det eksisterende GLN-nummer tilhører ikke det aktuelle CVR-nummer. Overvej derfor at vælge et nyt GLN-nummer fra listen";
                                }
                                else
                                {
                                    nhrInfo.Status = NemhandelStatus.None;
                                }
                            }
                        }
                        // Endpoint details are copied only for zero or one GLN. Values from the
                        // CVR binding take precedence field by field, and the single GLN's values
                        // are the fallback. With several GLNs, each entry in GLNList carries its
                        // own endpoint data.
                        if (glnCnt <= 1)
                        {
                            nhrInfo.EndPointURL = endPointURL != null ? endPointURL : nhrGLN.EndPointURL;
                            nhrInfo.EndPointContactName = endPointContactName != null ? endPointContactName : nhrGLN.EndPointContactName;
                            nhrInfo.EndPointRegisterName = endPointRegisterName != null ? endPointRegisterName : nhrGLN.EndPointRegisterName;
                            nhrInfo.EndPointRegisterCVR = endPointRegisterCVR != null ? endPointRegisterCVR : nhrGLN.EndPointRegisterCVR;
                        }
                        nhrInfo.GLNList = nhrGLNLst;
                    }
                    else  // Nemhandel NHR lookup (not data)
                    {
                        // The registry answered but had no AS4 GLN or CVR binding. A debtor still
                        // set to XML invoicing is told to deactivate it; otherwise the debtor is
                        // NotRegistered.
                        if (debtor._InvoiceInXML)
                        {
                            nhrInfo.Status = NemhandelStatus.DeactivateNHR;
                            nhrInfo.StatusInfo = "Ingen registreringer - deaktiver afsendelse via Nemhandel";
                        }
                        else
                            nhrInfo.NotRegistered = true;
                    }
                }
                else // Not connected to nemhandel NHR
                {
                    // Same outcome as the branch above, here for a lookup that returned null.
                    if (debtor._InvoiceInXML)
                    {
                        nhrInfo.Status = NemhandelStatus.DeactivateNHR;
                        nhrInfo.StatusInfo = "Ingen registreringer - deaktiver afsendelse via Nemhandel";
                    }
                    else
                        nhrInfo.NotRegistered = true;
                }
                // Every path that reaches this line caches the result. A later registry change for
                // this debtor is not seen while the entry stays in dictNHRInfo.
                dictNHRInfo.Add(dictKey, nhrInfo);
                return nhrInfo;
            }
            catch
            {
                // Any exception returns null and leaves the cache unchanged. This includes an
                // exception from Dictionary.Add when the key is already present.
                return null;
            }
        }
        #endregion Lookup NemHandel

        /// <summary>
        /// Queries the public NemHandel search lookup for a CVR number and flattens every
        /// receiver's participant bindings into eDelivery rows. Returns null on an empty body, on
        /// no receivers, or on any exception, and returns an empty list when no binding qualifies.
        /// </summary>
        static async Task<List<eDelivery>> NHRLookup(string cvrNumber, bool isLive)
        {
            try
            {
                string nhrString = null;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                using (var client = new HttpClient())
                {
                    HttpResponseMessage resp;
                    if (isLive)
                        resp = await client.GetAsync("https://api.nemhandel.dk/nemhandel-api/search/lookup/" + cvrNumber).ConfigureAwait(false);
                    else
                        resp = await client.GetAsync("https://api-demo.nemhandel.dk/nemhandel-api/search/lookup/" + cvrNumber).ConfigureAwait(false);
                    // The body is read whatever the HTTP status code, so an error response that
                    // has a body reaches the JSON parser. A parse failure ends in the catch.
                    nhrString = await resp.Content.ReadAsStringAsync().ConfigureAwait(false);
                }
                if (string.IsNullOrEmpty(nhrString))
                    return null;

                var root = JsonConvert.DeserializeObject<Torlatec.ClientTools.NHRLookupResponse.Root>(nhrString);
                // modtagere holds the receivers. If there are none, null is returned, the same
                // result as a failed request.
                if (root.modtagere == null || root.modtagere.Count == 0)
                    return null;

                List<eDelivery> eDeliveryLst = new List<eDelivery>(6);
                foreach (var mottager in root.modtagere)
                {
                    foreach (var bindig in mottager.participant.ParticipantBindings)
                    {
                        eDelivery eDelivery = new eDelivery();
                        // The network type and service id from the JSON are cast directly to the
                        // enums. Only AS4 and Peppol bindings are kept; other network types are
                        // skipped.
                        eDelivery.NetworkTypeId = (NHRNetworkType)bindig.NetworkTypeId;
                        eDelivery.ServiceId = (NHRServiceId)bindig.ownerServiceId;
                        if (eDelivery.NetworkTypeId == NHRNetworkType.AS4 || eDelivery.NetworkTypeId == NHRNetworkType.Peppol)
                        {
                            eDelivery.Key = mottager.participant.Key;
                            eDelivery.UnitName = mottager.participant.UnitName;
                            eDelivery.UnitCVR = mottager.participant.UnitCVR;
                            eDelivery.OwnerBusinessId = mottager.participant.OwnerBusinessId;

                            // Key types other than GLN, DK:CVR and Peppol leave KeyType at its
                            // default value.
                            switch (mottager.participant.KeyType)
                            {
                                case "GLN":
                                    eDelivery.KeyType = NHREndPointType.GLN;
                                    break;
                                case "DK:CVR":
                                    eDelivery.KeyType = NHREndPointType.CVR;
                                    break;
                                case "Peppol":
                                    eDelivery.KeyType = NHREndPointType.Peppol;
                                    break;
                            }

                            eDelivery.CompanyName = root.virksomhedsNavnFormel;
                            eDelivery.CompanyCVR = root.cvrNummer;
                            eDelivery.EndPointURL = bindig.OwnerService.EndpointReference;
                            eDelivery.EndPointContactName = bindig.OwnerService.ContactName;
                            eDelivery.EndPointContactEmail = bindig.OwnerService.ContactEmail;
                            eDelivery.ParticipantId = mottager.participant.Id;
                            eDelivery.ParticipantBindingId = bindig.Id;
                            // Timestamps are Unix milliseconds converted to local time, and a
                            // missing value is treated as 0. Any result whose local year is 1970
                            // is stored as DateTime.MinValue, the value the Unregister checks
                            // treat as no date.
                            var acDate = DateTimeOffset.FromUnixTimeMilliseconds(bindig.ActivationDate ?? 0).LocalDateTime;
                            eDelivery.ActivationDate = acDate.Year == 1970 ? DateTime.MinValue : acDate;
                            var exDate = DateTimeOffset.FromUnixTimeMilliseconds(bindig.ExpirationDate ?? 0).LocalDateTime;
                            eDelivery.ExpirationDate = exDate.Year == 1970 ? DateTime.MinValue : exDate;
                            eDelivery.IsTest = bindig.OwnerService.IsTest;

                            // The certificate text is searched for the register name after O= up
                            // to the next comma. The register CVR is taken after =NTRDK- up to a
                            // comma, or, failing that, after CVR: up to a dash. For example, text
                            // containing O=Sample Org,SERIALNUMBER=CVR:12345678-FID:1 yields
                            // Sample Org and 12345678. A null certificate makes Regex.Match throw,
                            // and the whole lookup then returns null.
                            string endPointCertificate = bindig.OwnerService.Certificate;
                            string pattern = @"O=([^,]+)";
                            string pattern2 = "=NTRDK-([^,]+)";
                            string pattern3 = "CVR:([^-]+)";
                            // Match the patterns  
                            Match match = Regex.Match(endPointCertificate, pattern);
                            if (match.Success)
                                eDelivery.EndPointRegisterName = match.Groups[1].Value;

                            Match match2 = Regex.Match(endPointCertificate, pattern2);
                            if (match2.Success)
                                eDelivery.EndPointRegisterCVR = match2.Groups[1].Value;
                            else
                            {
                                match2 = Regex.Match(endPointCertificate, pattern3);
                                if (match2.Success)
                                    eDelivery.EndPointRegisterCVR = match2.Groups[1].Value;
                            }
                            // A binding is added only if its receiver has a profile role on the
                            // same network type. Every row that passes is marked NESUBL5; the
                            // others are dropped.
                            var profile = mottager.profileRoles.FirstOrDefault(s => s.networkTypeId == bindig.NetworkTypeId);
                            if (profile != null)
                            {
                                eDelivery.NESUBL5 = true;
                                eDeliveryLst.Add(eDelivery);
                            }
                        }
                    }
                }
                return eDeliveryLst;
            }
            catch (Exception)
            {
                return null;
            }
        }

        #region Check GLN versus CVR number NemHandel
        /// <summary>
        /// Returns true when the GLN cannot be disproved: an invalid EAN passes, and so does a
        /// lookup with an empty receiver list. Returns false when the first receiver's UnitCVR
        /// differs from the CVR number, or when any error occurs, including a failed request or
        /// unreadable JSON.
        /// </summary>
        private static async Task<bool> ValidGLNvsCVR(string glnNumber, string cvrNumber, bool isLive)
        {
            try
            {
                if (!Torlatec.Common.Utility.Util.IsValidEAN(glnNumber))
                    return true;
                // The network lookup query takes the receiver id in the form 0088:<gln>.
                glnNumber = PEPPOL_IDENTIFIER_GLN + ":" + glnNumber;
                string res = null;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                using (var client = new HttpClient())
                {
                    HttpResponseMessage resp;
                    if (isLive)
                        resp = await client.GetAsync("https://api.nemhandel.dk/nemhandel-api/search/networkLookup?receiverId=" + glnNumber).ConfigureAwait(false);
                    else
                        resp = await client.GetAsync("https://api-demo.nemhandel.dk/nemhandel-api/search/networkLookup?receiverId=" + glnNumber).ConfigureAwait(false);
                    res = await resp.Content.ReadAsStringAsync().ConfigureAwait(false);
                }
                var root = NewtonsoftJson.DeserializeObject<Torlatec.ClientTools.NHRLookupResponse.Root>(res);
                // A null root or a null modtagere list throws here and so ends in false, while an
                // empty list returns true.
                if (root.modtagere.Count == 0)
                    return true;
                // Only the first receiver is compared, by exact string equality, so a CVR passed
                // with spaces or a country prefix does not match.
                return root.modtagere[0].participant.UnitCVR == cvrNumber;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion Validate GLN versus CVR number NemHandel
    }
}
