using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using FenleZo;
using System.Runtime.CompilerServices;
using SdkStatus = FenleZo.Status;

namespace Ixdara.Psdk.Core
{
    /// <summary>
    /// Verifone PSDK Terminal Service
    /// Wraps the SDK into a thread-safe actor.
    /// 
    /// STATELESS DESIGN:
    /// - Each operation re-establishes connection/login/session as needed
    /// 
    /// SIMPLE OPERATIONS QUEUE:
    /// Operations are processed one at a time with a defined timeout.
    /// If one takes too long we move on.
    /// 
    /// CONNECTION DEDUPLICATION:
    /// Prevents multiple concurrent connection attempts which can crash the SDK.
    /// </summary>
    public class VerifoneTerminalService : ITerminalService, IAsyncDisposable
    {
        /// <summary>Default timeout for SDK operations. Prevents operations from hanging forever.</summary>
        public static TimeSpan DefaultOperationTimeout { get; set; } = TimeSpan.FromSeconds(240);     // 4 minutes
        /// <summary>Shorter timeout for quick operations like Init, Login, TearDown</summary>
        public static TimeSpan QuickOperationTimeout { get; set; } = TimeSpan.FromSeconds(30);        // 30 seconds for connect/login/teardown

        /// <summary>
        /// Runs the SDK set-up delegate and every lambda passed to Invoke. FullResetAsync replaces
        /// it with a new instance, and each method reads the field at the moment of the call, so
        /// later calls go to the replacement.
        /// </summary>
        private SdkActor _actor;
        /// <summary>
        /// Assigned inside the delegate given to SdkActor rather than in the constructor body. It
        /// therefore stays null until the actor has run that delegate, which is why UpdateState
        /// checks it before use.
        /// </summary>
        private PaymentSdk _sdk;
        /// <summary>
        /// Built around OnSdkEvent and handed to InitializeFromValues on every connection attempt.
        /// SDK callbacks reach this class through it.
        /// </summary>
        private TerminalListener _listener;
        /// <summary>
        /// The single pending-operation slot. StartOperation fills it together with the two fields
        /// below, and OnSdkEvent clears and completes it on the first matching event. Because there
        /// is only one slot, starting a new operation replaces an unfinished one, and the replaced
        /// caller can then only finish through its own timeout.
        /// </summary>
        private TaskCompletionSource<object> _currentOpTcs;
        /// <summary>
        /// Tests each incoming SDK event. The first event for which it returns true ends the
        /// pending operation.
        /// </summary>
        private Func<object, bool> _currentOpPredicate;
        /// <summary>
        /// Turns the matching event into the operation's result as an object. StartOperation casts
        /// it back to the caller's type.
        /// </summary>
        private Func<object, object> _currentOpResultSelector;
        /// <summary>
        /// Also refreshed by the UpdateState calls made through the actor before each connection,
        /// login and session check. A value read here can therefore be newer than the last event.
        /// </summary>
        private PaymentDeviceState _deviceState;       // Cached from last event
        /// <summary>
        /// Checked with SdkResultHelpers.IsLoggedIn and IsSessionReady to decide whether a login or
        /// session start is needed. Logout treats LOGGED_OUT and UNKNOWN as already logged out.
        /// </summary>
        private TransactionManagerState _tmState;       // Cached from last event
        /// <summary>
        /// Set while a manual EnsureConnectedInternal loop runs or while the auto-reconnect task
        /// runs. Manual callers that find it set poll until it clears instead of starting a second
        /// attempt. The auto-reconnect task is only launched when it is clear.
        /// </summary>
        private bool _isReconnecting;
        /// <summary>
        /// Set when TearDown starts its SDK call or finds the manager in UNKNOWN state. Cleared by
        /// a successful TryConnect, by a forced TearDown and by FullResetAsync. While it is set,
        /// non-forced TearDown calls return at once.
        /// </summary>
        private volatile bool _isTornDown; // Volatile because OnSdkEvent writes from SDK thread, reads from app thread
        
        // --- CONNECTION DEDUPLICATION ---
        // Prevents multiple concurrent connection attempts which can crash SDK
        private CancellationTokenSource? _connectionCts; // Cancel in-progress connection attempts
        /// <summary>
        /// Compared with Config.TerminalAddress at the start of each EnsureConnectedInternal call.
        /// A mismatch cancels the running attempt's token, so the next connection goes to the new
        /// address.
        /// </summary>
        private string? _currentConnectionTarget; // Track which target we're connecting to
        
        // --- TERMINAL AUTHENTICATION
        private string? _lastUserId;        // Kept for reconnect/re-login purposes
        private string? _lastPassword;      // Kept for reconnect/re-login purposes
        /// <summary>
        /// These four values are written only after a login whose completion event and following
        /// state check both succeed. EnsureSession prefers them over the Config values, and the
        /// reconnect task reuses them.
        /// </summary>
        private string? _lastShiftNumber;
        /// <summary>
        /// Stored and passed back to EnsureLoggedIn on restore. The login credential object itself
        /// is built only from the user, password and shift.
        /// </summary>
        private string? _lastMerchantId;
        /// <summary>
        /// Passed as the invoiceId argument when the reconnect task calls EnsureSession.
        /// </summary>
        private string? _lastSessionId;
        
        // Correlation ID for tracking current payment through reconnect/reconciliation
        private Guid _currentCorrelationId;
        // LocalPaymentId sent with the current sale, used to match it during reconciliation
        private string? _currentLocalPaymentId;
        
        /// <summary>
        /// An optional store for in-flight transactions. Every use is guarded by a null check, so
        /// without persistence the payment flows still run but leave no crash-recovery records.
        /// </summary>
        public ITransactionPersistence? Persistence { get; }
        
        /// <summary>
        /// Read at each use rather than copied into fields. TryConnect and EnsureConnectedInternal
        /// both take TerminalAddress from it at call time.
        /// </summary>
        public IVerifonePsdkConfig Config { get; }
        /// <summary>
        /// Guards only the file writer. The console write and the LogMessage event happen before
        /// the lock is taken.
        /// </summary>
        private readonly object _logLock = new object();
        /// <summary>
        /// Stays null if the constructor could not create the file. Log then writes only to the
        /// console and the event, because both writer calls use null-conditional access.
        /// </summary>
        private StreamWriter? _logWriter;
        
        // Operation lock - only one SDK operation (connect/teardown) at a time
        private readonly SemaphoreSlim _operationLock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Raised with a fresh snapshot at the end of each OnSdkEvent call that does not throw, and
        /// once by FullResetAsync. In the first case it is raised on whichever thread delivered the
        /// SDK callback.
        /// </summary>
        public event EventHandler<TerminalStateDto>? StateChanged;

        /// <summary>
        /// Receives every formatted line from Log, including the time and the PSDK tag, before the
        /// line is written to the file.
        /// </summary>
        public event EventHandler<string>? LogMessage;

        /// <summary>
        /// Automatically attempt to reconnect when connection is lost
        /// </summary>
        public bool AutoReconnect { get; set; } = true;

        /// <summary>
        /// Emitted when terminal reports a status notification (e.g. "Card read error")
        /// </summary>
        public event EventHandler<string>? Notification;
        
        /// <summary>
        /// Emitted when the terminal connection is lost (physical disconnect or network failure).
        /// This allows the UI to show a specific dialog and handle reconnection.
        /// </summary>
        public event EventHandler<string>? ConnectionLost;

        /// <summary>
        /// Emitted when SDK requests user input (e.g., signature verification)
        /// </summary>
        public event EventHandler<UserInputRequest>? UserInputRequested;

        /// <summary>
        /// Emitted when a receipt should be printed. The host should print it.
        /// </summary>
        public event EventHandler<PrintReceiptRequest>? PrintReceiptRequested;

        /// <summary>
        /// Builds a new DTO from the two cached fields on every read and makes no SDK call. It only
        /// reflects the terminal as of the last UpdateState.
        /// </summary>
        public TerminalStateDto CurrentState => new(
            _deviceState,
            _tmState
        );

        /// <summary>
        /// Formats one line with local time to the millisecond and writes it to the console. It
        /// then raises LogMessage and appends the line to the service log file. Exceptions from the
        /// file write or flush are swallowed, so a failing log file does not stop the caller.
        /// </summary>
        private void Log(string msg)
        {
            var line = $"[{DateTime.Now:HH:mm:ss.fff}] [PSDK] {msg}";
            Console.WriteLine(line);
            LogMessage?.Invoke(this, line);
            
            // Write to file with lock for thread safety
            lock (_logLock)
            {
                try
                {
                    _logWriter?.WriteLine(line);
                    // Flushed after every line because the writer is created with AutoFlush off.
                    // Otherwise lines written just before a crash could be lost.
                    _logWriter?.Flush();
                }
                catch { }
            }
        }

        public VerifoneTerminalService(IVerifonePsdkConfig config)
        {
            // Throws before any log file or actor is created, so a null config leaves no partial
            // service behind.
            Config = config ?? throw new ArgumentNullException(nameof(config));
            Persistence = config.Persistence;
            
            // Initialize log file
            var logDir = config.LogFilePath != null 
                ? Path.GetDirectoryName(config.LogFilePath) ?? AppDomain.CurrentDomain.BaseDirectory
                : AppDomain.CurrentDomain.BaseDirectory;
            // Creates one file per service instance, named with the local date and time to the
            // second. The file goes in the directory of LogFilePath, or in the application base
            // directory when no path is configured or the path has no directory part.
            var logPath = Path.Combine(logDir, $"PSDKSERVICE_{DateTime.Now:yyyyMMdd_HHmmss}.log");
            try
            {
                // Opened in append mode, so two instances built in the same second write to the
                // same file instead of failing.
                _logWriter = new StreamWriter(logPath, append: true) { AutoFlush = false };
                Log($"Service log started: {logPath}");
            }
            catch (Exception ex)
            {
                // Failure is reported only to the console, and the service continues without a
                // file log.
                Console.WriteLine($"[PSDK] Failed to create service log file: {ex.Message}");
            }
            
            // Initialize Actor Thread
            _actor = new SdkActor(() => 
            {
                // These run on Actor Thread
                _sdk = new PaymentSdk();
                // This delegate creates the SDK, the listener and the SDK's own log configuration
                // on the actor, so these objects exist only once the actor has run it. The
                // listener routes every SDK callback to OnSdkEvent.
                _listener = new TerminalListener(OnSdkEvent);
                
                // Configure SDK logging - use the provided file path
                PaymentSdk.ConfigureLogLevel(PsdkLogLevel.Info);
                // The SDK writes its own log to LogFilePath itself, which is a different file from
                // the timestamped service log beside it. When no path is set it uses PSDK.log in
                // the base directory.
                var logPath = config.LogFilePath ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PSDK.log");
                // A size of zero or less falls back to 10240 KB.
                var logSizeKb = config.LogFileSizeKb > 0 ? config.LogFileSizeKb : 10240;
                // A negative rotation count falls back to 3, while zero is kept. For example, -1
                // gives rotation with 3 files, but 0 takes the plain single-file branch below.
                var logRotate = config.LogRotateCount >= 0 ? config.LogRotateCount : 3;
                if (logRotate > 0)
                    PaymentSdk.configureLogFileWithRotation(logPath, logSizeKb, logRotate);
                else
                    PaymentSdk.ConfigureLogFile(logPath, logSizeKb);
            });
        }

