using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using FenleZo;
using CommerceListener = FenleZo.CommerceListener2;

namespace VerifoneAndroidApi.Core;

/// <summary>
///     This class serves as an interface to communicate with the Android API
/// </summary>
public class VerifoneAndroidTerminal : IDisposable
{
    // Session management
    private VerifoneAndroidParameters _parameters;
    private readonly object _sessionLock = new();

    // Operation synchronization
    private readonly object _operationLock = new();
    private readonly ILogger? _logger;

    // Singleton instance
    private static VerifoneAndroidTerminal? _instance;
    private static readonly object Padlock = new();

    // Nesting depth used when serializing events for logging
    private static int _jsonNesting;

    // SDK and task scheduling
    private IPaymentSdk _sdk;
    private readonly TaskFactory _taskFactory;
    /// <summary>
    /// Every SDK call is queued on this one thread. Operations wait on their completion source with
    /// await, which frees the thread while they wait, so Abort and the display calls can run in
    /// between.
    /// </summary>
    private readonly SingleThreadTaskScheduler _taskScheduler;

    private bool _sessionIsOpen;
    /// <summary>
    /// Only one operation is awaited at a time. Starting a new operation replaces whatever is in
    /// this slot, and HandleCallback routes every event to that single awaiter.
    /// </summary>
    private OperationAwaiter? _currentOperationAwaiter;

    // Operation names for awaiter
    private const string Initialize = nameof(Initialize);
    private const string Login = nameof(Login);
    private const string Logout = nameof(Logout);
    private const string StartSession = nameof(StartSession);
    private const string EndSession = nameof(EndSession);
    private const string StartPayment = nameof(StartPayment);
    private const string ProcessRefund = nameof(ProcessRefund);
    private const string Abort = nameof(Abort);
    private const string Teardown = "TearDown";

    // State variables
    private StatusDTO? _lastStatus;
    private CombinedListener? _currentListener;
    private ProxyListener _proxyListener;

    /// <summary>
    ///     Private constructor to initialize the terminal with the provided parameters and logger.
    /// </summary>
    /// <param name="parameters">Configuration parameters for the Android terminal.</param>
    /// <param name="logger">Logger instance for logging terminal operations.</param>
    private VerifoneAndroidTerminal(VerifoneAndroidParameters parameters, ILogger? logger)
    {
        _parameters = parameters;
        _logger = logger;
        // The SDK and proxy listener are created on the scheduler thread, and the constructor
        // blocks until that has finished. Fields used by later queued work are set before it runs.
        _taskScheduler = new SingleThreadTaskScheduler();
        _taskFactory = new TaskFactory(_taskScheduler);

        // Initialize SDK on the custom task scheduler thread
        _taskFactory.StartNew(() =>
        {
            _sdk = new PaymentSdk();
            _proxyListener = new ProxyListener();
        }).Wait(); // Wait to ensure SDK is initialized before continuing

        PaymentSdk.ConfigureLogLevel(PsdkLogLevel.INFO);
        var mainAppDirPath = AppDomain.CurrentDomain.BaseDirectory;
        // Configure log file
        PaymentSdk.ConfigureLogFile(
            Path.Combine(mainAppDirPath, $"PSDKLOGS-{DateTimeOffset.Now.ToUnixTimeSeconds()}.txt"),
            2048);
    }


    /// <summary>
    ///     Event that is triggered when a terminal event occurs.
    /// </summary>
    public event EventHandler<TerminalEventArgs> TerminalEvent;

    /// <summary>
    ///     Gets the status from the last terminal operation.
    /// </summary>
    public StatusDTO LastStatus
    {
        get => _lastStatus;
        private set => _lastStatus = value;
    }

    /// <summary>
    ///     Initializes the terminal asynchronously.
    /// </summary>
    /// <param name="newParameters">Optional new parameters to update the terminal configuration.</param>
    /// <param name="cancellationToken">Token to cancel the initialization operation.</param>
    /// <returns>A task containing the status of the initialization operation.</returns>
    public async Task<StatusDTO> InitializeAsync(VerifoneAndroidParameters newParameters = null,
        CancellationToken cancellationToken = default)
    {
        // Passing null keeps the parameters already held. The same path is used for
        // reinitialization after a lost connection.
        this._parameters =
            newParameters ?? this._parameters;
        return await InitializeInternal(cancellationToken);
    }

