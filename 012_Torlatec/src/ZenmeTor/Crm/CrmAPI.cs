using System;
using Torlatec.Common;
using System.Threading.Tasks;
using Torlatec.DataModel;
using ZenmeTor.Service;
using ZenmeTor.System;
using System.Collections.Generic;
using System.Linq;

namespace ZenmeTor.Crm
{
    public class CrmAPI : BaseAPI
    {
        public CrmAPI(Session session, Company CompanyEntity) : base(session, CompanyEntity) { }
        public CrmAPI(BaseAPI api) : base(api) { }

        /// <summary>
        /// Create Follow Up for the Campaign
        /// </summary>
        /// <param name="Campaign">The campaign for Follow-Up</param>
        /// <param name="FollowUp">The Follow-Up. The Follow-Up must contain reference to prospects or debtors or contacts in the Campaign in the Ref. All records must have RowIds set</param>
        /// <returns>Errorcode</returns>
        public Task<ErrorCodes> CreateFollowUpMembers(CrmCampaign Campaign, CrmFollowUp FollowUp)
        {
            CheckCompany(Campaign);
            var session = InitCall(new Guid("26D4C3A0-3094-47EA-A6C1-817AF0AEC165"));
            // The server locates the campaign by RowId, so the campaign must already be saved.
            session.writeNum(Campaign.RowId);
            session.ToStream(FollowUp);
            var res = CallErrorCode(session);
            if (hasEventHandler)
                callEvent(res, new object[] { Campaign, FollowUp });
            return res;
        }

        /// <summary>
        /// Deletes all members in Campaign
        /// </summary>
        /// <param name="Campaign">The Campaign to delete members from</param>
        /// <returns>Errorcode</returns>
        public Task<ErrorCodes> DeleteMembers(CrmCampaign Campaign)
        {
            CheckCompany(Campaign);
            var session = InitCall(new Guid("170D575B-3A17-4D1E-AD99-52E844CA0364"));
            session.writeNum(Campaign.RowId);
            var res = CallErrorCode(session);
            if (hasEventHandler)
                callEvent(res, new object[] { Campaign });
            return res;
        }

