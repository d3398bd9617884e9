/*
 * Client calls that stream e-mail requests to a remote service. Send passes a message with
 * optional attachments under a named e-mail setup, and TestSMTP passes a full SMTP configuration
 * plus a target address. Each call gets a stream from InitCall and writes fields in a fixed order,
 * which the receiving side must read in the same order. Each completes asynchronously with an
 * ErrorCodes value.
 */
using System.Collections.Generic;
using System.Linq;
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.DataModel;
using System.Threading.Tasks;

namespace ZenmeTor.System
{
    public class EmailAPI : BaseAPI
    {
        public override byte Version => 3;
        public class EmailAttachment
        {
            public byte[] Attachment;
            public string Name;
            public FileextensionsTypes Extension;
        }

        public class EmailContent
        {
            public string To;
            public string CC;
            public string Bcc;
            public string Body;
            public string Subject;
            public bool BodyIsHtml;
            public IEnumerable<EmailAPI.EmailAttachment> Attachments;
        }

        public EmailAPI(Session session, Company CompanyEntity) : base(session, CompanyEntity) { }

        public EmailAPI(BaseAPI api) : base(api) { }

        public Task<ErrorCodes> Send(string EmailSetup, EmailContent Content)
        {
            // Field order here is the wire format: setup, to, cc, bcc, subject, body, the HTML
            // flag, then the attachments.
            var sm = InitCall(new global::System.Guid(290029916,16153,19180,128,238,126,154,167,187,80,37));
            sm.write(EmailSetup);
            sm.write(Content.To);
            sm.write(Content.CC);
            sm.write(Content.Bcc);
            sm.write(Content.Subject);
            sm.write(Content.Body);
            sm.write(Content.BodyIsHtml);
            if (Content.Attachments != null)
            {
                // The attachment sequence is enumerated twice, once by Count and once by foreach,
                // so it must give the same items both times.
                int Count = Content.Attachments.Count();
                sm.writeNum(Count);
                foreach (var rec in Content.Attachments)
                {
                    StreamingManager.writeBytes(rec.Attachment, sm);
                    sm.write((byte)rec.Extension);
                    sm.write(rec.Name);
                }
            }
            else
                sm.writeByte0();
            return CallErrorCodeAsync(sm);
        }

        public Task<ErrorCodes> TestSMTP(CompanySMTP setup, string email)
        {
            // CheckCompany runs before any data is streamed.
            CheckCompany(setup);
            var sm = InitCall(new global::System.Guid(130659775,12052,16525,171,185,120,236,63,236,188,223));
            Streaming.writeString(email, sm);
            Streaming.writeString(setup._Host, sm);
            Streaming.writeString(setup._SmtpUser, sm);
            Streaming.writeString(setup._SmtpPsw, sm);
            StreamingManager.writeNum(setup._Port, sm);
            Streaming.writeString(setup._Subject, sm);
            Streaming.writeString(setup._Body, sm);
            Streaming.writeString(setup._SendFrom, sm);
            Streaming.writeString(setup._NameInEmail, sm);
            sm.write(setup._Html);
            // Ssl is written as a true value followed by a zero byte, or as a single zero byte
            // when off.
            if (setup._Ssl) {
                sm.write(true);
                sm.writeByte0();
            }
            else
                sm.writeByte0();
            sm.write(setup._AllowDifferentSender);
            sm.write(setup._RemoveSpecialSign);
            // A zero byte sits between the sender options and the setup number.
            sm.writeByte0();
            sm.write(setup._Number);
            StreamingManager.write(setup._TenantId, sm);
            return CallErrorCodeAsync(sm);
        }

    }
}
