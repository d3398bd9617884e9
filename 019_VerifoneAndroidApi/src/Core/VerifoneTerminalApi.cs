/*
 * Defines numeric codes for terminal results and statuses, and DTOs that copy an SDK status object
 * into plain read-only fields. StatusDTO copies the message, session, code and type, plus a nested
 * StatusInformationDTO that exposes the raw result code and an enum view of it.
 */
using System;
using FenleZo;

namespace VerifoneAndroidApi.Core;

/// <summary>
/// Values are grouped by hundreds: 1xx SDK, 2xx communication, 3xx initialization, 4xx commands,
/// and 5xx and 6xx transactions. Members are not listed in numeric order, so rely on each value,
/// not on its position.
/// </summary>
public enum ResultCodeTypes {
    SUCCESS = 0,
    PSDK_COMMAND_UNSUPPORTED = 103,
    PSDK_INVALID_ARGUMENTS = 100,
    PSDK_INVALID_STATE = 101,
    PSDK_INTERNAL_ERROR = 102,
    COMM_DEVICE_CONNECTION_LOST = 200,
    COMM_DEVICE_CONNECTION_RECOVERED = 201,
    CONFIGURATION_INVALID = 300,
    INIT_CONFIGURATION_MISMATCH = 302,
    INIT_CONFIGURATION_REQUIRED = 301,
    INIT_DEVICE_CONNECTED = 305,
    INIT_DEVICE_CONNECTION_FAILED = 304,
    INIT_DEVICE_DISCONNECTED = 306,
    INIT_DEVICE_NOT_FOUND = 303,
    INIT_REJECTED = 307,
    INIT_TEARDOWN_REQUIRED = 308,
    CMD_ABORTED = 400,
    CMD_AUTHENTICATION_ERROR = 401,
    CMD_BAD_FORMAT = 402,
    CMD_COMMAND_NOT_ALLOWED = 404,
    CMD_COMMAND_TIMEOUT = 405,
    CMD_COMMAND_UNSUPPORTED_BY_TERMINAL = 403,
    CMD_CONFIG_ERROR = 406,
    CMD_DEVICE_BUSY = 407,
    CMD_TERMINAL_INTERNAL_ERROR = 410,
    CMD_TERMINAL_INVALID_ARGUMENTS = 411,
    CMD_USER_CANCELLED = 412,
    CMD_USER_INPUT_TIMEOUT = 413,
    TX_APPROVED = 500,
    TX_CALL_FOR_AUTH = 501,
    TX_DECL_ALREADY_VOIDED = 621,
    TX_DECL_CARD_DATA_INVALID = 600,
    TX_DECL_CARD_EXPIRED = 603,
    TX_DECL_CARD_READ_ERROR = 602,
    TX_DECL_DECLINDED_REFERRAL = 604,
    TX_DECL_DECLINED_GENERAL = 623,
    TX_DECL_DUPLICATE_TRANSACTION = 606,
    TX_DECL_DUPLICATE_VOID = 605,
    TX_DECL_HOST_COMMUNICATION_ERROR = 609,
    TX_DECL_HOST_RESPONSE_TIMEOUT = 607,
    TX_DECL_INVALID_ACCOUNT = 611,
    TX_DECL_INVALID_AMOUNT = 610,
    TX_DECL_INVOICE_MISMATCH = 613,
    TX_DECL_MANUAL_ENTRY_NOT_ALLOWED = 614,
    TX_DECL_PRE_AUTH_TRANSACTION_NOT_FOUND = 615,
    TX_DECL_REVERSED = 616,
    TX_DECL_SAF_ERROR = 618,
    TX_DECL_SAF_IN_PROCESS = 619,
    TX_DECL_SAF_NOT_ALLOWED= 617,
    TX_DECL_SWIPE_ONLY = 620,
    TX_DECL_TRANSACTION_NOT_FOUND = 622,
    UNKNOWN = -1
}
/// <summary>
/// Status codes are negative, with zero for success; StatusCodeEnum casts the raw int to this type.
/// </summary>
public enum StatusCodes
{
    ABORTED = -12,
    CACHED_CONFIGURATION_MISMATCH = -33,
    CANCELLED = -11,
    COMMAND_IN_PROGRESS = -23,
    COMMAND_TIMED_OUT = -25,
    CONFIGURATION_REQUIRED = -30,
    CONTACT_ACQUIRER = -14,
    DEVICE_BUSY = -6,
    DEVICE_CONNECTION_FAILED = -4,
    DEVICE_CONNECTION_LOST = -5,
    DEVICE_ERROR = -8,
    DEVICE_NOT_FOUND = -2,
    DEVICE_NOT_READY = -3,
    DEVICE_REJECTED_PAIRING = -9,
    DEVICE_WARNING = -7,
    GENERAL_ERROR = -1,
    INVALID_ARGUMENTS = -22,
    INVALID_CONFIGURATION = -21,
    INVALID_STATE = -20,
    MISSING_LISTENER = -31,
    NOT_ALLOWED = -10,
    REAUTHENTICATION_REQUIRED = -13,
    RECEIPT_SUPPORT_REQUIRED = -32,
    SUCCESS = 0,
    UNSUPPORTED_COMMAND = -24,
}

public class StatusDTO
{
    private readonly string _message;
    private readonly string _sessionId;
    private readonly int _statusCode;
    private readonly string _type;
    private readonly StatusInformationDTO _statusInformation;

    public string Message => _message;
    public string SessionId => _sessionId;
    public int StatusCode => _statusCode;
    /// <summary>
    /// The cast does not check the value: an int with no member here, such as -99, yields an
    /// unnamed StatusCodes value rather than an error.
    /// </summary>
    public StatusCodes StatusCodeEnum => (StatusCodes)_statusCode;
    public string Type => _type;
    /// <summary>
    /// Throws instead of returning null when no information was copied, which happens only when the
    /// constructor received a null source.
    /// </summary>
    public StatusInformationDTO StatusInformation => _statusInformation ?? throw new InvalidOperationException("StatusInformation not set");
    
    public StatusDTO(IStatus original) {
        // A null source leaves every field at its default: message, session and type are null and
        // the code is 0, so IsSuccess reports true and StatusInformation throws.
        if (original == null) return;
        _message = original.Message;
        _sessionId = original.SessionId;
        _statusCode = original.StatusCode;
        _type = original.Type;
        var orginalStatusInformation = original.StatusInformation;
        _statusInformation = new StatusInformationDTO(orginalStatusInformation.Type, orginalStatusInformation.Result_code);
    }

    public bool IsSuccess => StatusCode == 0; 
}

public class StatusInformationDTO {
    public StatusType Type { get; }
    public int ResultCode { get; }

    public ResultCodeTypes ResultCodeTypeEnum
    {
        get
        {
            // The cast keeps any int, so a code with no member, such as 999, comes back as that
            // raw value rather than as UNKNOWN.
            try {
                return (ResultCodeTypes)ResultCode;
            } catch {
                return ResultCodeTypes.UNKNOWN;
            }
        }
    }

    public StatusInformationDTO(StatusType type, int resultCode) {
        Type= type;
        ResultCode = resultCode;
    }
}
