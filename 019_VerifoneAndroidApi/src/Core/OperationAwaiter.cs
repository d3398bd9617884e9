/*
 * Holds one pending terminal operation: its name, a cancellation token, an async action that
 * starts it, a predicate that recognizes the matching event, a completion action, and a task
 * completion source for its result. The non-generic base stores these as object and Delegate, so
 * awaiters with different event and result types can be kept and driven through one type. The
 * generic subclass hides those members with typed views that cast on every access. Events arrive
 * as object and are cast to TEvent before the predicate or completion action runs.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace VerifoneAndroidApi.Core;

internal abstract class OperationAwaiter
    {
        public string OperationName { get; set; }
        public object TaskCompletionSource { get; set; }
        public Delegate Predicate { get; set; }
        public Delegate CompletionAction { get; set; }
        public CancellationToken CancellationToken { get; set; }
        public abstract Task ExecuteOperationAsync();
        public abstract bool InvokePredicate(Object eventObj);
        public abstract void InvokeCompletionAction(Object eventObj);
        public abstract void SetException(Exception ex);
    }

    internal class OperationAwaiter<TEvent, TResult> : OperationAwaiter
    {
        public OperationAwaiter(string operationName, CancellationToken cancellationToken) {
            OperationName = operationName;
            CancellationToken = cancellationToken;
        }

        new public TaskCompletionSource<TResult> TaskCompletionSource
        {
            get { return (TaskCompletionSource<TResult>)base.TaskCompletionSource; }
            set { base.TaskCompletionSource = value; }
        }

        public new Func<TEvent, bool> Predicate
        {
            get { return (Func<TEvent, bool>)base.Predicate; }
            set { base.Predicate = value; }
        }

        public new Action<TEvent> CompletionAction
        {
            get { return (Action<TEvent>)base.CompletionAction; }
            set { base.CompletionAction = value; }
        }

        public Func<CancellationToken, Task> OperationLogicAsync { get; set; }

        public override async Task ExecuteOperationAsync() {
            // With no operation logic set, the returned task completes at once without doing
            // anything.
            if (OperationLogicAsync != null) {
                await OperationLogicAsync.Invoke(CancellationToken);
            }
        }

        public override bool InvokePredicate(Object eventObj) {
            // The cast throws InvalidCastException if the event is not a TEvent, and an unset
            // Predicate throws NullReferenceException when invoked.
            return Predicate((TEvent)eventObj);
        }

        public override void InvokeCompletionAction(Object eventObj) {
            CompletionAction((TEvent)eventObj);
        }

        public override void SetException(Exception ex) {
            TaskCompletionSource.SetException(ex);
        }
    }
