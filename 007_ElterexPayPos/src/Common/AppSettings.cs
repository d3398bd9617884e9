/*
 * Holds shared constants for code lengths and a response code, plus the colours and form sizes
 * used across the user interface; other classes read these members directly.
 */
using System.Drawing;

namespace Elterex.Pay.Pos.Common
{
    internal static class AppSettings
    {
        /// <summary>
        /// InputType, the payment screen and the cart check take their lengths and code from these.
        /// </summary>
        public const int SsnAppCodeLength = 10;
        public const int SmsCodeLength = 4;
        public const int MinimumGsmCodeLength = 6;
        public const int PaymentCanceledResponseCode = 10201;

        /// <summary>
        /// These Color and Size fields are static but not readonly, so a reassignment is seen by
        /// later readers, but ApplicationStatusType copies its colours only once, when that type is
        /// initialized.
        /// </summary>
        public static Color PrimaryColor = Color.FromArgb(85, 179, 146);
        public static Color SecondaryColor = Color.FromArgb(250, 191, 43);
        public static Color TextColor = SystemColors.ControlDarkDark;
        public static Color EnabledTextBoxBackgroundColor = Color.White;
        public static Color EnabledButtonBackgroundColor = Color.FromArgb(225, 225, 225);
        public static Color DisabledButtonBackgroundColor = Color.Silver;
        public static Color DisabledTextBoxBackgroundColor = Color.FromArgb(237, 237, 237);
        public static Color InfoColor = Color.DarkGray;
        public static Color ErrorColor = Color.FromArgb(235, 112, 112);
        /// <summary>
        /// Same ARGB value as PrimaryColor; in C# the 085 literal is plain decimal 85, not octal.
        /// </summary>
        public static Color SuccessColor = Color.FromArgb(085, 179, 146);

        public static Size FormSizeLarge = new Size(755, 478);
        public static Size FormSizeSmall = new Size(525, 470);
    }
}