        /// <summary>
        /// Recover pending transactions from persistence that may have completed on terminal while we were offline.
        /// Call this on startup to check for transactions that were in-flight when the app crashed.
        /// </summary>
        public async Task<List<(PendingTransaction Pending, TransactionDto? Match)>> RecoverPendingTransactions()
        {
            // Without persistence there is nothing to recover, and the caller gets an empty list
            // rather than null.
            if (Persistence == null)
            {
                Log("RecoverPendingTransactions: No persistence configured");
                return new List<(PendingTransaction, TransactionDto?)>();
            }

            // The pending records are read once. Each one is either resolved below or returned
            // unresolved with a null match.
            var pending = await Persistence.GetPendingAsync();
            if (pending.Count == 0)
            {
                Log("RecoverPendingTransactions: No pending transactions to recover");
                return new List<(PendingTransaction, TransactionDto?)>();
            }

            Log($"RecoverPendingTransactions: Found {pending.Count} pending transactions");

            // Holds one entry per pending record, in the order the store returned them. The match
            // is null where no terminal transaction fitted.
            var results = new List<(PendingTransaction, TransactionDto?)>();
            // Keeps two pending records with the same amount from being resolved against the same
            // terminal transaction.
            var usedMatches = new HashSet<TransactionDto>();

            // First get the last transaction from terminal for matching
            var lastTx = await QueryLastTransaction();
            
            // The terminal is queried only once, for its last-transaction report, before this
            // loop. Only transactions in that report can match. For example, with two pending
            // sales of 500 and one reported transaction of 500, the first record is resolved and
            // the second is returned with a null match.
            foreach (var tx in pending)
            {
                Log($"  Checking pending: {tx.CorrelationId} ({tx.TransactionType}, {tx.Amount}, started {tx.StartedAt})");
                
                // Try to find matching transaction in terminal report
                TransactionDto? match = null;
                // A pending record is matched to the first reported transaction, not already
                // matched to another record, whose paid or requested amount equals its amount. The
                // double is converted to decimal for the comparison.
                if (lastTx.HasTransactions)
                {
                    // Match by amount
                    match = lastTx.Transactions.FirstOrDefault(t => 
                        !usedMatches.Contains(t) &&
                        (t.PaymentAmount == (decimal)tx.Amount || t.RequestedAmount == (decimal)tx.Amount));
                    
                    // Records without a match are not resolved and stay pending in the store. The
                    // caller sees them through the null Match in the returned list.
                    if (match != null)
                    {
                        usedMatches.Add(match);
                        Log($"  Found match on terminal: PaymentId={match.PaymentId}, AuthResult={match.AuthResult}");
                        
                        // Resolve this pending transaction
                        var authResult = SdkResultHelpers.ParseAuthResult(match.AuthResult);
                        // Success needs an AuthResult that SdkResultHelpers can parse and
                        // classifies as a success. A missing or unparseable AuthResult gives a
                        // failed result, with the raw text or "Recovered" as the message.
                        // ReceiptText is left null even though the DTO may carry receipts.
                        var result = new PaymentResult(
                            Success: authResult.HasValue && SdkResultHelpers.IsSuccess(authResult.Value),
                            Message: match.AuthResult ?? "Recovered",
                            AuthCode: match.AuthCode,
                            MaskedPan: match.MaskedPan,
                            CardBrand: match.CardBrand,
                            ReceiptText: null,
                            LocalPaymentId: match.LocalPaymentId,
                            ReferencePaymentId: match.ReferencePaymentId,
                            PaymentId: match.PaymentId,
                            AuthResult: match.AuthResult,
                            AppSpecificData: match.AppSpecificData
                        );
                        
                        // Resolving the record here means a later recovery run will no longer
                        // report it as pending.
                        await Persistence.ResolveAsync(tx.CorrelationId, result);
                        Log($"  Resolved recovered transaction {tx.CorrelationId}");
                    }
                }
                
                results.Add((tx, match));
            }

            return results;
        }

        /// <summary>
        /// Cancel any in-progress connection attempt.
        /// Useful when user navigates away or wants to abort.
        /// </summary>
        public void CancelConnection()
        {
            // Cancels the token of the running connection loop. The token is only checked between
            // attempts and during its delays, so a TryConnect already in progress runs to its end
            // first.
            if (_connectionCts != null && !_connectionCts.IsCancellationRequested)
            {
                Log("Connection manually cancelled");
                _connectionCts.Cancel();
            }
        }

        /// <summary>Ensure terminal is connected.</summary>
        public Task<(bool Success, string? Error)> EnsureConnected()
        {
            // Public callers always go through the deduplication path. Only the auto-reconnect
            // task uses the bypass.
            return EnsureConnectedInternal(isAutoReconnect: false);
        }
        
        /// <summary>
        /// Internal connection with reconnect flag.
        /// isAutoReconnect = true bypasses deduplication (fresh connection after drop).
        /// </summary>
        private async Task<(bool Success, string? Error)> EnsureConnectedInternal(bool isAutoReconnect)
        {
            // Capture target address for this connection attempt
            var targetAddress = Config.TerminalAddress;
            // The address is read once here. A later change to Config during this call is only
            // noticed by the next call.
            Log($"EnsureConnected({targetAddress})");
            
            // If persisted target changed, cancel any current attempt and start new one
            if (_connectionCts != null && _currentConnectionTarget != targetAddress)
            {
                Log($"Target changed from {_currentConnectionTarget} to {targetAddress} - cancelling previous attempt");
                // The older loop sees the cancelled token at its next check and returns a
                // cancelled result.
                _connectionCts.Cancel();
                _connectionCts.Dispose();
                _connectionCts = null;
                // Clearing the flag lets this call skip the waiting branch below and start its own
                // loop straight away.
                _isReconnecting = false;
            }
            
            // Deduplication: if connection already in progress, wait for it instead of starting another
            if (_isReconnecting && !isAutoReconnect)
            {
                // A second manual caller does not start a parallel attempt. It watches the running
                // one and then reports its outcome.
                Log("Connection already in progress - waiting for it to complete...");
                Notification?.Invoke(this, "Waiting for connection...");
                
                // Wait up to 60 seconds for existing connection attempt
                var waitStart = DateTime.UtcNow;
                // Polls every 500 ms for up to 60 seconds, which is about 120 checks. An attempt
                // longer than that makes this caller fail, while the running attempt carries on.
                while (_isReconnecting && (DateTime.UtcNow - waitStart).TotalSeconds < 60)
                {
                    await Task.Delay(500);
                }
                
                if (_isReconnecting)
                {
                    Log("Timeout waiting for connection attempt");
                    return (false, "Connection timeout - previous attempt still running");
                }
                
                // Check if connection succeeded
                var isConnected = await _actor.Invoke(() => 
                {
                    // The state is refreshed before it is read, because otherwise the cached value
                    // would only reflect the last event.
                    UpdateState();
                    return _deviceState == PaymentDeviceState.CONNECTED;
                });
                
                if (isConnected)
                {
                    Log("Previous connection attempt succeeded");
                    return (true, null);
                }
                
                // Falls through to the normal path, which checks the state again and starts a
                // fresh loop if the device is still not connected.
                Log("Previous connection attempt failed, will retry");
            }
            
            // If already connected, return immediately
            var alreadyConnected = await _actor.Invoke(() => 
            {
                UpdateState();
                return _deviceState == PaymentDeviceState.CONNECTED;
            });
            
            // This short circuit also applies to auto-reconnect calls. They then return success
            // without the stabilization wait.
            if (alreadyConnected)
                return (true, null);

            // Start new connection attempt
            _isReconnecting = true;
            // Recording the target and a new token marks this loop as the current one for the
            // target-change check at the top.
            _currentConnectionTarget = targetAddress;
            _connectionCts = new CancellationTokenSource();
            var cancellationToken = _connectionCts.Token;
            
            try
            {
                // Up to 20 tries. Each failed try except the last is followed by a teardown and a
                // 500 ms pause, and the last failure returns its own error.
                const int maxAttempts = 20;

                for (int attempt = 1; attempt <= maxAttempts; attempt++)
                {
                    Log($"Connection attempt {attempt}/{maxAttempts}...");
                    Notification?.Invoke(this, $"Connecting... ({attempt}/{maxAttempts})");
                    
                    bool success;
                    string? error;
                    
                    // An exception from TryConnect, such as the TimeoutException from
                    // StartOperation, is turned into a failed attempt so the loop keeps retrying.
                    try
                    {
                        (success, error) = await TryConnect();
                    }
                    catch (Exception ex)
                    {
                        Log($"Connection attempt {attempt} threw exception: {ex.GetType().Name}: {ex.Message}");
                        success = false;
                        error = $"Exception: {ex.Message}";
                    }

                    if (success)
                    {
                        if (attempt > 1) 
                        {
                            Log($"✓ Connected on attempt {attempt}");
                        }

                        // Auto-reconnect needs extra stabilization
                        if (isAutoReconnect)
                        {
                            // Only reconnects after a drop wait and then re-check the state. A
                            // manual connect returns as soon as TryConnect succeeds.
                            const int stabilizationDelayMs = 2000;
                            Log($"Stabilizing connection... waiting {stabilizationDelayMs}ms");
                            try
                            {
                                await Task.Delay(stabilizationDelayMs, cancellationToken);
                            }
                            catch (OperationCanceledException)
                            {
                                Log("Stabilization cancelled");
                                return (false, "Connection cancelled during stabilization");
                            }
                            
                            // The state is re-read on the actor after the pause. A device that
                            // reported CONNECTED and then dropped counts as a failed attempt.
                            var stillConnected = await _actor.Invoke(() => 
                            {
                                UpdateState();
                                return _deviceState == PaymentDeviceState.CONNECTED;
                            });
                            
                            if (!stillConnected)
                            {
                                Log("Connection dropped during stabilization - aborting attempt");
                                // This uses up an attempt without a teardown. If it happens on
                                // attempt 20, the loop ends and the fallback message below is
                                // returned.
                                continue; // Try again
                            }
                            
                            Log("Connection stable after stabilization delay");
                        }
                        
                        return (true, null);
                    }
                    else
                    {
                        // On last attempt, fail instead of teardown
                        if (attempt >= maxAttempts)
                        {
                            // The error returned is the one from the last attempt. Errors from
                            // earlier attempts appear only in the log.
                            Log($"✗ Failed to connect after {maxAttempts} attempts: {error}");
                            return (false, error);
                        }

                        // The match is a case-sensitive substring search on the error text. For
                        // example, "Exception: teardown required" forces a teardown, but "Teardown
                        // Required" does not.
                        bool forceTeardown = error?.Contains("teardown required") ?? false;
                        Log($"Attempt {attempt} failed ({error}) - TearDown{(forceTeardown ? " (FORCED)" : "")} and retry...");

                        try 
                        {
                            // A non-forced teardown is skipped while _isTornDown is set. A forced
                            // one clears that flag and always reaches the SDK call.
                            await TearDown(forceTeardown);
                        }
                        catch (Exception ex)
                        {
                            Log($"TearDown failed (may be expected): {ex.Message}");
                        }

                        // Check cancellation before sleeping
                        if (cancellationToken.IsCancellationRequested)
                        {
                            // The token is checked after the teardown, so a cancelled loop still
                            // leaves the SDK torn down before it returns.
                            Log("Connection attempt cancelled");
                            return (false, "Connection cancelled - target changed");
                        }

                        // Give SDK time to cleanup
                        try
                        {
                            // The token is passed to the delay, so cancelling during the pause
                            // ends the loop at once instead of after 500 ms.
                            await Task.Delay(500, cancellationToken); 
                        }
                        catch (OperationCanceledException)
                        {
                            Log("Connection attempt cancelled during delay");
                            return (false, "Connection cancelled - target changed");
                        }
                    }
                }
                
                // Reached only when the final attempt connected but dropped during stabilization,
                // because every other path returns inside the loop.
                return (false, "Connection failed after max attempts");
            }
            finally
            {
                // Cleared on every exit, including cancellation and the stabilization return, so
                // later callers do not wait on an attempt that has finished. An auto-reconnect
                // loop keeps it set and clears it itself when the loop ends.
                if (!isAutoReconnect)
                    _isReconnecting = false;
            }
        }

