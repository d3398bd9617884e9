/*
 * Gives the screens typed access to the localized texts of the embedded resource table, each read
 * by a ResourceManager under the property's own name, and to two images built in code.
 */
using System.Drawing;
using System.Resources;

namespace Elterex.Pay.Pos.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx. The two images are blank placeholders.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Created once and shared by every property; typeof(Resources) makes it look for the
        /// resource set named after this class in its assembly, so renaming the class or moving its
        /// namespace breaks every lookup.
        /// </summary>
        private static readonly ResourceManager Manager = new ResourceManager(typeof(Resources));

        /// <summary>
        /// Each getter asks the manager on every read, so the text follows the UI culture current
        /// at that moment; a key missing from the table yields null.
        /// </summary>
        internal static string CartSuccessfulyCreated => Manager.GetString(nameof(CartSuccessfulyCreated));
        internal static string CartHolderSet => Manager.GetString(nameof(CartHolderSet));
        internal static string SaleSuccessful => Manager.GetString(nameof(SaleSuccessful));
        internal static string Processing => Manager.GetString(nameof(Processing));
        internal static string ErrorOccuredWhileProcessingRequest => Manager.GetString(nameof(ErrorOccuredWhileProcessingRequest));
        internal static string WaitingForCustomerConfirmation => Manager.GetString(nameof(WaitingForCustomerConfirmation));
        internal static string SsnOrApplicationCode => Manager.GetString(nameof(SsnOrApplicationCode));
        internal static string SmsCode => Manager.GetString(nameof(SmsCode));
        internal static string PhoneNumber => Manager.GetString(nameof(PhoneNumber));
        internal static string Error => Manager.GetString(nameof(Error));

        /// <summary>
        /// A new Bitmap is made on each read, so each caller gets, and must dispose, its own copy.
        /// </summary>
        internal static Bitmap button_image_trash => new Bitmap(16, 16);
        internal static Bitmap coloured_border => new Bitmap(1, 1);
    }
}