    /// <summary>
    ///     Creates a singleton instance of the terminal with the provided parameters and logger.
    /// </summary>
    /// <param name="parameters">Configuration parameters for the Android terminal.</param>
    /// <param name="logger">Optional logger instance for logging terminal operations.</param>
    /// <param name="jsonDepth">Nesting depth used when serializing events for logging.</param>
    /// <returns>The singleton instance of the VerifoneAndroidTerminal.</returns>
    public static VerifoneAndroidTerminal CreateInstance(VerifoneAndroidParameters parameters,
        ILogger? logger = null, int jsonDepth = 3)
    {
        // The depth is stored on every call, even when an instance already exists. It only takes
        // effect if logging options have not been built yet.
        _jsonNesting = jsonDepth;

        // Double-checked creation. Once an instance exists, the parameters and logger passed here
        // are ignored.
        if (_instance != null)
            return _instance;
    
        lock (Padlock)
        {
            if (_instance != null)
                return _instance;

            _instance = new VerifoneAndroidTerminal(parameters, logger);
            return _instance;
        }
    }

    /// <summary>
    ///     Gets the current singleton instance of the terminal or null if it's not present
    /// </summary>
    /// <returns>The current singleton instance of VerifoneAndroidTerminal.</returns>
    public static VerifoneAndroidTerminal? Instance => _instance;

    /// <summary>
    /// Internal method to initialize the terminal with the provided parameters.
    /// </summary>
    /// <param name="cancellationToken">Token to cancel the initialization operation.</param>
    /// <returns>A task containing the status of the initialization operation.</returns>
    private Task<StatusDTO> InitializeInternal(CancellationToken cancellationToken = default)
    {
        return _taskFactory.StartNew(async () =>
        {
            var tcs = new TaskCompletionSource<StatusDTO>();

            // The old listener is detached first so it stops forwarding events into this terminal
            // before its replacement starts.
            _currentListener?.Detach(this);

            _currentListener = new CombinedListener(this);

            // The SDK always holds the same proxy, and only the listener behind it is swapped on
            // each initialization.
            _proxyListener.SetListener(_currentListener);

            var operationAwaiter =
                new OperationAwaiter<object, StatusDTO>(Initialize, cancellationToken)
                {
                    TaskCompletionSource = tcs,
                    Predicate = evt =>
                    {
                        // Predicate function to check for successful initialization
                        if (evt is StatusDTO status && status.StatusInformation?.Type ==
                            StatusType.STATUS_TYPE_REFRESH_UI)
                        {
                            // Initialization counts as finished on the first refresh-UI status,
                            // whatever its result code.
                            var code = status.StatusInformation.ResultCodeTypeEnum;
                            return true;
                        }

                        return false;
                    },
                    CompletionAction = evt =>
                    {
                        if (evt is StatusDTO status)
                            tcs.SetResult(status);
                    },
                    OperationLogicAsync = async ct =>
                    {
                        if (ct.IsCancellationRequested)
                            return;

                        // If the SDK already knows a device, it is selected again before
                        // initialization.
                        if (_sdk.DeviceInformation?.has_value() ?? false)
                        {
                            _sdk.UseDevice(_sdk.DeviceInformation.value, false);
                        }

                        // Initialize system with the values provided in the parameters from VerifoneAndroidTerminal given to  constructor.
                        // Throws Exception if failed. (Throws on first occurrence)
                        _sdk.InitializeFromValues(_proxyListener, _parameters.ConnectionParameters);

                        await Task.CompletedTask;
                    }
                };


            // Installed only after the awaiter is fully built. An event arriving earlier would
            // otherwise meet a half-set predicate.
            lock (_operationLock)
            {
                _currentOperationAwaiter = operationAwaiter;
            }

            await operationAwaiter.ExecuteOperationAsync();

            return await tcs.Task; // Await the task that will be set by the report method
        }, cancellationToken).Unwrap();
    }

