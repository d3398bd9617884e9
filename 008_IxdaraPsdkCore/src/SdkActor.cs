/*
 * Runs all queued work on one dedicated thread, so SDK objects are built and used from a single
 * thread. The constructor starts that thread: initOnThread runs first, then Run drains a bounded
 * channel one delegate at a time. Invoke and InvokeAsync wrap a delegate so that its result or
 * exception completes a TaskCompletionSource, enqueue it and return that task. DisposeAsync closes
 * the channel.
 */
using System.Threading.Channels;

namespace Ixdara.Psdk.Core;

public sealed class SdkActor : IAsyncDisposable
{
    private readonly Channel<Func<Task>> _ch;
    private readonly Thread _thread;

    public SdkActor(Action initOnThread, bool sta = true, int capacity = 256)
    {
        // FullMode.Wait only affects WriteAsync, which this class doesn't call; TryWrite on a full
        // queue returns false, so Invoke fails at once.
        _ch = Channel.CreateBounded<Func<Task>>(new BoundedChannelOptions(capacity)
        {
            SingleReader = true,
            SingleWriter = false,
            FullMode = BoundedChannelFullMode.Wait
        });

        _thread = new Thread(() =>
        {
            try
            {
                initOnThread(); // must construct SDK objects here
                Run().GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"SDK Thread crashed: {ex}");
                // Refuse further writes and run what is already queued so its tasks complete.
                _ch.Writer.TryComplete(ex);
                while (_ch.Reader.TryRead(out var pending))
                {
                    try { pending().GetAwaiter().GetResult(); }
                    catch (Exception inner) { Console.WriteLine($"Error executing SDK task: {inner}"); }
                }
            }
        })
        {
            // As a background thread, it does not keep the process alive.
            IsBackground = true,
            Name = "PSDK Thread"
        };

        // optional STA to match .NET Framework expectations (Windows only: elsewhere it throws)
        if (sta && OperatingSystem.IsWindows()) _thread.SetApartmentState(ApartmentState.STA);
        _thread.Start();
    }

    private async Task Run()
    {
        var reader = _ch.Reader;
        // Blocks the actor thread synchronously, and returns false only after the writer is
        // completed and every queued item has been read.
        while (reader.WaitToReadAsync().AsTask().GetAwaiter().GetResult())
        {
            while (reader.TryRead(out var work))
            {
                // Each item is awaited to completion before the next is read, so async work never
                // overlaps.
                try { work().GetAwaiter().GetResult(); }
                catch (Exception ex)
                {
                    Console.WriteLine($"Error executing SDK task: {ex}");
                }
            }
        }
    }

    public Task<T> Invoke<T>(Func<T> func)
    {
        // Asynchronous continuations stop awaiting callers from running inline on the actor thread
        // when SetResult is called.
        var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        var ok = _ch.Writer.TryWrite(() => {
            try { tcs.SetResult(func()); }
            catch (Exception ex) { tcs.SetException(ex); }
            return Task.CompletedTask;
        });
        if (!ok) tcs.SetException(new InvalidOperationException("SDK Actor channel is full or closed."));
        return tcs.Task;
    }

    // For async work on the actor thread
    public Task<T> InvokeAsync<T>(Func<Task<T>> func)
    {
        var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        var ok = _ch.Writer.TryWrite(async () => {
            try    { var r = await func(); tcs.SetResult(r); }
            catch (Exception ex) { tcs.SetException(ex); }
        });
        if (!ok) tcs.SetException(new InvalidOperationException("SDK Actor channel is full or closed."));
        return tcs.Task;
    }

    public Task Invoke(Action action) => Invoke<int>(() => { action(); return 0; });
    public Task InvokeAsync(Func<Task> func) => InvokeAsync<int>(async () => { await func(); return 0; });

    public ValueTask DisposeAsync()
    {
        // Returns without waiting for the thread; items already queued still run.
        _ch.Writer.TryComplete();
        return ValueTask.CompletedTask;
    }
}
