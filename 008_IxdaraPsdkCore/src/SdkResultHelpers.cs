/*
 * Classifies SDK results. Integer status codes are named as constants, turned into display text by
 * GetStatusMessage, and tested by IsTransientFailure and IsConnectionLoss. AuthorizationResult and
 * TransactionManagerState values are sorted into buckets by the Is methods. The four
 * AuthorizationResult checks match disjoint sets, and a value that none of them lists makes all
 * four return false. IsSuccess counts CashBackDeclined as success and VoidDeclined as not. Every
 * method is a pure function of its arguments, so the order of calls doesn't matter.
 */
using FenleZo;

namespace Ixdara.Psdk.Core;

/// <summary>
/// Helper methods for working with SDK StatusCode and AuthorizationResult values.
/// </summary>
public static class SdkResultHelpers
{
   // Success and general errors (0, 1xx)
   public const int SUCCESS                      = 0;
   /// <summary>
   /// Values must stay distinct: GetStatusMessage and IsTransientFailure switch on these constants,
   /// and a second constant with an equal value would make its arm unreachable, which the compiler
   /// rejects in switch expressions.
   /// </summary>
   public const int INVALID_ARGUMENTS            = 100;
   public const int INVALID_STATE                = 101;
   public const int PSDK_INTERNAL_ERROR          = 102;
   /// <summary>
   /// 103 is the SDK's unsupported code, while the terminal's own unsupported answer is 403, and
   /// each gets its own message.
   /// </summary>
   public const int COMMAND_UNSUPPORTED          = 103;

   // Recovery/Status (2xx)
   public const int DEVICE_CONNECTION_LOST_EVENT = 200;
   /// <summary>
   /// This code is paired with DEVICE_CONNECTION_LOST_EVENT but treated differently: only the lost
   /// code counts as transient or as a connection loss.
   /// </summary>
   public const int DEVICE_CONNECTION_RECOVERED  = 201;

   // Configuration/State (3xx)
   public const int CONFIGURATION_INVALID        = 300;
   public const int CONFIGURATION_REQUIRED       = 301;
   public const int CONFIGURATION_MISMATCH       = 302;
   /// <summary>
   /// 303 and SC_DEVICE_NOT_FOUND (-2) both describe a missing device, yet IsTransientFailure
   /// returns false for both.
   /// </summary>
   public const int DEVICE_NOT_FOUND             = 303;
   public const int DEVICE_CONNECTION_FAILED     = 304;
   public const int DEVICE_CONNECTED             = 305;
   public const int DEVICE_DISCONNECTED          = 306;
   public const int INITIALIZATION_REJECTED      = 307;
   public const int TEARDOWN_REQUIRED            = 308;

   // Transaction errors (4xx) and results (5xx)
   public const int COMMAND_ABORTED              = 400;
   public const int AUTHENTICATION_ERROR         = 401;
   public const int BAD_FORMAT                   = 402;
   public const int COMMAND_UNSUPPORTED_BY_TERMINAL = 403;
   public const int COMMAND_NOT_ALLOWED          = 404;
   /// <summary>
   /// COMMAND_TIMEOUT, DEVICE_BUSY (407) and USER_INPUT_TIMEOUT (413) are the only terminal codes
   /// IsTransientFailure accepts; the other 4xx codes return false there.
   /// </summary>
   public const int COMMAND_TIMEOUT              = 405;
   public const int CONFIG_ERROR                 = 406;
   public const int DEVICE_BUSY                  = 407;
   /// <summary>
   /// Codes jump from 407 to 410, so 408 or 409 reaches the default arm and reads as "Unknown
   /// status code: 408".
   /// </summary>
   public const int TERMINAL_INTERNAL_ERROR      = 410;
   public const int TERMINAL_INVALID_ARGUMENTS   = 411;
   public const int USER_CANCELLED               = 412;
   public const int USER_INPUT_TIMEOUT           = 413;
   /// <summary>
   /// 5xx codes are transaction results, not errors; 500 returns false from IsTransientFailure like
   /// any code it doesn't list.
   /// </summary>
   public const int TRANSACTION_APPROVED         = 500;
   public const int CALL_FOR_AUTH                = 501;

