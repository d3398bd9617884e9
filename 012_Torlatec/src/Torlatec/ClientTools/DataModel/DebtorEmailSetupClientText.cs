/*
 * Static read-only properties that each return a display label by passing a fixed key to
 * Localization.lookup. The lookup runs on every read and nothing is cached, so a label reflects
 * whatever the lookup resolves at that moment.
 */
using Torlatec.Common.Utility;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// There is no instance state, and every member is static, so callers read labels straight from
    /// the type.
    /// </summary>
    public class DebtorEmailSetupClientText
    {

    public static string Number { get { return Localization.lookup("Number"); } }
public static string Name { get { return Localization.lookup("Name"); } }
public static string Body { get { return Localization.lookup("Body"); } }
public static string Language { get { return Localization.lookup("Language"); } }
/// <summary>
/// The key is "Default", not the property name, so renaming the property leaves the lookup
/// unchanged.
/// </summary>
public static string IsDefault { get { return Localization.lookup("Default"); } }
public static string NameInEmail { get { return Localization.lookup("NameInEmail"); } }
public static string EmailSubject { get { return Localization.lookup("EmailSubject"); } }
public static string EmailType { get { return Localization.lookup("EmailType"); } }

        public static string EmailSendFrom { get { return Localization.lookup("EmailSendFrom"); } }
public static string Html { get { return Localization.lookup("Html"); } }
public static string Bcc { get { return Localization.lookup("Bcc"); } }
public static string CC { get { return Localization.lookup("CC"); } }
/// <summary>
/// Host, Port, SmtpUser and SmtpPassword all read keys with an "SMTP" prefix instead of their own
/// names.
/// </summary>
public static string Host { get { return Localization.lookup("SMTPHost"); } }
public static string Port { get { return Localization.lookup("SMTPPort"); } }
public static string SmtpUser { get { return Localization.lookup("SMTPUser"); } }
public static string SmtpPassword { get { return Localization.lookup("SMTPPassword"); } }
public static string UseSSL { get { return Localization.lookup("UseSSL"); } }
public static string ReplyTo { get { return Localization.lookup("ReplyTo"); } }
public static string MessageType { get { return Localization.lookup("MessageType"); } }
public static string AddSenderToCC { get { return Localization.lookup("AddSenderToCC"); } }
public static string AllowDifferentSender { get { return Localization.lookup("AllowDifferentSender"); } }
public static string EmployeeAsSender { get { return Localization.lookup("EmployeeAsSender"); } }
public static string RemoveSpecialSign { get { return Localization.lookup("RemoveSpecialSign"); } }
/// <summary>
/// The property is Providor but the key is "Provider". Code that uses the property must keep the
/// name as written.
/// </summary>
public static string Providor { get { return Localization.lookup("Provider"); } }
public static string Comment { get { return Localization.lookup("Comment"); } }
public static string SendTo { get { return Localization.lookup("SendTo"); } }
/// <summary>
/// CompanySMTP reads the "EmailSetup" key, not a key named after the property.
/// </summary>
public static string CompanySMTP { get { return Localization.lookup("EmailSetup"); } }
public static string Error { get { return Localization.lookup("Error"); } }
    
    /// <summary>
    /// This follows the same pattern: a fixed key looked up on each read.
    /// </summary>
    public static string MergePDF { get { return Localization.lookup("MergePDF"); } }

}}
