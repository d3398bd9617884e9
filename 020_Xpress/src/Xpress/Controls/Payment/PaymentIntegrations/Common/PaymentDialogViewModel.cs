using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Xpress.Util;

namespace Xpress.Controls.Payment.PaymentIntegrations.Common
{
    /// <summary>
    /// A payment dialog run as a row of pages: Pages in flow order, the index of the one shown, and
    /// the OK and close commands the window binds to.
    /// </summary>
    public abstract class PaymentDialogViewModel : INotifyPropertyChanged
    {
        private int _currentPageIndex;

        public ObservableCollection<PaymentDialogPageViewModel> Pages { get; } = new();

        public int CurrentPageIndex
        {
            get => _currentPageIndex;
            protected set => SetField(ref _currentPageIndex, value);
        }

        public AsyncRelayCommand OkCommand { get; protected set; }
        public AsyncRelayCommand CloseCommand { get; protected set; }

        public abstract bool CanUserCancel();
        public abstract bool CanUserSubmit();

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected bool SetField<TField>(ref TField field, TField value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<TField>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }

    /// <summary>A payment dialog whose flow ends with a result of type T.</summary>
    public abstract class PaymentDialogViewModel<T> : PaymentDialogViewModel
    {
        public event EventHandler<T> OperationCompleted;

        protected void OnOperationCompleted(T result) => OperationCompleted?.Invoke(this, result);
    }

    /// <summary>
    /// One page of a payment dialog: its texts, the input it takes and whether the cashier may
    /// submit or cancel on it. A change of input re-evaluates the dialog's OK.
    /// </summary>
    public abstract class PaymentDialogPageViewModel : INotifyPropertyChanged
    {
        protected readonly PaymentDialogViewModel Parent;
        private string _pageTitle, _instructions, _hintText, _message, _textInput;
        private bool _canUserSubmit = true, _canUserCancel = true;

        protected PaymentDialogPageViewModel(PaymentDialogViewModel parentViewModel) => Parent = parentViewModel;

        public string PageTitle { get => _pageTitle; set => Set(ref _pageTitle, value); }
        public string Instructions { get => _instructions; set => Set(ref _instructions, value); }
        public string HintText { get => _hintText; set => Set(ref _hintText, value); }
        public string Message { get => _message; set => Set(ref _message, value); }
        public bool CanUserSubmit { get => _canUserSubmit; set => Set(ref _canUserSubmit, value); }
        public bool CanUserCancel { get => _canUserCancel; set => Set(ref _canUserCancel, value); }

        public string TextInput
        {
            get => _textInput;
            set { if (Set(ref _textInput, value)) Parent.OkCommand?.RaiseCanExecuteChanged(); }
        }

        /// <summary>Whether OK may run on this page now: the page takes input and has what it needs.</summary>
        public virtual bool CanUserSubmitInternal => CanUserSubmit;

        public virtual Task OnNavigatedToAsync(object context = null) => Task.CompletedTask;
        public virtual Task OnNavigatingFromAsync() => Task.CompletedTask;
        public abstract Task<PageStepResult> ProcessStepLogicAsync();

        public event PropertyChangedEventHandler PropertyChanged;

        private bool Set<TField>(ref TField field, TField value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<TField>.Default.Equals(field, value)) return false;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }

    /// <summary>
    /// A page that takes digits (barcode, kennitala, phone number, SMS code). A (title, message)
    /// context retitles it; a string context becomes its message.
    /// </summary>
    public class NumberEntryViewModel : PaymentDialogPageViewModel
    {
        public NumberEntryViewModel(PaymentDialogViewModel parentViewModel) : base(parentViewModel) { }

        public override bool CanUserSubmitInternal => CanUserSubmit && !string.IsNullOrWhiteSpace(TextInput);

        public override Task OnNavigatedToAsync(object context = null)
        {
            if (context is ValueTuple<string, string> (var title, var message))
                (PageTitle, Message) = (title, message);
            else if (context is string msg)
                Message = msg;
            return base.OnNavigatedToAsync(context);
        }

        public override Task<PageStepResult> ProcessStepLogicAsync() => Task.FromResult(PageStepResult.Success());
    }

    /// <summary>How a page's step ended.</summary>
    public class PageStepResult
    {
        public bool IsSuccess { get; private init; }

        public static PageStepResult Success() => new() { IsSuccess = true };
    }

    /// <summary>The window a payment dialog's pages are shown in (TalvonoDialog's base).</summary>
    public class PaymentDialogWindow : Window
    {
    }
}