        /// <summary>
        /// Holds the operation lock for the whole attempt, so it cannot overlap a TearDown. The
        /// quick timeout applies only to getting the lock. The SDK operation itself uses
        /// StartOperation's default timeout.
        /// </summary>
        private async Task<(bool Success, string? Error)> TryConnect()
        {
            // Acquire operation lock - only one SDK interaction at a time
            if (!await _operationLock.WaitAsync(QuickOperationTimeout))
            {
                // Returns a failure without touching the SDK. The retry loop then tears down and
                // tries again.
                Log("TryConnect: timeout waiting for operation lock");
                return (false, "Connection timeout - another operation is blocking");
            }
            
            try
            {
                // The double await first gets the operation's task back from the actor, then waits
                // for the matching SDK event or the timeout.
                var status = await await _actor.Invoke(async () =>
                {
                    return await StartOperation<Status>(() =>
                    {
                        // Sequence:
                        // 1. UseDevice - Switch to cached device instance
                        // 2. InitializeFromValues - Configure and connect
                        
                        var cachedDevice = _sdk.DeviceInformation;
                        // When the SDK already holds device information from an earlier
                        // connection, UseDevice selects it before initializing again.
                        if (cachedDevice != null)
                        {
                            Log("UseDevice: Accepting cached device info");
                            _sdk.UseDevice(cachedDevice.Value, false);
                        }
                        
                        // Only the terminal address varies. The connection type and network
                        // configuration are fixed, so every attempt connects over TCP/IP with the
                        // static network setting.
                        var opts = new Dictionary<string, string>
                        {
                            ["DEVICE_ADDRESS_KEY"] = Config.TerminalAddress,
                            ["DEVICE_CONNECTION_TYPE_KEY"] = "tcpip",
                            ["NETWORK_CONFIGURATION_KEY"] = PsdkInitializationConstants.NETWORK_CONFIGURATION_STATIC_VALUE
                        };
                        
                        // The operation ends on the first Status event of type
                        // STATUS_COMMUNICATION, whatever its result code. Success is decided
                        // afterwards from the device state, not from that event.
                        _sdk.InitializeFromValues(_listener, opts);
                    }, 
                    e => e is Status s && s.StatusInformation.Type == StatusType.STATUS_COMMUNICATION,
                    e => (Status)e);
                });

                // The refreshed device state decides the outcome. The status code is only used to
                // build an error message when the device is not CONNECTED.
                var (success, error) = await _actor.Invoke(() => 
                {
                    UpdateState();
                    if (_deviceState == PaymentDeviceState.CONNECTED) 
                        return (true, (string?)null);

                    // Interpret result codes
                    var code = status.StatusInformation.Result_code;
                    // A negative code or DEVICE_CONNECTION_FAILED is reported as "Connection
                    // failed", and any other non-connected outcome as "Connection incomplete". For
                    // example, code -1 gives "Connection failed: <message> (code: -1)".
                    string errorType = code < 0 || code == SdkResultHelpers.DEVICE_CONNECTION_FAILED ? "Connection failed" : "Connection incomplete";
                    var error = $"{errorType}: {SdkResultHelpers.GetStatusMessage(code)} (code: {code})";
                    Log(error);
                    return (false, error);
                });

                if (success)
                {
                    // A successful connection re-enables TearDown, which skips itself while the
                    // flag is set.
                    _isTornDown = false;
                    Log("TryConnect: connection successful, _isTornDown reset to false");
                }

                return (success, error);
            }
            catch (OperationCanceledException)
            {
                // Only cancellation is caught here. A TimeoutException from StartOperation passes
                // through to the retry loop's handler after the finally block releases the lock.
                Log("TryConnect cancelled (pending operation cleanup)");
                return (false, "Connection attempt cancelled");
            }
            finally
            {
                // Released on every path, including a timed-out operation, so one stuck attempt
                // does not block the next.
                _operationLock.Release();
            }
        }

        /// <summary>Ensure terminal is logged in. Connects and restores login if needed.</summary>
        public async Task<(bool Success, string? Error)> EnsureLoggedIn(string userId, string password, string? shiftNumber = null, string? merchantId = null)
        {
            // The password is not written to the log.
            Log($"EnsureLoggedIn(user={userId})");

            // Ensure connected first
            if (await _actor.Invoke(() => { UpdateState(); return _deviceState; }) != PaymentDeviceState.CONNECTED)
            {
                // Connecting happens only when the refreshed device state is not CONNECTED. A
                // connection failure is returned with its error wrapped in the login message.
                var (connected, error) = await EnsureConnected();
                if (!connected) return (false, $"Cannot login - connection failed: {error}");
            }

            // The lambda returns true when a login is still needed. When the manager already
            // reports logged in, the method succeeds at once without storing the new credentials.
            if (!await _actor.Invoke(() => { UpdateState(); return !SdkResultHelpers.IsLoggedIn(_tmState); }))
                return (true, null); // Already logged in

            try
            {
                var status = await await _actor.Invoke(async () =>
                {
                    // The operation waits for the LOGIN_COMPLETED transaction event and returns
                    // its Status. Zero is treated as success.
                    return await StartOperation<int>(() =>
                    {
                        // Use LoginCredentials directly
                        var creds = LoginCredentials.Create();
                        creds.UserId = userId;
                        creds.Password = password;
                        // A missing shift number is sent as an empty string, not null.
                        creds.ShiftNumber = shiftNumber ?? "";
                        _sdk.TransactionManager.LoginWithCredentials(creds);
                    },
                    e => e is TransactionEvent te && te.Type == TransactionEvent.LOGIN_COMPLETED,
                    e => ((TransactionEvent)e).Status);
                });

                // Non-zero status codes are turned into text by SdkResultHelpers.GetStatusMessage
                // and returned with the numeric code.
                if (status != 0)
                {
                    var msg = $"Login failed: {SdkResultHelpers.GetStatusMessage(status)} (code: {status})";
                    Log(msg);
                    return (false, msg);
                }

                // A zero status alone is not enough. The manager must also report a logged-in
                // state afterwards, otherwise the login counts as failed.
                var (cliTmSuccess, cliTmError) = await _actor.Invoke(() => 
                {
                    UpdateState();
                    if (!SdkResultHelpers.IsLoggedIn(_tmState))
                        return (false, $"Login completed but state is {_tmState}");
                    return (true, (string?)null);
                });
                
                if (!cliTmSuccess)
                {
                    Log(cliTmError!);
                    return (false, cliTmError!);
                }

                // The credentials are saved only at this point, so a failed login keeps the
                // previous set for EnsureSession and the reconnect task.
                _lastUserId = userId;
                _lastPassword = password;
                _lastShiftNumber = shiftNumber;
                _lastMerchantId = merchantId;
                
                return (true, null);
            }
            catch (Exception ex)
            {
                // Also catches StartOperation's timeout, which turns a login that never completes
                // into a failed result instead of an exception.
                var msg = $"Login error: {ex.Message}";
                Log(msg);
                return (false, msg);
            }
        }

        /// <summary>Ensure session is started. Handles login/connect if needed.</summary>
        public async Task<(bool Success, string? Error)> EnsureSession(string? invoiceId = null)
        {
            // The invoice ID is only logged and is not passed to the SDK.
            Log($"EnsureSession(invoice={invoiceId})");
            
            try 
            {
                // First ensure logged in (auto-restore from stored credentials)
                var tmStateCheck = await _actor.Invoke(() => { UpdateState(); return _tmState; });
                if (!SdkResultHelpers.IsLoggedIn(tmStateCheck))
                {
                    // The last successful credentials take priority. The Config values are used
                    // only for fields that were never stored.
                    var restoreUser = _lastUserId ?? Config.UserId;
                    var restorePass = _lastPassword ?? Config.Password;
                    var restoreShift = _lastShiftNumber ?? Config.ShiftNumber;
                    var restoreMerchant = _lastMerchantId ?? Config.MerchantId;
                    
                    // EnsureLoggedIn also connects when needed, so a session request can bring up
                    // the whole chain: connection, login, then session.
                    var (loginSuccess, loginError) = await EnsureLoggedIn(restoreUser, restorePass, restoreShift, restoreMerchant);
                    if (!loginSuccess)
                        return (false, $"Cannot start session - login failed: {loginError}");
                }
                
                // The lambda returns true when a session is still needed. A manager already
                // reporting a ready session gives success without an SDK call.
                if (!await _actor.Invoke(() => { UpdateState(); return !SdkResultHelpers.IsSessionReady(_tmState); }))
                    return (true, null);

                var status = await await _actor.Invoke(async () =>
                {
                    return await StartOperation<int>(() =>
                    {
                        var tx = Transaction.Create();
                        // A new empty transaction object opens the session. The operation
                        // completes on either a TRANSACTION_STARTED event or an event whose type
                        // is the literal "SESSION_STARTED".
                        _sdk.TransactionManager.StartSession(tx);
                    },
                    e => e is TransactionEvent te && (te.Type == TransactionEvent.TRANSACTION_STARTED || te.Type == "SESSION_STARTED"),
                    e => ((TransactionEvent)e).Status);
                });

                // A non-zero status fails the session. A zero status is trusted without
                // re-checking the manager state, unlike login.
                if (status != 0)
                {
                    var msg = $"Session failed: {SdkResultHelpers.GetStatusMessage(status)} (code: {status})";
                    Log(msg);
                    return (false, msg);
                }
                return (true, null);
            }
            catch (Exception ex)
            {
                var msg = $"Session error: {ex.Message}";
                Log(msg);
                return (false, msg);
            }
        }

