namespace VerifoneAndroidApi.Core;

/// <summary>
/// Connection and login settings of the terminal. ConnectionParameters are the values the SDK is
/// initialised from.
/// </summary>
public record VerifoneAndroidParameters(
    string TerminalIp,
    string UserId,
    string Password,
    string ShiftNumber,
    string MerchantId,
    string OperatorLocale)
{
    public Dictionary<string, string> ConnectionParameters => new()
    {
        ["DEVICE_ADDRESS_KEY"] = TerminalIp,
        ["DEVICE_CONNECTION_TYPE_KEY"] = "tcpip"
    };
}
