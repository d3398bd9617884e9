using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Elvelix.Interfaces.Payment;

/// <summary>
/// Terminal lifecycle on top of the payment calls. The flags let callers avoid starting a payment
/// while the terminal is activating, deactivating or inactive.
/// </summary>
public interface IPaymentTerminalService : IPaymentService
{
    public bool IsActivating
    {
        get;
    }

    public bool IsDeactivating
    {
        get;
    }

    public bool IsActive
    {
        get;
    }

    /// <summary>
    /// Set once InstantiateTerminal has created the adapter. ActivateTerminal depends on it.
    /// </summary>
    public bool IsInitialized
    {
        get;
    }

    /// <summary>
    /// Terminal activation
    /// </summary>
    /// <returns>Returns operation result (terminal activating complete, cancelled, failed, etc)</returns>
    Task<bool> ActivateTerminal();

    /// <summary>
    /// Terminal deactivation
    /// </summary>
    /// <returns>Returns operation result (terminal deactivating complete, cancelled, failed, etc)</returns>
    Task<bool> DeactivateTerminal();


    /// <summary>
    /// This function instantiate Base terminal adapter class
    /// </summary>
    /// <param name="parameters">Key-Value dictionary, need for creating provider class. Keys and values must be specified by appliance driver</param>
    /// <param name="logger">Logger reference</param>
    /// <returns>Is class instance created</returns>
    Task<bool> InstantiateTerminal(Dictionary<string,string> parameters, ILogger logger = null);
    
    /// <summary>
    /// Terminal pinging (additional method)
    /// </summary>
    /// <returns>Does terminal not disconnect</returns>
    Task<bool> PingTerminal();
}
