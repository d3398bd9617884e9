// Stand-in for the terminal SDK's entry points (PaymentSdk, TransactionManager, ReportManager) and
// for the payment terminal behind them: 004_FenleZo wraps the vendor's native SDK, which can't be
// had here. TransactionManager acts as the terminal. It answers each call with the listener
// events the callers wait for, made from the request, and keeps a journal of the payments it
// completed in a file per terminal address, so a later SDK instance, in this process or the
// next, can query them.
using System.Globalization;
using System.Net;
using System.Text.Json;

namespace FenleZo;

public interface IPaymentSdk
{
    OptionalPsdkDeviceInformation DeviceInformation { get; }
    TransactionManager TransactionManager { get; }
    void UseDevice(PsdkDeviceInformation device, bool persist);
    void InitializeFromValues(CommerceListener2 listener, Dictionary<string, string> values);
    void TearDown();
}

public class PaymentSdk : IPaymentSdk
{
    // The SDK's own log: the stand-in writes none.
    public static void ConfigureLogLevel(PsdkLogLevel level) { }
    public static void ConfigureLogFile(string path, int sizeKb) { }
    public static void configureLogFileWithRotation(string path, int sizeKb, int count) { }

    private PsdkDeviceInformation? _device;
    public OptionalPsdkDeviceInformation DeviceInformation => _device is { } d ? new(d) : null;
    public TransactionManager TransactionManager { get; } = new();
    public void UseDevice(PsdkDeviceInformation device, bool persist) => _device = device;

    /// <summary>Connects to the terminal at DEVICE_ADDRESS_KEY; without an address no device is found.</summary>
    public void InitializeFromValues(CommerceListener2 listener, Dictionary<string, string> values)
    {
        var tm = TransactionManager;
        tm.Listener = listener;
        var found = values.TryGetValue("DEVICE_ADDRESS_KEY", out var address) && !string.IsNullOrEmpty(address);
        if (found)
        {
            tm.Journal = new Journal(address);
            _device = new PsdkDeviceInformation { State = PaymentDeviceState.CONNECTED };
            tm.State = TransactionManagerState.LOGGED_OUT;
        }
        foreach (var type in new[] { StatusType.STATUS_COMMUNICATION, StatusType.STATUS_TYPE_REFRESH_UI })
            tm.Raise(new Status
            {
                Type = type.ToString(), StatusCode = found ? 0 : -2, Message = found ? "Device connected" : "Device not found",
                StatusInformation = new StatusInformation { Type = type, Result_code = found ? 305 : 303 }
            });
    }

    public void TearDown()
    {
        if (_device is { } d) _device = d with { State = PaymentDeviceState.NOT_CONNECTED };
        TransactionManager.State = TransactionManagerState.UNKNOWN;
        TransactionManager.Raise(new Status { Type = "STATUS_TEARDOWN", Message = "Torn down" });
    }
}

public class TransactionManager
{
    private const int InvalidState = 101, AuthenticationError = 401;
    internal CommerceListener2 Listener;
    internal Journal Journal;
    private Task _events = Task.CompletedTask;
    private static readonly Status Ok = new() { StatusCode = StatusCode.SUCCESS };

    public TransactionManager() => ReportManager = new ReportManager(this);
    public TransactionManagerState State { get; internal set; }
    public ReportManager ReportManager { get; }
    public Transaction Transaction { get; private set; }
    private bool LoggedIn => State is TransactionManagerState.WaitForTransactionRequest or TransactionManagerState.WaitForConfigurationRequest;
    private bool SessionOpen => State == TransactionManagerState.WaitForConfigurationRequest;

    public Status LoginWithCredentials(LoginCredentials credentials)
    {
        var code = State == TransactionManagerState.UNKNOWN ? InvalidState : string.IsNullOrEmpty(credentials.UserId) ? AuthenticationError : 0;
        if (code == 0) State = TransactionManagerState.WaitForTransactionRequest;
        Raise(new TransactionEvent { Type = TransactionEvent.LOGIN_COMPLETED, Status = code });
        return Ok;
    }

    public Status Logout()
    {
        var code = LoggedIn ? 0 : InvalidState;
        if (code == 0) State = TransactionManagerState.LOGGED_OUT;
        Raise(new TransactionEvent { Type = TransactionEvent.LOGOUT_COMPLETED, Status = code });
        return Ok;
    }

