/*
 * Gives managed, COM-visible wrappers for values passed to and from a native payment SDK. The
 * optional wrappers pair a boxed value with a presence flag. Their pointer overloads of
 * op_Implicit copy an enum into a native buffer as an int at offset 0, with a presence byte at
 * offset 4. Value structs are read from native records by fixed field offsets. NativeHandle and
 * NativeResource each own one native record and release it once through Module1. The string-keyed
 * map classes keep their entries in a plain Dictionary that callers can reach directly.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace FenleZo
{
    /// <summary>
    /// Exposed to COM without a generated class interface, so COM clients reach it only through
    /// IAmountAdjustment; both internal constructors pass their argument unchanged to
    /// NativeWrapper, so only this assembly can create instances.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed unsafe class AmountAdjustment : NativeWrapper, IAmountAdjustment
    {
        internal AmountAdjustment(AmountAdjustment windows_value) : base(windows_value)
        {
        }

        internal AmountAdjustment(NativeStd.MxItem* psdk_value) : base(psdk_value)
        {
        }

    }

    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed unsafe partial class OptionalStatusType : IOptionalStatusType
    {
        /// <summary>
        /// Holds the enum boxed, and is null while empty; has_value_ is the flag that decides
        /// presence, and the conversion operators and the native writer read only that flag.
        /// </summary>
        Enum value_ = null;
        bool has_value_ = false;

        /// <summary>
        /// Fills a scratch instance and returns a copy of it, so the caller gets a fresh, present
        /// optional; for example, converting a StatusType gives has_value() true and get_value()
        /// returning that same member.
        /// </summary>
        public static implicit operator OptionalStatusType(StatusType value)
        {
            OptionalStatusType o = new OptionalStatusType();
            o.set_value(value);
            return new OptionalStatusType(o);
        }

        /// <summary>
        /// A null nullable leaves the scratch instance untouched, so the result is an empty
        /// optional rather than one holding a default enum.
        /// </summary>
        public static implicit operator OptionalStatusType(StatusType? value)
        {
            OptionalStatusType o = new OptionalStatusType();
            if (value.HasValue) o.set_value(value.Value);
            return new OptionalStatusType(o);
        }

        /// <summary>
        /// Calls has_value on the argument, so the argument itself must not be null; an empty
        /// optional becomes a null StatusType?.
        /// </summary>
        public static implicit operator StatusType?(OptionalStatusType value)
        {
            if (value.has_value())
                return value.get_value();
            else
                return new StatusType?();
        }

        /// <summary>
        /// Copies the stored value and flag directly, so copying an empty instance yields an empty
        /// optional.
        /// </summary>
        public OptionalStatusType(OptionalStatusType orig) { value_ = orig.value_; has_value_ = orig.has_value(); }
        public OptionalStatusType() { value_ = null; has_value_ = false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool has_value() { return has_value_; }
        
        /// <summary>
        /// On an empty instance value_ is null and the unboxing cast throws NullReferenceException,
        /// so callers check has_value() first.
        /// </summary>
        public StatusType get_value() { return (StatusType)value_; }
        /// <summary>
        /// Setting always marks the value present; there is no member here that clears it back to
        /// empty.
        /// </summary>
        public void set_value(StatusType value) { value_ = value; has_value_ = true; }


        /// <summary>
        /// Replaces the caller's reference with a new wrapper built from the native buffer through
        /// the pointer-taking constructor; the object that was passed in is not changed.
        /// </summary>
        internal static void op_Implicit(ref OptionalStatusType a, NativeStd.StatusTypeBuffer* value)
        {
            a = new OptionalStatusType(value);
        }

        /// <summary>
        /// The buffer layout is a 32-bit enum value followed by a presence byte at offset 4; for a
        /// present value 3, bytes 0 to 3 get 3 and byte 4 gets 1, while an empty optional writes
        /// only byte 4 = 0 and leaves the int as it was; returns the same pointer for chaining.
        /// </summary>
        internal static NativeStd.StatusTypeBuffer* op_Implicit(NativeStd.StatusTypeBuffer* a, OptionalStatusType value)
        {
            if (value.has_value())
            {
                *(int*)a = (int)value.get_value();
                *((byte*)a + 4) = 1;
            }
            else
            {
                *((byte*)a + 4) = 0;
            }
            return a;
        }

    }


    /// <summary>
    /// Immutable pair read from and written to a native record made of two ints, with the status
    /// type first and the result code second.
    /// </summary>
    [ComVisible(true)]
    public struct StatusInformation
    {
        private int result_code_;
        private StatusType type_;

        public StatusInformation(StatusType type, int result_code)
        {
            result_code_ = result_code;
            type_ = type;
        }

        public int Result_code => result_code_;
        public StatusType Type => type_;

        /// <summary>
        /// Reads the record as an int array; native ints {2, 17} give Type = (StatusType)2 and
        /// Result_code = 17, so the field order here must match the native layout.
        /// </summary>
        public static unsafe implicit operator StatusInformation(fenlezo.StatusInformation* value)
        {
            int* fields = (int*)value;
            return new StatusInformation
            {
              result_code_ = fields[1]
            , type_ = (StatusType)fields[0]
            };
        }

        /// <summary>
        /// Writes back in the same order as the reader, type into slot 0 and result code into slot
        /// 1, so a round trip through one buffer keeps both values; returns the buffer pointer.
        /// </summary>
        internal static unsafe fenlezo.StatusInformation* op_Implicit(fenlezo.StatusInformation* a, ref StatusInformation value)
        {
            int* fields = (int*)a;
            fields[0] = (int)value.type_;
            fields[1] = value.result_code_;
            return a;
        }
    }

    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed unsafe partial class OptionalStatusInformation : IOptionalStatusInformation
    {
        /// <summary>
        /// Holds a boxed StatusInformation, or null while empty; the struct is boxed so that null
        /// can stand for no value.
        /// </summary>
        private ValueType value_ = null;
        private bool has_value_ = false;

        /// <summary>
        /// Builds a scratch instance and returns a copy of it, so each conversion yields a separate
        /// optional that shares the same boxed value.
        /// </summary>
        public static implicit operator OptionalStatusInformation(StatusInformation value)
        {
            OptionalStatusInformation o = new OptionalStatusInformation();
            o.set_value(value);
            return new OptionalStatusInformation(o);
        }

        public static implicit operator OptionalStatusInformation(StatusInformation? value)
        {
            OptionalStatusInformation o = new OptionalStatusInformation();
            if (value.HasValue) o.set_value(value.Value);
            return new OptionalStatusInformation(o);
        }

        /// <summary>
        /// The argument must not be null because has_value is called on it; empty maps to a null
        /// StatusInformation?.
        /// </summary>
        public static implicit operator StatusInformation?(OptionalStatusInformation value)
        {
            if (value.has_value())
                return value.get_value();
            else
                return new StatusInformation?();
        }

        /// <summary>
        /// Copies the boxed value as is, so copying an empty instance yields an empty optional.
        /// </summary>
        public OptionalStatusInformation(OptionalStatusInformation orig)
        {
            value_ = orig.value_;
            has_value_ = orig.has_value();
        }
        public OptionalStatusInformation()
        {
            value_ = null;
            has_value_ = false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool has_value() { return has_value_; }
        /// <summary>
        /// Unboxing null throws NullReferenceException, so this is only valid after has_value()
        /// returns true.
        /// </summary>
        public StatusInformation get_value() { return (StatusInformation)(value_); }
        
        /// <summary>
        /// Rebinds the ref argument to a wrapper constructed from the native buffer; no reverse
        /// writer is declared alongside it in this class.
        /// </summary>
        internal static void op_Implicit(ref OptionalStatusInformation a, NativeStd.StatusInformationBuffer* value)
        {
            a = new OptionalStatusInformation(value);
        }
    }

    public unsafe partial class NativeHandle : System.IDisposable
    {

        /// <summary>
        /// Points to the native record this instance owns, and becomes null once delete_target_ has
        /// released it; the Target property hands out this same pointer without transferring
        /// ownership.
        /// </summary>
        private NativeStd.NativeCommerceResponse* target_;

        /// <summary>
        /// Funnels destruction through delete_target_, so it shares the null check that keeps a
        /// repeated release from freeing twice.
        /// </summary>
        void General_dtor()
        {
            delete_target_();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            // Two handles compare equal only when they have the same runtime type and the first
            // int of their native records matches; both targets must still be live, because each
            // pointer is dereferenced.
            if (obj == null) return false;
            if (!this.GetType().Equals(obj.GetType())) return false;
            return *(int*)((NativeHandle)obj).target_ == *(int*)this.target_;
        }


        internal NativeStd.NativeCommerceResponse* Target { get { return target_; } }

        /// <summary>
        /// Copies target_ to a local and does nothing when it is already null, which makes repeat
        /// calls harmless.
        /// </summary>
        void delete_target_()
        {
            NativeStd.NativeCommerceResponse* t = target_;
            if (t != null)
            {
                // The handle is read before the record is deleted because reading t->handle_
                // afterwards would touch freed memory; a zero handle is skipped and not passed to
                // FreeHandle.
                uint handle = t->handle_;
                if (handle != 0)
                    Module1.FreeHandle(handle);
                Module1.delete(t, 8u);
                // Clearing the pointer after the delete is what lets Dispose, General_dtor and
                // later calls see the record as already gone.
                target_ = null;
            }
        }

        /// <summary>
        /// Both branches free the native record; target_ is cleared afterwards, so a second
        /// Dispose frees nothing.
        /// </summary>
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.delete_target_();
            }
            else
            {
                this.delete_target_();
            }
        }

        /// <summary>
        /// Releases the record right away, then SuppressFinalize keeps the garbage collector from
        /// running a finalizer for an object that no longer owns anything.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// COM-visible response object whose native record is owned and released by NativeHandle; both
    /// internal constructors pass their argument to the base unchanged.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed unsafe class CommerceResponse : NativeHandle, ICommerceResponse
    {
        internal CommerceResponse(CommerceResponse windows_value) : base(windows_value)
        {
        }

        internal CommerceResponse(NativeStd.NativeCommerceResponse* psdk_value) : base(psdk_value)
        {
        }

    }

    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed unsafe partial class OptionalAccountType : IOptionalAccountType
    {
        /// <summary>
        /// Boxed AccountType, or null while empty; presence is tracked by has_value_, not by
        /// testing this field.
        /// </summary>
        Enum value_ = null;
        bool has_value_ = false;

        public static implicit operator OptionalAccountType(AccountType value)
        {
            OptionalAccountType o = new OptionalAccountType();
            o.set_value(value);
            return new OptionalAccountType(o);
        }

        public static implicit operator OptionalAccountType(AccountType? value)
        {
            OptionalAccountType o = new OptionalAccountType();
            if (value.HasValue) o.set_value(value.Value);
            return new OptionalAccountType(o);
        }

        public static implicit operator AccountType?(OptionalAccountType value)
        {
            if (value.has_value())
                return value.get_value();
            else
                return new AccountType? ();
        }

        public OptionalAccountType(OptionalAccountType orig) { value_ = orig.value_; has_value_ = orig.has_value(); }
        public OptionalAccountType() { value_ = null; has_value_ = false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool has_value() { return has_value_; }

        public AccountType get_value() { return (AccountType)value_; }
        public void set_value(AccountType value) { value_ = value; has_value_ = true; }


        internal static void op_Implicit(ref OptionalAccountType a, NativeStd.AccountTypeBuffer* value)
        {
            a = new OptionalAccountType(value);
        }

        /// <summary>
        /// Uses the same layout as the other enum optionals, an int at offset 0 and a presence byte
        /// at offset 4; an empty value clears only the flag byte, so the int keeps whatever was
        /// there before.
        /// </summary>
        internal unsafe static NativeStd.AccountTypeBuffer* op_Implicit(NativeStd.AccountTypeBuffer* a, OptionalAccountType value)
        {
            if (value.has_value())
            {
                *(int*)a = (int)value.get_value();
                *((byte*)a + 4) = 1;
            }
            else
            {
                *((byte*)a + 4) = 0;
            }
            return a;
        }

    }

    /// <summary>
    /// String-keyed store of decimals backed by one Dictionary; the virtual members let derived
    /// maps change how entries are added or looked up.
    /// </summary>
    public class DecimalMapBase
    {
        public DecimalMapBase()
        {

        }

        /// <summary>
        /// Uses the indexer, so inserting an existing key replaces its value and size() does not
        /// change; a null key throws ArgumentNullException from Dictionary.
        /// </summary>
        public virtual void insert(string key, Decimal val)
        {
            internal_dict_[key] = val;
        }


        public virtual int size()
        {
            return internal_dict_.Count;
        }



        /// <summary>
        /// A missing key returns 0m, the decimal default, so a caller cannot tell an absent key
        /// from a stored zero without looking in get_dict().
        /// </summary>
        public virtual Decimal find(string key)
        {
            Decimal value = default;
            if (internal_dict_.TryGetValue(key, out value))
                return value;
            return default;
        }
        /// <summary>
        /// Declared after the methods but set by its field initializer when the object is built, so
        /// it is ready before any method call.
        /// </summary>
        Dictionary<string, Decimal> internal_dict_ = new Dictionary<string, Decimal>();
        /// <summary>
        /// Returns the live dictionary, not a copy, so changes made through it show up in size()
        /// and find().
        /// </summary>
        public Dictionary<string, Decimal> get_dict()
        {
            return internal_dict_;
        }
    }

    /// <summary>
    /// COM-visible map with no members of its own; all behaviour comes from DecimalMapBase.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed class StringToDecimalMap : DecimalMapBase, IStringToDecimalMap
    {
        public StringToDecimalMap()
        {
        }
    }

    public unsafe partial class NativeResource : System.IDisposable
    {

        /// <summary>
        /// Owned pointer to the native totals record; it is null after release, and Target exposes
        /// it without handing over ownership.
        /// </summary>
        private NativeStd.NativeAmountTotals* target_;

        void General_dtor()
        {
            delete_target_();
        }


        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (!this.GetType().Equals(obj.GetType())) return false;
            // Equality needs matching runtime types and equal first ints in both native records,
            // so both records must still be allocated.
            return *(int*)((NativeResource)obj).target_ == *(int*)this.target_;
        }


        internal NativeStd.NativeAmountTotals* Target { get { return target_; } }

        /// <summary>
        /// Same release order as NativeHandle: read and free a nonzero handle, delete the record,
        /// then null the pointer so a second call finds nothing to free.
        /// </summary>
        void delete_target_()
        {
            NativeStd.NativeAmountTotals* t = target_;
            if (t != null)
            {
                uint handle = t->handle_;
                if (handle != 0)
                    Module1.FreeHandle(handle);
                Module1.delete(t, 8u);
                target_ = null;
            }
        }

        /// <summary>
        /// Both paths release the record and clear target_, so a later Dispose frees nothing.
        /// </summary>
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.delete_target_();
            }
            else
            {
                this.delete_target_();
            }
        }

        /// <summary>
        /// Frees the native record at once and removes the object from finalization, because there
        /// is nothing left to release.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// COM-visible totals object; ownership and release of its native record are handled by
    /// NativeResource.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed unsafe class AmountTotals : NativeResource, IAmountTotals
    {
        internal AmountTotals(AmountTotals windows_value) : base(windows_value)
        {
        }

        internal AmountTotals(NativeStd.NativeAmountTotals* psdk_value) : base(psdk_value)
        {
        }

    }

    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed unsafe partial class OptionalAuthorizationMethod : IOptionalAuthorizationMethod
    {
        /// <summary>
        /// Boxed AuthorizationMethod, or null while empty, paired with the has_value_ flag.
        /// </summary>
        Enum value_ = null;
        bool has_value_ = false;

        /// <summary>
        /// Returns a copy of a filled scratch instance, so the result is always present and holds
        /// the given member.
        /// </summary>
        public static implicit operator OptionalAuthorizationMethod(AuthorizationMethod value)
        {
            OptionalAuthorizationMethod o = new OptionalAuthorizationMethod();
            o.set_value(value);
            return new OptionalAuthorizationMethod(o);
        }

        public static implicit operator OptionalAuthorizationMethod(AuthorizationMethod? value)
        {
            OptionalAuthorizationMethod o = new OptionalAuthorizationMethod();
            if (value.HasValue) o.set_value(value.Value);
            return new OptionalAuthorizationMethod(o);
        }

        public static implicit operator AuthorizationMethod?(OptionalAuthorizationMethod value)
        {
            if (value.has_value())
                return value.get_value();
            else
                return new AuthorizationMethod ? ();
        }

        public OptionalAuthorizationMethod(OptionalAuthorizationMethod orig) { value_ = orig.value_; has_value_ = orig.has_value(); }
        public OptionalAuthorizationMethod() { value_ = null; has_value_ = false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool has_value() { return has_value_; }

        public AuthorizationMethod get_value() { return (AuthorizationMethod)value_; }
        public void set_value(AuthorizationMethod value) { value_ = value; has_value_ = true; }


        internal static void op_Implicit(ref OptionalAuthorizationMethod a, NativeStd.AuthorizationMethodBuffer* value)
        {
            a = new OptionalAuthorizationMethod(value);
        }

        /// <summary>
        /// Writes the enum as an int at offset 0 and the presence byte at offset 4; for an empty
        /// optional only the byte is written, as 0.
        /// </summary>
        internal static NativeStd.AuthorizationMethodBuffer* op_Implicit(NativeStd.AuthorizationMethodBuffer* a, OptionalAuthorizationMethod value)
        {
            if (value.has_value())
            {
                *(int*)a = (int)value.get_value();
                *((byte*)a + 4) = 1;
            }
            else
            {
                *((byte*)a + 4) = 0;
            }
            return a;
        }

    }

    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed unsafe partial class OptionalAuthorizationResult : IOptionalAuthorizationResult
    {
        /// <summary>
        /// Boxed AuthorizationResult, or null while empty; get_value throws if it is called while
        /// this is null.
        /// </summary>
        Enum value_ = null;
        bool has_value_ = false;

        public static implicit operator OptionalAuthorizationResult(AuthorizationResult value)
        {
            OptionalAuthorizationResult o = new OptionalAuthorizationResult();
            o.set_value(value);
            return new OptionalAuthorizationResult(o);
        }

        public static implicit operator OptionalAuthorizationResult(AuthorizationResult? value)
        {
            OptionalAuthorizationResult o = new OptionalAuthorizationResult();
            if (value.HasValue) o.set_value(value.Value);
            return new OptionalAuthorizationResult(o);
        }

        /// <summary>
        /// Converting an empty optional gives a null AuthorizationResult?; a null argument throws
        /// because has_value is called on it.
        /// </summary>
        public static implicit operator AuthorizationResult?(OptionalAuthorizationResult value)
        {
            if (value.has_value())
                return value.get_value();
            else
                return new AuthorizationResult ? ();
        }

        public OptionalAuthorizationResult(OptionalAuthorizationResult orig) { value_ = orig.value_; has_value_ = orig.has_value(); }
        public OptionalAuthorizationResult() { value_ = null; has_value_ = false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool has_value() { return has_value_; }

        public AuthorizationResult get_value() { return (AuthorizationResult)value_; }
        public void set_value(AuthorizationResult value) { value_ = value; has_value_ = true; }

        internal static void op_Implicit(ref OptionalAuthorizationResult a, NativeStd.AuthorizationResultBuffer* value)
        {
            a = new OptionalAuthorizationResult(value);
        }

        /// <summary>
        /// Same int-plus-flag layout as the other enum buffers; the native side must read byte 4
        /// before it trusts the int, since an empty write leaves the int unchanged.
        /// </summary>
        internal static NativeStd.AuthorizationResultBuffer* op_Implicit(NativeStd.AuthorizationResultBuffer* a, OptionalAuthorizationResult value)
        {
            if (value.has_value())
            {
                *(int*)a = (int)value.get_value();
                *((byte*)a + 4) = 1;
            }
            else
            {
                *((byte*)a + 4) = 0;
            }
            return a;
        }
    }

    /// <summary>
    /// Immutable id and timestamp pair; either string may be null when the native record marks it
    /// absent.
    /// </summary>
    [ComVisible(true)]
    public struct CardAcquisitionReference
    {
        private string id_;
        private string timestamp_;

        public CardAcquisitionReference(string id, string timestamp)
        {
            id_ = id;
            timestamp_ = timestamp;
        }

        public string Id => id_;
        public string Timestamp => timestamp_;

        public unsafe static implicit operator CardAcquisitionReference(fenlezo.CardAcquisitionReference* value)
        {
            string id, timestamp;
            // The timestamp is an optional-string record that starts 28 bytes into the source,
            // after the id record, which takes offsets 0 to 27.
            NativeStd.NativeOptionalString* optionalTimestamp = (NativeStd.NativeOptionalString*)((byte*)value + 28);
            // A zero presence byte at offset 24 inside the timestamp record means no value, which
            // becomes null rather than an empty string.
            if (*((byte*)optionalTimestamp + 24) == 0)
            {
                timestamp = null;
            }
            else
            {
                timestamp = Module1.ReadUtf8String((NativeStd.NativeString*)optionalTimestamp);
            }
            // The id record carries its own presence byte at offset 24; when it is set, the string
            // is read from the start of the record through Module1.ReadUtf8String.
            if (*((byte*)value + 24) == 0)
            {
                id = null;
            }
            else
            {
                id = Module1.ReadUtf8String((NativeStd.NativeString*)value);
            }
            return new CardAcquisitionReference
            {
                id_ = id
                ,
                timestamp_ = timestamp
            };
        }
    }


    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed unsafe partial class OptionalCardAcquisitionReference : IOptionalCardAcquisitionReference
    {
        /// <summary>
        /// Holds a boxed CardAcquisitionReference, or null while empty; copies share this one boxed
        /// instance.
        /// </summary>
        private ValueType value_ = null;
        private bool has_value_ = false;

        public static implicit operator OptionalCardAcquisitionReference(CardAcquisitionReference value)
        {
            OptionalCardAcquisitionReference o = new OptionalCardAcquisitionReference();
            o.set_value(value);
            return new OptionalCardAcquisitionReference(o);
        }

        public static implicit operator OptionalCardAcquisitionReference(CardAcquisitionReference? value)
        {
            OptionalCardAcquisitionReference o = new OptionalCardAcquisitionReference();
            if (value.HasValue) o.set_value(value.Value);
            return new OptionalCardAcquisitionReference(o);
        }

        /// <summary>
        /// A present value is unboxed into the nullable and an empty one gives null; the argument
        /// must not be null.
        /// </summary>
        public static implicit operator CardAcquisitionReference?(OptionalCardAcquisitionReference value)
        {
            if (value.has_value())
                return value.get_value();
            else
                return new CardAcquisitionReference ? ();
        }

        /// <summary>
        /// Copies the boxed value as is, so copying an empty instance yields an empty optional.
        /// </summary>
        public OptionalCardAcquisitionReference(OptionalCardAcquisitionReference orig)
        {
            value_ = orig.value_;
            has_value_ = orig.has_value();
        }
        public OptionalCardAcquisitionReference()
        {
            value_ = null;
            has_value_ = false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool has_value() { return has_value_; }

        /// <summary>
        /// Valid only when has_value() is true, because unboxing a null value_ throws
        /// NullReferenceException.
        /// </summary>
        public CardAcquisitionReference get_value() { return (CardAcquisitionReference)(value_); }

        internal static void op_Implicit(ref OptionalCardAcquisitionReference a, NativeStd.CardAcquisitionReferenceBuffer* value)
        {
            a = new OptionalCardAcquisitionReference(value);
        }
    }

    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed unsafe partial class OptionalCvv2Result : IOptionalCvv2Result
    {
        /// <summary>
        /// Boxed Cvv2Result, or null while empty; presence comes from has_value_.
        /// </summary>
        Enum value_ = null;
        bool has_value_ = false;

        public static implicit operator OptionalCvv2Result(Cvv2Result value)
        {
            OptionalCvv2Result o = new OptionalCvv2Result();
            o.set_value(value);
            return new OptionalCvv2Result(o);
        }
        public static implicit operator OptionalCvv2Result(Cvv2Result? value)
        {
            OptionalCvv2Result o = new OptionalCvv2Result();
            if (value.HasValue) o.set_value(value.Value);
            return new OptionalCvv2Result(o);
        }

        public static implicit operator Cvv2Result?(OptionalCvv2Result value)
        {
            if (value.has_value())
                return value.get_value();
            else
                return new Cvv2Result ? ();
        }

        public OptionalCvv2Result(OptionalCvv2Result orig) { value_ = orig.value_; has_value_ = orig.has_value(); }
        public OptionalCvv2Result() { value_ = null; has_value_ = false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool has_value() { return has_value_; }

        public Cvv2Result get_value() { return (Cvv2Result)value_; }
        public void set_value(Cvv2Result value) { value_ = value; has_value_ = true; }


        internal static void op_Implicit(ref OptionalCvv2Result a, NativeStd.Cvv2ResultBuffer* value)
        {
            a = new OptionalCvv2Result(value);
        }

        /// <summary>
        /// Writes a present value as its int at offset 0 with byte 4 set to 1, or only byte 4 = 0
        /// when empty, then returns the same buffer.
        /// </summary>
        internal static NativeStd.Cvv2ResultBuffer* op_Implicit(NativeStd.Cvv2ResultBuffer* a, OptionalCvv2Result value)
        {
            if (value.has_value())
            {
                *(int*)a = (int)value.get_value();
                *((byte*)a + 4) = 1;
            }
            else
            {
                *((byte*)a + 4) = 0;
            }
            return a;
        }

    }

    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed unsafe partial class OptionalPresentationMethod : IOptionalPresentationMethod
    {
        /// <summary>
        /// Boxed PresentationMethod, or null while empty; its native buffer type is
        /// NativeStd.NativeNt, but the layout written is the same int-plus-flag form.
        /// </summary>
        Enum value_ = null;
        bool has_value_ = false;

        public static implicit operator OptionalPresentationMethod(PresentationMethod value)
        {
            OptionalPresentationMethod o = new OptionalPresentationMethod();
            o.set_value(value);
            return new OptionalPresentationMethod(o);
        }

        public static implicit operator OptionalPresentationMethod(PresentationMethod? value)
        {
            OptionalPresentationMethod o = new OptionalPresentationMethod();
            if (value.HasValue) o.set_value(value.Value);
            return new OptionalPresentationMethod(o);
        }

        public static implicit operator PresentationMethod?(OptionalPresentationMethod value)
        {
            if (value.has_value())
                return value.get_value();
            else
                return new PresentationMethod? ();
        }

        public OptionalPresentationMethod(OptionalPresentationMethod orig) { value_ = orig.value_; has_value_ = orig.has_value(); }
        public OptionalPresentationMethod() { value_ = null; has_value_ = false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool has_value() { return has_value_; }

        public PresentationMethod get_value() { return (PresentationMethod)value_; }
        public void set_value(PresentationMethod value) { value_ = value; has_value_ = true; }



        internal static void op_Implicit(ref OptionalPresentationMethod a, NativeStd.NativeNt* value)
        {
            a = new OptionalPresentationMethod(value);
        }

        /// <summary>
        /// For a present value, the int goes at offset 0 and byte 4 becomes 1; for an empty one,
        /// only byte 4 is cleared, so the int may hold a stale value.
        /// </summary>
        internal static NativeStd.NativeNt* op_Implicit(NativeStd.NativeNt* a, OptionalPresentationMethod value)
        {
            if (value.has_value())
            {
                *(int*)a = (int)value.get_value();
                *((byte*)a + 4) = 1;
            }
            else
            {
                *((byte*)a + 4) = 0;
            }
            return a;
        }

    }

    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed unsafe partial class OptionalTokenType : IOptionalTokenType
    {
        /// <summary>
        /// Boxed TokenType, or null while empty, with has_value_ as the presence flag.
        /// </summary>
        Enum value_ = null;
        bool has_value_ = false;

        public static implicit operator OptionalTokenType(TokenType value)
        {
            OptionalTokenType o = new OptionalTokenType();
            o.set_value(value);
            return new OptionalTokenType(o);
        }

        public static implicit operator OptionalTokenType(TokenType? value)
        {
            OptionalTokenType o = new OptionalTokenType();
            if (value.HasValue) o.set_value(value.Value);
            return new OptionalTokenType(o);
        }

        public static implicit operator TokenType?(OptionalTokenType value)
        {
            if (value.has_value())
                return value.get_value();
            else
                return new TokenType? ();
        }

        public OptionalTokenType(OptionalTokenType orig) { value_ = orig.value_; has_value_ = orig.has_value(); }
        public OptionalTokenType() { value_ = null; has_value_ = false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool has_value() { return has_value_; }

        public TokenType get_value() { return (TokenType)value_; }
        public void set_value(TokenType value) { value_ = value; has_value_ = true; }


        internal static void op_Implicit(ref OptionalTokenType a, NativeStd.TokenTypeBuffer* value)
        {
            a = new OptionalTokenType(value);
        }

        /// <summary>
        /// Same two-part layout as the other enum optionals; a present member is written as its int
        /// at offset 0 with byte 4 = 1.
        /// </summary>
        internal static NativeStd.TokenTypeBuffer* op_Implicit(NativeStd.TokenTypeBuffer* a, OptionalTokenType value)
        {
            if (value.has_value())
            {
                *(int*)a = (int)value.get_value();
                *((byte*)a + 4) = 1;
            }
            else
            {
                *((byte*)a + 4) = 0;
            }
            return a;
        }

    }

    /// <summary>
    /// String-to-string store backed by one Dictionary, with virtual insert, size and find that
    /// derived maps may override.
    /// </summary>
    public class StringMapBase
    {
        public StringMapBase()
        {

        }

        /// <summary>
        /// The indexer overwrites an existing key rather than throwing; a null key throws
        /// ArgumentNullException, while a null value is stored.
        /// </summary>
        public virtual void insert(string key, string val)
        {
            internal_dict_[key] = val;
        }

        public virtual int size()
        {
            return internal_dict_.Count;
        }



        /// <summary>
        /// A missing key returns null, and so does a key stored with a null value, so the two cases
        /// look the same here.
        /// </summary>
        public virtual string find(string key)
        {
            string value = null;
            if (internal_dict_.TryGetValue(key, out value))
                return value;
            return null;
        }
        Dictionary<string, string> internal_dict_ = new Dictionary<string, string>();
        /// <summary>
        /// Returns the backing dictionary itself, so edits made through it change what size() and
        /// find() report.
        /// </summary>
        public Dictionary<string, string> get_dict()
        {
            return internal_dict_;
        }
    }

    /// <summary>
    /// COM-visible map whose storage and lookups all come from StringMapBase.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed class StringToStringMap : StringMapBase, IStringToStringMap
    {
        public StringToStringMap()
        {
        }
    }
}
