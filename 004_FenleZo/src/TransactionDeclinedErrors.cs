using System.Runtime.InteropServices;

namespace FenleZo
{
	/// <summary>
	/// Decline codes run from 600 to 623 with 601, 608 and 612 unused. The names spell out decline
	/// reasons, and DECLINDED_REFERRAL keeps its spelling as declared.
	/// </summary>
	[ComVisible(true)]
	public struct TransactionDeclinedErrors
	{
		/// <summary>
		/// Indicates that the device reported to the PSDK that the transaction was already voided.
		/// </summary>
		public static int ALREADY_VOIDED = 621;

		/// <summary>
		/// Indicates that the card inserted into the device did not read properly or does not contain enough usable data. Try again with insertion (preferred) or an external swipe, preferring the magnstripe for swipe transactions.
		/// </summary>
		public static int CARD_DATA_INVALID = 600;

		/// <summary>
		/// Indicates that the card presented to the device is expired. Instruct the customer to use a valid, non-expired card at the device.
		/// </summary>
		public static int CARD_EXPIRED = 603;

		/// <summary>
		/// Indicates that the card inserted into the device needs to be cleared from the reader and reinserted.
		/// </summary>
		public static int CARD_READ_ERROR = 602;

		/// <summary>
		/// Indicates that the merchant should contact the acquirer to authorize the transaction and then Transaction Retry. Typically, this restriction is enforced on manually entered cards using a manual mode of transaction. Alternatively, this may also indicate that the transaction was referred from the acquirer. Check the receipt header for more information.
		/// </summary>
		public static int DECLINDED_REFERRAL = 604;

		/// <summary>
		/// Indicates a general decline.
		/// </summary>
		public static int DECLINED_GENERAL = 623;

		/// <summary>
		/// Indicates that the transaction was declined because the acquirer detected the transaction as a duplicate within the designated time limit.
		/// </summary>
		public static int DUPLICATE_TRANSACTION = 606;

		/// <summary>
		/// Indicates that the transaction was declined because the acquirer detected the void as a duplicate within the designated time limit.
		/// </summary>
		public static int DUPLICATE_VOID = 605;

		/// <summary>
		/// Indicates that the transaction was declined due to a host communication error.
		/// </summary>
		public static int HOST_COMMUNICATION_ERROR = 609;

		/// <summary>
		/// Indicates that the acquirer network did not respond in time to the transaction.
		/// </summary>
		public static int HOST_RESPONSE_TIMEOUT = 607;

		/// <summary>
		/// Indicates that the card number is valid, but the card has not been activated with the issuer (card issuer). For example, a new card needs to be "activated" or funds provided by signing into the issuer's website or calling the service line on the back of the card, etc.
		/// </summary>
		public static int INVALID_ACCOUNT = 611;

		/// <summary>
		/// Indicates that the requested amount exceeds the corresponding transaction limit for the card. Typically, this occurs for the PIN-Debit transaction limit ($200 for gift). Alternatively, this may indicate that the requested amount (for any network) exceeds the clerk balance or bank balance.
		/// </summary>
		public static int INVALID_AMOUNT = 610;

		/// <summary>
		/// Indicates that the reference invoice number supplied with the transaction does not match the invoice number from acquirer.
		/// </summary>
		public static int INVOICE_MISMATCH = 613;

		/// <summary>
		/// Indicates that the transaction cannot be processed because the entry mode is disallowed by the acquirer. Alternatively, swipe cards never allow manual entry.
		/// </summary>
		public static int MANUAL_ENTRY_NOT_ALLOWED = 614;

		/// <summary>
		/// The pre-authorization referenced by the transaction was not found. Compare
		/// TRANSACTION_NOT_FOUND at 622.
		/// </summary>
		public static int PRE_AUTH_TRANSACTION_NOT_FOUND = 615;

		/// <summary>
		/// Indicates that the transaction originator requested the original authorization code and timestamp supplied by the acquirer. The acquirer returned a response that the transaction to void was found and voided successfully. The device shall not resend the transaction to void because the acquirer has already completed the void transaction.
		/// </summary>
		public static int REVERSED = 616;

		/// <summary>
		/// Indicates that the store and forward transaction failed.
		/// </summary>
		public static int SAF_ERROR = 618;

		/// <summary>
		/// Indicates that the transaction failed because an SAF transaction is already in process.
		/// </summary>
		public static int SAF_IN_PROCESS = 619;

		/// <summary>
		/// Indicates that the requested transaction is not allowed to be store and forwarded.
		/// </summary>
		public static int SAF_NOT_ALLOWED = 617;

		/// <summary>
		/// Indicates that card reader must stay in swipe mode to process this transaction.
		/// </summary>
		public static int SWIPE_ONLY = 620;

		/// <summary>
		/// Indicates that the device reported to the PSDK that the requested transaction was not found.
		/// </summary>
		public static int TRANSACTION_NOT_FOUND = 622;
	}
}