        /// <summary>Process payment with automatic connection, login, and session management.</summary>
        public async Task<PaymentResult> ProcessPayment(Guid orderId, double amount, string currency = "ISK", bool forceOffline = false)
        {
            Log($"Sale({amount} {currency}) for order {orderId}");
            // Kept in a field, not a local, because the auto-reconnect task reads it to decide
            // whether to reconcile. Only one payment flow can be tracked at a time, and a new call
            // replaces the ID of the previous one.
            _currentCorrelationId = Guid.NewGuid();
            
            // Save pending transaction BEFORE executing - critical for crash recovery
            if (Persistence != null)
            {
                // Written before any session or SDK call, so a crash at any later point leaves a
                // pending SALE record for RecoverPendingTransactions.
                await Persistence.SavePendingAsync(
                    orderId,
                    _currentCorrelationId,
                    amount,
                    "SALE");
                Log($"Persistence: Saved pending transaction {_currentCorrelationId}");
            }
            
            try 
            {
                // Step 1: Ensure we have a valid session (auto-restore from stored credentials)
                if (!await _actor.Invoke(() => { UpdateState(); return SdkResultHelpers.IsSessionReady(_tmState); }))
                {
                    // The session is restored from stored credentials. This can include a connect
                    // and a login, each with its own retries and timeouts.
                    Log("Session not ready, auto-restoring...");
                    var (sessionOk, sessionError) = await EnsureSession();
                    if (!sessionOk)
                    {
                        Log($"Auto-session failed: {sessionError}");
                        if (Persistence != null)
                        {
                            // A session failure is final for this payment because nothing reached
                            // the terminal. Clearing the ID stops the reconnect task from
                            // reconciling it.
                            await Persistence.ResolveAsync(_currentCorrelationId, new PaymentResult(
                                Success: false,
                                Message: $"Session failed: {sessionError}"));
                            Log($"Persistence: Resolved {_currentCorrelationId} (session failed)");
                            _currentCorrelationId = Guid.Empty;
                        }
                        return new PaymentResult(false, $"Cannot process payment: {sessionError}");
                    }
                }

                // Step 2: Execute Payment
                var resultEvent = await await _actor.Invoke(async () =>
                {
                    return await StartOperation<PaymentCompletedEvent>(() =>
                    {
                        Log("Creating Payment object...");
                        // The Payment object is built inside the action that StartOperation runs,
                        // after the pending-operation slot has been set.
                        var pay = Payment.Create();
                        
                        // LocalPaymentId = reference to our transaction
                        var localPaymentId = Guid.NewGuid().ToString();
                        pay.LocalPaymentId = localPaymentId;
                        // A fresh GUID per sale, also kept in a field. After a reconnect, the last
                        // terminal transaction is reconciled only if it carries this same
                        // LocalPaymentId.
                        _currentLocalPaymentId = localPaymentId;
                        Log($"Set LocalPaymentId={localPaymentId}");
                        
                        // Create and set AmountTotals via factory method to ensure proper initialization
                        Log("Creating AmountTotals...");
                        // CreateAmountTotals truncates the double to a whole number and sets both
                        // the base and total amounts.
                        pay.RequestedAmounts = CreateAmountTotals(amount, currency);
                        
                        // Set ForceOffline for offline transactions
                        if (forceOffline)
                        {
                            pay.IsForceOffline = true;
                            Log("ForceOffline=true set for offline transaction");
                        }
                        
                        Log("Calling StartPayment...");
                        // Any PaymentCompletedEvent ends the operation. It is not matched to this
                        // payment's LocalPaymentId.
                        _sdk.TransactionManager.StartPayment(pay);
                        Log("StartPayment called.");
                    },
                    e => e is PaymentCompletedEvent,
                    e => (PaymentCompletedEvent)e);
                });
            
            // A non-zero event status means the SDK reported an error. The payment data is copied
            // only where the event carries a Payment.
            if (resultEvent.Status != 0)
            {
                // SdkResultHelpers decides from the status code and message whether the failure
                // was a lost connection. That decision controls whether the record is resolved or
                // kept open.
                var isConnLoss = SdkResultHelpers.IsConnectionLoss(resultEvent.Status, resultEvent.Message);
                var result = new PaymentResult(
                    Success: false,
                    Message: resultEvent.Message ?? "SDK Error",
                    AuthCode: null,
                    MaskedPan: null,
                    CardBrand: null,
                    resultEvent.Payment?.ReferenceLocalPaymentId,
                    LocalPaymentId: resultEvent.Payment?.LocalPaymentId,
                    ReferencePaymentId: resultEvent.Payment?.ReferencePaymentId,
                    PaymentId: resultEvent.Payment?.PaymentId,
                    IsConnectionLoss: isConnLoss);

                // Only resolve if NOT a connection loss - otherwise keep pending for reconciliation
                if (Persistence != null && !isConnLoss)
                {
                    // Ordinary failures are resolved and the correlation ID is cleared, so the
                    // reconnect task will not try to reconcile this sale.
                    await Persistence.ResolveAsync(_currentCorrelationId, result);
                    Log($"Persistence: Resolved failed transaction {_currentCorrelationId}");
                    _currentCorrelationId = Guid.Empty;
                }
                else if (isConnLoss)
                {
                    // On a connection loss the record and the correlation ID are both kept. The
                    // reconnect task then queries the terminal and resolves the record if the last
                    // transaction carries this sale's LocalPaymentId.
                    Log($"Persistence: Keeping {_currentCorrelationId} pending - connection lost, needs reconciliation");
                }

                return result;
            }

            // Payment?.AuthResult has specific codes (different from TransactionEvent)
            var tx = resultEvent.Payment;
            var txAuthResult = tx?.AuthResult;
            // The nullable enum becomes its name, or null, and IsSuccess parses it back. For
            // example, AUTHORIZED_OFFLINE counts as a success, while a missing AuthResult counts
            // as a failure even with a zero status.
            var authResultStr = txAuthResult.HasValue ? txAuthResult.Value.ToString() : null;
            var isSuccess = IsSuccess(authResultStr);
            
            var cardInfo = tx?.CardInformation;

            // Extract receipts from payment (for customer and merchant copies)
            string? merchantReceipt = null;
            string? customerReceipt = null;
            string? merchantHtml = null;
            string? customerHtml = null;
            // Reading receipts is best-effort. An exception here is logged, and the payment result
            // is still built and returned.
            try
            {
                var receipts = tx?.Receipts;
                
                if (receipts != null)
                {
                    // Each copy is read only when its key is present, so a payment with only a
                    // customer receipt leaves the merchant fields null.
                    if (receipts.ContainsKey(ReceiptType.MERCHANT))
                    {
                        var merchantRx = receipts[ReceiptType.MERCHANT];
                        Log($"Merchant receipt: PlainText={merchantRx?.AsPlainText?.Length ?? 0} chars, HTML={merchantRx?.AsHtml?.Length ?? 0} chars");
                        merchantReceipt = merchantRx?.AsPlainText;
                        merchantHtml = merchantRx?.AsHtml;
                    }
                    
                    if (receipts.ContainsKey(ReceiptType.CUSTOMER))
                    {
                        var customerRx = receipts[ReceiptType.CUSTOMER];
                        Log($"Customer receipt: PlainText={customerRx?.AsPlainText?.Length ?? 0} chars, HTML={customerRx?.AsHtml?.Length ?? 0} chars");
                        var plainText = customerRx?.AsPlainText;
                        customerReceipt = plainText;
                        var html = customerRx?.AsHtml;
                        customerHtml = html;
                    }
                }
            }
            catch (Exception ex)
            {
                Log($"Could not extract receipts: {ex.Message}");
            }

            // The message falls back in order: the event message, then the AuthResult name, then
            // "Success" or "Failed". For example, with no event message and AUTHORIZED, the
            // message is "AUTHORIZED". ReceiptText holds the merchant plain text and
            // CustomerReceiptText the customer plain text.
            var result_obj = new PaymentResult(
                Success: isSuccess,
                Message: resultEvent.Message ?? authResultStr ?? (isSuccess ? "Success" : "Failed"),
                AuthCode: tx?.AuthCode,
                MaskedPan: cardInfo?.CardPan,
                CardBrand: cardInfo?.PaymentBrand,
                tx?.ReferenceLocalPaymentId,
                LocalPaymentId: tx?.LocalPaymentId,
                ReferencePaymentId: tx?.ReferencePaymentId,
                PaymentId: tx?.PaymentId,
                AuthResult: authResultStr,
                AppSpecificData: tx?.AppSpecificData,
                History: GetHistory(tx),
                ReceiptText: merchantReceipt,    // Kept for backward compatibility
                CustomerReceiptText: customerReceipt);  // Customer's receipt
            
            // Fire PrintReceiptRequested with HTML and PlainText
            if (!string.IsNullOrEmpty(merchantHtml) || !string.IsNullOrEmpty(merchantReceipt)) 
            {
                // Raised only when the merchant copy has HTML or plain text. Handlers run
                // synchronously before the customer copy is considered.
                PrintReceiptRequested?.Invoke(this, new PrintReceiptRequest(
                    IsMerchant: true, 
                    ReceiptHtml: merchantHtml, 
                    ReceiptText: merchantReceipt));
                Log($"PrintReceiptRequested fired for merchant copy");
            }
            
            // Fire again for customer copy after short delay
            if (!string.IsNullOrEmpty(customerHtml) || !string.IsNullOrEmpty(customerReceipt)) 
            {
                // The customer copy is raised 500 ms after the merchant check, whether or not a
                // merchant copy was sent.
                await Task.Delay(500);
                PrintReceiptRequested?.Invoke(this, new PrintReceiptRequest(
                    IsMerchant: false, 
                    ReceiptHtml: customerHtml, 
                    ReceiptText: customerReceipt));
                Log($"PrintReceiptRequested fired for customer copy");
            }
            
            // Resolve pending transaction in persistence
            if (Persistence != null)
            {
                // The record is resolved before returning, so a successful sale is never left
                // pending.
                await Persistence.ResolveAsync(_currentCorrelationId, result_obj);
                Log($"Persistence: Resolved transaction {_currentCorrelationId} (Success={isSuccess})");
                _currentCorrelationId = Guid.Empty;
            }
            
            return result_obj;
            }
            catch (Exception ex)
            {
                // Resolve as failed due to exception
                if (Persistence != null)
                {
                    // Any exception, including a StartOperation timeout, resolves the record as
                    // failed before being rethrown. A timed-out sale is therefore not left pending
                    // for recovery.
                    await Persistence.ResolveAsync(_currentCorrelationId, new PaymentResult(
                        Success: false,
                        Message: $"Exception: {ex.Message}"));
                    Log($"Persistence: Resolved transaction {_currentCorrelationId} due to exception");
                    _currentCorrelationId = Guid.Empty;
                }
                throw;
            }
        }

        /// <summary>Process refund with automatic connection, login, and session management.</summary>
        public async Task<PaymentResult> ProcessRefund(Guid orderId, double amount, string currency = "ISK")
        {
            Log($"Refund({amount} {currency}) for order {orderId}");
            _currentCorrelationId = Guid.NewGuid();
            // Cleared because the reconnect task reconciles only when a LocalPaymentId is set. A
            // refund therefore cannot be matched against the previous sale's identifier.
            _currentLocalPaymentId = null;
            
            // Save pending transaction BEFORE executing - critical for crash recovery
            if (Persistence != null)
            {
                // The refund amount is recorded as given. RecoverPendingTransactions later matches
                // it by that same amount.
                await Persistence.SavePendingAsync(
                    orderId,
                    _currentCorrelationId,
                    amount,
                    "REFUND");
                Log($"Persistence: Saved pending REFUND {_currentCorrelationId}");
            }
            
            try 
            {
                // Ensure sessioning (auto-restore from stored credentials)
                if (!await _actor.Invoke(() => { UpdateState(); return SdkResultHelpers.IsSessionReady(_tmState); }))
                {
                    Log("Session not ready for refund, auto-restoring...");
                    var (sessionOk, sessionError) = await EnsureSession();
                    if (!sessionOk)
                    {
                        Log($"Auto-session failed: {sessionError}");
                        if (Persistence != null)
                        {
                            await Persistence.ResolveAsync(_currentCorrelationId, new PaymentResult(
                                Success: false,
                                Message: $"Session failed: {sessionError}"));
                            Log($"Persistence: Resolved {_currentCorrelationId} (session failed)");
                            _currentCorrelationId = Guid.Empty;
                        }
                        return new PaymentResult(false, $"Cannot process refund: {sessionError}");
                    }
                }

                var resultEvent = await await _actor.Invoke(async () =>
                {
                    return await StartOperation<PaymentCompletedEvent>(() =>
                    {
                        var pay = Payment.Create();
                        var localPaymentId = Guid.NewGuid().ToString();
                        // The new GUID goes into ReferenceLocalPaymentId rather than
                        // LocalPaymentId and is not kept in a field.
                        pay.ReferenceLocalPaymentId = localPaymentId;
                        pay.RequestedAmounts = CreateAmountTotals(amount, currency);
                        // A refund is an OUTPUT payment of type REFUND. The amount goes through
                        // the same truncating conversion as a sale.
                        pay.PaymentType = PaymentType.OUTPUT;
                        pay.TransactionType = TransactionType.REFUND;
                        _sdk.TransactionManager.StartPayment(pay);
                    },
                    e => e is PaymentCompletedEvent,
                    e => (PaymentCompletedEvent)e);
                });

                // Unlike a sale, a refund failure is not checked for connection loss. It is always
                // resolved, and the correlation ID cleared, when persistence exists.
                if (resultEvent.Status != 0)
                {
                    var result = new PaymentResult(
                        Success: false, 
                        Message: resultEvent.Message ?? "SDK Error",
                        AuthCode: null,
                        MaskedPan: null,
                        CardBrand: null,
                        resultEvent.Payment?.ReferenceLocalPaymentId,
                        LocalPaymentId: resultEvent.Payment?.LocalPaymentId,
                        ReferencePaymentId: resultEvent.Payment?.ReferencePaymentId,
                        PaymentId: resultEvent.Payment?.PaymentId);

                    // Resolve in persistence
                    if (Persistence != null)
                    {
                        await Persistence.ResolveAsync(_currentCorrelationId, result);
                        Log($"Persistence: Resolved REFUND {_currentCorrelationId} (Success={result.Success})");
                        _currentCorrelationId = Guid.Empty;
                    }

                    return result;
                }

                var tx = resultEvent.Payment;
                var txAuthResult = tx?.AuthResult;
                var authResultStr = txAuthResult.HasValue ? txAuthResult.Value.ToString() : null;
                var isSuccess = IsSuccess(authResultStr);
                
                // The message is the event message or the AuthResult name, and may be null when
                // both are missing. No receipts are read and no print events are raised for a
                // refund.
                var result_obj = new PaymentResult(
                    Success: isSuccess, 
                    Message: resultEvent.Message ?? authResultStr,
                    AuthCode: tx?.AuthCode,
                    MaskedPan: tx?.CardInformation?.CardPan,
                    CardBrand: tx?.CardInformation?.PaymentBrand,
                    tx?.ReferenceLocalPaymentId,
                    LocalPaymentId: tx?.LocalPaymentId,
                    ReferencePaymentId: tx?.ReferencePaymentId,
                    PaymentId: tx?.PaymentId,
                    AuthResult: authResultStr,
                    AppSpecificData: tx?.AppSpecificData,
                    History: GetHistory(tx));
                
                // Resolve pending transaction in persistence
                if (Persistence != null)
                {
                    await Persistence.ResolveAsync(_currentCorrelationId, result_obj);
                    Log($"Persistence: Resolved REFUND {_currentCorrelationId} (Success={isSuccess})");
                    _currentCorrelationId = Guid.Empty;
                }
                
                return result_obj;
            }
            catch (Exception ex)
            {
                // Resolve as failed due to exception
                if (Persistence != null)
                {
                    await Persistence.ResolveAsync(_currentCorrelationId, new PaymentResult(
                        Success: false,
                        Message: $"Exception: {ex.Message}"));
                    Log($"Persistence: Resolved REFUND {_currentCorrelationId} due to exception");
                    _currentCorrelationId = Guid.Empty;
                }
                throw;
            }
        }

