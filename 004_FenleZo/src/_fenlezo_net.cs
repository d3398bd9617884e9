/*
 * Mirrors native records as managed types that COM and .NET callers can use. Token, CheckData and
 * DynamicCurrencyConversion are read-only structs. Each has an internal op_Implicit that builds it
 * from a native record by reading fields at fixed byte offsets and turning absent optional fields
 * into null or default. Each Optional* class boxes one value next to a has_value flag, converts to
 * and from Nullable<T>, and reads or writes a native buffer that holds the value at offset 0
 * followed by a one-byte presence flag. NativeObject owns a native block, and CardInformation
 * builds on it; both must be disposed to free that block.
 */
using global::System;
using global::System.Runtime.CompilerServices;
using global::System.Runtime.InteropServices;

namespace FenleZo
{
    /// <summary>
    /// Immutable value type: fields are set only by the constructor or by op_Implicit and exposed
    /// through getters. Scheme, Expiry and Data may be null when the native record marks them
    /// absent. Value and Scope are always read.
    /// </summary>
    [ComVisible(true)]
    public struct Token
    {
        /// <summary>
        /// These scope names are public, non-readonly statics, so they read as null until something
        /// assigns them and can be overwritten by any caller.
        /// </summary>
        public static System.String MERCHANT_SCOPE;

        public static System.String ORGANIZATION_SCOPE;

        public static System.String VENUE_SCOPE;

        /// <summary>
        /// Null when the native map's presence byte was zero; callers must check before reading
        /// entries.
        /// </summary>
        private FenleZo.StringToStringMap data_;

        private System.String expiry_;

        /// <summary>
        /// Exchanged with native and COM callers as a single byte (UnmanagedType.U1), not as a
        /// four-byte BOOL.
        /// </summary>
        private System.Boolean isCreated_;

        private System.String scheme_;

        private System.String scope_;

        /// <summary>
        /// Holds whatever integer the native side supplied; casting to an enum does not validate,
        /// so values outside the declared members survive unchanged.
        /// </summary>
        private FenleZo.TokenType tokenType_;

        private System.String value_;