    /// <summary>
    ///     Tears down the terminal and releases resources.
    /// </summary>
    /// <param name="cancellationToken">Token to cancel the teardown operation.</param>
    /// <returns>A task containing the status code of the teardown operation.</returns>
    public Task<int> TearDown(CancellationToken cancellationToken = default)
    {
        return _taskFactory.StartNew(async () =>
        {
            var tcs = new TaskCompletionSource<int>();

            var operationAwaiter = new OperationAwaiter<object, int>(Teardown, cancellationToken)
            {
                TaskCompletionSource = tcs
            };

            // Only a StatusDTO of type STATUS_TEARDOWN ends the teardown. A non-success code
            // faults the task with the status message.
            operationAwaiter.Predicate = e =>
            {
                if (e is StatusDTO status)
                    if (status is { Type: "STATUS_TEARDOWN" })
                        return true;

                return false;
            };
            operationAwaiter.CompletionAction = e =>
            {
                if (e is StatusDTO status)
                    if (status.StatusCodeEnum == StatusCodes.SUCCESS)
                        tcs.SetResult(status.StatusCode);
                    else
                        tcs.SetException(new Exception(status.Message));
            };

            operationAwaiter.OperationLogicAsync = async ct =>
            {
                _sdk.TearDown();
                await Task.CompletedTask;
            };

            lock (_operationLock)
            {
                _currentOperationAwaiter = operationAwaiter;
            }


            await operationAwaiter.ExecuteOperationAsync();

            return await tcs.Task; // Await the task that will be set by the report method
        }, cancellationToken).Unwrap();
    }

    /// <summary>
    /// Handles connection loss and reconnects to the terminal, optionally retrying an operation.
    /// </summary>
    /// <param name="retryOperation">Optional operation to retry after reconnection.</param>
    /// <param name="cancellationToken">Token to cancel the reconnection operation.</param>
    private async Task HandleConnectionLostAsync(OperationAwaiter retryOperation,
        CancellationToken cancellationToken = default)
    {
        // The reconnect runs in a fixed order: teardown, one second of settling, initialize,
        // login, reopen the session, then rerun the paused operation. Each step waits for the
        // previous one, because the SDK expects to be initialized before login and logged in
        // before a session starts.
        try
        {
            // Teardown the connection
            await TearDown(cancellationToken);

            // Small delay to ensure resources are fully released
            await Task.Delay(1000);

            // Reinitialize
            await InitializeInternal(cancellationToken);

            // Re-login if not already coming from a login operation
            if (retryOperation.OperationName != Login)
                await LoginAsync(cancellationToken);

            // Restart session if it was open and not from a session start operation
            bool sessionOpen;
            // The session flag is read before reconnecting and is not cleared by teardown. A
            // session that was open before the drop is therefore reopened here.
            lock (_sessionLock)
            {
                sessionOpen = _sessionIsOpen;
            }

            // Skipped when the paused operation is a login or a session start. A session start
            // reopens the session itself when rerun. After a paused login, the session is not
            // reopened at all.
            if (sessionOpen && retryOperation.OperationName != Login && retryOperation.OperationName != StartSession)
                await StartSessionAsync(cancellationToken: cancellationToken);

            // Retry the failed operation if provided
            if (retryOperation != null)
            {
                // The same awaiter is reinstalled, so its completion source, predicate and
                // captured payment or transaction are reused. A retried payment keeps its original
                // local payment id.
                lock (_operationLock)
                {
                    _currentOperationAwaiter = retryOperation;
                }

                await retryOperation.ExecuteOperationAsync();
            }
        }
        catch (Exception e)
        {
            _logger?.Log(LogLevel.Error, $"Reconnection or operation retry failed: {e.Message}");
            // If any reconnect step fails, the paused operation's caller gets that exception. The
            // slot is then emptied so later events cannot complete it.
            if (retryOperation != null)
            {
                retryOperation.SetException(e);
                lock (_operationLock)
                {
                    _currentOperationAwaiter = null;
                }
            }
        }
    }

