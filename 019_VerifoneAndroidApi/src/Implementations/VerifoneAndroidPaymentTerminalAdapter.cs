/*
 * Adapts a Verifone Android terminal to a payment-terminal service for the POS.
 * InstantiateTerminal must run first: it maps a string dictionary to connection parameters,
 * creates the terminal, subscribes to its events, then initializes and logs in. Later calls go
 * through EnsureTerminalActive, which allows one caller at a time, initializes if needed and
 * starts a session. Four flags track the terminal's state and raise PropertyChanged when they
 * change. Terminal messages are forwarded through StatusUpdated, and payment results are mapped
 * into IElvelixPayment objects.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using VerifoneAndroidApi.Core;
using VerifoneAndroidApi.Extensions;
using FenleZo;
using Elvelix.Interfaces.Payment;
using Microsoft.Extensions.Logging;

namespace VerifoneAndroidApi.Implementations
{
    public class VerifoneAndroidPaymentTerminalAdapter : IPaymentTerminalService, INotifyPropertyChanged
    {
        /// <summary>
        /// One slot, so only one EnsureTerminalActive call runs at a time; ActivateTerminal and
        /// DeactivateTerminal do not take it when called directly.
        /// </summary>
        private readonly SemaphoreSlim _activationSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Null until InstantiateTerminal runs; each call to it creates and subscribes a new
        /// instance.
        /// </summary>
        private VerifoneAndroidTerminal? _terminal;

        private bool _isActivating;
        /// <summary>
        /// Like the other flag setters, this one raises PropertyChanged only when the value
        /// actually changes, so repeated assignments of the same value notify nobody.
        /// </summary>
        public bool IsActivating
        {
            get => _isActivating;
            private set
            {
                if (value == _isActivating) return;
                _isActivating = value;
                OnPropertyChanged();
            }
        }
        private bool _isDeactivating;
        public bool IsDeactivating
        {
            get => _isDeactivating;
            private set
            {
                if (value == _isDeactivating) return;
                _isDeactivating = value;
                OnPropertyChanged();
            }
        }
        private bool _isActive;
        public bool IsActive
        {
            get => _isActive;
            private set
            {
                if (value == _isActive) return;
                _isActive = value;
                OnPropertyChanged();
            }
        }
        private bool _isInitialized;
        public bool IsInitialized
        {
            get => _isInitialized;
            private set
            {
                if (value == _isInitialized) return;
                _isInitialized = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Read straight from the terminal, so it is null before InstantiateTerminal has run.
        /// </summary>
        public StatusDTO? LastStatus => _terminal?.LastStatus;

        /// <summary>
        /// Ensures the terminal session is active while using a semaphore to prevent race conditions
        /// Handles deactivation and activation states properly
        /// </summary>
        public async Task<bool> EnsureTerminalActive()
        {
            await _activationSemaphore.WaitAsync();
            try
            {
                // If already active, return true
                if (IsActive)
                    return true;

                // Check if deactivation is in progress
                if (IsDeactivating)
                {
                    // DeactivateTerminal does not take the semaphore and may be running
                    // concurrently, so this polls until its finally block clears the flag.
                    await WaitForDeactivation();
                }

                // Check if activation is already in progress
                if (IsActivating)
                {
                    await WaitForActivation();
                }

                // If still not active, try to activate
                if (IsInitialized == false)
                {
                    // IsInitialized is set only after both initialize and login succeed, so a
                    // failed login repeats both steps on the next call; any result other than 0
                    // returns false and no session is started.
                    if (await InitializeAndLoginTerminal() != 0)
                    {
                        return false;
                    }
                }
                if (!IsActive)
                {
                    return await ActivateTerminal();
                }
                // Reached only when waiting for another activation left the terminal active.
                return IsActive;
            }
            catch (DeviceNotFoundException ex)
            {
                throw ex;
            }
            finally
            {
                _activationSemaphore.Release();
            }
        }


        /// <summary>
        /// Initializes and logs in the terminal using the correct two-method pattern:
        /// 1. InitializeAsync() - Triggers INITIALIZED event
        /// 2. LoginAsync() - Triggers LOGIN_COMPLETED event
        /// </summary>
        public async System.Threading.Tasks.Task<int> InitializeAndLoginTerminal()
        {
            // On initialize failure, the initialize status code is returned; on success, the login
            // StatusCode is returned, which callers compare with 0.
            var initResult = await _terminal.InitializeAsync();
            if (!initResult.IsSuccess)
            {
                return  initResult.StatusCode;
            }

            var loginResult = await _terminal.LoginAsync();
            if (loginResult != StatusCode.SUCCESS)
            {
                return loginResult;
            }

            IsInitialized = true;
            // Terminal should now be ready for payment operations
            return loginResult;
        }

        /// <summary>
        /// Neither wait loop has a timeout; each ends only when the matching flag is cleared.
        /// </summary>
        private async Task WaitForDeactivation()
        {
            while (IsDeactivating)
            {
                await Task.Delay(100);
            }
        }

        private async Task WaitForActivation()
        {
            while (IsActivating)
            {
                await Task.Delay(100);
            }
        }

        public async Task<bool> ActivateTerminal()
        {
            if (_terminal == null)
            {
                throw new InvalidOperationException("Instantiate terminal first");
            }
            // Returns early without touching IsActivating, so no change notifications fire.
            if (IsActive) return true;

            // Marks the activation so EnsureTerminalActive callers wait; the finally block clears
            // the flag even when StartSessionAsync throws.
            IsActivating = true;
            try
            {
                // Start session using the correct method
                var result = await _terminal.StartSessionAsync();                
                // IsActive becomes true only when StartSessionAsync returns SUCCESS; any other
                // code leaves it false.
                IsActive = result == StatusCode.SUCCESS;
                return IsActive;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                IsActivating = false;
            }
        }


        public async Task<bool> DeactivateTerminal()
        {
            // With no terminal or no open session, there is nothing to end, and this counts as
            // success.
            if (_terminal == null || !IsActive)
                return true;
            IsDeactivating = true;
            try
            {
                var result = await _terminal.EndSessionAsync();
                // IsActive stays true when EndSessionAsync fails, so true is returned only on
                // success; on an exception, IsActive is left unchanged.
                IsActive = result != StatusCode.SUCCESS;
                return !IsActive;
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                IsDeactivating = false;
            }
        }

        public async Task<bool> InstantiateTerminal(Dictionary<string, string> parameters, ILogger? logger = null)
        {
            // Keys missing from the dictionary become null parameter values through
            // GetValueOrDefault.
            var verifoneParams = MapToVerifoneParameters(parameters);
            // Without a caller-supplied logger, a console logger is built at Information level
            // with hour:minute:second timestamps.
            logger ??= LoggerFactory.Create(builder =>
            {


                builder
                    .AddSimpleConsole(options =>
                    {
                        options.IncludeScopes = true;
                        options.SingleLine = false;
                        options.TimestampFormat = "HH:mm:ss ";
                    })
                    .SetMinimumLevel(LogLevel.Information);
            })
            .CreateLogger("VerifoneAndroidTerminal");
            _terminal = VerifoneAndroidTerminal.CreateInstance(verifoneParams, logger);
            // Subscribed before initialization, so messages raised during initialize and login are
            // already forwarded as status updates.
            _terminal.TerminalEvent += OnTerminalEvent;
            
            try
            {
                var result = await  InitializeAndLoginTerminal();
                // True only for a result of 0; exceptions during initialize or login are reported
                // as false.
                return result == 0;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        private async void OnTerminalEvent(object? sender, TerminalEventArgs args)
        {
            // Every terminal message is forwarded as a status update; only user input requests
            // also go to RequestUserInputAsync, whose response is not used here. When no callback
            // is set or it throws, the request is answered as cancelled.
            StatusUpdated?.Invoke(this, args.Message);

            // Forward user input requests to the POS
            if (args.TerminalEvent is UserInputEvent userInputEvent &&
                userInputEvent.Type == "USER_INPUT_REQUESTED_EVENT")
            {
                // InputType is null when the event has none; the whole event is passed along as
                // InputData.
                var inputRequest = new VerifoneAndroidPosUserInputRequest
                {
                    InputType = userInputEvent.InputType?.ToString(),
                    InputData = userInputEvent
                };

                try
                {
                    await RequestUserInputAsync(inputRequest);
                }
                catch (Exception ex)
                {
                    var response = userInputEvent.GenerateUserInputEventResponse();
                    response.SetCancelled();
                    await _terminal.SubmitUserInputResponseAsync(response);
                }
            }
        }
        

        public async Task<bool> PingTerminal()
        {
            // The activation result is not checked; the answer depends only on the status last
            // recorded by the terminal.
            await EnsureTerminalActive();
            return _terminal?.LastStatus?.StatusCode == StatusCode.SUCCESS;
        }


        public async Task<IElvelixPayment> PerformPayment(IPaymentInput paymentInput)
        {
            await EnsureTerminalActive();
            // Amount is given in minor units: Amount 1250 with AmountDenominator 2 gives 1250 /
            // 10^2 = 12.5 sent to the terminal.
            double amount = paymentInput.Amount / Math.Pow(10, paymentInput.AmountDenominator);
            var result = await _terminal.ProcessPaymentAsync(amount);
            var xpressPayment = MapToXpressPayment(result, paymentInput);
            
            // The session is ended only after approval or cancellation; after any other result it
            // stays open. Ending it clears IsActive, so the next payment opens a new one.
            if (xpressPayment.Status == PaymentStatus.Completed ||
                result.Payment.AuthResult == AuthorizationResult.PAYMENT_CANCELED)
            {
                IsActive = await _terminal.EndSessionAsync() != StatusCode.SUCCESS;
            }
            return xpressPayment;
        }       


        /// <summary>
        /// Returns the payment unchanged, with no call to the terminal.
        /// </summary>
        public Task<IElvelixPayment> ConfirmPayment(IElvelixPayment xpressPayment)
        {
            return Task.FromResult(xpressPayment);
        }

        public Task<IElvelixPayment> CancelPayment(IElvelixPayment xpressPayment)
        {
            return Task.FromResult<IElvelixPayment>(null);
        }



        /// <summary>
        /// Returns false without contacting the terminal when no session is active.
        /// </summary>
        public async Task<bool> Abort()
        {
            return IsActive && await _terminal.AbortAsync() == 0;
        }

        /// <summary>
        /// Set by the POS and invoked from OnTerminalEvent for user input requests.
        /// </summary>
        public Func<PosUserInputRequest, Task<PosInputResponse>> RequestUserInputAsync { get; set; }


        public event EventHandler<string> StatusUpdated;
        public event EventHandler<object> ObjectEventFired;


        /// <summary>
        /// Fixed key names map positionally onto the parameter constructor; each absent key yields
        /// null.
        /// </summary>
        private static VerifoneAndroidParameters MapToVerifoneParameters(Dictionary<string, string> parameters)
        {
            return new VerifoneAndroidParameters
            (
                parameters.GetValueOrDefault("VAIP"),
                parameters.GetValueOrDefault("VAUserId"),
                parameters.GetValueOrDefault("VAPassword"),
                parameters.GetValueOrDefault("VAShiftNumber"),
                parameters.GetValueOrDefault("VAMerchantId"),
                parameters.GetValueOrDefault("VAOperatorLocale")
            );
        }

        /// <summary>
        /// The amount is recomputed as in PerformPayment. Confirmed is true for approved and for
        /// both pending results, but Status is Completed only for approved. A pending merchant
        /// result therefore gives Confirmed true with Status Error, and in PerformPayment it leaves
        /// the session open.
        /// </summary>
        private IElvelixPayment MapToXpressPayment(PaymentCompletedEvent paymentEvent,
            IPaymentInput paymentInput)
        {
            var xpressPayment = new VerifoneAndroidPayment
            {
                AmountDouble = paymentInput.Amount / Math.Pow(10, paymentInput.AmountDenominator),
                Amount = paymentInput.Amount,
                AdditionalAmounts = paymentInput.AdditionalAmounts,
                AmountDenominator = paymentInput.AmountDenominator,
                Confirmed = paymentEvent.Payment.AuthResult == AuthorizationResult.AUTH_APPROVED||
                            paymentEvent.Payment.AuthResult == AuthorizationResult.PENDING_MERCHANT ||
                            paymentEvent.Payment.AuthResult == AuthorizationResult.PENDING_CONSUMER,
                CurrencyCode = paymentInput.CurrencyCode,
                ReceiptData = paymentEvent.Payment.Receipts,
                CustomerReceipt = paymentEvent.Payment.Receipts.TryGetValue(ReceiptType.CUSTOMER, out var receipt) ? receipt : null,
                AuthCode = paymentEvent.Payment.AuthCode,
                Reference = paymentInput.Reference,
                Status = paymentEvent.Payment.AuthResult == AuthorizationResult.AUTH_APPROVED ? 
                    PaymentStatus.Completed : PaymentStatus.Error,
                RawPaymentResult = paymentEvent.Payment.Serialize()
            };


            return xpressPayment;
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the flag setters pass no
        /// argument.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