        /// <summary>Process void in current/open batch - no charge to cardholder. For voiding after signature confirmation.</summary>
        public async Task<PaymentResult> ProcessVoid(Guid orderId, string appSpecificData)
        {
            // With a null appSpecificData the length prints as empty, and the null is passed to
            // the SDK unchanged.
            Log($"Void(AppSpecificData length={appSpecificData?.Length}) for order {orderId}");
            _currentCorrelationId = Guid.NewGuid();
            _currentLocalPaymentId = null;
            
            // Save pending transaction BEFORE executing - critical for crash recovery
            if (Persistence != null)
            {
                // The amount is recorded as zero. RecoverPendingTransactions therefore matches a
                // pending void only to a reported transaction whose amount is zero.
                await Persistence.SavePendingAsync(
                    orderId,
                    _currentCorrelationId,
                    0, // Amount unknown at void
                    "VOID");
                Log($"Persistence: Saved pending VOID {_currentCorrelationId}");
            }
            
            try 
            {
                // Ensure session (auto-restore from stored credentials)
                if (!await _actor.Invoke(() => { UpdateState(); return SdkResultHelpers.IsSessionReady(_tmState); }))
                {
                    Log("Session not ready for void, auto-restoring...");
                    var (sessionOk, sessionError) = await EnsureSession();
                    if (!sessionOk)
                    {
                        Log($"Auto-session failed: {sessionError}");
                        if (Persistence != null)
                        {
                            await Persistence.ResolveAsync(_currentCorrelationId, new PaymentResult(
                                Success: false,
                                Message: $"Session failed: {sessionError}"));
                            Log($"Persistence: Resolved {_currentCorrelationId} (session failed)");
                            _currentCorrelationId = Guid.Empty;
                        }
                        return new PaymentResult(false, $"Cannot process void: {sessionError}");
                    }
                }

                var resultEvent = await await _actor.Invoke(async () =>
                {
                    return await StartOperation<PaymentCompletedEvent>(() =>
                    {
                        var pay = Payment.Create();
                        // The void request carries only the caller's AppSpecificData. No amount or
                        // payment ID is set here.
                        pay.AppSpecificData = appSpecificData;
                        _sdk.TransactionManager.ProcessVoid(pay);
                    },
                    e => e is PaymentCompletedEvent,
                    e => (PaymentCompletedEvent)e);
                });

                // As with a refund, every non-zero status resolves the record. There is no
                // connection-loss branch.
                if (resultEvent.Status != 0)
                {
                    var result = new PaymentResult(Success: false, Message: resultEvent.Message ?? "SDK Error",
                        AuthCode: null,
                        MaskedPan: null,
                        CardBrand: null,
                        resultEvent.Payment?.ReferenceLocalPaymentId,
                        LocalPaymentId: resultEvent.Payment?.LocalPaymentId,
                        ReferencePaymentId: resultEvent.Payment?.ReferencePaymentId,
                        PaymentId: resultEvent.Payment?.PaymentId);
                    
                    if (Persistence != null)
                    {
                        await Persistence.ResolveAsync(_currentCorrelationId, result);
                        Log($"Persistence: Resolved VOID {_currentCorrelationId} (Success={result.Success})");
                        _currentCorrelationId = Guid.Empty;
                    }
                    
                    return result;
                }

                var tx = resultEvent.Payment;
                var txAuthResult = tx?.AuthResult;
                var authResultStr = txAuthResult.HasValue ? txAuthResult.Value.ToString() : null;
                var isSuccess = IsSuccess(authResultStr);
                
                // The result carries no AppSpecificData or receipts. The outcome again depends on
                // the AuthResult that IsSuccess parses.
                var result_obj = new PaymentResult(
                    Success: isSuccess, 
                    Message: resultEvent.Message ?? authResultStr,
                    AuthCode: tx?.AuthCode,
                    MaskedPan: tx?.CardInformation?.CardPan,
                    CardBrand: tx?.CardInformation?.PaymentBrand,
                    tx?.ReferenceLocalPaymentId,
                    LocalPaymentId: tx?.LocalPaymentId,
                    ReferencePaymentId: tx?.ReferencePaymentId,
                    PaymentId: tx?.PaymentId,
                    AuthResult: authResultStr,
                    History: GetHistory(tx));
                
                if (Persistence != null)
                {
                    await Persistence.ResolveAsync(_currentCorrelationId, result_obj);
                    Log($"Persistence: Resolved VOID {_currentCorrelationId} (Success={isSuccess})");
                    _currentCorrelationId = Guid.Empty;
                }
                
                return result_obj;
            }
            catch (Exception ex)
            {
                // Resolve as failed due to exception
                if (Persistence != null)
                {
                    await Persistence.ResolveAsync(_currentCorrelationId, new PaymentResult(
                        Success: false,
                        Message: $"Exception: {ex.Message}"));
                    Log($"Persistence: Resolved VOID {_currentCorrelationId} due to exception");
                    _currentCorrelationId = Guid.Empty;
                }
                throw;
            }
        }

        /// <summary>Check if AuthResult string indicates success</summary>
        private bool IsSuccess(string? authResultStr)
        {
            // Null or empty input is a failure. For example, a completed event whose payment has
            // no AuthResult gives Success false.
            if (string.IsNullOrEmpty(authResultStr)) return false;
            // Case is ignored, so "authorized" parses as AUTHORIZED. Text that is not an enum name
            // falls through to false.
            if (Enum.TryParse<AuthorizationResult>(authResultStr, ignoreCase: true, out var ar))
            {
                // Exactly these five outcomes count as success. Every other AuthorizationResult
                // value gives false.
                return ar is AuthorizationResult.AUTHORIZED or 
                             AuthorizationResult.APPROVED_BASED_ON_DEFERRED_AUTHORIZATION or
                             AuthorizationResult.APPROVED_FOR_PARTIAL_AMOUNT or
                             AuthorizationResult.APPROVED_HONORED_BY_ONLY_ONE_AFFILIATE or
                             AuthorizationResult.AUTHORIZED_OFFLINE;
            }
            return false;
        }

        /// <summary>Cancel the current terminal operation.</summary>
        public async Task Abort()
        {
            Log("Abort()");
            // Sends the abort and returns without waiting for any event. A pending operation still
            // ends on its own completion event or its timeout.
            await _actor.Invoke(() => _sdk.TransactionManager.Abort());
            Log("Abort sent");
        }

        /// <summary>End the current SDK session on the terminal.</summary>
        public async Task EndSession()
        {
            Log("EndSession()");
            // No completion event is awaited. The 100 ms pause gives the SDK time before the
            // cached state is refreshed.
            await _actor.Invoke(() => _sdk.TransactionManager.EndSession());
            
            // Wait for terminal to process
            await Task.Delay(100);
            await _actor.Invoke(() => UpdateState());
        }

        /// <summary>Log out from the terminal SDK. Ends the session first if one is open.</summary>
        public async Task<(bool Success, int Status, string? Message)> Logout()
        {
            Log("Logout()");
            
            // Check if already logged out
            var currentState = await _actor.Invoke(() => { UpdateState(); return _tmState; });
            // UNKNOWN is treated as logged out, so calling this before any login succeeds with
            // status 0.
            if (currentState == TransactionManagerState.LOGGED_OUT || currentState == TransactionManagerState.UNKNOWN)
            {
                Log("Already logged out");
                return (true, 0, "Already logged out");
            }
            
            // End session first if we have one
            if (SdkResultHelpers.IsSessionReady(currentState))
            {
                Log("Ending session before logout...");
                // The session is ended first, and EndSession only pauses 100 ms rather than
                // waiting for confirmation.
                await EndSession();
            }
            
            // Waits for LOGOUT_COMPLETED. A missing message becomes "Logout completed". The
            // operation lock is not taken, so this can overlap a connect or teardown.
            var result = await await _actor.Invoke(async () =>
            {
                return await StartOperation<(int Status, string? Message)>(() =>
                {
                    _sdk.TransactionManager.Logout();
                },
                e => e is TransactionEvent te && te.Type == TransactionEvent.LOGOUT_COMPLETED,
                e => 
                {
                    var te = (TransactionEvent)e;
                    return (te.Status, te.Message ?? "Logout completed");
                });
            });
            
            // Success is exactly status 0, and the raw status is returned alongside for the
            // caller.
            return (result.Status == 0, result.Status, result.Message);
        }

        /// <summary>
        /// Fully tear down the SDK connection. Call when switching shifts/logging out.
        /// </summary>
        public async Task TearDown(bool force = false)
        {
            // Prevent double TearDown - causes Status 303 "Internal Disposed State"
            if (_isTornDown && !force)
            {
                // Returns at once while the flag is set, unless the call is forced.
                Log("TearDown: already torn down, skipping (prevents double TearDown race condition)");
                return;
            }
            
            if (force)
            {
                // Force clears the flag so that the UNKNOWN check below is also bypassed and the
                // SDK teardown always runs.
                Log("TearDown: FORCE mode - resetting _isTornDown flag");
                _isTornDown = false;
            }
            
            // Also check SDK's actual state - if UNKNOWN, nothing has been initialized yet
            var currentTmState = await _actor.Invoke(() => _sdk.TransactionManager?.State ?? TransactionManagerState.UNKNOWN);
            // UNKNOWN, or a null TransactionManager, means nothing has been initialized. The flag
            // is set so later non-forced calls return at the first check.
            if (currentTmState == TransactionManagerState.UNKNOWN && !force)
            {
                Log("TearDown: TransactionManager already in UNKNOWN state, skipping");
                _isTornDown = true;
                return;
            }
            
            // When the lock cannot be taken in time, the method returns without tearing down and
            // without setting the flag, and the caller is not told.
            if (!await _operationLock.WaitAsync(QuickOperationTimeout))
            {
                Log("TearDown: timeout waiting for operation lock");
                return;
            }
            
            try
            {
                // Set before the SDK call, so other non-forced calls skip even while this teardown
                // is still running. It stays set if the teardown throws or times out.
                _isTornDown = true;
                Log($"TearDown: acquired operation lock, TM state was {currentTmState}");
                
                // Completes on an SdkStatus whose Type is the literal "STATUS_TEARDOWN", with the
                // default operation timeout.
                await await _actor.Invoke(async () =>
                {
                    return await StartOperation<SdkStatus>(() =>
                    {
                        _sdk.TearDown();
                    },
                    e => e is SdkStatus s && s.Type == "STATUS_TEARDOWN",
                    e => (SdkStatus)e);
                });
                
                Log("TearDown: completed successfully");
            }
            catch (OperationCanceledException)
            {
                Log("TearDown: cancelled but lock held");
            }
            catch (Exception ex)
            {
                // Every other exception, including a timeout, is logged and swallowed. A caller
                // cannot tell a failed teardown from a successful one.
                Log($"TearDown: exception - {ex.Message}");
            }
            finally
            {
                // The lock is released only on paths that acquired it, since the timeout path
                // returned before the try block.
                _operationLock.Release();
                Log("TearDown: released operation lock");
            }
        }

        /// <summary>
        /// Reconnect to the terminal after connection loss.
        /// Uses the configured TerminalAddress from persistence.
        /// </summary>
        public async Task Reconnect()
        {
            // Uses a non-forced teardown, which is skipped when the service is already torn down
            // or never initialized.
            Log("Reconnect() - tearing down then reconnecting using persisted config");
            
            // Tear down the current connection (ignore errors)
            try 
            { 
                // TearDown already catches its own exceptions, so this handler only sees errors
                // from the state read on the actor.
                await TearDown(); 
            }
            catch (Exception ex) 
            { 
                Log($"TearDown during reconnect failed (may be expected): {ex.Message}");
            }
            
            // Give the SDK a moment to cleanup
            await Task.Delay(500);
            
            // Reconnect using the normal flow which uses Config.TerminalAddress
            await EnsureConnected();
        }