   // Socket errors (negative)
   public const int SC_GENERAL_ERROR             = -1;
   public const int SC_DEVICE_NOT_FOUND          = -2;
   public const int SC_DEVICE_NOT_READY          = -3;
   public const int SC_DEVICE_CONNECTION_FAILED  = -4;
   /// <summary>
   /// -5 is true in both IsTransientFailure and IsConnectionLoss, whatever the message says.
   /// </summary>
   public const int SC_DEVICE_CONNECTION_LOST    = -5;
   public const int SC_DEVICE_BUSY               = -6;
   public const int SC_DEVICE_WARNING            = -7;
   public const int SC_DEVICE_ERROR              = -8;
   /// <summary>
   /// Numbering skips -9 and -10 and the gaps between -12, -20, -25 and -30; those values fall
   /// through to the unknown-code text.
   /// </summary>
   public const int SC_CANCELLED                 = -11;
   public const int SC_ABORTED                   = -12;
   public const int SC_INVALID_STATE             = -20;
   public const int SC_COMMAND_TIMED_OUT         = -25;
   /// <summary>
   /// -30 mirrors CONFIGURATION_REQUIRED (301) but has its own arm with shorter text.
   /// </summary>
   public const int SC_CONFIGURATION_REQUIRED    = -30;

   /// <summary>
   /// Check if an AuthorizationResult indicates success.
   /// </summary>
   public static bool IsSuccess(AuthorizationResult result) => result switch
   {
      AuthorizationResult.Authorized                     => true,  // approved
      AuthorizationResult.PreviouslyAuthorized           => true,  // already done
      AuthorizationResult.VoidApproved                   => true,
      AuthorizationResult.VoidDeclined                   => false,
      AuthorizationResult.CashBackDeclined               => true,
      _ => false
   };

   /// <summary>
   /// Check if an AuthorizationResult indicates decline.
   /// </summary>
   public static bool IsDeclined(AuthorizationResult result) => result switch
   {
      AuthorizationResult.Declined                                   => true,
      AuthorizationResult.DeclinedDueToEntryMode                     => true,
      AuthorizationResult.DeclinedDueToPaymentDeviceProtectionPhraseMismatch => true,
      _ => false
   };

   /// <summary>
   /// Check if an AuthorizationResult indicates cancellation.
   /// </summary>
   public static bool IsCancelled(AuthorizationResult result) => result switch
   {
      AuthorizationResult.Cancelled      => true,
      AuthorizationResult.FailedInput    => true,
      AuthorizationResult.CardReaderError => true,
      _ => false
   };

   /// <summary>
   /// Check if an AuthorizationResult indicates a pending/unknown state.
   /// </summary>
   public static bool IsPending(AuthorizationResult result) => result switch
   {
      AuthorizationResult.NotAvailable => true,
      AuthorizationResult.Unknown      => true,
      _ => false
   };

   /// <summary>
   /// Parse an AuthorizationResult from its text value.
   /// </summary>
   public static AuthorizationResult? ParseAuthResult(string? value)
   {
      // Null and "" return null without calling TryParse.
      if (string.IsNullOrEmpty(value)) return null;
      // This TryParse overload is case-sensitive and also accepts numeric text, so "7" yields
      // (AuthorizationResult)7 even when no member has that value; any other failure returns null.
      return Enum.TryParse<AuthorizationResult>(value, out var result) ? result : null;
   }

   /// <summary>
   /// Check if the transaction manager reports a ready session.
   /// SessionReady = WaitForConfigurationRequest.
   /// </summary>
   public static bool IsSessionReady(TransactionManagerState state)
   {
      // Only one state counts as ready, and it is also one of the logged-in states, so
      // IsSessionReady true implies IsLoggedIn true.
      return state == TransactionManagerState.WaitForConfigurationRequest;
   }

   /// <summary>
   /// Check if the transaction manager reports a logged-in session.
   /// Logged-in states are exact: WaitForTransactionRequest,
   /// WaitForConfigurationRequest, GatherCaptureManagerData,
   /// WaitForTransactionCancelRequest, and WaitForCollectData.
   /// </summary>
   public static bool IsLoggedIn(TransactionManagerState state) => state switch
   {
      TransactionManagerState.WaitForTransactionRequest => true,
      TransactionManagerState.WaitForConfigurationRequest => true,
      TransactionManagerState.GatherCaptureManagerData => true,
      TransactionManagerState.WaitForTransactionCancelRequest => true,
      TransactionManagerState.WaitForCollectData => true,
      _ => false
   };

