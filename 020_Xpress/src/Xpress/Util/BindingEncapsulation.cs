/*
 * Two small WPF binding helpers. DelegateCommand is an ICommand that calls a synchronous action
 * and treats a null predicate as always executable. BindingProxy is a Freezable that holds any
 * object in its Data dependency property.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Xpress.Util
{
    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public DelegateCommand(Action execute, Func<bool> canExecute) {
            this._execute = execute;
            this._canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) {
            return this._canExecute == null || this._canExecute();
        }

        public void Execute(object parameter) {
            this._execute();
        }

        /// <summary>
        /// Callers must invoke this themselves when the predicate's inputs change, since nothing
        /// raises the event automatically.
        /// </summary>
        public void RaiseCanExecuteChanged() {
            this.CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Deriving from Freezable lets an instance kept in resources inherit a DataContext, so
    /// elements outside the visual tree can bind through Data.
    /// </summary>
    public class BindingProxy : Freezable
    {
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        public object Data
        {
            get { return this.GetValue(DataProperty); }
            set { this.SetValue(DataProperty, value); }
        }

        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register(nameof(Data), typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));
    }
}