        /// <summary>
        /// FULL SDK RESET - Last resort when soft reconnect fails.
        /// 
        /// This completely disposes and recreates the SDK, actor, and listener.
        /// Use when Reconnect() returns "Teardown required" or similar errors.
        /// </summary>
        public async Task FullResetAsync()
        {
            Log("FullResetAsync: Starting complete SDK reset...");
            
            // Step 1: Clear state
            _isTornDown = false;
            // Clearing the reconnect flag makes the EnsureConnected call at the end start its own
            // loop instead of waiting.
            _isReconnecting = false;
            _deviceState = PaymentDeviceState.NOT_CONNECTED;
            _tmState = TransactionManagerState.UNKNOWN;
            // Subscribers see NOT_CONNECTED and UNKNOWN straight away, before any teardown is
            // attempted.
            StateChanged?.Invoke(this, CurrentState);
            
            // Step 2: Try to tear down (may fail, that's OK)
            try
            {
                Log("FullResetAsync: Attempting graceful teardown...");
                // Calls the SDK directly instead of going through TearDown, so neither the
                // operation lock nor the torn-down flag is involved. SDK errors are swallowed
                // inside the lambda.
                await _actor.Invoke(() => 
                {
                    try { _sdk.TearDown(); } catch { }
                });
                await Task.Delay(500); // Give SDK time to cleanup
            }
            catch (Exception ex)
            {
                Log($"FullResetAsync: Teardown failed (expected): {ex.Message}");
            }
            
            // Step 3: Dispose the old actor (this kills all SDK objects on the actor thread)
            Log("FullResetAsync: Disposing SdkActor...");
            // The old SDK and listener were created by that actor, and disposing it comes before a
            // fresh pair is built.
            await _actor.DisposeAsync();
            
            // Step 4: Give extra time for cleanup
            await Task.Delay(1000);
            
            // Step 5: Create NEW actor with fresh SDK instance
            Log("FullResetAsync: Creating fresh SDK instance...");
            // Repeats the constructor's set-up with the same fallbacks: 10240 KB for a
            // non-positive size and 3 files for a negative rotation count. It reads the Config
            // property instead of the constructor argument.
            var newActor = new SdkActor(() => 
            {
                _sdk = new PaymentSdk();
                _listener = new TerminalListener(OnSdkEvent);
                // Configure SDK logging - use saved config
                PaymentSdk.ConfigureLogLevel(PsdkLogLevel.Info);
                var logPath = Config.LogFilePath ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PSDK.log");
                var logSizeKb = Config.LogFileSizeKb > 0 ? Config.LogFileSizeKb : 10240;
                var logRotate = Config.LogRotateCount >= 0 ? Config.LogRotateCount : 3;
                if (logRotate > 0)
                    PaymentSdk.configureLogFileWithRotation(logPath, logSizeKb, logRotate);
                else
                    PaymentSdk.ConfigureLogFile(logPath, logSizeKb);
            });
            
            // From here on, every Invoke goes to the new actor and the SDK objects it creates.
            _actor = newActor;
            Log("FullResetAsync: SDK reset complete. Attempting to connect...");
            
            // Step 6: Establish fresh connection
            var (success, error) = await EnsureConnected();
            // Unlike Reconnect, a failed connection after the reset is raised as an exception
            // instead of only being logged.
            if (success)
            {
                Log("FullResetAsync: Successfully connected after reset");
            }
            else
            {
                Log($"FullResetAsync: Connection after reset failed: {error}");
                throw new InvalidOperationException($"Full reset completed but connection failed: {error}. Application restart may be required.");
            }
        }

        /// <summary>
        /// Test host connectivity.
        /// </summary>
        public async Task<bool> TestHostConnection()
        {
            Log("TestHostConnection()");
            
            var result = await await _actor.Invoke(async () =>
            {
                return await StartOperation<DeviceManagementEvent>(() =>
                {
                    // The host test command carries no parameters. The reply is matched on an
                    // event with the same action type.
                    var cmd = new DeviceManagementCommand(DeviceManagementAction.TEST_HOST_CONNECTION, null);
                    _sdk.TransactionManager.PerformDeviceManagementCommand(cmd);
                },
                e => e is DeviceManagementEvent dme && dme.ActionType == DeviceManagementAction.TEST_HOST_CONNECTION,
                e => (DeviceManagementEvent)e);
            });
            
            Log($"TestHostConnection result: Status={result.Status}");
            // Only StatusCode.SUCCESS counts as reachable. Any other status, including a failure
            // code, gives false.
            return result.Status == StatusCode.SUCCESS;
        }

        /// <summary>
        /// Reboot the payment terminal. The terminal will restart.
        /// </summary>
        public async Task RebootTerminal()
        {
            Log("RebootTerminal()");
            
            var result = await await _actor.Invoke(async () =>
            {
                return await StartOperation<DeviceManagementEvent>(() =>
                {
                    // Waits for the REBOOT_DEVICE management event, so the call returns once the
                    // terminal reports the outcome.
                    _sdk.TransactionManager.PerformDeviceManagement(DeviceManagementAction.REBOOT_DEVICE);
                },
                e => e is DeviceManagementEvent dme && dme.ActionType == DeviceManagementAction.REBOOT_DEVICE,
                e => (DeviceManagementEvent)e);
            });
            
            Log($"RebootTerminal result: Status={result.Status}");
            if (result.Status != StatusCode.SUCCESS)
            {
                // Any status other than SUCCESS becomes an exception, unlike TestHostConnection,
                // which returns false.
                throw new InvalidOperationException($"Reboot failed with status: {result.Status}");
            }
        }

        /// <summary>
        /// Query the last transaction from this terminal.
        /// </summary>
        public async Task<TransactionQueryResult> QueryLastTransaction()
        {
            Log("QueryLastTransaction()");
            
            var result = await await _actor.Invoke(async () =>
            {
                return await StartOperation<TransactionQueryEvent>(() =>
                {
                    var query = TransactionQuery.Create();
                    // Asks only for the most recent transaction. RecoverPendingTransactions and
                    // the reconnect task both rely on this report.
                    query.IsQueryingLastTransaction = true;
                    _sdk.TransactionManager.ReportManager.QueryTransactions(query);
                },
                e => e is TransactionQueryEvent,
                e => (TransactionQueryEvent)e);
            });
            
            // Any TransactionQueryEvent ends the operation, and the mapper turns its payments into
            // DTOs.
            return MapQueryEventToResult(result);
        }

        /// <summary>
        /// Query all transactions from merchant's reports.
        /// </summary>
        public async Task<TransactionQueryResult> QueryAllTransactions()
        {
            Log("QueryAllTransactions()");
            
            var result = await await _actor.Invoke(async () =>
            {
                return await StartOperation<TransactionQueryEvent>(() =>
                {
                    var query = TransactionQuery.Create();
                    // Without the last-transaction flag or any filter, the query covers the
                    // merchant's report as a whole.
                    query.IsQueryingLastTransaction = false;
                    _sdk.TransactionManager.ReportManager.QueryTransactions(query);
                },
                e => e is TransactionQueryEvent,
                e => (TransactionQueryEvent)e);
            });
            
            return MapQueryEventToResult(result);
        }

        /// <summary>
        /// Query a specific transaction by its PaymentId.
        /// </summary>
        public async Task<TransactionQueryResult> QueryTransactionById(string paymentId)
        {
            Log($"QueryTransactionById({paymentId})");
            
            var result = await await _actor.Invoke(async () =>
            {
                return await StartOperation<TransactionQueryEvent>(() =>
                {
                    var query = TransactionQuery.Create();
                    query.IsQueryingLastTransaction = false;
                    // Adds a single payment ID filter. The result is still a list, which may be
                    // empty.
                    query.AddPaymentId(paymentId);
                    _sdk.TransactionManager.ReportManager.QueryTransactions(query);
                },
                e => e is TransactionQueryEvent,
                e => (TransactionQueryEvent)e);
            });
            
            return MapQueryEventToResult(result);
        }

        /// <summary>
        /// Query SAF (Store and Forward) transactions that are pending upload.
        /// </summary>
        public async Task<TransactionQueryResult> QuerySafTransactions()
        {
            Log("QuerySafTransactions()");
            
            var result = await await _actor.Invoke(async () =>
            {
                return await StartOperation<TransactionQueryEvent>(() =>
                {
                    var query = TransactionQuery.Create();
                    query.IsQueryingLastTransaction = false;
                    query.IsOffline = true;  // Filter for SAF/pending transactions
                    _sdk.TransactionManager.ReportManager.QueryTransactions(query);
                },
                e => e is TransactionQueryEvent,
                e => (TransactionQueryEvent)e);
            });
            
            // The same mapper is used, so SAF entries come back as TransactionDto with IsOffline
            // taken from the payment.
            return MapQueryEventToResult(result);
        }

        /// <summary>
        /// Trigger manual SAF upload for pending offline transactions.
        /// </summary>
        public async Task<int> TriggerSafUpload()
        {
            Log("TriggerSafUpload()");
            
            var status = await _actor.Invoke(() =>
            {
                // A synchronous SDK call whose returned status is used directly. No completion
                // event is awaited.
                return _sdk.TransactionManager.PerformSafUpload();
            });
            
            // A null status is reported as -1.
            var statusCode = status?.StatusCode ?? -1;
            Log($"SAF Upload triggered, status={statusCode}");
            return statusCode;
        }

        /// <summary>
        /// Get device information including SDK version.
        /// </summary>
        public async Task<DeviceInfoDto> GetDeviceInfo()
        {
            Log("GetDeviceInfo()");
            
            return await _actor.Invoke(() =>
            {
                string? serialNumber = null;
                string? firmwareVersion = null;
                
                // The SDK version in the result is a fixed string in this method and is not read
                // from the SDK.
                var sdkVersion = "3.68.9";
                
                // Try to get device info from SDK
                if (_sdk.DeviceInformation.HasValue)
                {
                    try
                    {
                        // Serial-number read errors are swallowed and give null, as does missing
                        // device information.
                        serialNumber = _sdk.DeviceInformation.Value.SerialNumber;
                    }
                    catch { }
                }
                
                return new DeviceInfoDto(sdkVersion, serialNumber, firmwareVersion);
            });
        }

