/*
 * Supplies localized captions for debtor mandate fields. Each static property calls
 * Localization.lookup on every read, and nothing is cached here. Several properties use a lookup
 * key that differs from their name: AgreementId reads "AgreementNumber", ActivationDate reads
 * "Registered", CancellationDate reads "Unregistered" and MandateStatus reads "Status".
 */
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Newtonsoft.Json;
namespace Torlatec.ClientTools.DataModel
{
    public class DebtorMandateText
    {
        /// <summary>
        /// A Display attribute that names this type as ResourceType reads these static properties
        /// by name, so renaming one breaks that caption.
        /// </summary>
        public static string MandateId { get { return Torlatec.ClientTools.Localization.lookup("MandateId"); } }
        public static string SysMandateId { get { return Torlatec.ClientTools.Localization.lookup("SysMandateId"); } }
        public static string AltMandateId { get { return Torlatec.ClientTools.Localization.lookup("AltMandateId"); } }
        public static string AgreementId { get { return Torlatec.ClientTools.Localization.lookup("AgreementNumber"); } }
        public static string ActivationDate { get { return Torlatec.ClientTools.Localization.lookup("Registered"); } }
        public static string CancellationDate { get { return Torlatec.ClientTools.Localization.lookup("Unregistered"); } }
        public static string MandateStatus { get { return Torlatec.ClientTools.Localization.lookup("Status"); } }
        public static string OldMandateId { get { return Torlatec.ClientTools.Localization.lookup("OldMandateId"); } }
        public static string DirectDebitScheme { get { return Torlatec.ClientTools.Localization.lookup("DirectDebitScheme"); } }
    }
}