    /// <summary>
    /// Logs into the terminal asynchronously.
    /// </summary>
    /// <param name="cancellationToken">Token to cancel the login operation.</param>
    /// <returns>A task containing the status code of the login operation.</returns>
    public Task<int> LoginAsync(CancellationToken cancellationToken = default)
    {
        return _taskFactory.StartNew(async () =>
        {
            var tcs = new TaskCompletionSource<int>();

            var op = new OperationAwaiter<object, int>(Login, cancellationToken)
            {
                TaskCompletionSource = tcs,
                Predicate = e =>
                {
                    if (e is TransactionEvent { Type: TransactionEvent.LOGIN_COMPLETED })
                        return true;

                    return false;
                },
                CompletionAction = e =>
                {
                    if (e is TransactionEvent evt)
                        if (evt.Status == StatusCode.SUCCESS)
                            tcs.SetResult(evt.Status);
                        else
                            tcs.SetException(new Exception(evt.Message));
                },
                OperationLogicAsync = async ct =>
                {
                    // Credentials are rebuilt from the current parameters on each run, so a
                    // re-login after reconnect uses any parameters set since.
                    var credentials = LoginCredentials.CreateWith2(_parameters.UserId, _parameters.Password,
                        _parameters.ShiftNumber, _parameters.MerchantId);

                    credentials.OperatorLocale = _parameters.OperatorLocale;

                    var status = _sdk.TransactionManager.LoginWithCredentials(credentials);

                    // This is the synchronous return of the call. The callback status that follows
                    // overwrites LastStatus again.
                    this.LastStatus = new StatusDTO(status);
                    await Task.CompletedTask;
                }
            };

            lock (_operationLock)
            {
                _currentOperationAwaiter = op;
            }


            await op.ExecuteOperationAsync();
            return await tcs.Task;
        }).Unwrap();
    }

    /// <summary>
    /// Logs out of the terminal asynchronously.
    /// </summary>
    /// <param name="cancellationToken">Token to cancel the logout operation.</param>
    /// <returns>A task containing the status code of the logout operation.</returns>
    public Task<int> LogoutAsync(CancellationToken cancellationToken = default)
    {
        return _taskFactory.StartNew(async () =>
        {
            var tcs = new TaskCompletionSource<int>();

            var op = new OperationAwaiter<object, int>(Logout, cancellationToken)
            {
                TaskCompletionSource = tcs,
                Predicate = e =>
                {
                    if (e is TransactionEvent { Type: TransactionEvent.LOGOUT_COMPLETED })
                        return true;

                    return false;
                },
                CompletionAction = e =>
                {
                    if (e is TransactionEvent evt)
                        if (evt.Status == StatusCode.SUCCESS)
                            tcs.SetResult(evt.Status);
                        else
                            tcs.SetException(new Exception(evt.Message));
                },
                OperationLogicAsync = async ct =>
                {
                    var status = _sdk.TransactionManager.Logout();
                    this.LastStatus = new StatusDTO(status);
                    await Task.CompletedTask;
                }
            };

            lock (_operationLock)
            {
                _currentOperationAwaiter = op;
            }


            await op.ExecuteOperationAsync();
            return await tcs.Task;
        }).Unwrap();
    }

    /// <summary>
    /// Starts a session with the terminal asynchronously.
    /// </summary>
    /// <param name="transaction">Optional transaction for the session.</param>
    /// <param name="cancellationToken">Token to cancel the session start operation.</param>
    /// <returns>A task containing the status code of the session start operation.</returns>
    public Task<int> StartSessionAsync(Transaction? transaction = null, CancellationToken cancellationToken = default)
    {
        return _taskFactory.StartNew(async () =>
        {
            var tcs = new TaskCompletionSource<int>();

            var operationAwaiter = new OperationAwaiter<object, int>(StartSession, cancellationToken)
            {
                TaskCompletionSource = tcs
            };

            operationAwaiter.Predicate = e =>
            {
                if (e is TransactionEvent { Type: TransactionEvent.SESSION_STARTED })
                    return true;

                // A session that is already open counts as success, and the open flag is set as if
                // it had just started.
                if (e is CommerceEvent { Status: StatusCode.SESSION_IS_OPEN })
                    return true;

                return false;
            };

            operationAwaiter.CompletionAction = e =>
            {
                if (e is TransactionEvent { Status: StatusCode.SUCCESS, Type: TransactionEvent.SESSION_STARTED } evt)
                {
                    lock (_sessionLock)
                    {
                        _sessionIsOpen = true;
                    }

                    tcs.SetResult(evt.Status);
                    return;
                }

                if (e is TransactionEvent tVt)
                {
                    tcs.SetException(new Exception(tVt.Message));
                    return;
                }

                if (e is StatusDTO status && status.StatusCodeEnum == StatusCodes.SUCCESS)
                {
                    lock (_sessionLock)
                    {
                        this._sessionIsOpen = false;
                    }

                    tcs.SetResult(status.StatusCode);
                    return;
                }

                if (e is StatusDTO failedStatus)
                {
                    tcs.SetException(new Exception(failedStatus.Message));
                    return;
                }

                if (e is CommerceEvent { Status: StatusCode.SESSION_IS_OPEN } er)
                {
                    lock (_sessionLock)
                    {
                        _sessionIsOpen = true;
                    }

                    tcs.SetResult(er.Status);
                    return;
                }

                if (e is CommerceEvent failedEvent) tcs.SetException(new Exception(failedEvent.Message));
            };
            operationAwaiter.OperationLogicAsync = async ct =>
            {
                // The transaction is created on first run and stored in the captured variable. A
                // rerun after reconnect reuses that same transaction.
                if (transaction == null)
                    transaction = Transaction.Create();

                _sdk.TransactionManager.StartSession(transaction);
                await Task.CompletedTask;
            };

            lock (_operationLock)
            {
                _currentOperationAwaiter = operationAwaiter;
            }

            await operationAwaiter.ExecuteOperationAsync();
            return await tcs.Task;
        }).Unwrap();
    }

