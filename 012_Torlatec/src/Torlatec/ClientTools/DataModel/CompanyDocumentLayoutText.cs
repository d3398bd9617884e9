/*
 * Localized captions for company document layout fields; each static property returns
 * Localization.lookup of its key, for use as a Display ResourceType.
 */
using System.ComponentModel.DataAnnotations;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    #region CompanyDocumentLayoutText
    public class CompanyDocumentLayoutText
    {
        public static string Name { get { return Localization.lookup("Name"); } }
        public static string Default { get { return Localization.lookup("Default"); } }
        /// <summary>
        /// Shares the CompanyDocumentUse key with CompanyDocumentClientText.DocumentUseFor, so both
        /// show the same caption.
        /// </summary>
        public static string DocumentUseFor { get { return Localization.lookup("CompanyDocumentUse"); } }
        public static string PageNumberPos { get { return Localization.lookup("PageNumberPos"); } }
        public static string Font { get { return Localization.lookup("Font"); } }
    }
    #endregion
}
