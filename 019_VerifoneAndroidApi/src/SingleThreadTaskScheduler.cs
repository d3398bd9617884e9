using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System;

/// <summary>
/// Runs every queued task on one background thread, in queue order, so terminal work never
/// overlaps.
/// </summary>
public class SingleThreadTaskScheduler : TaskScheduler, IDisposable
{
    private readonly BlockingCollection<TimedTask> taskQueue = new();
    private readonly Thread mainThread;
    private readonly TimeSpan taskTimeout;

    public SingleThreadTaskScheduler(TimeSpan? timeout = null)
    {
        // Tasks still waiting after this long, three minutes by default, are treated as expired
        // once dequeued.
        taskTimeout = timeout ?? TimeSpan.FromMinutes(3);
        // Background thread, so it does not keep the process alive at shutdown.
        mainThread = new Thread(Execute) { IsBackground = true, Name = "FenleZo Thread" };
        mainThread.Start();
    }

    private void Execute()
    {
        // Blocks until a task arrives and ends only after Dispose completes adding and the queue
        // drains.
        foreach (var timedTask in taskQueue.GetConsumingEnumerable())
        {
            // Timeout is measured from queue time, not from start, so a task stuck behind slow
            // work can expire before it runs.
            if (timedTask.TimeoutTokenSource.Token.IsCancellationRequested)
                TryCancelTask(timedTask.Task);
            else
                TryExecuteTask(timedTask.Task);
        }
    }
    
    private void TryCancelTask(Task task)
    {
        if(task.IsCanceled) return;
        
        // A scheduler cannot cancel a task itself; running it lets it complete, or end as
        // canceled if its own token was cancelled, so awaiters are released.
        TryExecuteTask(task);
    }

    /// <summary>
    /// Snapshot copy, used by debuggers to list pending tasks.
    /// </summary>
    protected override IEnumerable<Task> GetScheduledTasks() => 
        taskQueue.ToArray().Select(tt => tt.Task);
    
    protected override void QueueTask(Task task) => 
        taskQueue.Add(new TimedTask(task, taskTimeout));

    /// <summary>
    /// Refusing inline execution keeps every task on the dedicated thread even when awaited from
    /// elsewhere.
    /// </summary>
    protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) => 
        false;

    /// <summary>
    /// Stops new tasks; already queued ones still run or expire before the thread exits.
    /// </summary>
    public void Dispose() => taskQueue.CompleteAdding();

    private class TimedTask
    {
        public Task Task { get; }
        public DateTime QueueTime { get; }
        public CancellationTokenSource TimeoutTokenSource { get; }

        public TimedTask(Task task, TimeSpan timeout)
        {
            Task = task;
            QueueTime = DateTime.UtcNow;
            // The token source cancels itself once the timeout elapses after queuing.
            TimeoutTokenSource = new CancellationTokenSource(timeout);
        }
    }
} 