    /// <summary>
    /// Ends the current session with the terminal asynchronously.
    /// </summary>
    /// <param name="cancellationToken">Token to cancel the session end operation.</param>
    /// <returns>A task containing the status code of the session end operation.</returns>
    public Task<int> EndSessionAsync(CancellationToken cancellationToken = default)
    {
        return _taskFactory.StartNew(async () =>
        {
            var tcs = new TaskCompletionSource<int>();

            var operationAwaiter = new OperationAwaiter<object, int>(EndSession, cancellationToken)
            {
                TaskCompletionSource = tcs
            };

            operationAwaiter.Predicate = e =>
            {
                if (e is TransactionEvent { Type: TransactionEvent.SESSION_ENDED })
                    return true;

                return false;
            };

            operationAwaiter.CompletionAction = e =>
            {
                if (e is TransactionEvent evt)
                    lock (this._sessionLock)
                    {
                        // The flag is cleared only on success. A failed end leaves the session
                        // marked open, so payments are still allowed.
                        if (evt.Status == StatusCode.SUCCESS)
                        {
                            this._sessionIsOpen = false;

                            tcs.SetResult(evt.Status);
                        }
                        else
                        {
                            tcs.SetException(new Exception(evt.Message));
                        }
                    }
            };
            operationAwaiter.OperationLogicAsync = async ct =>
            {
                if (ct.IsCancellationRequested)
                    return;

                this._sdk.TransactionManager.EndSession();
                await Task.CompletedTask;
            };


            lock (_operationLock)
            {
                _currentOperationAwaiter = operationAwaiter;
            }

            await operationAwaiter.ExecuteOperationAsync();
            return await tcs.Task;
        }).Unwrap();
    }

    /// <summary>
    /// Aborts the current operation or on next session action.
    /// </summary>
    /// <param name="message">Optional message to display with the abort.</param>
    /// <param name="contentType">The type of content in the message (default is plain text).</param>
    /// <returns>A task containing the status code of the abort operation.</returns>
    public Task<int> AbortAsync(string message = null, ContentType contentType = ContentType.PlainText)
    {
        // Abort is not installed as the current operation. It leaves a pending awaiter in place,
        // which can still complete from the events the abort produces.
        return _taskFactory.StartNew(() =>
        {
            lock (_operationLock)
            {
            }

            // With no message, the plain abort is used. Otherwise the message is shown with the
            // given content type.
            if (message == null)
                return _sdk.TransactionManager.Abort().StatusCode;

            return _sdk.TransactionManager.Abort2(DisplayOutput.Create(message, contentType)).StatusCode;
        });
    }

    public Task<int> PresentCustomerContent(string message, ContentType contentType = ContentType.PlainText,
        int minimumDisplayTime = 0,
        DisplayType displayType = DisplayType.Screen)
    {
        return _taskFactory.StartNew(() =>
        {
            lock (_operationLock)
            {
                // Returns -1 without calling the SDK when an operation is pending or the message
                // is null.
                if (_currentOperationAwaiter != null || message == null)
                {
                    return -1;
                }
            }

            return _sdk.TransactionManager.PresentCustomerContent2(message, contentType, minimumDisplayTime, displayType)
                .StatusCode;
        });
    }

