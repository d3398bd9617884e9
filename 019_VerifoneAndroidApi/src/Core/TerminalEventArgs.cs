using System;

namespace VerifoneAndroidApi.Core;

/// <summary>
/// Wraps a terminal notification for .NET event handlers. TerminalEvent is untyped, so callers must
/// cast it to the SDK type they expect.
/// </summary>
public class TerminalEventArgs : EventArgs
{
    /// <summary>
    ///  Simple message explaining the event
    /// </summary>
    public string Message { get; }
    
    /// <summary>
    /// The actual event as reported by the SDK 
    /// </summary>
    public object TerminalEvent { get; }

    public TerminalEventArgs(string message, object evt)
    {
        Message = message;
        TerminalEvent = evt;
    }
}
