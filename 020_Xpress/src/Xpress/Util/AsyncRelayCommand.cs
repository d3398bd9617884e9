/*
 * An ICommand that runs an asynchronous delegate, blocks re-entry while a run is in progress, and
 * lets the run be cancelled. Execute sets _isExecuting and raises CanExecuteChanged so bound
 * controls disable, then awaits the delegate with a fresh token. Its finally block clears the
 * flag, disposes the token source and raises the event again. Cancel signals the current run's
 * token; the resulting OperationCanceledException is swallowed, while other exceptions propagate.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xpress.Util
{
    public class AsyncRelayCommand : ICommand
    {
        private readonly Func<CancellationToken, Task> _execute;
        private readonly Func<bool>       _canExecute;
        private          bool             _isExecuting;
        private          CancellationTokenSource _cts;

        /// <summary>
        /// Wraps a delegate without a token so that both constructors share one path. A null
        /// delegate is passed through unchanged, so the other constructor throws for it.
        /// </summary>
        public AsyncRelayCommand(Func<Task> execute, Func<bool> canExecute = null)
            : this(execute == null ? null : _ => execute(), canExecute)
        {
        }

        /// <summary>The delegate gets the run's token, which Cancel cancels.</summary>
        public AsyncRelayCommand(Func<CancellationToken, Task> execute, Func<bool> canExecute = null)
        {
            _execute    = execute    ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return !_isExecuting && (_canExecute?.Invoke() ?? true);
        }

        public async void Execute(object parameter)
        {
            if (_isExecuting)
            {
                return;
            }

            _cts?.Cancel();
            
            _cts = new CancellationTokenSource();

            try
            {
                _isExecuting = true;
                RaiseCanExecuteChanged();
                
                await _execute(_cts.Token);
            }
            catch (OperationCanceledException)
            {
                // Operation was cancelled, which is expected in some scenarios
            }
            catch (Exception)
            {
                // Because Execute is async void, a rethrown exception surfaces on the caller's
                // synchronization context, such as the dispatcher, rather than on a returned task.
                throw;
            }
            finally
            {
                _isExecuting = false;
                _cts?.Dispose();
                _cts = null;
                
                RaiseCanExecuteChanged();
            }
        }

        public void Cancel()
        {
            _cts?.Cancel();
        }

        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