    public Task<int> RequestUserInput(string header, IEnumerable<string> buttonLabels)
    {
        return _taskFactory.StartNew(() =>
        {
            lock (_operationLock)
            {
                // Returns -1 without calling the SDK when an operation is pending or the header is
                // null.
                if (_currentOperationAwaiter != null || header == null)
                {
                    return -1;
                }
            }

            RequestParameters requestParameters =
                RequestParameters.CreatePrompt("Hvað heitirðu?", "grilli kex", null, null, null, null, null);
            var response = _sdk.TransactionManager.RequestUserInput2(requestParameters);
            return response.StatusCode;
        });
    }

    /// <summary>
    /// Presents user options on the terminal display asynchronously.
    /// </summary>
    /// <param name="buttonLabels">The labels for the buttons to present to the user.</param>
    /// <param name="header">The header text to display above the buttons (optional).</param>
    /// <param name="cancellationToken">Token to cancel the operation.</param>
    /// <returns>A task containing the status code of the operation.</returns>
    public Task<int> PresentUserOptionsAsync(IEnumerable<string> buttonLabels, string? header = null, CancellationToken cancellationToken = default)
    {
        return _taskFactory.StartNew(async () =>
        {
            var tcs = new TaskCompletionSource<int>();

            var operationAwaiter = new OperationAwaiter<object, int>("PresentUserOptions", cancellationToken)
            {
                TaskCompletionSource = tcs
            };

            operationAwaiter.Predicate = e =>
            {
                // Only a received list selection completes this operation. Other user-input events
                // are ignored.
                if (e is UserInputEvent { Type: "USER_INPUT_RECEIVED_EVENT", InputType: InputType.SelectFromList })
                    return true;

                return false;
            };

            operationAwaiter.CompletionAction = e =>
            {
                if (e is UserInputEvent evt)
                {
                    var response = evt.GenerateUserInputEventResponse();
                    response.Message = "Hættu nú alveg";
                    response.UpdateTransaction(_sdk.TransactionManager.Transaction);
                    
                    tcs.SetResult(evt.Status);
                }
            };

            operationAwaiter.OperationLogicAsync = async ct =>
            {
                if (ct.IsCancellationRequested)
                    return;

                _sdk.TransactionManager.PresentUserOptions(header, buttonLabels.ToList());
                await Task.CompletedTask;
            };

            lock (_operationLock)
            {
                // Unlike the other operations, this one refuses to replace a pending operation. It
                // faults the returned task instead.
                if (_currentOperationAwaiter != null)
                    throw new InvalidOperationException("Another operation is already in progress.");
                
                _currentOperationAwaiter = operationAwaiter;
            }

            try
            {
                await operationAwaiter.ExecuteOperationAsync();
                return await tcs.Task;
            }
            finally
            {
                // The slot is emptied even after a failure or cancellation, so a failed prompt
                // cannot block later operations.
                lock (_operationLock)
                {
                    _currentOperationAwaiter = null;
                }
            }
        }, cancellationToken).Unwrap();
    }

    public Task<int?> SubmitUserInputResponseAsync(UserInputEventResponse response)
    {
        return _taskFactory.StartNew(() =>
        {
            lock (_operationLock)
            {
            }

            // Yields null when the SDK returns no status.
            return _sdk.TransactionManager.SendInputResponse(response)?.StatusCode;
        });
    }

    /// <summary>
    /// Processes a payment or refund asynchronously based on the provided amount.
    /// </summary>
    /// <param name="amount">The payment amount in the smallest currency unit (e.g., cents).</param>
    /// <param name="cancellationToken">Token to cancel the operation.</param>
    /// <returns>A task containing the payment completed event.</returns>
    public Task<PaymentCompletedEvent> ProcessPaymentAsync(double amount, CancellationToken cancellationToken = default)
    {
        // A negative amount becomes a refund of its absolute value, so -500 refunds 500. Zero is
        // sent as a payment.
        if (amount < 0)
            return ProcessRefundAsync(Math.Abs(amount), cancellationToken);

        return StartPaymentAsync(amount, cancellationToken);
    }

