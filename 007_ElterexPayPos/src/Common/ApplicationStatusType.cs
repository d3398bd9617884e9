/*
 * Defines a fixed set of statuses, each pairing a numeric id with status text from Resources, a
 * colour from AppSettings and two flags, UserInputAllowed and ChangeApplicationState. The six
 * shared instances are built once at type initialization, and Color is a struct, so each instance
 * keeps the colour value it read then.
 */
using System.Drawing;
using Elterex.Pay.Pos.Properties;

namespace Elterex.Pay.Pos.Common
{
    class ApplicationStatusType
    {
        public int Id { get; set; }
        public string StatusText { get; set; }
        public Color StatusColor { get; set; }
        public bool UserInputAllowed { get; set; }
        public bool ChangeApplicationState { get; set; }

        public ApplicationStatusType(int id, string statusText, Color statusColor, bool userInputAllowed, bool changeApplicationState)
        {
            Id = id;
            StatusText = statusText;
            StatusColor = statusColor;
            UserInputAllowed = userInputAllowed;
            ChangeApplicationState = changeApplicationState;
        }

        /// <summary>
        /// Ids run 1 to 6 in declaration order; Processing and WaitingForCustomerConfirmation have
        /// both flags false, Error allows input with ChangeApplicationState false, and the three
        /// cart statuses have both true.
        /// </summary>
        public static readonly ApplicationStatusType CartCreated =
            new ApplicationStatusType(1, Resources.CartSuccessfulyCreated, AppSettings.SuccessColor, true, true);
        public static readonly ApplicationStatusType CartIdentitySet =
            new ApplicationStatusType(2, Resources.CartHolderSet, AppSettings.SuccessColor, true, true);
        public static readonly ApplicationStatusType CartConfirmed =
            new ApplicationStatusType(3, Resources.SaleSuccessful, AppSettings.SuccessColor, true, true);
        public static readonly ApplicationStatusType Processing =
            new ApplicationStatusType(4, Resources.Processing, AppSettings.InfoColor, false, false);
        public static readonly ApplicationStatusType Error =
            new ApplicationStatusType(5, Resources.ErrorOccuredWhileProcessingRequest, AppSettings.ErrorColor, true, false);
        public static readonly ApplicationStatusType WaitingForCustomerConfirmation =
            new ApplicationStatusType(6, Resources.WaitingForCustomerConfirmation, AppSettings.InfoColor, false, false);
    }
}
