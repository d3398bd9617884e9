/*
 * Bridges managed callers to native structures. The Optional* classes hold an enum or struct with
 * a presence flag and convert to and from Nullable<T>. The enum optionals also read and write a
 * native optional whose value sits as a 32-bit int at offset 0 and whose flag byte sits at offset
 * 4. The Native*Base classes each own one native block, compare instances by its first int and
 * release it on Dispose, and the sealed COM-visible classes derive from them. ReaderParameters is
 * copied out of a native record at fixed offsets, and DeviceScanListenerInterface builds a native
 * adapter around four delegates and routes its callbacks to abstract methods.
 */
namespace FenleZo
{
  using System.Runtime.InteropServices;
  
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public sealed partial class OptionalEncryptionType : IOptionalEncryptionType
  {
    /// <summary>
    /// Holds the EncryptionType boxed as System.Enum; it stays null until set_value runs, so
    /// get_value on an empty instance unboxes null and throws NullReferenceException.
    /// </summary>
    private System.Enum value_;
    /// <summary>
    /// Presence flag read by has_value, the copy constructor and the native writer; set_value is
    /// the only shown method that sets it to true.
    /// </summary>
    private bool has_value_;

    /// <summary>
    /// Fills a temporary instance, then returns a copy made through the copy constructor; the copy
    /// shares the temporary's boxed enum reference.
    /// </summary>
    public static implicit operator OptionalEncryptionType(EncryptionType value)
    {
      OptionalEncryptionType windows_value = new OptionalEncryptionType();
      windows_value.set_value(value);
      return new OptionalEncryptionType(windows_value);
    }

    /// <summary>
    /// A null Nullable yields an empty optional: for example, (EncryptionType?)null converts to an
    /// instance whose has_value() is false and whose value_ is null.
    /// </summary>
    public static implicit operator OptionalEncryptionType(System.Nullable<EncryptionType> value)
    {
      OptionalEncryptionType windows_value = new OptionalEncryptionType();
      if (value.HasValue) {
        windows_value.set_value(value.Value);
      }
      return new OptionalEncryptionType(windows_value);
    }

    /// <summary>
    /// Inverse of the Nullable conversion: an empty optional becomes null rather than reaching
    /// get_value, which would throw on the null box. A null argument throws at value.has_value().
    /// </summary>
    public static implicit operator System.Nullable<EncryptionType>(OptionalEncryptionType value)
    {
      if (value.has_value()) {
        return value.get_value();
      } else {
        System.Nullable<EncryptionType> ret;
        ret = default(System.Nullable<EncryptionType>);
        return ret;
      }
    }

    /// <summary>
    /// Copies both fields, so orig must be non-null; the boxed value is shared, not re-boxed.
    /// </summary>
    public OptionalEncryptionType(OptionalEncryptionType orig)
    {
      this.value_ = orig.value_;
      this.has_value_ = orig.has_value();
    }

    public OptionalEncryptionType()
    {
      this.value_ = null;
      this.has_value_ = false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool has_value()
    {
      return this.has_value_;
    }

    /// <summary>
    /// Unboxes value_; callers must check has_value first because an empty instance holds null.
    /// </summary>
    public EncryptionType get_value()
    {
      return (EncryptionType)this.value_;
    }

    public void set_value(EncryptionType value)
    {
      this.value_ = (System.Enum)value;
      this.has_value_ = true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe void op_Implicit(ref OptionalEncryptionType _result, NativeStd.EncryptionTypeOptional* value)
    {
      _result = new OptionalEncryptionType(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeStd.EncryptionTypeOptional* op_Implicit(NativeStd.EncryptionTypeOptional* _result, OptionalEncryptionType value)
    {
      // Writes the native layout: the enum as a 32-bit int at offset 0 and the presence byte at
      // offset 4. For an enum whose underlying number is 3, the block becomes int 3 followed by
      // byte 1. When the optional is empty, only the byte is written, as 0, and offset 0 keeps
      // whatever it held.
      if (value.has_value()) {
        *(int*)_result = (int)value.get_value();
        *(sbyte*)((nint)_result + 4) = 1;
      } else {
        *(sbyte*)((nint)_result + 4) = 0;
      }
      // Returns the caller's buffer unchanged so the pointer can be passed straight on.
      return _result;
    }
  }

  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public sealed partial class OptionalPinType : IOptionalPinType
  {
    /// <summary>
    /// Same storage and conversions as OptionalEncryptionType, here for PinType: a boxed value plus
    /// a presence flag, with get_value throwing on an empty instance.
    /// </summary>
    private System.Enum value_;
    private bool has_value_;

    public static implicit operator OptionalPinType(PinType value)
    {
      OptionalPinType windows_value = new OptionalPinType();
      windows_value.set_value(value);
      return new OptionalPinType(windows_value);
    }

    public static implicit operator OptionalPinType(System.Nullable<PinType> value)
    {
      OptionalPinType windows_value = new OptionalPinType();
      if (value.HasValue) {
        windows_value.set_value(value.Value);
      }
      return new OptionalPinType(windows_value);
    }

    /// <summary>
    /// An empty optional converts to a null PinType? instead of unboxing null.
    /// </summary>
    public static implicit operator System.Nullable<PinType>(OptionalPinType value)
    {
      if (value.has_value()) {
        return value.get_value();
      } else {
        System.Nullable<PinType> ret;
        ret = default(System.Nullable<PinType>);
        return ret;
      }
    }

    public OptionalPinType(OptionalPinType orig)
    {
      this.value_ = orig.value_;
      this.has_value_ = orig.has_value();
    }

    public OptionalPinType()
    {
      this.value_ = null;
      this.has_value_ = false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool has_value()
    {
      return this.has_value_;
    }

    public PinType get_value()
    {
      return (PinType)this.value_;
    }

    public void set_value(PinType value)
    {
      this.value_ = (System.Enum)value;
      this.has_value_ = true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe void op_Implicit(ref OptionalPinType _result, NativeStd.NativeOptionalPin* value)
    {
      // Assigns _result by reference from the native pin optional pointer.
      _result = new OptionalPinType(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeStd.NativeOptionalPin* op_Implicit(NativeStd.NativeOptionalPin* _result, OptionalPinType value)
    {
      // Same native layout as the EncryptionType writer: int value at offset 0, flag byte at
      // offset 4, with 1 when set and 0 when empty.
      if (value.has_value()) {
        *(int*)_result = (int)value.get_value();
        *(sbyte*)((nint)_result + 4) = 1;
      } else {
        *(sbyte*)((nint)_result + 4) = 0;
      }
      return _result;
    }
  }

  public class NativeRequestBase : System.IDisposable
  {
    /// <summary>
    /// Native block this wrapper owns. ReleaseTarget frees it and sets it to null, while the Target
    /// property hands the raw pointer to other code and keeps ownership here.
    /// </summary>
    private unsafe NativeStd.FlagBox03* target_;

    [return: MarshalAs(UnmanagedType.U1)]
    public override unsafe bool Equals(object obj)
    {
      // Equality requires the exact same runtime type, so a subclass instance never equals a base
      // instance. It then compares only the first 32-bit int of each block: two wrappers over
      // different blocks whose first ints are both 7 compare equal.
      if (obj != null) {
        System.Type ty = this.GetType();
        System.Type obj_ty = obj.GetType();
        if (ty.Equals(obj_ty)) {
          NativeRequestBase obj_obj = (NativeRequestBase)obj;
          bool _return_value;
          _return_value = *(int*)this.target_ == *(int*)obj_obj.target_;
          // Keeps this wrapper reachable until after the native read, so the garbage collector
          // cannot reclaim it while target_ is in use.
          System.GC.KeepAlive((object)this);
          return _return_value;
        }
      }
      return false;
    }

    internal unsafe NativeStd.FlagBox03* Target
    {
      get
      {
        return this.target_;
      }
    }

    private unsafe void ReleaseTarget()
    {
      NativeStd.FlagBox03* c_target = this.target_;
      if (c_target != null) {
        // Reads the int at offset 4 of the block as an unsigned counter; a nonzero value is passed
        // to Module1.dbt before the block itself is released. For example, 5 goes to dbt, while 0
        // skips the call.
        uint superB_counter = (uint)(*(int*)((nint)c_target + 4));
        if (superB_counter != 0) {
          Module1.dbt(superB_counter);
        }
        // Releases the block with size 8 and clears target_, so a second Dispose finds null and
        // does nothing.
        Module1.delete((void*)c_target, 8u);
        this.target_ = null;
      }
      System.GC.KeepAlive((object)this);
    }

    /// <summary>
    /// The disposing flag is not consulted; the native block is released on both paths.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      this.ReleaseTarget();
    }

    /// <summary>
    /// Releases the native block, then tells the garbage collector not to run a finalizer for this
    /// object.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  }

  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  public sealed class EncryptionRequest : NativeRequestBase, IEncryptionRequest
  {
    /// <summary>
    /// Both constructors only forward to NativeRequestBase, so native ownership, equality and
    /// disposal all live in the base class.
    /// </summary>
    internal EncryptionRequest(EncryptionRequest windows_value)
    : base(windows_value)
    {
    }

    internal unsafe EncryptionRequest(NativeStd.FlagBox03* psdk_value)
    : base(psdk_value)
    {
    }
  }

  [ComVisible(true)]
  public struct ReaderParameters
  {
    /// <summary>
    /// Set only by the constructor or the native conversion and exposed through read-only
    /// properties. The message and any of the arrays may be null when the native side had no value.
    /// </summary>
    private string[] aidList_;
    private bool isBackground_;
    private string message_;
    private PresentationMethod[] presentationMethodNames_;
    private TokenParameters[] tokenParameters_;

    public ReaderParameters(string message, PresentationMethod[] presentationMethodNames, string[] aidList, [MarshalAs(UnmanagedType.U1)] bool isBackground, TokenParameters[] tokenParameters)
    {
      this.aidList_ = aidList;
      this.isBackground_ = isBackground;
      this.message_ = message;
      this.presentationMethodNames_ = presentationMethodNames;
      this.tokenParameters_ = tokenParameters;
    }

    public string[] AidList
    {
      get
      {
        return this.aidList_;
      }
    }

    public bool IsBackground
    {
      // The getter's bool is marshalled as a single byte (U1) for COM callers.
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return this.isBackground_;
      }
    }

    public string Message
    {
      get
      {
        return this.message_;
      }
    }

    public PresentationMethod[] PresentationMethodNames
    {
      get
      {
        return this.presentationMethodNames_;
      }
    }

    public TokenParameters[] TokenParameters
    {
      get
      {
        return this.tokenParameters_;
      }
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ReaderParameters op_Implicit(fenlezo.ReaderParameters* value)
    {
      string skipLint_message;
      PresentationMethod[] skipLint_presentationMethodNames;
      string[] skipLint_aidList;
      TokenParameters[] skipLint_tokenParameters;
      NativeStd.BczBlockNativeOne* token_parameters_optional = (NativeStd.BczBlockNativeOne*)((nint)value + 64);
      // A zero flag maps to null, so absent token parameters reach managed callers as null.
      if (*(byte*)((nint)token_parameters_optional + 12) == 0) {
        skipLint_tokenParameters = null;
      } else {
        skipLint_tokenParameters = Module1.ToTokenParametersArray((NativeStd.BczBlockTarget*)token_parameters_optional);
      }
      // Any nonzero byte at offset 60 counts as true, for example 1 or 255.
      byte is_background = *(byte*)((nint)value + 60);
      NativeStd.FrdBlockNativeOne* aid_list_optional = (NativeStd.FrdBlockNativeOne*)((nint)value + 44);
      if (*(byte*)((nint)aid_list_optional + 12) == 0) {
        skipLint_aidList = null;
      } else {
        skipLint_aidList = Module1.gso((NativeStd.ElementBuffer*)aid_list_optional);
      }
      NativeStd.NativePresentationMethodList* presentation_methods_optional = (NativeStd.NativePresentationMethodList*)((nint)value + 28);
      if (*(byte*)((nint)presentation_methods_optional + 12) == 0) {
        skipLint_presentationMethodNames = null;
      } else {
        skipLint_presentationMethodNames = Module1.ReadPresentationMethodArray((NativeStd.DeferredReaderState*)presentation_methods_optional);
      }
      if (*(byte*)((nint)value + 24) == 0) {
        skipLint_message = null;
      } else {
        // The message string starts at offset 0 of the record, so the record pointer itself is
        // passed as the string.
        skipLint_message = Module1.ReadUtf8String((NativeStd.NativeString*)value);
      }
      // The fields are assigned directly rather than through the constructor; every field is
      // written before result is returned, as C# requires for a local struct.
      ReaderParameters result;
      result.aidList_ = skipLint_aidList;
      result.isBackground_ = is_background != 0;
      result.message_ = skipLint_message;
      result.presentationMethodNames_ = skipLint_presentationMethodNames;
      result.tokenParameters_ = skipLint_tokenParameters;
      return result;
    }
  }

  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  public sealed partial class OptionalReaderParameters : IOptionalReaderParameters
  {
    /// <summary>
    /// Holds ReaderParameters boxed as a ValueType, so each get_value unboxes a fresh copy, and
    /// changes to that copy never reach the stored box.
    /// </summary>
    private System.ValueType value_;
    private bool has_value_;

    public static implicit operator OptionalReaderParameters(ReaderParameters value)
    {
      OptionalReaderParameters windows_value = new OptionalReaderParameters();
      windows_value.set_value(value);
      return new OptionalReaderParameters(windows_value);
    }

    /// <summary>
    /// Copies the Nullable's value into a local before set_value; a null input leaves the optional
    /// empty with value_ null.
    /// </summary>
    public static implicit operator OptionalReaderParameters(System.Nullable<ReaderParameters> value)
    {
      OptionalReaderParameters windows_value = new OptionalReaderParameters();
      if (value.HasValue) {
        ReaderParameters temp = value.Value;
        windows_value.set_value(temp);
      }
      return new OptionalReaderParameters(windows_value);
    }

    /// <summary>
    /// An empty optional becomes a null ReaderParameters? instead of unboxing null.
    /// </summary>
    public static implicit operator System.Nullable<ReaderParameters>(OptionalReaderParameters value)
    {
      if (value.has_value()) {
        return value.get_value();
      } else {
        System.Nullable<ReaderParameters> ret;
        ret = default(System.Nullable<ReaderParameters>);
        return ret;
      }
    }

    /// <summary>
    /// Copies both fields; the boxed struct is shared with orig, not duplicated.
    /// </summary>
    public OptionalReaderParameters(OptionalReaderParameters orig)
    {
      this.value_ = orig.value_;
      this.has_value_ = orig.has_value();
    }

    public OptionalReaderParameters()
    {
      this.value_ = null;
      this.has_value_ = false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool has_value()
    {
      return this.has_value_;
    }

    /// <summary>
    /// Unboxes value_; on an empty instance value_ is null and the cast throws
    /// NullReferenceException, so check has_value first.
    /// </summary>
    public ReaderParameters get_value()
    {
      return (ReaderParameters)this.value_;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe void op_Implicit(ref OptionalReaderParameters _result, NativeStd.NativeOptionalReaderParameters* value)
    {
      // Assigns _result by reference to a new instance built from the native optional pointer.
      _result = new OptionalReaderParameters(value);
    }
  }

  public class NativeReportBase : System.IDisposable
  {
    /// <summary>
    /// Same ownership rules as NativeRequestBase, over a FlagBox02 block: Equals compares the
    /// block's first int, and ReleaseTarget frees the block once and clears this field.
    /// </summary>
    private unsafe NativeStd.FlagBox02* target_;

    [return: MarshalAs(UnmanagedType.U1)]
    public override unsafe bool Equals(object obj)
    {
      if (obj != null) {
        System.Type ty = this.GetType();
        System.Type obj_ty = obj.GetType();
        if (ty.Equals(obj_ty)) {
          NativeReportBase obj_obj = (NativeReportBase)obj;
          bool _return_value;
          // Only the first 32-bit int of each block takes part in equality; the counter at offset
          // 4 is ignored.
          _return_value = *(int*)this.target_ == *(int*)obj_obj.target_;
          System.GC.KeepAlive((object)this);
          return _return_value;
        }
      }
      return false;
    }

    internal unsafe NativeStd.FlagBox02* Target
    {
      get
      {
        return this.target_;
      }
    }

    private unsafe void ReleaseTarget()
    {
      NativeStd.FlagBox02* c_target = this.target_;
      if (c_target != null) {
        // The counter at offset 4 is handled as in NativeRequestBase: a nonzero value goes to
        // Module1.dbt before the block is released.
        uint superB_counter = (uint)(*(int*)((nint)c_target + 4));
        if (superB_counter != 0) {
          Module1.dbt(superB_counter);
        }
        Module1.delete((void*)c_target, 8u);
        this.target_ = null;
      }
      System.GC.KeepAlive((object)this);
    }

    /// <summary>
    /// The disposing flag is ignored; the block is released either way.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      this.ReleaseTarget();
    }

    public void Dispose()
    {
      this.Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  }

  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  public sealed class ReportManager : NativeReportBase, IReportManager
  {
    /// <summary>
    /// Public static string fields that are not readonly, so any caller can reassign these
    /// capability names.
    /// </summary>
    public static string ACQUIRER_RECONCILIATION_CAPABILITY;
    public static string CLOSE_PERIOD_AND_RECONCILE_CAPABILITY;
    public static string CLOSE_PERIOD_CAPABILITY;
    public static string GET_ACTIVE_TOTALS_CAPABILITY;
    public static string GET_GROUP_TOTALS_CAPABILITY;
    public static string GET_PREVIOUS_RECONCILIATION_CAPABILITY;
    public static string PREVIOUS_RECONCILIATION_CAPABILITY;
    public static string RECONCILIATION_LIST_CAPABILITY;
    public static string RECONCILIATION_REPORT_CAPABILITY;
    public static string TERMINAL_RECONCILIATION_CAPABILITY;
    public static string TOTALS_GROUP_ID_CAPABILITY;
    public static string TRANSACTION_QUERY_CAPABILITY;

    /// <summary>
    /// Both constructors forward to NativeReportBase, which holds and releases the native block.
    /// </summary>
    internal ReportManager(ReportManager windows_value)
    : base(windows_value)
    {
    }

    internal unsafe ReportManager(NativeStd.FlagBox02* psdk_value)
    : base(psdk_value)
    {
    }
  }

  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public sealed partial class OptionalTransactionManagerState : IOptionalTransactionManagerState
  {
    /// <summary>
    /// Same boxed-enum storage and conversions as OptionalEncryptionType, for
    /// TransactionManagerState.
    /// </summary>
    private System.Enum value_;
    private bool has_value_;

    public static implicit operator OptionalTransactionManagerState(TransactionManagerState value)
    {
      OptionalTransactionManagerState windows_value = new OptionalTransactionManagerState();
      windows_value.set_value(value);
      return new OptionalTransactionManagerState(windows_value);
    }

    public static implicit operator OptionalTransactionManagerState(System.Nullable<TransactionManagerState> value)
    {
      OptionalTransactionManagerState windows_value = new OptionalTransactionManagerState();
      if (value.HasValue) {
        windows_value.set_value(value.Value);
      }
      return new OptionalTransactionManagerState(windows_value);
    }

    public static implicit operator System.Nullable<TransactionManagerState>(OptionalTransactionManagerState value)
    {
      // An empty optional converts to null instead of reaching get_value.
      if (value.has_value()) {
        return value.get_value();
      } else {
        System.Nullable<TransactionManagerState> ret;
        ret = default(System.Nullable<TransactionManagerState>);
        return ret;
      }
    }

    public OptionalTransactionManagerState(OptionalTransactionManagerState orig)
    {
      this.value_ = orig.value_;
      this.has_value_ = orig.has_value();
    }

    public OptionalTransactionManagerState()
    {
      this.value_ = null;
      this.has_value_ = false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool has_value()
    {
      return this.has_value_;
    }

    public TransactionManagerState get_value()
    {
      return (TransactionManagerState)this.value_;
    }

    public void set_value(TransactionManagerState value)
    {
      this.value_ = (System.Enum)value;
      this.has_value_ = true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe void op_Implicit(ref OptionalTransactionManagerState _result, NativeStd.NativeOptionalTransactionManagerState* value)
    {
      _result = new OptionalTransactionManagerState(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeStd.NativeOptionalTransactionManagerState* op_Implicit(NativeStd.NativeOptionalTransactionManagerState* _result, OptionalTransactionManagerState value)
    {
      // Writes the state as an int at offset 0 and the presence byte at offset 4; when the
      // optional is empty, only the byte is set, to 0.
      if (value.has_value()) {
        *(int*)_result = (int)value.get_value();
        *(sbyte*)((nint)_result + 4) = 1;
      } else {
        *(sbyte*)((nint)_result + 4) = 0;
      }
      return _result;
    }
  }

  public class NativeUpdateKeyBase : System.IDisposable
  {
    /// <summary>
    /// Same ownership rules as the other Native*Base classes, over a FlagBox01 block.
    /// </summary>
    private unsafe NativeStd.FlagBox01* target_;

    [return: MarshalAs(UnmanagedType.U1)]
    public override unsafe bool Equals(object obj)
    {
      if (obj != null) {
        System.Type ty = this.GetType();
        System.Type obj_ty = obj.GetType();
        if (ty.Equals(obj_ty)) {
          NativeUpdateKeyBase obj_obj = (NativeUpdateKeyBase)obj;
          bool _return_value;
          // Compares only the first int of each block, and only for instances of the same runtime
          // type.
          _return_value = *(int*)this.target_ == *(int*)obj_obj.target_;
          System.GC.KeepAlive((object)this);
          return _return_value;
        }
      }
      return false;
    }

    internal unsafe NativeStd.FlagBox01* Target
    {
      get
      {
        return this.target_;
      }
    }

    private unsafe void ReleaseTarget()
    {
      NativeStd.FlagBox01* c_target = this.target_;
      if (c_target != null) {
        // A nonzero counter at offset 4 is passed to Module1.dbt before the block is released.
        uint superB_counter = (uint)(*(int*)((nint)c_target + 4));
        if (superB_counter != 0) {
          Module1.dbt(superB_counter);
        }
        // Clearing target_ after the release makes repeated Dispose calls do nothing.
        Module1.delete((void*)c_target, 8u);
        this.target_ = null;
      }
      System.GC.KeepAlive((object)this);
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      this.ReleaseTarget();
    }

    public void Dispose()
    {
      this.Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  }

  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public sealed class UpdateKeyRequest : NativeUpdateKeyBase, IUpdateKeyRequest
  {
    /// <summary>
    /// Both constructors forward to NativeUpdateKeyBase; this class adds only its COM interface.
    /// </summary>
    internal UpdateKeyRequest(UpdateKeyRequest windows_value)
    : base(windows_value)
    {
    }

    internal unsafe UpdateKeyRequest(NativeStd.FlagBox01* psdk_value)
    : base(psdk_value)
    {
    }
  }

  public class NativeTransactionBase : System.IDisposable
  {
    /// <summary>
    /// Same ownership rules as the other Native*Base classes, over a NativeHandleVe block.
    /// </summary>
    private unsafe NativeStd.NativeHandleVe* target_;

    [return: MarshalAs(UnmanagedType.U1)]
    public override unsafe bool Equals(object obj)
    {
      if (obj != null) {
        System.Type ty = this.GetType();
        System.Type obj_ty = obj.GetType();
        if (ty.Equals(obj_ty)) {
          NativeTransactionBase obj_obj = (NativeTransactionBase)obj;
          bool _return_value;
          // Equal when both are the same runtime type and the first ints of their blocks match.
          _return_value = *(int*)this.target_ == *(int*)obj_obj.target_;
          System.GC.KeepAlive((object)this);
          return _return_value;
        }
      }
      return false;
    }

    internal unsafe NativeStd.NativeHandleVe* Target
    {
      get
      {
        return this.target_;
      }
    }

    private unsafe void ReleaseTarget()
    {
      NativeStd.NativeHandleVe* c_target = this.target_;
      if (c_target != null) {
        // A nonzero counter at offset 4 goes to Module1.dbt before the block is released with size
        // 8.
        uint superB_counter = (uint)(*(int*)((nint)c_target + 4));
        if (superB_counter != 0) {
          Module1.dbt(superB_counter);
        }
        Module1.delete((void*)c_target, 8u);
        this.target_ = null;
      }
      System.GC.KeepAlive((object)this);
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      // The disposing flag is ignored; the block is released either way.
      this.ReleaseTarget();
    }

    public void Dispose()
    {
      this.Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  }

  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  public sealed class TransactionManager : NativeTransactionBase, ITransactionManager
  {
    /// <summary>
    /// Public static string keys and values that are not readonly, so any caller can reassign them.
    /// </summary>
    public static string DEBUG_DELAY_IN_MS_KEY;
    public static string DEBUG_FAIL_EVENT_TYPES_KEY;
    public static string DEBUG_MODE_KEY;
    public static string DEBUG_MODE_STUB_EVENT_KEY;
    public static string DELAYED_CHARGE_CAPABILITY;
    public static string DEVICE_APPLICATION_CERTIFICATION_CODE_KEY;
    public static string DEVICE_APPLICATION_MANUFACTURER_ID_KEY;
    public static string DEVICE_APPLICATION_NAME_KEY;
    public static string DEVICE_APPLICATION_VERSION_KEY;
    public static string DEVICE_DISCOVERY_TIMEOUT_KEY;
    public static string DEVICE_ENCRYPTION_KEY;
    public static string DEVICE_HOST_AUTHENTICATION_ENABLED;
    public static string DEVICE_HOST_AUTHENTICATION_KEY;
    public static string DEVICE_LISTEN_KEY;
    public static string DEVICE_LOGIN_TIMEOUT_KEY;
    public static string DEVICE_PORT_KEY;
    public static string DEVICE_PROTOCOL_CRS;
    public static string DEVICE_PROTOCOL_EPAS;
    public static string DEVICE_PROTOCOL_IL;
    public static string DEVICE_PROTOCOL_KEY;
    public static string DEVICE_PROTOCOL_LOCAL;
    public static string DEVICE_PROTOCOL_NEXO;
    public static string DEVICE_PROTOCOL_SCI;
    public static string DEVICE_PROTOCOL_SDI;
    public static string DEVICE_SUPPORTED_CP_TRIGGERS_KEY;
    public static string DEVICE_TRAINING_MODE_KEY;
    public static string ENABLED_FALLBACK_VALUE;
    public static string ENABLED_VALUE;
    public static string GRATUITY_ADJUSTMENT_CAPABILITY;
    public static string INPUT_CONFIRMATION_CAPABILITY;
    public static string PASSWORD_AT_POS_CAPABILITY;
    /// <summary>
    /// The session and processing states are plain public static ints rather than an enum, and any
    /// caller can overwrite them.
    /// </summary>
    public static int SESSION_CLOSED;
    public static int SESSION_OPEN;
    public static int SESSION_SERVICE_CONNECTING;
    public static string STATIC_PAIRING_PIN;
    public static int TRANSACTION_PROCESSING;
    public static string VF_ASSISTANT_BACKGROUND_COLOR;
    public static string VF_ASSISTANT_FOREGROUND_COLOR;
    public static string VHQ_DEVICE_ID_KEY;

    internal TransactionManager(TransactionManager windows_value)
    : base(windows_value)
    {
    }

    /// <summary>
    /// Forwards to NativeTransactionBase, which owns and releases the native block.
    /// </summary>
    internal unsafe TransactionManager(NativeStd.NativeHandleVe* psdk_value)
    : base(psdk_value)
    {
    }
  }

  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  public sealed partial class OptionalTransactionResult : IOptionalTransactionResult
  {
    /// <summary>
    /// Same boxed-enum storage and conversions as OptionalEncryptionType, for TransactionResult.
    /// </summary>
    private System.Enum value_;
    private bool has_value_;

    public static implicit operator OptionalTransactionResult(TransactionResult value)
    {
      OptionalTransactionResult windows_value = new OptionalTransactionResult();
      windows_value.set_value(value);
      return new OptionalTransactionResult(windows_value);
    }

    public static implicit operator OptionalTransactionResult(System.Nullable<TransactionResult> value)
    {
      OptionalTransactionResult windows_value = new OptionalTransactionResult();
      if (value.HasValue) {
        windows_value.set_value(value.Value);
      }
      return new OptionalTransactionResult(windows_value);
    }

    public static implicit operator System.Nullable<TransactionResult>(OptionalTransactionResult value)
    {
      // An empty optional converts to null instead of unboxing a null value_.
      if (value.has_value()) {
        return value.get_value();
      } else {
        System.Nullable<TransactionResult> ret;
        ret = default(System.Nullable<TransactionResult>);
        return ret;
      }
    }

    public OptionalTransactionResult(OptionalTransactionResult orig)
    {
      this.value_ = orig.value_;
      this.has_value_ = orig.has_value();
    }

    public OptionalTransactionResult()
    {
      this.value_ = null;
      this.has_value_ = false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool has_value()
    {
      return this.has_value_;
    }

    public TransactionResult get_value()
    {
      return (TransactionResult)this.value_;
    }

    public void set_value(TransactionResult value)
    {
      this.value_ = (System.Enum)value;
      this.has_value_ = true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe void op_Implicit(ref OptionalTransactionResult _result, NativeStd.NativeOptionalTransactionResult* value)
    {
      _result = new OptionalTransactionResult(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeStd.NativeOptionalTransactionResult* op_Implicit(NativeStd.NativeOptionalTransactionResult* _result, OptionalTransactionResult value)
    {
      // Writes the result as an int at offset 0 and the presence byte at offset 4: 1 when set, 0
      // when empty.
      if (value.has_value()) {
        *(int*)_result = (int)value.get_value();
        *(sbyte*)((nint)_result + 4) = 1;
      } else {
        *(sbyte*)((nint)_result + 4) = 0;
      }
      return _result;
    }
  }

  public abstract class DeviceScanListenerInterface : System.IDisposable
  {
    /// <summary>
    /// Native listener built in the constructor; it stays null when the 8-byte allocation returns
    /// null.
    /// </summary>
    internal unsafe NativeStd.NativeDeviceScanListener* adapter_;
    /// <summary>
    /// The four delegate fields keep the callback delegates referenced for the object's lifetime.
    /// The same instances are passed to Module1.dzl, and without these fields nothing managed would
    /// reference them once the constructor returns.
    /// </summary>
    private DeviceScanListenerInterfaceAdapterDeviceFoundDelegate delegate_device_found_;
    private DeviceScanListenerInterfaceAdapterDeviceLostDelegate delegate_device_lost_;
    private DeviceScanListenerInterfaceAdapterScanEndedDelegate delegate_scan_ended_;
    private DeviceScanListenerInterfaceAdapterScanStartedDelegate delegate_scan_started_;

    /// <summary>
    /// Subclasses implement these four methods; they receive managed strings and device information
    /// already converted from native form.
    /// </summary>
    public abstract void DeviceFound(string identifier, PsdkDeviceInformation device_information);

    public abstract void DeviceLost(string identifier);

    public abstract void ScanEnded(int status_code, string message);

    public abstract void ScanStarted();

    public unsafe DeviceScanListenerInterface()
    {
      // The delegates are created first because Module1.dzl takes all four when building the
      // adapter.
      this.delegate_device_found_ = new DeviceScanListenerInterfaceAdapterDeviceFoundDelegate(this.deviceFound);
      this.delegate_device_lost_ = new DeviceScanListenerInterfaceAdapterDeviceLostDelegate(this.deviceLost);
      this.delegate_scan_ended_ = new DeviceScanListenerInterfaceAdapterScanEndedDelegate(this.scanEnded);
      this.delegate_scan_started_ = new DeviceScanListenerInterfaceAdapterScanStartedDelegate(this.scanStarted);
      // Allocates the 8-byte outer block. has_own_result records whether the block was handed off,
      // so the outer finally frees it only if an exception escapes first.
      NativeStd.NativeDeviceScanListener* _return_value = (NativeStd.NativeDeviceScanListener*)Module1.@new(8u);
      bool has_own_result = false;
      try {
        if (_return_value != null) {
          // Allocates the 20-byte adapter. If Module1.dzl throws, has_own_skipLint_expr is still
          // false, and the finally releases the block with size 20.
          DeviceScanListenerInterfaceAdapter* skipLint_expr = (DeviceScanListenerInterfaceAdapter*)Module1.@new(20u);
          bool has_own_skipLint_expr = false;
          DeviceScanListenerInterfaceAdapter* skipLint_moneta;
          try {
            if (skipLint_expr != null) {
              skipLint_moneta = Module1.dzl(skipLint_expr, this.delegate_device_found_, this.delegate_device_lost_, this.delegate_scan_ended_, this.delegate_scan_started_);
              has_own_skipLint_expr = true;
            } else {
              // A null allocation passes null on; ownership is marked as taken because there is
              // nothing to free.
              skipLint_moneta = null;
              has_own_skipLint_expr = true;
            }
          } finally {
            if (!has_own_skipLint_expr) {
              Module1.delete((void*)skipLint_expr, 20u);
            }
          }
          // The result of Module1.hdb, called with the outer block and the adapter, becomes
          // adapter_; from here the finally no longer frees the outer block.
          adapter_ = Module1.hdb(_return_value, skipLint_moneta);
          has_own_result = true;
        } else {
          // With no outer block, the listener has no native adapter.
          adapter_ = null;
          has_own_result = true;
        }
      } finally {
        if (!has_own_result) {
          Module1.delete((void*)_return_value, 8u);
        }
      }
      // Keeps this object reachable until the native setup, which uses its delegates, has
      // finished.
      System.GC.KeepAlive((object)this);
    }

    private unsafe void ReleaseAdapter()
    {
      NativeStd.NativeDeviceScanListener* c_adapter_ = adapter_;
      if (c_adapter_ != null) {
        // A nonzero counter at offset 4 goes to Module1.dbt, then the block is released with size
        // 8 and adapter_ is cleared, so a second call does nothing.
        uint superB_counter = (uint)(*(int*)((nint)c_adapter_ + 4));
        if (superB_counter != 0) {
          Module1.dbt(superB_counter);
        }
        Module1.delete((void*)c_adapter_, 8u);
        adapter_ = null;
      }
      System.GC.KeepAlive((object)this);
    }

    /// <summary>
    /// Converts the device information first, then the identifier string, and forwards both to
    /// DeviceFound.
    /// </summary>
    internal unsafe void deviceFound(NativeStd.NativeString* identifier, fenlezo.PsdkDeviceInformation* device_information)
    {
      PsdkDeviceInformation device_information_windows = PsdkDeviceInformation.op_Implicit(device_information);
      this.DeviceFound(Module1.ReadUtf8String(identifier), device_information_windows);
      System.GC.KeepAlive((object)this);
    }

    internal unsafe void deviceLost(NativeStd.NativeString* identifier)
    {
      // Converts the native identifier to a managed string before calling DeviceLost.
      this.DeviceLost(Module1.ReadUtf8String(identifier));
      System.GC.KeepAlive((object)this);
    }

    /// <summary>
    /// status_code passes through unchanged; only the message is converted from the native string.
    /// </summary>
    internal unsafe void scanEnded(int status_code, NativeStd.NativeString* message)
    {
      this.ScanEnded(status_code, Module1.ReadUtf8String(message));
      System.GC.KeepAlive((object)this);
    }

    /// <summary>
    /// Takes no native arguments, so it forwards directly to ScanStarted.
    /// </summary>
    internal void scanStarted()
    {
      this.ScanStarted();
    }

    /// <summary>
    /// The disposing flag is ignored; only the native adapter is released, and the delegate fields
    /// stay set.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      this.ReleaseAdapter();
    }

    public void Dispose()
    {
      this.Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  }
}
