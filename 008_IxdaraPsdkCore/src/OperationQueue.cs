/*
 * Runs async operations one at a time behind a single-slot semaphore and tracks each one as a
 * QueuedOperation. ExecuteAsync marks the record Executing and raises OperationStateChanged. It
 * then runs the work under a timeout and sets a final status and time. Finally it stores the
 * record in a history capped at 50 entries and raises the event again. The non-generic overload
 * reuses the generic path.
 */
namespace Ixdara.Psdk.Core;

/// <summary>
/// Represents a queued operation with status tracking.
/// </summary>
public class QueuedOperation
{
    /// <summary>
    /// The "N" format gives 32 hex digits with no hyphens; only the first 8 are kept.
    /// </summary>
    public string Id { get; } = Guid.NewGuid().ToString("N")[..8]; // Short ID for display
    public string Name { get; init; } = "";
    public DateTime QueuedAt { get; init; } = DateTime.Now;
    public DateTime? StartedAt { get; set; }
    public DateTime? CompletedAt { get; set; }
    public OperationStatus Status { get; set; } = OperationStatus.Pending;
    public string? Error { get; set; }
    
    /// <summary>
    /// Until StartedAt is set, this keeps growing with the current time.
    /// </summary>
    public TimeSpan WaitTime => (StartedAt ?? DateTime.Now) - QueuedAt;
    /// <summary>
    /// Null until both timestamps are set, so it stays null while an operation is still running.
    /// </summary>
    public TimeSpan? ExecutionTime => CompletedAt.HasValue && StartedAt.HasValue 
        ? CompletedAt.Value - StartedAt.Value 
        : null;
}

/// <summary>
/// Generic replacement for SemaphoreSlim to guarantee sequential execution 
/// and provide queue status for the UI.
/// </summary>
public class OperationQueue
{
    private readonly SemaphoreSlim _lock = new(1, 1);
    private readonly List<QueuedOperation> _history = [];
    private QueuedOperation? _current;
    private const int MaxHistorySize = 50;
    
    /// <summary>
    /// Minimum operation timeout in seconds.
    /// </summary>
    public int MinimumOperationTimeoutSeconds { get; set; } = 10;

    /// <summary>
    /// Currently executing operation, if any.
    /// </summary>
    public QueuedOperation? Current => _current;
    
    /// <summary>
    /// Recent operation history (newest last).
    /// </summary>
    public IReadOnlyList<QueuedOperation> History => _history.AsReadOnly();

    /// <summary>
    /// Executes the given operation sequentially.
    /// </summary>
    public async Task<T> ExecuteAsync<T>(string operationName, Func<Task<T>> operation, CancellationToken cancellationToken = default)
    {
        // Created before waiting for the lock, so QueuedAt includes the time spent queued behind
        // other operations.
        var queuedOp = new QueuedOperation { Name = operationName };
        
        // Wait for turn
        await _lock.WaitAsync(cancellationToken);
        // If the wait above is cancelled, this try is never entered, so nothing is released or
        // added to history.
        try
        {
            _current = queuedOp;
            queuedOp.Status = OperationStatus.Executing;
            queuedOp.StartedAt = DateTime.Now;
            OperationStateChanged?.Invoke(this, queuedOp);
            
            // Timeout protection
            using var timeoutCts = new CancellationTokenSource(TimeSpan.FromSeconds(MinimumOperationTimeoutSeconds * 6));
            // The deadline is six times MinimumOperationTimeoutSeconds, so the default 10 gives 60
            // seconds. The linked token fires on either caller cancellation or that deadline.
            using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, timeoutCts.Token);

            try
            {
                // WaitAsync ends only the wait. The delegate itself is given no token.
                var result = await operation().WaitAsync(linkedCts.Token);
                queuedOp.Status = OperationStatus.Completed;
                queuedOp.CompletedAt = DateTime.Now;
                return result;
            }
            catch (OperationCanceledException) when (timeoutCts.IsCancellationRequested)
            {
                // This filter is checked first, so if both the caller token and the deadline have
                // fired, the outcome is TimedOut.
                queuedOp.Status = OperationStatus.TimedOut;
                queuedOp.Error = "Operation timed out";
                queuedOp.CompletedAt = DateTime.Now;
                throw;
            }
            catch (OperationCanceledException)
            {
                queuedOp.Status = OperationStatus.Cancelled;
                queuedOp.Error = "Operation cancelled";
                queuedOp.CompletedAt = DateTime.Now;
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is recorded with its message, and the bare throw keeps the
                // original stack trace.
                queuedOp.Status = OperationStatus.Failed;
                queuedOp.Error = ex.Message;
                queuedOp.CompletedAt = DateTime.Now;
                throw;
            }
        }
        finally
        {
            // Runs on every outcome, so the record reaches history and the lock is always
            // released.
            _current = null;
            AddToHistory(queuedOp);
            OperationStateChanged?.Invoke(this, queuedOp);
            _lock.Release();
        }
    }

    /// <summary>
    /// Executes the given operation sequentially (without return value).
    /// </summary>
    public async Task ExecuteAsync(string operationName, Func<Task> operation, CancellationToken cancellationToken = default)
    {
        // Returning null lets the parameterless work reuse the generic path's timeout and status
        // handling.
        await ExecuteAsync<object?>(operationName, async () =>
        {
            await operation();
            return null;
        }, cancellationToken);
    }
    
    /// <summary>
    /// Raised when operation state changes.
    /// </summary>
    public event EventHandler<QueuedOperation>? OperationStateChanged;
    
    /// <summary>
    /// Oldest entries sit at index 0, so adding a 51st record drops the first one.
    /// </summary>
    private void AddToHistory(QueuedOperation op)
    {
        _history.Add(op);
        while (_history.Count > MaxHistorySize)
        {
            _history.RemoveAt(0);
        }
    }
}