    /// <summary>
    /// Starts a payment operation asynchronously with the specified amount.
    /// </summary>
    /// <param name="amount">The payment amount in the smallest currency unit (e.g., cents).</param>
    /// <param name="cancellationToken">Token to cancel the payment operation.</param>
    /// <returns>A task containing the payment completed event.</returns>
    private Task<PaymentCompletedEvent> StartPaymentAsync(double amount, CancellationToken cancellationToken = default)
    {
        // The session check runs on the caller's thread, so a closed session throws here rather
        // than faulting the returned task.
        lock (_sessionLock)
        {
            if (!_sessionIsOpen)
                throw new InvalidOperationException("Session is not open");
        }

        return _taskFactory.StartNew(async () =>
        {
            var tcs = new TaskCompletionSource<PaymentCompletedEvent>();

            // A new local reference id is made for each call, but it is shared by any retry of
            // this awaiter.
            string paymentId = Guid.NewGuid().ToString();
            Payment payment = Payment.Create();
            payment.ReferenceLocalPaymentId = paymentId;
            payment.RequestedAmounts = CreateAmountTotals(amount);

            var operationAwaiter = new OperationAwaiter<object, PaymentCompletedEvent>(StartPayment, cancellationToken)
            {
                TaskCompletionSource = tcs,
                Predicate = e =>
                {
                    // The event must be a PaymentCompletedEvent, and either its own event name or
                    // a transaction-ended type completes it.
                    if (e is PaymentCompletedEvent evt)
                        if (evt.Type == PaymentCompletedEvent.EVENT_NAME ||
                            evt.Type == TransactionEvent.TRANSACTION_ENDED)
                            return true;

                    return false;
                },
                CompletionAction = e =>
                {
                    if (e is PaymentCompletedEvent evt)
                        tcs.SetResult(evt);
                },
                OperationLogicAsync = async ct =>
                {
                    if (ct.IsCancellationRequested)
                        return;

                    _sdk.TransactionManager.StartPayment(payment);
                    await Task.CompletedTask;
                }
            };

            
            lock (_operationLock)
            {
                _currentOperationAwaiter = operationAwaiter;
            }

            await operationAwaiter.ExecuteOperationAsync();
            return await tcs.Task;
        }, cancellationToken).Unwrap();
    }

    /// <summary>
    /// Processes a refund operation asynchronously with the specified amount.
    /// </summary>
    /// <param name="amount">The refund amount in the smallest currency unit (e.g., cents).</param>
    /// <param name="cancellationToken">Token to cancel the refund operation.</param>
    /// <returns>A task containing the payment completed event.</returns>
    private Task<PaymentCompletedEvent> ProcessRefundAsync(double amount, CancellationToken cancellationToken = default)
    {
        lock (_sessionLock)
        {
            if (!_sessionIsOpen)
                throw new InvalidOperationException("Session is not open");
        }

        return _taskFactory.StartNew(async () =>
        {
            var tcs = new TaskCompletionSource<PaymentCompletedEvent>();

            string paymentId = Guid.NewGuid().ToString();
            Payment payment = Payment.Create();
            payment.ReferenceLocalPaymentId = paymentId;
            payment.RequestedAmounts = CreateAmountTotals(amount);

            var operationAwaiter =
                new OperationAwaiter<object, PaymentCompletedEvent>(ProcessRefund, cancellationToken)
                {
                    TaskCompletionSource = tcs,
                    Predicate = e =>
                    {
                        if (e is PaymentCompletedEvent evt)
                            if (evt.Type == PaymentCompletedEvent.EVENT_NAME ||
                                evt.Type == TransactionEvent.TRANSACTION_ENDED)
                                return true;

                        return false;
                    },
                    CompletionAction = e =>
                    {
                        if (e is PaymentCompletedEvent evt)
                            tcs.SetResult(evt);
                    },
                    OperationLogicAsync = async ct =>
                    {
                        if (ct.IsCancellationRequested)
                            return;

                        _sdk.TransactionManager.ProcessRefund(payment);
                        await Task.CompletedTask;
                    }
                };

            lock (_operationLock)
            {
                _currentOperationAwaiter = operationAwaiter;
            }

            await operationAwaiter.ExecuteOperationAsync();
            return await tcs.Task;
        }, cancellationToken).Unwrap();
    }