   /// <summary>
   /// Get a human-readable description for a status code.
   /// </summary>
   public static string GetStatusMessage(int code) => code switch
   {
      SUCCESS => "Success",
      INVALID_ARGUMENTS => "Invalid arguments",
      INVALID_STATE => "Invalid state for this operation",
      PSDK_INTERNAL_ERROR => "PSDK internal error",
      COMMAND_UNSUPPORTED => "Command not supported",
      DEVICE_CONNECTION_LOST_EVENT => "Connection to device lost unexpectedly",
      DEVICE_CONNECTION_RECOVERED => "Connection to device recovered",
      CONFIGURATION_INVALID => "Configuration parameters are not valid",
      CONFIGURATION_REQUIRED => "Required configuration parameters cannot be determined",
      CONFIGURATION_MISMATCH => "Device configuration mismatch",
      DEVICE_NOT_FOUND => "Device cannot be found on the network",
      DEVICE_CONNECTION_FAILED => "Device cannot be connected to",
      DEVICE_CONNECTED => "Device successfully connected",
      DEVICE_DISCONNECTED => "Device connection torn down",
      INITIALIZATION_REJECTED => "Initialization rejected at this time",
      TEARDOWN_REQUIRED => "Already initialized - teardown required",
      
      COMMAND_ABORTED => "Command aborted",
      AUTHENTICATION_ERROR => "Failed to authenticate for command",
      BAD_FORMAT => "Message format rejected by terminal",
      COMMAND_UNSUPPORTED_BY_TERMINAL => "Command not supported by connected terminal",
      COMMAND_NOT_ALLOWED => "Command not allowed by terminal at this time",
      COMMAND_TIMEOUT => "Timed out waiting on response from terminal",
      CONFIG_ERROR => "Terminal configuration does not allow command",
      DEVICE_BUSY => "Terminal is unable to process command at this time",
      TERMINAL_INTERNAL_ERROR => "Terminal internal error",
      TERMINAL_INVALID_ARGUMENTS => "Terminal reporting invalid arguments",
      USER_CANCELLED => "Operation cancelled by user on terminal",
      USER_INPUT_TIMEOUT => "Timed out waiting on user input on terminal",
      
      TRANSACTION_APPROVED => "Transaction approved",
      CALL_FOR_AUTH => "Call for authorization required",
      
      // Socket errors
      SC_GENERAL_ERROR => "General error",
      SC_DEVICE_NOT_FOUND => "Device not found",
      SC_DEVICE_NOT_READY => "Device not ready",
      SC_DEVICE_CONNECTION_FAILED => "Device connection failed",
      SC_DEVICE_CONNECTION_LOST => "Connection to device lost",
      SC_DEVICE_BUSY => "Device is busy",
      SC_DEVICE_WARNING => "Device warning",
      SC_DEVICE_ERROR => "Device error",
      SC_CANCELLED => "Cancelled",
      SC_ABORTED => "Aborted",
      SC_INVALID_STATE => "Invalid state",
      SC_COMMAND_TIMED_OUT => "Command timed out",
      SC_CONFIGURATION_REQUIRED => "Configuration required",
      
      _ => $"Unknown status code: {code}"
   };

   /// <summary>
   /// Check if a status code represents a recoverable/transient failure.
   /// </summary>
   public static bool IsTransientFailure(int code) => code switch
   {
      DEVICE_BUSY => true,
      COMMAND_TIMEOUT => true,
      USER_INPUT_TIMEOUT => true,
      SC_DEVICE_BUSY => true,
      SC_COMMAND_TIMED_OUT => true,
      SC_DEVICE_CONNECTION_LOST => true,  // May recover with retry
      DEVICE_CONNECTION_LOST_EVENT => true,
      _ => false
   };

   /// <summary>
   /// Check if a status indicates a connection lost condition.
   /// </summary>
   public static bool IsConnectionLoss(int statusCode, string? message)
   {
      // Known codes decide before the message is looked at, so the text can't turn these two into
      // false.
      if (statusCode == SC_DEVICE_CONNECTION_LOST) return true;
      if (statusCode == DEVICE_CONNECTION_LOST_EVENT) return true;
      
      // For every other code, a null or empty message means no loss.
      if (string.IsNullOrEmpty(message)) return false;
      // Invariant lowercasing makes the match independent of culture, so "Connection LOST"
      // matches.
      var m = message.ToLowerInvariant();
      // Example: "Connection to terminal was lost" fails the first two phrases but matches the
      // third clause; "lost" alone does not match.
      return m.Contains("connection lost") ||
             m.Contains("lost connection") ||
             (m.Contains("connection to") && m.Contains("lost"));
   }
}