    public void StartSession(Transaction transaction)
    {
        var code = LoggedIn ? 0 : InvalidState;
        if (code == 0) (Transaction, State) = (transaction, TransactionManagerState.WaitForConfigurationRequest);
        Raise(new TransactionEvent { Type = TransactionEvent.SESSION_STARTED, Status = code });
    }

    /// <summary>Ending a session that is not open is no error.</summary>
    public void EndSession()
    {
        if (SessionOpen) State = TransactionManagerState.WaitForTransactionRequest;
        Raise(new TransactionEvent { Type = TransactionEvent.SESSION_ENDED });
    }

    public void StartPayment(Payment payment)
    {
        if (InSession()) Complete(payment, payment.TransactionType ?? TransactionType.SALE, payment.RequestedAmounts?.Total?.Value ?? 0, null);
    }

    public void ProcessRefund(Payment payment)
    {
        if (InSession()) Complete(payment, TransactionType.REFUND, payment.RequestedAmounts?.Total?.Value ?? 0, null);
    }

    /// <summary>Voids the journal's payment that carries the request's AppSpecificData, once.</summary>
    public void ProcessVoid(Payment payment)
    {
        if (!InSession()) return;
        var original = Journal.Read(j => j.LastOrDefault(p => p.AppSpecificData == payment.AppSpecificData && p.Type != TransactionType.VOID
                                                               && !j.Any(v => v.ReferencePaymentId == p.PaymentId)));
        Complete(payment, TransactionType.VOID, original?.Amount ?? 0, original);
    }

    // Every answer is complete when sent, so nothing is left running to abort.
    public Status Abort() => Ok;
    public Status Abort2(DisplayOutput output) => Abort();
    public void PerformDeviceManagementCommand(DeviceManagementCommand command) => PerformDeviceManagement(command.Action);
    public void PerformDeviceManagement(DeviceManagementAction action) =>
        Raise(new DeviceManagementEvent { ActionType = action, Status = Journal == null ? InvalidState : 0 });

    /// <summary>Uploads the offline (store-and-forward) payments.</summary>
    public Status PerformSafUpload()
    {
        Journal?.Update(j => { for (var i = 0; i < j.Count; i++) j[i] = j[i] with { IsOnline = true }; });
        return Ok;
    }

    public Status SendInputResponse(UserInputEventResponse response) => Ok;
    public void SendEventResponse(EventResponse response) { }
    public void PresentUserOptions(string header, List<string> options) { }
    public Status PresentCustomerContent2(string message, ContentType type, int minimumDisplayTime, DisplayType display) => Ok;
    public Status RequestUserInput2(RequestParameters parameters) => Ok;

    private bool InSession()
    {
        if (!SessionOpen) Raise(new PaymentCompletedEvent { Type = PaymentCompletedEvent.EVENT_NAME, Status = InvalidState, Message = "No open session" });
        return SessionOpen;
    }

    /// <summary>A void without an original is declined; everything else is approved for its amount.</summary>
    private void Complete(Payment request, TransactionType type, long amount, Entry original)
    {
        var approved = type != TransactionType.VOID || original != null;
        var id = Guid.NewGuid().ToString("N");
        var entry = new Entry(id, request.LocalPaymentId, request.ReferenceLocalPaymentId, original?.PaymentId, request.AppSpecificData ?? id,
            type, request.PaymentType, request.RequestedAmounts?.Total?.Value, amount, !request.IsForceOffline, DateTime.Now,
            !approved ? AuthorizationResult.Declined : request.IsForceOffline ? AuthorizationResult.AUTHORIZED_OFFLINE : AuthorizationResult.AUTHORIZED,
            approved ? Random.Shared.Next(1000000).ToString("D6") : null);
        Journal.Update(j => j.Add(entry));
        Raise(new PaymentCompletedEvent { Type = PaymentCompletedEvent.EVENT_NAME, Payment = entry.ToPayment() });
    }

    /// <summary>Events reach the listener in order, on a thread of their own, as from the terminal.</summary>
    internal void Raise(object e)
    {
        lock (this) _events = _events.ContinueWith(_ => Deliver(e), TaskScheduler.Default);
    }

    private void Deliver(object e)
    {
        switch (e)
        {
            case Status s: Listener?.HandleStatus(s); break;
            case TransactionEvent t: Listener?.HandleTransactionEvent(t); break;
            case PaymentCompletedEvent p: Listener?.HandlePaymentCompletedEvent(p); break;
            case TransactionQueryEvent q: Listener?.HandleTransactionQueryEvent(q); break;
            case DeviceManagementEvent d: Listener?.HandleDeviceManagementEvent(d); break;
        }
    }
}