        /// <summary>
        /// The parameter order (value, scheme, scope, tokenType, expiry, data, isCreated) is the
        /// order op_Implicit passes arguments in, so reordering parameters silently swaps fields.
        /// Nothing is validated and null strings are kept as given.
        /// </summary>
        public Token(System.String value, System.String scheme, System.String scope, FenleZo.TokenType tokenType, System.String expiry, FenleZo.StringToStringMap data, [MarshalAs(UnmanagedType.U1)] System.Boolean isCreated)
        {
            this.data_ = data;
            this.expiry_ = expiry;
            this.isCreated_ = isCreated;
            this.scheme_ = scheme;
            this.scope_ = scope;
            this.tokenType_ = tokenType;
            this.value_ = value;

            return;
        }
        public FenleZo.StringToStringMap Data
        {
            get
            {
                return this.data_;
            }
        }
        public System.String Expiry
        {
            get
            {
                return this.expiry_;
            }
        }
        public System.Boolean IsCreated
        {
            // The U1 return attribute keeps the marshaled bool at one byte, matching how isCreated
            // is stored natively.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.isCreated_;
            }
        }
        public System.String Scheme
        {
            get
            {
                return this.scheme_;
            }
        }
        public System.String Scope
        {
            get
            {
                return this.scope_;
            }
        }
        public FenleZo.TokenType TokenType
        {
            get
            {
                return this.tokenType_;
            }
        }
        public System.String Value
        {
            get
            {
                return this.value_;
            }
        }
        /// <summary>
        /// Builds a Token from a native token record. The fixed layout is: value string at 0,
        /// optional scheme at 24, scope string at 52, token type as Int32 at 76, optional expiry at
        /// 80, optional string map at 108, and the isCreated byte at 144. Each optional string
        /// block keeps its presence byte 24 bytes in, and the map block keeps it 32 bytes in.
        /// Changing the native layout requires changing every offset here.
        /// </summary>
        [SpecialName]
        internal unsafe static FenleZo.Token op_Implicit(fenlezo.Token* value)
        {
            System.String scheme;
            NativeStd.NativeOptionalString* schemeSource;
            System.String expiry;
            NativeStd.NativeOptionalString* expirySource;
            FenleZo.StringToStringMap data;
            NativeStd.NativeCommandBlock* dataSource;
            FenleZo.Token result;
            System.String tokenValue;
            System.String scope;
            System.Int32 tokenType;
            System.Byte isCreated;

            // Any nonzero byte becomes true at the constructor call below; for example 0x01 or
            // 0xFF both give IsCreated == true.
            isCreated = *(System.Byte*)((IntPtr)value + 144);
            dataSource = (NativeStd.NativeCommandBlock*)((IntPtr)value + 108);
            // The presence byte sits 32 bytes into the map block. Zero yields a null map instead
            // of an empty one, so a missing map and an empty map stay distinguishable.
            if (*(System.Byte*)((IntPtr)dataSource + 32) == 0)
            {
                data = null;
            }
            else
            {
                // The command-block pointer is reinterpreted as a string-map pointer; both views
                // start at the same address.
                data = Module1.ReadStringMap((NativeStd.NativeStringMap*)dataSource);
            }
            expirySource = (NativeStd.NativeOptionalString*)((IntPtr)value + 80);
            // The presence flag is 24 bytes into the optional string block, right after the string
            // storage that ReadUtf8String reads from the block's start.
            if (*(System.Byte*)((IntPtr)expirySource + 24) == 0)
            {
                expiry = null;
            }
            else
            {
                expiry = Module1.ReadUtf8String((NativeStd.NativeString*)expirySource);
            }
            // Read as a raw Int32 and cast later, so the enum's underlying type must remain four
            // bytes wide.
            tokenType = *(System.Int32*)((IntPtr)value + 76);
            // Scope has no presence flag in this layout and is always converted, so Scope is never
            // set to null by this path unless ReadUtf8String returns null.
            scope = Module1.ReadUtf8String((NativeStd.NativeString*)((IntPtr)value + 52));
            schemeSource = (NativeStd.NativeOptionalString*)((IntPtr)value + 24);
            if (*(System.Byte*)((IntPtr)schemeSource + 24) == 0)
            {
                scheme = null;
            }
            else
            {
                scheme = Module1.ReadUtf8String((NativeStd.NativeString*)schemeSource);
            }
            // The token value is the first field, so the record pointer itself is read as a
            // string.
            tokenValue = Module1.ReadUtf8String((NativeStd.NativeString*)value);
            // Any nonzero isCreated byte maps to true; the arguments follow the constructor's
            // parameter order.
            result = new FenleZo.Token(tokenValue, scheme, scope, (FenleZo.TokenType)tokenType, expiry, data, isCreated != 0);
            return result;
        }
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public sealed partial class OptionalToken : IOptionalToken
    {
        /// <summary>
        /// Fills a temporary with set_value and then returns a copy made by the copy constructor,
        /// so the returned object never shares its instance with the temporary.
        /// </summary>
        public static implicit operator OptionalToken(FenleZo.Token value)
        {
            FenleZo.OptionalToken optional;
            optional = new OptionalToken();
            optional.set_value(value);
            return new OptionalToken(optional);
        }

        /// <summary>
        /// A Nullable without a value produces an empty optional whose has_value() is false, not a
        /// null reference.
        /// </summary>
        public static implicit operator OptionalToken(System.Nullable<FenleZo.Token> value)
        {
            FenleZo.OptionalToken optional;

            optional = new OptionalToken();
            if (value.HasValue)
            {
                FenleZo.Token item;
                item = value.Value;
                optional.set_value(item);
            }
            return new OptionalToken(optional);
        }

        /// <summary>
        /// Returns the boxed Token when present and an empty Nullable otherwise. Passing a null
        /// OptionalToken throws NullReferenceException, because has_value() is called on it.
        /// </summary>
        public static implicit operator System.Nullable<FenleZo.Token>(OptionalToken value)
        {
            System.Nullable<FenleZo.Token> empty;
            if (value.has_value())
            {
                return value.get_value();
            }
            empty = default;
            return empty;
        }

        /// <summary>
        /// Holds the Token boxed as ValueType. It is null while empty, and has_value_ is the real
        /// indicator of presence.
        /// </summary>
        private System.ValueType value_;

        private System.Boolean has_value_;

        /// <summary>
        /// Copies only when orig has a value. get_value unboxes a copy and the assignment boxes it
        /// again, so the two optionals never share a box. Reference fields inside Token, such as
        /// its strings and map, are still shared.
        /// </summary>
        public OptionalToken(FenleZo.OptionalToken orig)
        {
            System.Boolean hasValue;

            hasValue = orig.has_value();
            if (hasValue)
            {
                this.value_ = orig.get_value();
            }
            this.has_value_ = hasValue;

            return;
        }

        /// <summary>
        /// Starts empty: get_value must not be called until set_value has run.
        /// </summary>
        public OptionalToken()
        {
            this.value_ = null;
            this.has_value_ = false;

            return;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public System.Boolean has_value()
        {
            return this.has_value_;
        }

        /// <summary>
        /// Unboxes the stored Token. On an empty optional value_ is null, and the cast throws
        /// NullReferenceException instead of returning a default Token.
        /// </summary>
        public FenleZo.Token get_value()
        {
            return (FenleZo.Token)this.value_;
        }

        /// <summary>
        /// Converts a native token buffer through the pointer-taking constructor and replaces the
        /// caller's reference. Any previous object the variable held is simply dropped.
        /// </summary>
        [SpecialName]
        internal unsafe static void op_Implicit(ref FenleZo.OptionalToken a, NativeStd.TokenBuffer* value)
        {
            FenleZo.OptionalToken converted;
            converted = new OptionalToken(value);
            a = converted;
        }
    }

    [ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    public sealed partial class OptionalTokenizationMethod : IOptionalTokenizationMethod
    {
        /// <summary>
        /// Same pattern as OptionalToken: set a temporary, then return a copy made by the copy
        /// constructor.
        /// </summary>
        public static implicit operator OptionalTokenizationMethod(FenleZo.TokenizationMethod value)
        {
            FenleZo.OptionalTokenizationMethod optional;
            optional = new OptionalTokenizationMethod();
            optional.set_value(value);
            return new OptionalTokenizationMethod(optional);
        }

        /// <summary>
        /// A Nullable without a value yields an empty optional, not null.
        /// </summary>
        public static implicit operator OptionalTokenizationMethod(System.Nullable<FenleZo.TokenizationMethod> value)
        {
            FenleZo.OptionalTokenizationMethod optional;

            optional = new OptionalTokenizationMethod();
            if (value.HasValue)
            {
                optional.set_value(value.Value);
            }
            return new OptionalTokenizationMethod(optional);
        }

        /// <summary>
        /// Returns the stored enum or an empty Nullable; a null argument throws
        /// NullReferenceException at has_value().
        /// </summary>
        public static implicit operator System.Nullable<FenleZo.TokenizationMethod>(OptionalTokenizationMethod value)
        {
            System.Nullable<FenleZo.TokenizationMethod> empty;
            if (value.has_value())
            {
                return value.get_value();
            }
            empty = default;
            return empty;
        }

        /// <summary>
        /// The enum is boxed as System.Enum and is null while empty.
        /// </summary>
        private System.Enum value_;

        private System.Boolean has_value_;

        public OptionalTokenizationMethod(FenleZo.OptionalTokenizationMethod orig)
        {
            System.Boolean hasValue;

            hasValue = orig.has_value();
            if (hasValue)
            {
                // Re-boxes the unboxed enum so the copy owns its own box.
                this.value_ = (System.Enum)orig.get_value();
            }
            this.has_value_ = hasValue;

            return;
        }

        public OptionalTokenizationMethod()
        {
            this.value_ = null;
            this.has_value_ = false;

            return;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public System.Boolean has_value()
        {
            return this.has_value_;
        }

        public FenleZo.TokenizationMethod get_value()
        {
            // Unboxing a null value_ throws NullReferenceException, so callers must check
            // has_value() first.
            return (FenleZo.TokenizationMethod)this.value_;
        }

        /// <summary>
        /// Setting always marks the optional present; nothing in this class clears it again.
        /// </summary>
        public void set_value(FenleZo.TokenizationMethod value)
        {
            this.value_ = (System.Enum)value;
            this.has_value_ = true;

            return;
        }

        [SpecialName]
        internal unsafe static void op_Implicit(ref FenleZo.OptionalTokenizationMethod a, NativeStd.TokenizationMethodBuffer* value)
        {
            FenleZo.OptionalTokenizationMethod converted;
            converted = new OptionalTokenizationMethod(value);
            a = converted;
        }

        [SpecialName]
        internal unsafe static NativeStd.TokenizationMethodBuffer* op_Implicit(NativeStd.TokenizationMethodBuffer* a, FenleZo.OptionalTokenizationMethod value)
        {
            FenleZo.TokenizationMethod item;
            NativeStd.TokenizationMethodBuffer* target;
            if (value.has_value())
            {
                target = a;
                item = value.get_value();
                *(System.Int32*)target = (System.Int32)item;
                *(System.SByte*)((IntPtr)a + 4) = (System.SByte)1;
                return (NativeStd.TokenizationMethodBuffer*)a;
            }
            *(System.SByte*)((IntPtr)((NativeStd.TokenizationMethodBuffer*)a) + 4) = (System.SByte)0;
            return (NativeStd.TokenizationMethodBuffer*)a;
        }
    }

    [ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    public sealed partial class OptionalINT8 : IOptionalINT8
    {
        /// <summary>
        /// Boxed sbyte; null while empty.
        /// </summary>
        private System.ValueType value_;

        private System.Boolean has_value_;

        public OptionalINT8(FenleZo.OptionalINT8 orig)
        {
            System.Boolean hasValue;

            hasValue = orig.has_value();
            if (hasValue)
            {
                // Unboxes and re-boxes so the copy has its own box.
                this.value_ = (System.ValueType)orig.get_value();
            }
            this.has_value_ = hasValue;

            return;
        }

        public OptionalINT8()
        {
            this.value_ = null;
            this.has_value_ = false;

            return;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public System.Boolean has_value()
        {
            return this.has_value_;
        }

        public System.SByte get_value()
        {
            // Throws NullReferenceException when empty, because value_ is null.
            return (System.SByte)this.value_;
        }

        public void set_value(System.SByte value)
        {
            this.value_ = (System.ValueType)value;
            this.has_value_ = true;

            return;
        }

        [SpecialName]
        internal unsafe static void op_Implicit(ref FenleZo.OptionalINT8 a, NativeStd.SbyteBuffer* value)
        {
            FenleZo.OptionalINT8 converted;
            converted = new OptionalINT8(value);
            a = converted;
        }

        [SpecialName]
        internal unsafe static NativeStd.SbyteBuffer* op_Implicit(NativeStd.SbyteBuffer* a, FenleZo.OptionalINT8 value)
        {
            NativeStd.SbyteBuffer* target;
            if (value.has_value())
            {
                target = a;
                *(System.SByte*)target = value.get_value();
                *(System.SByte*)((IntPtr)a + 1) = (System.SByte)1;
                return (NativeStd.SbyteBuffer*)a;
            }
            *(System.SByte*)((IntPtr)((NativeStd.SbyteBuffer*)a) + 1) = (System.SByte)0;
            return (NativeStd.SbyteBuffer*)a;
        }
    }

    [ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    public sealed partial class Optionalshort : IOptionalshort
    {
        /// <summary>
        /// Boxed short; null while empty.
        /// </summary>
        private System.ValueType value_;

        private System.Boolean has_value_;

        public Optionalshort(FenleZo.Optionalshort orig)
        {
            System.Boolean hasValue;

            hasValue = orig.has_value();
            if (hasValue)
            {
                // Re-boxes the short so the copy is independent.
                this.value_ = (System.ValueType)orig.get_value();
            }
            this.has_value_ = hasValue;

            return;
        }

        public Optionalshort()
        {
            this.value_ = null;
            this.has_value_ = false;

            return;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public System.Boolean has_value()
        {
            return this.has_value_;
        }

        public System.Int16 get_value()
        {
            // Unboxing requires a boxed Int16 exactly; it throws when empty.
            return (System.Int16)this.value_;
        }

        public void set_value(System.Int16 value)
        {
            this.value_ = (System.ValueType)value;
            this.has_value_ = true;

            return;
        }

        [SpecialName]
        internal unsafe static void op_Implicit(ref FenleZo.Optionalshort a, NativeStd.Int16Buffer* value)
        {
            FenleZo.Optionalshort converted;
            converted = new Optionalshort(value);
            a = converted;
        }

        [SpecialName]
        internal unsafe static NativeStd.Int16Buffer* op_Implicit(NativeStd.Int16Buffer* a, FenleZo.Optionalshort value)
        {
            NativeStd.Int16Buffer* target;
            if (value.has_value())
            {
                target = a;
                *(System.Int16*)target = value.get_value();
                *(System.SByte*)((IntPtr)a + 2) = (System.SByte)1;
                return (NativeStd.Int16Buffer*)a;
            }
            *(System.SByte*)((IntPtr)((NativeStd.Int16Buffer*)a) + 2) = (System.SByte)0;
            return (NativeStd.Int16Buffer*)a;
        }
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public sealed partial class OptionalInt32 : IOptionalInt32
    {
        /// <summary>
        /// Boxed int; null while empty.
        /// </summary>
        private System.ValueType value_;

        private System.Boolean has_value_;

        public OptionalInt32(FenleZo.OptionalInt32 orig)
        {
            System.Boolean hasValue;

            hasValue = orig.has_value();
            if (hasValue)
            {
                // Re-boxes the int so the copy is independent.
                this.value_ = (System.ValueType)orig.get_value();
            }
            this.has_value_ = hasValue;

            return;
        }

        public OptionalInt32()
        {
            this.value_ = null;
            this.has_value_ = false;

            return;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public System.Boolean has_value()
        {
            return this.has_value_;
        }

        public System.Int32 get_value()
        {
            // Throws NullReferenceException if nothing was set.
            return (System.Int32)this.value_;
        }

        public void set_value(System.Int32 value)
        {
            this.value_ = (System.ValueType)value;
            this.has_value_ = true;

            return;
        }

        [SpecialName]
        internal unsafe static void op_Implicit(ref FenleZo.OptionalInt32 a, NativeStd.NativeOptionalInt32* value)
        {
            FenleZo.OptionalInt32 converted;
            converted = new OptionalInt32(value);
            a = converted;
        }

        [SpecialName]
        internal unsafe static NativeStd.NativeOptionalInt32* op_Implicit(NativeStd.NativeOptionalInt32* a, FenleZo.OptionalInt32 value)
        {
            NativeStd.NativeOptionalInt32* target;
            if (value.has_value())
            {
                target = a;
                *(System.Int32*)target = value.get_value();
                *(System.SByte*)((IntPtr)a + 4) = (System.SByte)1;
                return (NativeStd.NativeOptionalInt32*)a;
            }
            *(System.SByte*)((IntPtr)((NativeStd.NativeOptionalInt32*)a) + 4) = (System.SByte)0;
            return (NativeStd.NativeOptionalInt32*)a;
        }
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public sealed partial class OptionalInt64 : IOptionalInt64
    {
        /// <summary>
        /// Boxed long; null while empty.
        /// </summary>
        private System.ValueType value_;

        private System.Boolean has_value_;

        public OptionalInt64(FenleZo.OptionalInt64 orig)
        {
            System.Boolean hasValue;

            hasValue = orig.has_value();
            if (hasValue)
            {
                // Re-boxes the long so the copy is independent.
                this.value_ = (System.ValueType)orig.get_value();
            }
            this.has_value_ = hasValue;

            return;
        }

        public OptionalInt64()
        {
            this.value_ = null;
            this.has_value_ = false;

            return;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public System.Boolean has_value()
        {
            return this.has_value_;
        }

        public System.Int64 get_value()
        {
            // Throws NullReferenceException if nothing was set.
            return (System.Int64)this.value_;
        }

        public void set_value(System.Int64 value)
        {
            this.value_ = (System.ValueType)value;
            this.has_value_ = true;

            return;
        }

        [SpecialName]
        internal unsafe static void op_Implicit(ref FenleZo.OptionalInt64 a, NativeStd.Int64Buffer* value)
        {
            FenleZo.OptionalInt64 converted;
            converted = new OptionalInt64(value);
            a = converted;
        }

        [SpecialName]
        internal unsafe static NativeStd.Int64Buffer* op_Implicit(NativeStd.Int64Buffer* a, FenleZo.OptionalInt64 value)
        {
            NativeStd.Int64Buffer* target;
            if (value.has_value())
            {
                target = a;
                *(System.Int64*)target = value.get_value();
                *(System.SByte*)((IntPtr)a + 8) = (System.SByte)1;
                return (NativeStd.Int64Buffer*)a;
            }
            *(System.SByte*)((IntPtr)((NativeStd.Int64Buffer*)a) + 8) = (System.SByte)0;
            return (NativeStd.Int64Buffer*)a;
        }
    }

    [ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    public sealed partial class Optionalfloat : IOptionalfloat
    {
        /// <summary>
        /// Boxed float; null while empty.
        /// </summary>
        private System.ValueType value_;

        private System.Boolean has_value_;

        public Optionalfloat(FenleZo.Optionalfloat orig)
        {
            System.Boolean hasValue;

            hasValue = orig.has_value();
            if (hasValue)
            {
                // Re-boxes the float so the copy is independent.
                this.value_ = (System.ValueType)orig.get_value();
            }
            this.has_value_ = hasValue;

            return;
        }

        public Optionalfloat()
        {
            this.value_ = null;
            this.has_value_ = false;

            return;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public System.Boolean has_value()
        {
            return this.has_value_;
        }

        public System.Single get_value()
        {
            // Throws NullReferenceException if nothing was set.
            return (System.Single)this.value_;
        }

        public void set_value(System.Single value)
        {
            this.value_ = (System.ValueType)value;
            this.has_value_ = true;

            return;
        }

        [SpecialName]
        internal unsafe static void op_Implicit(ref FenleZo.Optionalfloat a, NativeStd.SingleBuffer* value)
        {
            FenleZo.Optionalfloat converted;
            converted = new Optionalfloat(value);
            a = converted;
        }

        [SpecialName]
        internal unsafe static NativeStd.SingleBuffer* op_Implicit(NativeStd.SingleBuffer* a, FenleZo.Optionalfloat value)
        {
            NativeStd.SingleBuffer* target;
            if (value.has_value())
            {
                target = a;
                *(System.Single*)target = value.get_value();
                *(System.SByte*)((IntPtr)a + 4) = (System.SByte)1;
                return (NativeStd.SingleBuffer*)a;
            }
            *(System.SByte*)((IntPtr)((NativeStd.SingleBuffer*)a) + 4) = (System.SByte)0;
            return (NativeStd.SingleBuffer*)a;
        }
    }

    [ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    public sealed partial class Optionaldouble : IOptionaldouble
    {
        /// <summary>
        /// Boxed double; null while empty.
        /// </summary>
        private System.ValueType value_;

        private System.Boolean has_value_;

        public Optionaldouble(FenleZo.Optionaldouble orig)
        {
            System.Boolean hasValue;

            hasValue = orig.has_value();
            if (hasValue)
            {
                // Re-boxes the double so the copy is independent.
                this.value_ = (System.ValueType)orig.get_value();
            }
            this.has_value_ = hasValue;

            return;
        }

        public Optionaldouble()
        {
            this.value_ = null;
            this.has_value_ = false;

            return;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public System.Boolean has_value()
        {
            return this.has_value_;
        }

        public System.Double get_value()
        {
            // Throws NullReferenceException if nothing was set.
            return (System.Double)this.value_;
        }

        public void set_value(System.Double value)
        {
            this.value_ = (System.ValueType)value;
            this.has_value_ = true;

            return;
        }

        [SpecialName]
        internal unsafe static void op_Implicit(ref FenleZo.Optionaldouble a, NativeStd.DoubleBuffer* value)
        {
            FenleZo.Optionaldouble converted;
            converted = new Optionaldouble(value);
            a = converted;
        }

        [SpecialName]
        internal unsafe static NativeStd.DoubleBuffer* op_Implicit(NativeStd.DoubleBuffer* a, FenleZo.Optionaldouble value)
        {
            NativeStd.DoubleBuffer* target;
            if (value.has_value())
            {
                target = a;
                *(System.Double*)target = value.get_value();
                *(System.SByte*)((IntPtr)a + 8) = (System.SByte)1;
                return (NativeStd.DoubleBuffer*)a;
            }
            *(System.SByte*)((IntPtr)((NativeStd.DoubleBuffer*)a) + 8) = (System.SByte)0;
            return (NativeStd.DoubleBuffer*)a;
        }
    }

    [ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    public sealed partial class Optionalbool : IOptionalbool
    {
        /// <summary>
        /// Boxed bool; null while empty.
        /// </summary>
        private System.ValueType value_;

        private System.Boolean has_value_;

        public Optionalbool(FenleZo.Optionalbool orig)
        {
            System.Boolean hasValue;

            hasValue = orig.has_value();
            if (hasValue)
            {
                // Re-boxes the bool so the copy is independent.
                this.value_ = (System.ValueType)orig.get_value();
            }
            this.has_value_ = hasValue;

            return;
        }

        public Optionalbool()
        {
            this.value_ = null;
            this.has_value_ = false;

            return;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public System.Boolean has_value()
        {
            return this.has_value_;
        }

        /// <summary>
        /// Marshaled to COM as one byte, matching the one-byte native storage.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public System.Boolean get_value()
        {
            // Throws NullReferenceException if nothing was set.
            return (System.Boolean)this.value_;
        }

        /// <summary>
        /// The parameter is marshaled as one byte, so COM callers pass a single byte rather than a
        /// four-byte BOOL.
        /// </summary>
        public void set_value([MarshalAs(UnmanagedType.U1)] System.Boolean value)
        {
            this.value_ = (System.ValueType)value;
            this.has_value_ = true;

            return;
        }

        [SpecialName]
        internal unsafe static void op_Implicit(ref FenleZo.Optionalbool a, NativeStd.NativeOptionalBool* value)
        {
            FenleZo.Optionalbool converted;
            converted = new Optionalbool(value);
            a = converted;
        }

        [SpecialName]
        internal unsafe static NativeStd.NativeOptionalBool* op_Implicit(NativeStd.NativeOptionalBool* a, FenleZo.Optionalbool value)
        {
            NativeStd.NativeOptionalBool* target;
            if (value.has_value())
            {
                target = a;
                *(System.Boolean*)target = value.get_value();
                *(System.SByte*)((IntPtr)a + 1) = (System.SByte)1;
                return (NativeStd.NativeOptionalBool*)a;
            }
            *(System.SByte*)((IntPtr)((NativeStd.NativeOptionalBool*)a) + 1) = (System.SByte)0;
            return (NativeStd.NativeOptionalBool*)a;
        }
    }

    public partial class NativeObject : System.IDisposable
    {
        /// <summary>
        /// Owned pointer to a native block. It is non-null from construction until ReleaseTarget
        /// frees the block and nulls the field.
        /// </summary>
        private unsafe NativeStd.CardInformationBuffer* target_;

        /// <summary>
        /// Objects are equal only when their runtime types match exactly, so a subclass instance
        /// never equals a base instance. The comparison then looks only at the first Int32 of each
        /// native block, not at the whole block. GC.KeepAlive keeps this object, and with it its
        /// finalizer, from running before the native read finishes.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override unsafe System.Boolean Equals(System.Object obj)
        {
            if (obj != null)
            {
                System.Type thisType;
                System.Type otherType;
                NativeObject other;
                NativeStd.CardInformationBuffer* target;
                System.Boolean same;
                thisType = base.GetType();
                otherType = obj.GetType();
                if (thisType.Equals(otherType))
                {
                    other = (NativeObject)obj;
                    target = this.target_;
                    same = *(System.Int32*)target == *(System.Int32*)other.target_;
                    System.GC.KeepAlive((System.Object)this);
                    return same;
                }
            }
            return false;
        }

        /// <summary>
        /// Exposes the raw pointer for interop. It is only valid until Dispose, after which it is
        /// null.
        /// </summary>
        internal unsafe NativeStd.CardInformationBuffer* Target
        {
            get
            {
                return this.target_;
            }
        }

        /// <summary>
        /// Frees the native block. The uint stored 4 bytes into the block is treated as a GC handle
        /// and released when nonzero. The 8-byte block is then deleted and the field nulled, so a
        /// second call does nothing.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            NativeStd.CardInformationBuffer* target;
            uint handle;
            target = this.target_;
            if (target != null)
            {
                handle = *(System.UInt32*)((IntPtr)target + 4);
                if (handle != 0U)
                {
                    Module1.FreeGCHandle(handle);
                }
                Module1.delete((void*)target, 8U);
                this.target_ = null;
            }
            // Keeps this object reachable until the native memory has been touched, so a
            // concurrent finalizer cannot free the block mid-call.
            System.GC.KeepAlive((System.Object)this);

            return;
        }

        /// <summary>
        /// Both branches release the native block in the same way, so the outcome does not depend
        /// on whether the call came from Dispose() or another path.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] System.Boolean disposing)
        {
            if (disposing)
            {
                this.ReleaseTarget();
            }
            else
            {
                this.ReleaseTarget();
            }
            return;
        }

        /// <summary>
        /// After releasing the block, finalization is suppressed because there is nothing left to
        /// free.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize((System.Object)this);
        }
    }

    /// <summary>
    /// Sealed NativeObject subclass that adds no state. Its static brand and card-status strings
    /// are public, non-readonly fields that read as null until assigned. Its internal constructors
    /// either wrap another CardInformation through the base class or take ownership of a native
    /// buffer, which Dispose then frees.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public sealed class CardInformation : NativeObject, ICardInformation
    {
        public static System.String AMEX;

        public static System.String BANKAXEPT;

        public static System.String DANKORT;

        public static System.String DINERS_CLUB;

        public static System.String DISCOVER;

        public static System.String INTERAC;

        public static System.String JCB;

        public static System.String MASTER_CARD;

        public static System.String NON_PCI_CARD_STATUS;

        public static System.String PCI_CARD;

        public static System.String UNKNOWN_PAYMENT_BRAND;

        public static System.String UNSET_PAYMENT_BRAND;

        public static System.String UPI;

        public static System.String VISA;

        /// <summary>
        /// Passes the existing object to the base constructor that takes a NativeObject.
        /// </summary>
        internal CardInformation(FenleZo.CardInformation windows_value) : base((NativeObject)windows_value)
        {
        }

        /// <summary>
        /// Hands the native pointer to the base class, which then owns it and frees it in
        /// ReleaseTarget.
        /// </summary>
        internal unsafe CardInformation(NativeStd.CardInformationBuffer* psdk_value) : base(psdk_value)
        {
        }
    }

    [ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    public sealed partial class OptionalCheckType : IOptionalCheckType
    {
        /// <summary>
        /// Sets a temporary, then returns a copy made by the copy constructor.
        /// </summary>
        public static implicit operator OptionalCheckType(FenleZo.CheckType value)
        {
            FenleZo.OptionalCheckType optional;
            optional = new OptionalCheckType();
            optional.set_value(value);
            return new OptionalCheckType(optional);
        }

        /// <summary>
        /// A Nullable without a value produces an empty optional.
        /// </summary>
        public static implicit operator OptionalCheckType(System.Nullable<FenleZo.CheckType> value)
        {
            FenleZo.OptionalCheckType optional;

            optional = new OptionalCheckType();
            if (value.HasValue)
            {
                optional.set_value(value.Value);
            }
            return new OptionalCheckType(optional);
        }

        /// <summary>
        /// Returns the enum or an empty Nullable; a null argument throws at has_value().
        /// </summary>
        public static implicit operator System.Nullable<FenleZo.CheckType>(OptionalCheckType value)
        {
            System.Nullable<FenleZo.CheckType> empty;
            if (value.has_value())
            {
                return value.get_value();
            }
            empty = default;
            return empty;
        }

        /// <summary>
        /// The CheckType is boxed as System.Enum and is null while empty.
        /// </summary>
        private System.Enum value_;

        private System.Boolean has_value_;

        public OptionalCheckType(FenleZo.OptionalCheckType orig)
        {
            System.Boolean hasValue;

            hasValue = orig.has_value();
            if (hasValue)
            {
                // Re-boxes the enum so the copy is independent.
                this.value_ = (System.Enum)orig.get_value();
            }
            this.has_value_ = hasValue;

            return;
        }

        public OptionalCheckType()
        {
            this.value_ = null;
            this.has_value_ = false;

            return;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public System.Boolean has_value()
        {
            return this.has_value_;
        }

        public FenleZo.CheckType get_value()
        {
            // Throws NullReferenceException when empty.
            return (FenleZo.CheckType)this.value_;
        }

        public void set_value(FenleZo.CheckType value)
        {
            this.value_ = (System.Enum)value;
            this.has_value_ = true;

            return;
        }

        [SpecialName]
        internal unsafe static void op_Implicit(ref FenleZo.OptionalCheckType a, NativeStd.CheckTypeBuffer* value)
        {
            FenleZo.OptionalCheckType converted;
            converted = new OptionalCheckType(value);
            a = converted;
        }

        [SpecialName]
        internal unsafe static NativeStd.CheckTypeBuffer* op_Implicit(NativeStd.CheckTypeBuffer* a, FenleZo.OptionalCheckType value)
        {
            FenleZo.CheckType item;
            NativeStd.CheckTypeBuffer* target;
            if (value.has_value())
            {
                target = a;
                item = value.get_value();
                *(System.Int32*)target = (System.Int32)item;
                *(System.SByte*)((IntPtr)a + 4) = (System.SByte)1;
                return (NativeStd.CheckTypeBuffer*)a;
            }
            *(System.SByte*)((IntPtr)((NativeStd.CheckTypeBuffer*)a) + 4) = (System.SByte)0;
            return (NativeStd.CheckTypeBuffer*)a;
        }
    }

    /// <summary>
    /// Immutable check details. All five strings may be null when absent in the native record,
    /// while CheckType is always present.
    /// </summary>
    [ComVisible(true)]
    public struct CheckData
    {
        private System.String accountNumber_;

        private System.String bankId_;

        private System.String checkCardNumber_;

        private System.String checkCountry_;

        private System.String checkNumber_;

        private FenleZo.CheckType checkType_;

        /// <summary>
        /// The parameter order (bankId, accountNumber, checkNumber, checkCardNumber, checkType,
        /// checkCountry) differs from the field order; op_Implicit below sets the fields directly
        /// and does not use this constructor.
        /// </summary>
        public CheckData(System.String bankId, System.String accountNumber, System.String checkNumber, System.String checkCardNumber, FenleZo.CheckType checkType, System.String checkCountry)
        {
            this.accountNumber_ = accountNumber;
            this.bankId_ = bankId;
            this.checkCardNumber_ = checkCardNumber;
            this.checkCountry_ = checkCountry;
            this.checkNumber_ = checkNumber;
            this.checkType_ = checkType;

            return;
        }
        public System.String AccountNumber
        {
            get
            {
                return this.accountNumber_;
            }
        }
        public System.String BankId
        {
            get
            {
                return this.bankId_;
            }
        }
        public System.String CheckCardNumber
        {
            get
            {
                return this.checkCardNumber_;
            }
        }
        public System.String CheckCountry
        {
            get
            {
                return this.checkCountry_;
            }
        }
        public System.String CheckNumber
        {
            get
            {
                return this.checkNumber_;
            }
        }
        public FenleZo.CheckType CheckType
        {
            get
            {
                return this.checkType_;
            }
        }
        /// <summary>
        /// Reads a native check record with this layout: optional bankId at 4, accountNumber at 32,
        /// checkNumber at 60 and checkCardNumber at 88 (each block 28 bytes wide), checkType as
        /// Int32 at 116, and optional checkCountry at 120. Each optional string keeps its presence
        /// byte 24 bytes into its block. Fields are read from the highest offset down, but the
        /// order does not affect the result.
        /// </summary>
        [SpecialName]
        internal unsafe static FenleZo.CheckData op_Implicit(fenlezo.CheckData* value)
        {
            NativeStd.NativeOptionalString* bankIdSource;
            System.String bankId;
            NativeStd.NativeOptionalString* accountNumberSource;
            System.String accountNumber;
            NativeStd.NativeOptionalString* checkNumberSource;
            System.String checkNumber;
            NativeStd.NativeOptionalString* checkCardNumberSource;
            System.String checkCardNumber;
            System.String checkCountry;
            NativeStd.NativeOptionalString* checkCountrySource;
            FenleZo.CheckData result;

            checkCountrySource = (NativeStd.NativeOptionalString*)((IntPtr)value + 120);
            // A zero presence byte yields null. For example, a record without a country leaves
            // CheckCountry null, not an empty string.
            if (*(System.Byte*)((IntPtr)checkCountrySource + 24) == 0)
            {
                checkCountry = null;
            }
            else
            {
                checkCountry = Module1.ReadUtf8String((NativeStd.NativeString*)checkCountrySource);
            }
            // A struct can assign its own private fields directly, so the result starts from a
            // default value and is filled in below.
            result = new CheckData();
            checkCardNumberSource = (NativeStd.NativeOptionalString*)((IntPtr)value + 88);
            if (*(System.Byte*)((IntPtr)checkCardNumberSource + 24) == 0)
            {
                checkCardNumber = null;
            }
            else
            {
                checkCardNumber = Module1.ReadUtf8String((NativeStd.NativeString*)checkCardNumberSource);
            }
            checkNumberSource = (NativeStd.NativeOptionalString*)((IntPtr)value + 60);
            if (*(System.Byte*)((IntPtr)checkNumberSource + 24) == 0)
            {
                checkNumber = null;
            }
            else
            {
                checkNumber = Module1.ReadUtf8String((NativeStd.NativeString*)checkNumberSource);
            }
            accountNumberSource = (NativeStd.NativeOptionalString*)((IntPtr)value + 32);
            if (*(System.Byte*)((IntPtr)accountNumberSource + 24) == 0)
            {
                accountNumber = null;
            }
            else
            {
                accountNumber = Module1.ReadUtf8String((NativeStd.NativeString*)accountNumberSource);
            }
            bankIdSource = (NativeStd.NativeOptionalString*)((IntPtr)value + 4);
            if (*(System.Byte*)((IntPtr)bankIdSource + 24) == 0)
            {
                bankId = null;
            }
            else
            {
                bankId = Module1.ReadUtf8String((NativeStd.NativeString*)bankIdSource);
            }
            result.accountNumber_ = accountNumber;
            result.bankId_ = bankId;
            result.checkCardNumber_ = checkCardNumber;
            result.checkCountry_ = checkCountry;
            result.checkNumber_ = checkNumber;
            // CheckType is read straight from offset 116 and cast without range checking.
            result.checkType_ = (FenleZo.CheckType)(*(System.Int32*)((IntPtr)value + 116));
            return result;
        }
    }

    [ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    public sealed partial class OptionalCheckData : IOptionalCheckData
    {
        /// <summary>
        /// Sets a temporary, then returns a copy made by the copy constructor.
        /// </summary>
        public static implicit operator OptionalCheckData(FenleZo.CheckData value)
        {
            FenleZo.OptionalCheckData optional;
            optional = new OptionalCheckData();
            optional.set_value(value);
            return new OptionalCheckData(optional);
        }

        /// <summary>
        /// A Nullable without a value yields an empty optional.
        /// </summary>
        public static implicit operator OptionalCheckData(System.Nullable<FenleZo.CheckData> value)
        {
            FenleZo.OptionalCheckData optional;

            optional = new OptionalCheckData();
            if (value.HasValue)
            {
                FenleZo.CheckData item;
                item = value.Value;
                optional.set_value(item);
            }
            return new OptionalCheckData(optional);
        }

        /// <summary>
        /// Returns the CheckData or an empty Nullable; a null argument throws at has_value().
        /// </summary>
        public static implicit operator System.Nullable<FenleZo.CheckData>(OptionalCheckData value)
        {
            System.Nullable<FenleZo.CheckData> empty;
            if (value.has_value())
            {
                return value.get_value();
            }
            empty = default;
            return empty;
        }

        /// <summary>
        /// Holds the CheckData boxed; null while empty.
        /// </summary>
        private System.ValueType value_;

        private System.Boolean has_value_;

        public OptionalCheckData(FenleZo.OptionalCheckData orig)
        {
            System.Boolean hasValue;

            hasValue = orig.has_value();
            if (hasValue)
            {
                // Unboxes and re-boxes, so the copy has its own box; the strings inside are
                // shared.
                this.value_ = (System.ValueType)orig.get_value();
            }
            this.has_value_ = hasValue;

            return;
        }

        public OptionalCheckData()
        {
            this.value_ = null;
            this.has_value_ = false;

            return;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public System.Boolean has_value()
        {
            return this.has_value_;
        }

        public FenleZo.CheckData get_value()
        {
            // Throws NullReferenceException when empty.
            return (FenleZo.CheckData)this.value_;
        }

        [SpecialName]
        internal unsafe static void op_Implicit(ref FenleZo.OptionalCheckData a, NativeStd.CheckDataBuffer* value)
        {
            FenleZo.OptionalCheckData converted;
            converted = new OptionalCheckData(value);
            a = converted;
        }
    }

    /// <summary>
    /// Immutable currency-conversion details. The four amounts use FenleZo.Decimal and fall back to
    /// that type's default when absent. The two strings may be null. CustomerApproved is an
    /// Optionalbool reference that op_Implicit leaves null when the native flag is clear.
    /// </summary>
    [ComVisible(true)]
    public struct DynamicCurrencyConversion
    {
        private FenleZo.Decimal amount_;

        private FenleZo.Decimal commission_;

        private FenleZo.Decimal conversionRate_;

        /// <summary>
        /// A reference, not a value: it can be null as well as present-but-empty, so readers should
        /// check for null before calling has_value().
        /// </summary>
        private FenleZo.Optionalbool customerApproved_;

        private System.String customerCurrency_;

        private System.String declaration_;

        private FenleZo.Decimal markup_;

        /// <summary>
        /// Constructor arguments are stored as given; no amount or currency is checked.
        /// </summary>
        public DynamicCurrencyConversion(FenleZo.Optionalbool customerApproved, FenleZo.Decimal amount, FenleZo.Decimal markup, FenleZo.Decimal conversionRate, FenleZo.Decimal commission, System.String customerCurrency, System.String declaration)
        {
            this.amount_ = amount;
            this.commission_ = commission;
            this.conversionRate_ = conversionRate;
            this.customerApproved_ = customerApproved;
            this.customerCurrency_ = customerCurrency;
            this.declaration_ = declaration;
            this.markup_ = markup;

            return;
        }
        public FenleZo.Decimal Amount
        {
            get
            {
                return this.amount_;
            }
        }
        public FenleZo.Decimal Commission
        {
            get
            {
                return this.commission_;
            }
        }
        public FenleZo.Decimal ConversionRate
        {
            get
            {
                return this.conversionRate_;
            }
        }
        public FenleZo.Optionalbool CustomerApproved
        {
            get
            {
                return this.customerApproved_;
            }
        }
        public System.String CustomerCurrency
        {
            get
            {
                return this.customerCurrency_;
            }
        }
        public System.String Declaration
        {
            get
            {
                return this.declaration_;
            }
        }
        public FenleZo.Decimal Markup
        {
            get
            {
                return this.markup_;
            }
        }
        /// <summary>
        /// Reads a native record with this layout: a bool and its presence byte at 0 and 1; four
        /// 32-byte decimal blocks for amount (8), markup (40), conversionRate (72) and commission
        /// (104); then optional customerCurrency at 136 and declaration at 164. Inside each decimal
        /// block an Int32 sits at +8, an Int64 at +16 and the presence byte at +24. For example,
        /// commission's flag is at byte 128.
        /// </summary>
        [SpecialName]
        internal unsafe static FenleZo.DynamicCurrencyConversion op_Implicit(fenlezo.DynamicCurrencyConversion* value)
        {
            FenleZo.Optionalbool customerApproved;
            FenleZo.Decimal amount;
            FenleZo.Decimal markup;
            FenleZo.Decimal conversionRate;
            FenleZo.Decimal commission;
            System.String customerCurrency;
            NativeStd.NativeOptionalString* customerCurrencySource;
            System.String declaration;
            NativeStd.NativeOptionalString* declarationSource;
            fenlezo.DynamicCurrencyConversion* native;

            // Same address as value, kept under a second name; both are used for offset arithmetic
            // below.
            native = (fenlezo.DynamicCurrencyConversion*)value;
            declarationSource = (NativeStd.NativeOptionalString*)((IntPtr)value + 164);
            // The presence byte sits 24 bytes into the declaration block; zero gives a null
            // Declaration.
            if (*(System.Byte*)((IntPtr)declarationSource + 24) == 0)
            {
                declaration = null;
            }
            else
            {
                declaration = Module1.ReadUtf8String((NativeStd.NativeString*)declarationSource);
            }
            customerCurrencySource = (NativeStd.NativeOptionalString*)((IntPtr)value + 136);
            if (*(System.Byte*)((IntPtr)customerCurrencySource + 24) == 0)
            {
                customerCurrency = null;
            }
            else
            {
                customerCurrency = Module1.ReadUtf8String((NativeStd.NativeString*)customerCurrencySource);
            }
            // Commission's presence byte is at 104 + 24. When set, the Int32 at +8 and the Int64
            // at +16 are passed in that order to the FenleZo.Decimal constructor.
            if (*(System.Byte*)((IntPtr)((fenlezo.DynamicCurrencyConversion*)value) + 104 + 24) != 0)
            {
                commission = new FenleZo.Decimal(*(System.Int32*)((IntPtr)value + 104 + 8), *(System.Int64*)((IntPtr)value + 104 + 16));
            }
            else
            {
                // An absent commission becomes the type's default value, which cannot be told
                // apart from a present default unless the native flag is kept elsewhere.
                commission = default;
            }
            // The conversion rate block starts at 72, so its flag is at byte 96 and its parts are
            // at 80 and 88.
            if (*(System.Byte*)((IntPtr)native + 72 + 24) != 0)
            {
                conversionRate = new FenleZo.Decimal(*(System.Int32*)((IntPtr)value + 72 + 8), *(System.Int64*)((IntPtr)value + 72 + 16));
            }
            else
            {
                conversionRate = default;
            }
            // The markup block starts at 40: flag at 64, parts at 48 and 56.
            if (*(System.Byte*)((IntPtr)native + 40 + 24) != 0)
            {
                markup = new FenleZo.Decimal(*(System.Int32*)((IntPtr)value + 40 + 8), *(System.Int64*)((IntPtr)value + 40 + 16));
            }
            else
            {
                markup = default;
            }
            // The amount block starts at 8: flag at 32, parts at 16 and 24.
            if (*(System.Byte*)((IntPtr)native + 8 + 24) != 0)
            {
                amount = new FenleZo.Decimal(*(System.Int32*)((IntPtr)value + 8 + 8), *(System.Int64*)((IntPtr)value + 8 + 16));
            }
            else
            {
                amount = default;
            }
            // Byte 1 is the presence flag of the two-byte bool at the record's start. When set,
            // the record pointer is read as a NativeOptionalBool (value at 0, flag at 1). When
            // clear, the field is a null reference rather than an empty Optionalbool.
            if (*(System.Byte*)((IntPtr)native + 1) != 0)
            {
                customerApproved = new Optionalbool((NativeStd.NativeOptionalBool*)value);
            }
            else
            {
                customerApproved = null;
            }
            // The arguments follow the constructor's parameter order, which differs from the order
            // the fields were read in.
            FenleZo.DynamicCurrencyConversion result = new DynamicCurrencyConversion(customerApproved, amount, markup, conversionRate, commission, customerCurrency, declaration);
            return result;
        }
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public sealed partial class OptionalDynamicCurrencyConversion : IOptionalDynamicCurrencyConversion
    {
        /// <summary>
        /// Sets a temporary, then returns a copy made by the copy constructor.
        /// </summary>
        public static implicit operator OptionalDynamicCurrencyConversion(FenleZo.DynamicCurrencyConversion value)
        {
            FenleZo.OptionalDynamicCurrencyConversion optional;
            optional = new OptionalDynamicCurrencyConversion();
            optional.set_value(value);
            return new OptionalDynamicCurrencyConversion(optional);
        }

        /// <summary>
        /// A Nullable without a value produces an empty optional.
        /// </summary>
        public static implicit operator OptionalDynamicCurrencyConversion(System.Nullable<FenleZo.DynamicCurrencyConversion> value)
        {
            FenleZo.OptionalDynamicCurrencyConversion optional;

            optional = new OptionalDynamicCurrencyConversion();
            if (value.HasValue)
            {
                FenleZo.DynamicCurrencyConversion item;
                item = value.Value;
                optional.set_value(item);
            }
            return new OptionalDynamicCurrencyConversion(optional);
        }

        /// <summary>
        /// Returns the conversion or an empty Nullable; a null argument throws at has_value().
        /// </summary>
        public static implicit operator System.Nullable<FenleZo.DynamicCurrencyConversion>(OptionalDynamicCurrencyConversion value)
        {
            System.Nullable<FenleZo.DynamicCurrencyConversion> empty;
            if (value.has_value())
            {
                return value.get_value();
            }
            empty = default;
            return empty;
        }

        /// <summary>
        /// Holds the DynamicCurrencyConversion boxed; null while empty.
        /// </summary>
        private System.ValueType value_;

        private System.Boolean has_value_;

        public OptionalDynamicCurrencyConversion(FenleZo.OptionalDynamicCurrencyConversion orig)
        {
            System.Boolean hasValue;

            hasValue = orig.has_value();
            if (hasValue)
            {
                // Unboxes and re-boxes, so the copy has its own box; the Optionalbool and strings
                // inside are shared.
                this.value_ = (System.ValueType)orig.get_value();
            }
            this.has_value_ = hasValue;

            return;
        }

        public OptionalDynamicCurrencyConversion()
        {
            this.value_ = null;
            this.has_value_ = false;

            return;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public System.Boolean has_value()
        {
            return this.has_value_;
        }

        public FenleZo.DynamicCurrencyConversion get_value()
        {
            // Throws NullReferenceException when empty.
            return (FenleZo.DynamicCurrencyConversion)this.value_;
        }

        [SpecialName]
        internal unsafe static void op_Implicit(ref FenleZo.OptionalDynamicCurrencyConversion a, NativeStd.NativeRecordWithFlag* value)
        {
            FenleZo.OptionalDynamicCurrencyConversion converted;
            converted = new OptionalDynamicCurrencyConversion(value);
            a = converted;
        }
    }
}
