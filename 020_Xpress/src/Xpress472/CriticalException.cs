/*
 * Wraps an exception, reusing its message, together with a strategy that tells handlers whether to
 * exit, warn or continue.
 */
using System;

namespace Xpress472;

public enum CriticalExceptionHandling
{
    ExitApplication,
    Warn,
    Continue
}

public class CriticalException : Exception
{
    private readonly CriticalExceptionHandling _handlingStrategy;

    public CriticalException(Exception innerException, CriticalExceptionHandling handling) : base(innerException.Message, innerException)
    {
        _handlingStrategy = handling;
    }

    public CriticalExceptionHandling HandlingStrategy => _handlingStrategy;
}