    /// <summary>
    /// Creates an AmountTotals object for the specified amount.
    /// </summary>
    /// <param name="amount">The amount to create totals for.</param>
    /// <returns>An AmountTotals object with the specified amount.</returns>
    private AmountTotals CreateAmountTotals(double amount)
    {
        // Only the last amount slot carries the value, and the other six are zero.
        AmountTotals totals = AmountTotals.Create(true);
        // The amount is truncated toward zero, so 1250.9 becomes 1250 minor units.
        FenleZo.Decimal amountInMinorValue = new FenleZo.Decimal((long)amount);
        totals.SetWithAmounts(new FenleZo.Decimal(0L), new FenleZo.Decimal(0L), new FenleZo.Decimal(0L),
            new FenleZo.Decimal(0L), new FenleZo.Decimal(0L), new FenleZo.Decimal(0L), amountInMinorValue);
        return totals;
    }

    internal static JsonSerializerOptions? currentLogOpts = null;

    internal static JsonSerializerOptions CreateBaseLogOpts()
    {
        // The options are built once and cached. Later changes to the nesting depth do not alter
        // them.
        if (currentLogOpts is not null)
            return currentLogOpts;

        currentLogOpts = new JsonSerializerOptions()
            { WriteIndented = true, Converters = { new JsonStringEnumConverter() }, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }.ConfigureForLogging(_jsonNesting);
        return currentLogOpts;
    }

    internal void HandleCallback(string message, object evt)
    {
        // SDK Status objects are replaced with a StatusDTO before logging, raising and matching.
        // Predicates must therefore test for StatusDTO, not Status.
        if (evt is Status statusEvent)
        {
            LastStatus = new StatusDTO(statusEvent);
            evt = LastStatus;
        }

        var currentState = _sdk.TransactionManager.State;
        _logger?.Log(LogLevel.Trace, $"Transaction Manager State: {currentState}");

        var deviceInformation = _sdk.DeviceInformation;

        if (deviceInformation is not null)
        {
            PsdkDeviceInformation infoObject = deviceInformation.value;

            PaymentDeviceState deviceState = infoObject.State;
            _logger?.Log(LogLevel.Trace, $"Device State: {deviceState}");
        }

        _logger?.Log(LogLevel.Trace, $"Current awaiter: {_currentOperationAwaiter?.OperationName}");
        _logger?.Log(LogLevel.Trace, JsonSerializer.Serialize(evt, CreateBaseLogOpts()));

        // Subscribers run on the thread pool, so a slow handler cannot hold up the SDK callback or
        // the awaiter matching below.
        Task.Run(() => { OnTerminalEvent(new TerminalEventArgs(message, evt)); });

        const NotificationType screenOn = (NotificationType)Status.NOTIFICATION_SCREEN_PSDK_ON;
        if (evt is NotificationEvent { NotificationType: screenOn } or TransactionEvent
            { Status: StatusCode.CONNECTION_LOST })
        {
            // A screen-on notification or a lost connection while an operation is pending starts a
            // reconnect instead of being offered to that operation. Teardown is excluded because
            // the reconnect itself begins with a teardown, and a lost connection there must not
            // start another reconnect.
            if (_currentOperationAwaiter != null && _currentOperationAwaiter.OperationName != Teardown)
            {
                OperationAwaiter? pausedOperation;
                lock (_operationLock)
                {
                    pausedOperation = _currentOperationAwaiter;
                }

                // The reconnect is queued on the SDK thread and not awaited, so this callback
                // returns at once. The paused awaiter keeps its completion source, and the
                // caller's task completes only when the retried operation finishes.
                _taskFactory.StartNew(() => HandleConnectionLostAsync(pausedOperation)).Unwrap();
                return;
            }
        }

        OperationAwaiter? awaiter;
        lock (_operationLock)
        {
            awaiter = _currentOperationAwaiter;
        }

        // One matching event completes the pending operation, and the slot is emptied. Events that
        // do not match are dropped for this awaiter and go only to TerminalEvent subscribers.
        if (awaiter is { } && awaiter.InvokePredicate(evt))
        {
            awaiter.InvokeCompletionAction(evt);
            lock (_operationLock)
            {
                _currentOperationAwaiter = null;
            }
        }
    }

    protected virtual void OnTerminalEvent(TerminalEventArgs e)
    {
        TerminalEvent?.Invoke(this, e);
    }

    public void Dispose()
    {
        // Only the scheduler is released. The static instance stays set, so CreateInstance keeps
        // returning this object.
        _taskScheduler.Dispose();
    }
}