        /// <summary>
        /// Convert the a Prospect (Contact/prospect/Company) to a Debtor (Contact/Debtor/Company)
        /// </summary>
        /// <param name="prospect">The CrmProspect account to convert</param>
        /// <param name="debtor">The Debtor with the information to use for the conversion, i.e. Debtor (Contact/Debtor/Company) name and the parent relation</param>
        /// <returns>ErrorCode</returns>
        public Task<ErrorCodes> ConvertToDebtor(CrmProspect prospect, Debtor debtor)
        {
            CheckCompany(prospect);
            var session = InitCall(new Guid("7B18D130-2F29-468D-A757-A3348942E0BA"));
            session.writeNum(prospect.RowId);
            session.ToStream(debtor);
            // Continuations run asynchronously, so awaiting code never runs inline on the network
            // continuation.
            var tcs = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            var res = Call(session);
            res.ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    // A failed call is reported as ErrorCodes.Exception in the result, not as a
                    // faulted task.
                    tcs.TrySetResult(ErrorCodes.Exception);
                }
                else
                {
                    var data = unpack(e.Result);
                    ErrorCodes error = ErrorCodes.Succes;
                    // Only a non-null payload means the conversion happened. Null leaves the error
                    // set by the call.
                    if (data != null)
                    {
                        var mgr = StreamingManagerReuse.Create(CompanyId, 0, data);
                        // Overwrites the passed debtor with the server's stored version, then adds
                        // it to the cache and drops the prospect from the cache.
                        mgr.ToObject(debtor);
                        mgr.Release();
                        var debtorCache = CompanyEntity.GetCache(typeof(Debtor));
                        if (debtorCache != null)
                            CrudAPI.UpdateCache(debtorCache, debtor, CacheUpdateAction.add, null);
                        var prospectCache = CompanyEntity.GetCache(typeof(CrmProspect));
                        if (prospectCache != null)
                            CrudAPI.UpdateCache(prospectCache, prospect, CacheUpdateAction.delete, null);
                    }
                    else
                        error = _LastError;
                    tcs.TrySetResult(error);
                }
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(ErrorCodes.Exception);
            });
            // The event receives the raw call task, not the final error code.
            if (hasEventHandler)
                callEvent(res, new object[] { prospect, debtor });
            return tcs.Task;
        }

        /// <summary>
        /// Sends mail for the CrmCampaign
        /// </summary>
        /// <param name="Smtp">SMTP to use for sending the E-mail. If CompanySMTP.Number is 0, then the internal sendgrid will be used</param>
        /// <param name="Campaign">Campaign to send E-mail for. The campaign.MailMessage must be setup before the call</param>
        /// <param name="AddFollowUp">Can be set to add a follow-up. The follow up is used as template. Campaign information like Reminder1/2/3 will be inserted if template build on CrmCampaignMembers</param>
        public Task<ErrorCodes> SendMail(CompanySMTP Smtp, CrmCampaign Campaign, CrmFollowUp AddFollowUp = null, bool InclCampaignAttachments = false)
        {
            CheckCompany(Smtp);
            CheckCompany(Campaign);
            var session = InitCall(new Guid("21AFF6D4-4953-47E4-9D15-B1C522566392"));
            // Smtp
            session.write(Smtp._Number);
            // Campaign
            session.writeNum(Campaign.RowId);
            // List
            session.writeByte0();
            // Follow-Up
            if (AddFollowUp != null)
            {
                // A 1 byte marks that a follow-up template follows, and 0 means none.
                session.writeByte(1);
                session.ToStream(AddFollowUp);
            }
            else
                session.writeByte0();
            session.write(InclCampaignAttachments);
            var res = CallErrorCode(session);
            if (hasEventHandler)
                callEvent(res, new object[] { Smtp, Campaign, AddFollowUp });
            return res;
        }

        /// <summary>
        /// Sends mail for the CrmCampaign
        /// </summary>
        /// <param name="Smtp">SMTP to use for sending the E-mail. If CompanySMTP.Number is 0, then the internal sendgrid will be used</param>
        /// <param name="CampaignList">List of campaigns to send to. The campaign.MailMessage must be setup before the call</param>
        /// <param name="AddFollowUp">Can be set to add a follow-up. The follow up is used as template. Campaign information like Reminder1/2/3 will be inserted if template build on CrmCampaignMembers</param>
        public Task<ErrorCodes> SendMail(CompanySMTP Smtp, IEnumerable<CrmCampaignMember> CampaignList, CrmFollowUp AddFollowUp = null)
        {
            CheckCompany(Smtp);
            var session = InitCall(new Guid("21AFF6D4-4953-47E4-9D15-B1C522566392"));
            // Smtp
            session.write(Smtp._Number);
            // Campaign
            session.writeByte0();
            // List
            session.writeNum(CampaignList.Count());
            foreach (var camp in CampaignList)
            {
                session.writeByte((byte)camp._DCType);
                session.writeNum(camp._DCRowId);
            }
            // Follow-Up
            if (AddFollowUp != null)
            {
                session.writeByte(1);
                session.ToStream(AddFollowUp);
            }
            else
                session.writeByte0();
            //IncludeCampaignAttachmens
            session.writeByte0();
            var res = CallErrorCode(session);
            if (hasEventHandler)
                callEvent(res, new object[] { Smtp, CampaignList, AddFollowUp });
            return res;
        }

        /// <summary>
        /// Sends a test mail for the CrmCampaign
        /// </summary>
        /// <param name="Smtp">SMTP to use for sending the E-mail. If CompanySMTP.Number is 0, then the internal sendgrid will be used</param>
        /// <param name="Email">Email to send the mail to</param>
        /// <param name="Name">Name to send the mail to</param>
        /// <param name="Campaign">Campaign to send E-mail for. If a Campaign is passed, the campaign.MailMessage must be setup before the call. Pass null if not needed</param>
        public Task<ErrorCodes> SendMailTest(CompanySMTP Smtp, string Email, string Name, CrmCampaign Campaign = null, bool InclCampaignAttachments = false)
        {
            // Unlike SendMail, this skips CheckCompany and raises no event; Smtp must be non-null.
            var session = InitCall(new Guid("115A24FC-2770-4C61-8719-CC639312C2F5"));
            session.write(Smtp._Number);
            session.write(Email);
            session.write(Name);
            // Campaign
            if (Campaign != null)
            {
                session.writeNum(Campaign.RowId);
                session.write(InclCampaignAttachments);
            }
            else
            {
                // Two zero bytes stand for no campaign and no attachments, keeping the same layout
                // as when a campaign is passed.
                session.writeByte0();
                session.writeByte0();
            }
            var res = CallErrorCode(session);
            return res;
        }
    }
}