        /// <summary>Reads the full MerchantConfig from the SDK and dumps payment capabilities to the log.</summary>
        public async Task DumpTerminalConfig()
        {
            Log("=== TERMINAL CONFIGURATION DUMP ===");
            
            await _actor.Invoke(() =>
            {
                // Everything below runs on the actor. Only the device information already cached
                // by the SDK is read, and no command is sent.
                var info = _sdk.DeviceInformation;
                if (!info.HasValue)
                {
                    Log("DeviceInformation not available");
                    return;
                }
                
                var device = info.Value;
                Log($"Device: {device.Model} / {device.SerialNumber}");
                Log($"Payment App: {device.PaymentAppName} v{device.PaymentAppVersion}");
                Log($"Protocol: {device.PaymentProtocol}");
                Log($"State: {device.State}");
                Log($"SAF Max Tx: {device.AllowedPendingSAFTransactionCount}");
                
                try
                {
                    // SAF limits are optional. Errors while reading them are ignored so the rest
                    // of the dump continues.
                    var safAmounts = device.AllowedPendingSAFAmount;
                    if (safAmounts != null)
                    {
                        foreach (var amt in safAmounts)
                        {
                            Log($"SAF Limit: {amt.Currency} {amt.AllowedPendingAmount.ToDecimal()}");
                        }
                    }
                }
                catch { }

                var merchants = device.MerchantConfig;
                // Count() walks the sequence once before the loop walks it again.
                if (merchants != null && merchants.Count() > 0)
                {
                    foreach (var m in merchants)
                    {
                        // A merchant without a name is labelled PRIMARY.
                        Log($"--- Merchant: {m.MerchantName ?? "PRIMARY"} ---");
                        Log($"  ForceOfflineEnabled: {FormatOptionalBool(m.IsForceOfflineEnabled)}");
                        Log($"  ManualPurchaseEnabled: {FormatOptionalBool(m.IsManualPurchaseEnabled)}");
                        Log($"  ManualRefundEnabled: {FormatOptionalBool(m.IsManualRefundEnabled)}");
                        Log($"  MotoPurchaseEnabled: {FormatOptionalBool(m.IsMotoPaymentEnabled)}");
                        Log($"  MotoRefundEnabled: {FormatOptionalBool(m.IsMotoRefundEnabled)}");
                        Log($"  PreauthEnabled: {FormatOptionalBool(m.IsPreAuthEnabled)}");
                        Log($"  PurchaseEnabled: {FormatOptionalBool(m.IsPurchaseEnabled)}");
                        Log($"  RefundEnabled: {FormatOptionalBool(m.IsRefundEnabled)}");
                        Log($"  VoidEnabled: {FormatOptionalBool(m.IsVoidEnabled)}");
                        Log($"  TipPromptEnabled: {FormatOptionalBool(m.IsTipPromptEnabled)}");
                        Log($"  CashoutEnabled: {FormatOptionalBool(m.IsCashoutOnlyEnabled)}");
                        Log($"  BalanceEnquiry: {FormatOptionalBool(m.IsBalanceEnquiry)}");
                        Log($"  MaxPurchase: {m.MaxPurchaseAmount}");
                        if (m.Currencies != null) Log($"  Currencies: {string.Join(", ", m.Currencies)}");
                        
                        // Dump raw Config dictionary
                        try
                        {
                            var cfg = m.Config;
                            // Looks up a property named "dict" on the config object, public or
                            // non-public, through reflection. When no such property exists,
                            // nothing is logged for the raw map.
                            var dictProp = cfg?.GetType().GetProperty("dict", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                            if (dictProp != null)
                            {
                                // If the property holds some other type, the as-cast gives null
                                // and the raw map is skipped.
                                var dict = dictProp.GetValue(cfg) as System.Collections.Generic.Dictionary<string, string>;
                                if (dict != null && dict.Count > 0)
                                {
                                    Log("  --- Raw Config Map ---");
                                    foreach (var kvp in dict)
                                    {
                                        Log($"    {kvp.Key} = {kvp.Value}");
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                }
                else
                {
                    Log("No MerchantConfig available");
                }
                
                Log("=== END CONFIG DUMP ===");
            });
        }

        /// <summary>
        /// Prints the contained bool, for example "True". It prints "null" when there is no value
        /// and "?" when reading the optional throws.
        /// </summary>
        internal static string FormatOptionalBool(Optionalbool opt)
        {
            try 
            { 
                return opt.has_value() ? opt.value.ToString() : "null"; 
            }
            catch 
            { 
                return "?"; 
            }
        }

        /// <summary>Respond to SDK user input request (e.g. signature or PIN). Merchant approve/reject.</summary>
        public async Task RespondToUserInput(UserInputRequest request, UserInputResponse response)
        {
            // The request carries the SDK event captured in OnSdkEvent. The reply must be
            // generated from that same event object.
            var sdkEventObj = request.SdkEvent;
            var uiEvent = sdkEventObj as UserInputEvent;
            // Requests built without a UserInputEvent are rejected before anything is sent to the
            // SDK.
            if (uiEvent == null)
                throw new InvalidOperationException("Invalid request - missing SDK event");

            Log($"RespondToUserInput: RequestId={request.RequestId}, Approved={response.Approved}");

            await _actor.Invoke(() =>
            {
                // Use the SDK's GenerateUserInputEventResponse()
                var evtResponse = uiEvent.GenerateUserInputEventResponse();
                
                if (response.Approved)
                {
                    // Approval sets status 0 and marks the value as confirmed. Rejection marks the
                    // response as cancelled and not confirmed.
                    evtResponse.Status = 0; // SUCCESS
                    evtResponse.ResponseValues.IsConfirmed = true;
                }
                else
                {
                    evtResponse.SetCancelled();
                    evtResponse.ResponseValues.IsConfirmed = false;
                }
                
                // Sent through the actor. The method returns once the send is done and does not
                // wait for a follow-up event.
                _sdk.TransactionManager.SendInputResponse(evtResponse);
            });
            
            Log($"RespondToUserInput completed: Approved={response.Approved}");
        }

        /// <summary>
        /// Copies the SDK's device state and manager state into the cached fields. Callers reach it
        /// through the actor, and OnSdkEvent calls it directly.
        /// </summary>
        private void UpdateState()
        {
            // Before the actor's set-up delegate has run, the cache keeps its current values.
            if (_sdk == null) return;
            
            try
            {
                // Cache device state from DeviceInformation
                var device = _sdk.DeviceInformation;
                // Missing device information counts as NOT_CONNECTED, as does any exception while
                // reading it.
                if (device != null)
                {
                    _deviceState = device.Value.State;
                }
                else
                {
                    _deviceState = PaymentDeviceState.NOT_CONNECTED;
                }
            }
            catch 
            { 
                _deviceState = PaymentDeviceState.NOT_CONNECTED; 
            }
            
            try
            {
                // Cache TransactionManager state
                if (_sdk.TransactionManager != null)
                {
                    // When the manager is null or reading it throws, the previous cached manager
                    // state is kept rather than reset.
                    _tmState = _sdk.TransactionManager.State;
                }
            }
            catch { }
        }

        /// <summary>
        /// Handles every SDK callback in one place. It raises notification, user-input and print
        /// handling, then completes the pending operation, then checks for connection loss. The
        /// whole body is wrapped so that no exception returns to the listener.
        /// </summary>
        private void OnSdkEvent(object evt)
        {
            try
            {
                // Log every event type for debugging
                var eventType = evt?.GetType().Name ?? "null";
                Log($"[SDK EVENT RAW] {eventType}");
                
                // Handle NotificationEvent - SDK status messages
                if (evt is NotificationEvent notificationEvent)
                {
                    var notificationType = notificationEvent.NotificationType;
                    var notifTypeStr = notificationType.ToString();
                    var notifMessage = notificationEvent.Message ?? "";
                    Log($"Notification: {notifTypeStr} - {(string.IsNullOrEmpty(notifMessage) ? "(no message)" : notifMessage)}");
                    // Subscribers receive only the message, which is an empty string when the SDK
                    // gives none. The notification type is only logged.
                    Notification?.Invoke(this, notifMessage);
                }
                
                // Check for UserInputEvent
                if (evt is UserInputEvent userInputEvent)
                {
                    var eventTypeStr = userInputEvent.Type;
                    var inputTypeObj = userInputEvent.InputType;
                    var messageStr = userInputEvent.Message;
                    var subcommand = userInputEvent.InputSubcommand;
                    
                    var inputTypeName = inputTypeObj.HasValue ? inputTypeObj.Value.ToString() : "UNKNOWN";
                    var subcommandName = subcommand.HasValue ? subcommand.Value.ToString() : null;
                    
                    Log($"UserInputEvent: Type={eventTypeStr}, InputType={inputTypeName}, Subcommand={subcommandName}");
                    
                    // REQUEST_TYPE = signature/customer interaction needed
                    if (eventTypeStr == "REQUEST_TYPE" || eventTypeStr == UserInputEvent.REQUEST_TYPE)
                    {
                        // Extract signature image if available
                        string? signatureBase64 = null;
                        string? signatureFormat = null;
                        // The signature is optional. A failure while reading it leaves both fields
                        // null, and the request is still raised.
                        try
                        {
                            var signature = userInputEvent.Signature;
                            if (signature != null)
                            {
                                signatureBase64 = signature.DataBase64;
                                signatureFormat = signature.Format;
                                Log($"Signature captured: Format={signatureFormat}, Length={signatureBase64?.Length ?? 0}");
                            }
                        }
                        catch (Exception ex)
                        {
                            Log($"Could not extract signature: {ex.Message}");
                        }
                        
                        // Convert to our DTO and fire event
                        var request = new UserInputRequest(
                            userInputEvent.EventId ?? Guid.NewGuid().ToString(),
                            inputTypeName,
                            subcommandName,
                            userInputEvent.Message,
                            true, // Requires response
                            signatureBase64,
                            signatureFormat,
                            userInputEvent); // Pass SDK object for response
                        
                        // Fire event - ViewModel will handle response
                        UserInputRequested?.Invoke(this, request);
                    }
                }
                
                // Handle PrintEvent - terminal is requesting receipt printing
                if (evt is PrintEvent printEvent)
                {
                    Log($"PrintEvent received: Type={printEvent.Type}, Status={printEvent.Status}");
                    
                    // We acknowledge and let plugin print
                    try
                    {
                        // The print request is always acknowledged as successful here. Receipts
                        // are printed through PrintReceiptRequested from the payment result
                        // instead.
                        var response = printEvent.GenerateEventResponse();
                        if (response != null)
                        {
                            response.SetSuccessful();
                            response.Status = 0; // SUCCESS
                            
                            // The returned task is not awaited, so this callback does not wait for
                            // the actor, and errors from the send are not seen here.
                            _actor.Invoke(() => _sdk.TransactionManager.SendEventResponse(response));
                            Log("Responded to PrintEvent (OK)");
                        }
                    }
                    catch (Exception ex)
                    {
                        Log($"PrintEvent handling error: {ex.Message}");
                    }
                }

                var type = evt?.GetType().Name ?? "null";
                // Builds a one-line summary for the known event types, with a ToString fallback
                // for the rest, used only for the log.
                var details = evt switch {
                    TransactionEvent e => $"Type={e.Type}, Status={e.Status}, Msg={e.Message}",
                    PaymentCompletedEvent e => $"Type={e.Type}, Status={e.Status}, Msg={e.Message}",
                    NotificationEvent e => $"Type={e.NotificationType}, Status={e.StatusInformation.Type}, Msg={e.Message}",
                    SdkStatus s => $"Type={s.Type}, Code={s.StatusCode}, Msg={s.Message}",
                    _ => evt?.ToString() ?? "(null)"
                };
                Log($"EVENT: {type} - {details}");

                // The cache is refreshed for every event before matching, so the connection-loss
                // check below sees the state that came with this event.
                UpdateState();

                // Only an unfinished operation with a predicate can be completed. Events arriving
                // with no pending operation only update state.
                if (_currentOpTcs != null && !_currentOpTcs.Task.IsCompleted && _currentOpPredicate != null)
                {
                    if (_currentOpPredicate(evt))
                    {
                        var opTcs = _currentOpTcs;
                        var opResultSelector = _currentOpResultSelector;
                        // Cleared only after a match, so a later event of the same kind cannot
                        // complete a newer operation that reuses the slot; and before completing,
                        // because the continuation may start that newer operation at once.
                        _currentOpTcs = null;
                        _currentOpPredicate = null;
                        _currentOpResultSelector = null;

                        try 
                        {
                            // Without a selector the raw event becomes the result. A throwing
                            // selector faults the operation instead of escaping the handler.
                            var res = opResultSelector != null ? opResultSelector(evt) : evt;
                            opTcs.TrySetResult(res);
                        }
                        catch (Exception ex)
                        {
                            opTcs.TrySetException(ex);
                        }
                    }
                }
                
                // Check for connection lost and attempt auto-reconnect
                if (_deviceState == PaymentDeviceState.CONNECTION_LOST)
                {
                    Log("CONNECTION_LOST detected!");
                    
                    // Emit event for UI to show specific dialog
                    ConnectionLost?.Invoke(this, "Connection to terminal lost.");
                    
                    // Launches at most one reconnect task at a time. A manual connection loop that
                    // has the flag set also blocks auto-reconnect.
                    if (AutoReconnect && !_isReconnecting)
                    {
                        // Auto-reconnect needs cached device information. Without it the loss is
                        // only reported through the ConnectionLost event.
                        var device = _sdk.DeviceInformation;
                        if (device != null)
                        {
                            // The flag is set before Task.Run, so a second CONNECTION_LOST event
                            // arriving first does not start another task.
                            _isReconnecting = true;
                            Log("Auto-reconnect enabled. Initiating full state restoration...");
                            
                            Task.Run(async () =>
                            {
                                try
                                {
                                    // Step 1: Reconnect (2s for first attempt, then every 10s)
                                    const int delayMs = 2000;
                                    const int secondsPerAttempt = 10; // Each SDK attempt takes ~10s
                                    const int totalSeconds = 120; // 2 minutes
                                    // 120 divided by 10 gives 12 outer attempts: the first after 2
                                    // s, then one every 10 s. Each EnsureConnectedInternal call
                                    // may itself try up to 20 times, so the real duration can
                                    // exceed two minutes.
                                    const int maxAttempts = totalSeconds / secondsPerAttempt; // 12 attempts
                                    
                                    var connected = false;
                                    for (int attempt = 1; attempt <= maxAttempts; attempt++)
                                    {
                                        Log($"Reconnect attempt {attempt}/{maxAttempts}...");
                                        await Task.Delay(attempt == 1 ? delayMs : secondsPerAttempt * 1000);
                                        
                                        // Use isAutoReconnect=true for reconnection
                                        var (success, error) = await EnsureConnectedInternal(true);
                                        
                                        // The bypass flag lets this task's calls proceed even
                                        // though the task itself holds _isReconnecting.
                                        if (success)
                                        {
                                            connected = true;
                                            Log($"✓ Reconnected on attempt {attempt}");
                                            break;
                                        }
                                        
                                        Log($"Attempt {attempt} failed: {error}");
                                    }
                                    
                                    if (!connected)
                                    {
                                        // The correlation ID and pending record are left
                                        // untouched, so the sale stays pending for
                                        // RecoverPendingTransactions.
                                        Log($"✗ Reconnect failed after 2 minutes - pending transactions remain unreconciled");
                                        return;
                                    }
                                    
                                    // Step 2: Restore login
                                    if (!string.IsNullOrEmpty(_lastUserId))
                                    {
                                        Log("Restoring login state...");
                                        // Login is restored only if one had succeeded before. A
                                        // missing password is sent as an empty string.
                                        var (loginOk, loginErr) = await EnsureLoggedIn(
                                            _lastUserId, _lastPassword ?? "", _lastShiftNumber, _lastMerchantId);
                                        if (!loginOk)
                                        {
                                            Log($"✗ Login restore failed - pending transactions remain unreconciled");
                                            return;
                                        }
                                    }
                                    
                                    // Step 3: Restore session if we were in the middle of a payment
                                    if (_currentCorrelationId != Guid.Empty)
                                    {
                                        Log("Restoring session (payment was in progress)...");
                                        // The session result is ignored, and reconciliation runs
                                        // even when the session could not be restored.
                                        await EnsureSession(_lastSessionId);
                                        
                                        // Try to reconcile pending transaction with terminal
                                        Log("Reconciling pending transactions...");
                                        try
                                        {
                                            var queryResult = await QueryLastTransaction();
                                            // Reconciliation needs a stored LocalPaymentId, which
                                            // only a sale sets, and it must equal that of the
                                            // first transaction in the report. Refunds and voids,
                                            // and sales superseded by a newer terminal
                                            // transaction, are not reconciled.
                                            if (queryResult.HasTransactions && _currentLocalPaymentId != null
                                                && queryResult.Transactions[0].LocalPaymentId == _currentLocalPaymentId)
                                            {
                                                // Only the first transaction in the last-transaction
                                                // report is used for reconciliation, and only when its
                                                // LocalPaymentId is the one this payment sent.
                                                var tx = queryResult.Transactions[0];
                                                // A missing AuthResult becomes "UNKNOWN", which does
                                                // not parse as a success, so the record is resolved
                                                // as a failure.
                                                var authResult = tx.AuthResult ?? "UNKNOWN";
                                                Log($"Found previous transaction: PaymentId={tx.PaymentId}, AuthResult={authResult}");
                                                
                                                // Resolve pending transaction if we have persistence
                                                if (Persistence != null && _currentCorrelationId != Guid.Empty)
                                                {
                                                    var authResultEnum = SdkResultHelpers.ParseAuthResult(authResult);
                                                    var success = authResultEnum.HasValue && SdkResultHelpers.IsSuccess(authResultEnum.Value);
                                                    
                                                    var result = new PaymentResult(
                                                        Success: success,
                                                        Message: $"Reconciled: {authResult}",
                                                        AuthCode: tx.AuthCode,
                                                        MaskedPan: tx.MaskedPan,
                                                        CardBrand: tx.CardBrand,
                                                        LocalPaymentId: tx.LocalPaymentId,
                                                        ReferencePaymentId: tx.ReferencePaymentId,
                                                        PaymentId: tx.PaymentId,
                                                        AuthResult: authResult,
                                                        AppSpecificData: tx.AppSpecificData
                                                    );
                                                    
                                                    // The record is resolved under the correlation ID
                                                    // saved by ProcessPayment. The ID is cleared after
                                                    // the query, whatever its outcome.
                                                    await Persistence.ResolveAsync(_currentCorrelationId, result);
                                                    Log($"✓ Persistence: Reconciled transaction {_currentCorrelationId} with AuthResult={authResult}");
                                                    
                                                    if (success)
                                                    {
                                                        Log("✓ Good news: The payment was actually APPROVED!");
                                                    }
                                                    else
                                                    {
                                                        Log("Transaction was NOT approved - can safely retry or use alternate payment");
                                                    }
                                                }
                                                
                                                // Compared as a literal string. The record has
                                                // already been resolved above even in this case.
                                                if (authResult == "IN_PROGRESS")
                                                {
                                                    Log("⚠ Transaction still IN_PROGRESS on terminal - may need manual intervention");
                                                }
                                            }
                                            else
                                            {
                                                // Also reached when the reported transaction's
                                                // LocalPaymentId differs. The pending record then
                                                // stays unresolved in the store.
                                                Log("No previous transaction found on terminal");
                                            }
                                        }
                                        catch (Exception queryEx)
                                        {
                                            // Query failures, including a timeout, are only
                                            // logged, and the correlation ID is still cleared
                                            // below.
                                            Log($"Could not reconcile: {queryEx.Message}");
                                        }
                                        
                                        // Clear correlation ID after handling
                                        _currentCorrelationId = Guid.Empty;
                                    }
                                    else
                                    {
                                        // With no correlation ID there is no payment to recover,
                                        // so the task stops after connecting and logging in.
                                        Log("Idle reconnect - skipping session restore (no payment in progress)");
                                    }
                                    
                                    Log("✓ Auto-reconnect and state restoration complete!");
                                }
                                catch (Exception ex)
                                {
                                    Log($"✗ Auto-reconnect failed: {ex.Message}");
                                }
                                finally
                                {
                                    // Runs on every exit, including the early returns, so a later
                                    // CONNECTION_LOST can start a new task.
                                    _isReconnecting = false;
                                }
                            });
                        }
                    }
                }
                
                // Raised for every event that is handled without an exception, after the cache and
                // any pending operation have been updated.
                StateChanged?.Invoke(this, CurrentState);
            }
            catch (Exception ex)
            {
                Log($"CRITICAL: Exception in OnSdkEvent: {ex.GetType().Name}: {ex.Message}");
            }
        }

        /// <summary>
        /// Every caller in this class invokes it inside an _actor.Invoke lambda. Only the first
        /// argument is the SDK call. The predicate and selector are stored for OnSdkEvent to use.
        /// </summary>
        private Task<T> StartOperation<T>(Action action, Func<object, bool> predicate, Func<object, T> resultSelector, TimeSpan? timeout = null)
        {
            // No caller here passes a timeout, so every operation uses DefaultOperationTimeout.
            var effectiveTimeout = timeout ?? DefaultOperationTimeout;
            
            // Cleanup previous op
            if (_currentOpTcs != null && !_currentOpTcs.Task.IsCompleted)
            {
                // The previous operation's task is not completed or cancelled. Its awaiting caller
                // ends only through its own timeout.
                Log("WARNING: Starting new operation while previous is still pending - overwriting");
            }

            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            // The internal source is typed as object so that it fits the shared slot. Both sources
            // run continuations asynchronously, so completing them from OnSdkEvent does not run
            // the caller's code inline.
            var internalTcs = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            
            _currentOpTcs = internalTcs;
            _currentOpPredicate = predicate;
            // The wrapper boxes T into object so that one selector field can serve every result
            // type.
            _currentOpResultSelector = (e) => resultSelector(e); // Box T

            try
            {
                // The slot is filled before the SDK call, so an event raised during the call
                // itself can still complete the operation.
                action();
            }
            catch (Exception ex)
            {
                // A synchronous throw clears the slot and returns a faulted task. The caller then
                // sees the exception when awaiting, not at the call.
                _currentOpTcs = null;
                _currentOpPredicate = null;
                _currentOpResultSelector = null;
                return Task.FromException<T>(ex);
            }

            // Set up continuation to propagate result to the public TCS
            internalTcs.Task.ContinueWith(t => 
            {
                // Passes the internal outcome to the typed task. Faults keep their inner
                // exceptions, and cancellation stays cancellation.
                if (t.IsFaulted) tcs.TrySetException(t.Exception!.InnerExceptions);
                else if (t.IsCanceled) tcs.TrySetCanceled();
                else 
                {
                    // The boxed result is cast back to T. A selector returning the wrong type
                    // faults the task instead of throwing here.
                    try { tcs.TrySetResult((T)t.Result); }
                    catch (Exception ex) { tcs.TrySetException(ex); }
                }
            }, TaskContinuationOptions.ExecuteSynchronously);

            // On timeout, WaitAsync throws TimeoutException. The SDK operation is not cancelled,
            // and the slot stays filled until a matching event or the next StartOperation.
            return tcs.Task.WaitAsync(effectiveTimeout);
        }

        /// <summary>
        /// Creates an AmountTotals object using the SDK's factory method.
        /// This ensures all internal components are properly initialized.
        /// </summary>
        private AmountTotals CreateAmountTotals(double amount, string currency)
        {
            // The factory is used rather than a constructor. The argument marks a standard
            // transaction.
            var totals = AmountTotals.Create(true);  // true = standard transaction
            
            // The cast truncates toward zero with no scaling. For example, 1234.99 becomes 1234
            // and 0.5 becomes 0.
            var amountInMinor = new FenleZo.Decimal((long)amount);
            
            // The same value is used for the base and total amounts, and every other component is
            // left null.
            totals.SetWithAmounts(
                amountInMinor,           // baseAmount
                null,                    // cashbackAmount
                null,                    // serviceFeeAmount
                null,                    // subsidyAmount
                null,                    // tipAmount
                null,                    // transactionFeeAmount
                amountInMinor            // totalAmount
            );
            
            return totals;
        }

        public async ValueTask DisposeAsync()
        { 
            // Disposes whichever actor is current, so after a FullResetAsync the replacement actor
            // is the one disposed.
            if (_actor != null) await _actor.DisposeAsync(); 
        }

        /// <summary>Extract OperationsHistory from Payment as structured items</summary>
        private List<PaymentHistoryItem>? GetHistory(Payment? payment)
        {
            // Null is returned rather than an empty list both for a missing payment and for a
            // missing history.
            if (payment == null)
            {
                Log("GetHistory: Payment is null");
                return null;
            }

            // OperationsHistory is the SDK property for payment history
            var opsHistory = payment.OperationsHistory;
            if (opsHistory == null)
            {
                Log("GetHistory: payment.OperationsHistory is NULL");
                return null;
            }
            
            var result = new List<PaymentHistoryItem>();
            // Builds one item per history entry, in order. Authorized is read through dynamic
            // binding, so an entry whose Authorized value has no Value member throws at run time
            // and the whole call fails.
            foreach (var op in opsHistory)
            {
                // Extract standard properties from each operation entry
                result.Add(new PaymentHistoryItem(
                    Operation: op.ToString() ?? "Op",
                    Timestamp: op.Timestamp,
                    Authorized: ((dynamic)op.Authorized).Value,
                    Amount: ((object?)op.Amount)?.ToString()
                ));
            }
            
            // An empty history gives an empty list, not null.
            return result;
        }

        /// <summary>
        /// Converts an SDK Payment into the DTO used by the query methods and by
        /// RecoverPendingTransactions for amount matching.
        /// </summary>
        private TransactionDto MapPaymentToDto(Payment payment)
        {
            // Extract receipts from payment (for copies)
            string? merchantReceipt = null;
            string? customerReceipt = null;
            try
            {
                // Unlike ProcessPayment, the HTML form of each receipt is taken. A missing key
                // throws, and the catch leaves that copy and any later one null.
                var receipts = payment.Receipts;
                if (receipts != null)
                {
                    merchantReceipt = receipts[ReceiptType.MERCHANT].AsHtml; // Merchant copy
                    customerReceipt = receipts[ReceiptType.CUSTOMER].AsHtml; // Customer copy
                }
            }
            catch { }
            
            // Both amounts are converted to decimal, which RecoverPendingTransactions compares
            // with the pending amount. IsOffline is the inverse of the payment's IsOnline flag.
            return new TransactionDto
            {
                PaymentId = payment.PaymentId,
                LocalPaymentId = payment.LocalPaymentId,
                ReferencePaymentId = payment.ReferencePaymentId,
                TransactionType = payment.TransactionType?.ToString(),
                AuthResult = payment.AuthResult?.ToString(),
                AuthCode = payment.AuthCode,
                AcquirerResponseMessage = payment.AcquirerResponseMessage,
                PaymentAmount = (decimal?)payment.PaymentAmount?.Value,
                RequestedAmount = (decimal?)payment.RequestedAmounts?.Total?.Value,
                Currency = payment.Currency,
                MaskedPan = payment.CardInformation?.CardPan,
                CardBrand = payment.CardInformation?.PaymentBrand,
                Timestamp = payment.Timestamp,
                MerchantReceipt = merchantReceipt,
                CustomerReceipt = customerReceipt,
                AppSpecificData = payment.AppSpecificData,
                IsOffline = !payment.IsOnline,
                History = GetHistory(payment)
            };
        }

        private TransactionQueryResult MapQueryEventToResult(TransactionQueryEvent queryEvent)
        {
            var transactions = new List<TransactionDto>();
            
            // When the event reports no payments, the result has an empty list rather than null,
            // so callers can read HasTransactions safely.
            if (queryEvent.FoundPayments())
            {
                foreach (var payment in queryEvent.Payments)
                {
                    transactions.Add(MapPaymentToDto(payment));
                }
            }
            
            // The event's status and message are copied unchanged, so callers can tell a failed
            // query from an empty one.
            return new TransactionQueryResult
            {
                Status = queryEvent.Status,
                Message = queryEvent.Message,
                Transactions = transactions
            };
        }
    }
}
