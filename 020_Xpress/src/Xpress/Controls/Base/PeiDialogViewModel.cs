/*
 * Runs a Pei payment dialog. Construction starts logging a PeiClient in, after which the user
 * enters a Pei barcode and submits an order built from the given order lines and amount.
 * ActivePage switches between the entry dialog and a status prompt, and Message holds the text to
 * show. The two commands enable themselves from the login state, the barcode and the page. A
 * failed login, a confirmed payment or a cancel ends in OperationCompleted, while a failed payment
 * returns to the entry page for another barcode.
 */
namespace Xpress.Controls.Base;

using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xpress.Services.Pei;
using Util;
using Dccs;
using PosExecutable.Models;
using Xpress.EventArguments;
using Models;
using System.Collections.Generic;
using System.Linq;
using Torlatec.ClientTools.DataModel;
using Torlatec.DataModel;

public class PeiDialogViewModel : INotifyPropertyChanged
{
    /// <summary>
    /// Dialog is the first member and so the default value, which means the entry page is active
    /// while login is still running.
    /// </summary>
    public enum Page
    {
        Dialog,
        Prompt
    }

    public event EventHandler<PeiClient.PeiOperationResponse> OperationCompleted;

    private readonly Task _setupTask;
    private PeiClient _peiClient;
    private readonly PosConfig _config;

    private string _message;
    private decimal _amount;
    private string _peiBarCode;
    private bool _userCanCancel;
    private bool _isLoggedIn;
    private Page _activePage;
    private readonly IEnumerable<XpressOrderLine> _orderLines;

    public PeiDialogViewModel(PosConfig config, IEnumerable<XpressOrderLine> orderLines, decimal amount, string reference)
    {
        _config = config;
        // SetupClient runs synchronously up to its first await, so _peiClient exists once this
        // call returns; its later setters call OkCommand.RaiseCanExecuteChanged, which works
        // because both commands below are assigned long before its 3 second delay ends.
        _setupTask = SetupClient();
        _orderLines = orderLines;
        Amount = amount;
        OkCommand = new AsyncRelayCommand(
            async () =>
        {
            // Waits for SetupClient to finish before _peiClient is used; canExecute already
            // requires IsLoggedIn, which is set just before that task completes.
            if(!_setupTask.IsCompleted)
                await _setupTask;

            if (ActivePage == Page.Dialog)
            {
                UserCanCancel = false;
                ActivePage = Page.Prompt;
                Message = "Bíð eftir staðfestingu";
                // Each order line becomes an item form with its Text, Qty, Price and _Amount cast
                // to decimal, and Amount is sent as the order total.
                var resp = await _peiClient.CreateOrderDirectAsync(PeiClient.DirectOrderForm.CreateDefault(config.PeiMerchantId, PeiBarCode, Amount, null, orderLines.Select(o=> new PeiClient.ItemForm
                {
                    Name = o.Text,
                    Quantity = (decimal)o.Qty,
                    UnitPrice = (decimal)o.Price,
                    Amount = (decimal)o._Amount
                })));
                Message = resp.Message;

                // On success a fixed text replaces resp.Message for 2 seconds before
                // OperationCompleted is raised; on failure resp.Message stays for 2 seconds, then
                // the entry page returns with cancel re-enabled and an empty barcode, which
                // disables OK until a new one is typed.
                if (resp.IsSuccess)
                {
                    Message = "Greiðsla staðfest";
                    await Task.Delay(2000);
                    OperationCompleted?.Invoke(this, resp);
                }
                else
                {
                    await Task.Delay(2000);
                    ActivePage = Page.Dialog;
                    UserCanCancel = true;
                    PeiBarCode = string.Empty;
                }
            }
        },
            () => IsLoggedIn && !string.IsNullOrWhiteSpace(PeiBarCode));

        CancelCommand = new AsyncRelayCommand(async () =>
        {
            // Allowed on the entry page or whenever UserCanCancel is true, and always reports a
            // non-successful response.
            OperationCompleted.Invoke(this, new PeiClient.PeiOperationResponse(false, "Hætt við"));
        }, () => (ActivePage == Page.Dialog || UserCanCancel));
    }

    /// <summary>
    /// Creates the client, waits 3 seconds, then logs in with the configured client id and secret.
    /// On failure the error text stays on the prompt page for 5 seconds before OperationCompleted
    /// reports it; on success IsLoggedIn enables OK and the entry page is shown.
    /// </summary>
    public async Task SetupClient()
    {
        _peiClient = new PeiClient(new System.Net.Http.HttpClient());
        await Task.Delay(3000);
        if (!await _peiClient.LoginAsync(new PeiClient.PeiParams(_config.PeiClientId, _config.PeiClientSecret)))
        {
            Message = "Pei login failed - please contact support.";
            ActivePage = Page.Prompt;
            await Task.Delay(5000);
            OperationCompleted?.Invoke(this, new PeiClient.PeiOperationResponse(false, "Pei login failed"));
        }
        else
        {
            IsLoggedIn = true;
            ActivePage = Page.Dialog;
        }
    }


    public string Message
    {
        get => _message;
        set
        {
            if (value == _message) return;
            _message = value;
            OnPropertyChanged();
        }
    }

    public decimal Amount
    {
        get => _amount;
        set
        {
            if (value == _amount) return;
            _amount = value;
            OnPropertyChanged();
        }
    }

    public string PeiBarCode
    {
        get => _peiBarCode;
        set
        {
            if (value == _peiBarCode) return;
            _peiBarCode = value;
            OnPropertyChanged();
            // A barcode change alters OK's canExecute, so the command is asked to check it again.
            OkCommand.RaiseCanExecuteChanged();
        }
    }

    public bool UserCanCancel
    {
        get => _userCanCancel;
        set
        {
            if (value == _userCanCancel) return;
            _userCanCancel = value;
            // Raises no PropertyChanged; only the cancel command's availability depends on this
            // value.
            CancelCommand.RaiseCanExecuteChanged();
        }
    }

    public bool IsLoggedIn
    {
        get => _isLoggedIn;
        set
        {
            if (value == _isLoggedIn) return;
            _isLoggedIn = value;
            OnPropertyChanged();
            OkCommand.RaiseCanExecuteChanged();
        }
    }

    public Page ActivePage
    {
        get => _activePage;
        set
        {
            if (value == _activePage) return;
            _activePage = value;
            OnPropertyChanged();
        }
    }

    public AsyncRelayCommand OkCommand { get; set; }
    public AsyncRelayCommand CancelCommand { get; set; }

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

}