public class ReportManager(TransactionManager tm)
{
    public void QueryTransactions(TransactionQuery query)
    {
        var found = tm.Journal?.Read(j => (query.IsQueryingLastTransaction ? j.TakeLast(1) : j)
            .Where(p => (query.PaymentIds.Count == 0 || query.PaymentIds.Contains(p.PaymentId)) && (!query.IsOffline || !p.IsOnline))
            .Select(p => p.ToPayment()).ToList()) ?? new List<Payment>();
        tm.Raise(new TransactionQueryEvent { Status = tm.Journal == null ? 101 : 0, Payments = found });
    }
}

/// <summary>
/// The terminal's journal: the payments it completed, in a file per terminal address in the local
/// application data folder (XDG_DATA_HOME on Linux), since the terminal outlives the till's process.
/// </summary>
internal sealed class Journal(string address)
{
    private static readonly object Gate = new();
    private readonly string _path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        "FenleZo", Uri.EscapeDataString(address) + ".json");

    private List<Entry> Load() => File.Exists(_path) ? JsonSerializer.Deserialize<List<Entry>>(File.ReadAllText(_path)) : new List<Entry>();

    /// <summary>Answers from the journal's entries.</summary>
    public T Read<T>(Func<List<Entry>, T> read)
    {
        lock (Gate) return read(Load());
    }

    /// <summary>Runs the change on the journal's entries and keeps the entries it leaves.</summary>
    public void Update(Action<List<Entry>> change)
    {
        lock (Gate)
        {
            var entries = Load();
            change(entries);
            Directory.CreateDirectory(Path.GetDirectoryName(_path)!);
            File.WriteAllText(_path, JsonSerializer.Serialize(entries));
        }
    }
}

/// <summary>A completed payment as the journal keeps it; amounts in minor units.</summary>
internal record Entry(string PaymentId, string LocalPaymentId, string ReferenceLocalPaymentId, string ReferencePaymentId,
    string AppSpecificData, TransactionType Type, PaymentType? PaymentType, long? Requested, long Amount, bool IsOnline,
    DateTime Timestamp, AuthorizationResult AuthResult, string AuthCode)
{
    public Payment ToPayment()
    {
        var r = new Payment
        {
            PaymentId = PaymentId, LocalPaymentId = LocalPaymentId, ReferenceLocalPaymentId = ReferenceLocalPaymentId,
            ReferencePaymentId = ReferencePaymentId, AppSpecificData = AppSpecificData, TransactionType = Type, PaymentType = PaymentType,
            PaymentAmount = new Decimal(Amount), IsOnline = IsOnline, Timestamp = Timestamp, AuthResult = AuthResult, AuthCode = AuthCode
        };
        if (Requested is { } total)
            (r.RequestedAmounts = AmountTotals.Create(true)).SetWithAmounts(null, null, null, null, null, null, new Decimal(total));
        r.OperationsHistory = [new PaymentOperation { Type = Type, Timestamp = Timestamp, Authorized = new Optionalbool(AuthCode != null), Amount = r.PaymentAmount }];
        r.Receipts = new() { [ReceiptType.MERCHANT] = Print("MERCHANT COPY"), [ReceiptType.CUSTOMER] = Print("CARDHOLDER COPY") };
        return r;
    }

    /// <summary>The slip: the copy's name centred over a table of label and value, the shape 006 prints from.</summary>
    private Receipt Print(string copy)
    {
        var amount = Amount.ToString("0.00", CultureInfo.InvariantCulture);
        (string Label, string Value)[] rows = [($"{Type}", amount), ($"{AuthResult}", AuthCode), ("REF", PaymentId)];
        return new Receipt
        {
            AsPlainText = string.Join("\n", rows.Select(x => $"{x.Label} {x.Value}").Prepend(copy)),
            AsHtml = $"<center>{copy}</center><table>" + string.Concat(rows.Select(x =>
                $"<tr><td class=\"left\">{WebUtility.HtmlEncode(x.Label)}</td><td>{WebUtility.HtmlEncode(x.Value)}</td></tr>")) + "</table>",
            Data = new ReceiptData { TransactionType = $"{Type}", TotalAmount = amount, AuthCode = AuthCode, RefNumber = PaymentId }
        };
    }
}
