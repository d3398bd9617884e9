using System;
using System.Runtime.InteropServices;
using System.Security;
using NativeStd;
using fenlezo;

namespace FenleZo
{
    /// <summary>
    /// Class wrapper for fenlezo::OptionalInputSubcommand
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    unsafe public sealed partial class OptionalInputSubcommand : FenleZo.IOptionalInputSubcommand
    {
        #region Data members
        /// <summary>
        /// Holds the enum boxed; it is null while no value is set.
        /// </summary>
        private System.Enum value_;
        /// <summary>
        /// This flag, not value_, decides whether a value is present.
        /// </summary>
        private bool has_value_;
        #endregion // Data members

        #region Constructors

        /// <summary>
        /// memberwise clone
        /// </summary>
        /// <param name="orig">original</param>
        public OptionalInputSubcommand(FenleZo.OptionalInputSubcommand orig)
        {
            // Copies the boxed reference; enum boxes are immutable, so sharing them is harmless.
            this.value_ = orig.value_;
            this.has_value_ = orig.has_value();
        }

        /// <summary>
        /// Constructs OptionalInputSubcommand
        /// </summary>
        public OptionalInputSubcommand()
        {
            // Empty state: no value, and get_value must not be called.
            this.value_ = null;
            this.has_value_ = false;
        }
        #endregion // Constructors

        #region Accessors
        /// <summary>
        /// returns true if a value is set
        /// </summary>
        public bool has_value()
        {
            return this.has_value_;
        }

        /// <summary>
        /// returns the value
        /// </summary>
        public FenleZo.InputSubcommand get_value()
        {
            // Unboxes value_. When nothing is set, value_ is null and unboxing throws, so check
            // has_value first.
            return (FenleZo.InputSubcommand)this.value_;
        }

        /// <summary>
        /// sets the value
        /// </summary>
        /// <param name="value">value to set</param>
        public void set_value(FenleZo.InputSubcommand value)
        {
            // Boxes the enum and marks the value present; calling it again overwrites the value.
            this.value_ = value;
            this.has_value_ = true;
        }
        #endregion // Accessors

        #region Conversion Operators
        /// <summary>
        /// converts input value to an OptionalInputSubcommand object
        /// </summary>
        /// <param name="value">value to set</param>
        public static implicit operator FenleZo.OptionalInputSubcommand(FenleZo.InputSubcommand value)
        {
            // Builds a set instance, then returns a copy of it through the clone constructor.
            FenleZo.OptionalInputSubcommand ret_val = new FenleZo.OptionalInputSubcommand();
            ret_val.set_value(value);
            return new FenleZo.OptionalInputSubcommand(ret_val);
        }

        /// <summary>
        /// returns the value in an OptionalInputSubcommand object
        /// </summary>
        /// <param name="value">optional object to extract value from</param>
        /// <returns>value, or NULL if value is null or does not have value</returns>
        public static implicit operator FenleZo.InputSubcommand? (FenleZo.OptionalInputSubcommand value)
        {
            // An unset optional becomes a null nullable enum.
            if (!value.has_value())
            {
                return null;
            }
            else
            {
                return value.get_value();
            }
        }

        /// <summary>
        /// converts input value to an OptionalInputSubcommand object
        /// </summary>
        /// <param name="value">value to set</param>
        public static implicit operator FenleZo.OptionalInputSubcommand(FenleZo.InputSubcommand? value)
        {
            FenleZo.OptionalInputSubcommand ret_val = new FenleZo.OptionalInputSubcommand();
            // A null nullable gives an empty optional rather than a null reference.
            if (value.HasValue)
            { 
                ret_val.set_value(value.Value);
            }
            return new FenleZo.OptionalInputSubcommand(ret_val);
        }
        #endregion

        #region Marshalling
        /// <summary>
        /// Conversion to OptionalInputSubcommand, called by marshaller
        /// </summary>
        /// <param name="value">input value</param>
        static internal void op_Implicit(ref FenleZo.OptionalInputSubcommand a, NativeStd.InputSubcommandStorage* value)
        {
            // Builds the managed optional from native storage through a constructor taking the
            // storage pointer.
            a = new OptionalInputSubcommand(value);
        }

        /// <summary>
        /// Conversion to InputSubcommandStorage*, called by marshaller
        /// </summary>
        /// <param name="value">input value</param>
        /// <returns>converted value</returns>
        static internal NativeStd.InputSubcommandStorage* op_Implicit(NativeStd.InputSubcommandStorage* a, OptionalInputSubcommand value)
        {
            // Writes into caller-provided storage laid out as an int value at offset 0 and a bool
            // present flag at offset 4, then returns the same pointer.
            if (value.has_value())
            {
                *((int*)((byte*)a)) = (int)value.get_value();
                *((bool*)(((byte*)a) + 4)) = true;
                // Both slots are written here; for example, an enum of 3 stores int 3 and flag
                // true.
                return a;
            }
            else
            {
                *((bool*)(((byte*)a) + 4)) = false;
                // Only the flag is cleared; the int at offset 0 keeps whatever the storage held
                // before.
                return a;
            }
        }
        #endregion // Marshalling
    }

    /// <summary>
    /// Class wrapper for fenlezo::OptionalInputType
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    unsafe public sealed partial class OptionalInputType : FenleZo.IOptionalInputType
    {
        #region Data members
        /// <summary>
        /// Boxed InputType; it is null while unset.
        /// </summary>
        private System.Enum value_;
        /// <summary>
        /// Presence is tracked here, independent of value_.
        /// </summary>
        private bool has_value_;
        #endregion // Data members

        #region Constructors

        /// <summary>
        /// memberwise clone
        /// </summary>
        /// <param name="orig">original</param>
        public OptionalInputType(FenleZo.OptionalInputType orig)
        {
            // Shares the immutable enum box and copies the flag.
            this.value_ = orig.value_;
            this.has_value_ = orig.has_value();
        }

        /// <summary>
        /// Constructs OptionalInputType
        /// </summary>
        public OptionalInputType()
        {
            // Starts empty; get_value would throw until set_value is called.
            this.value_ = null;
            this.has_value_ = false;
        }
        #endregion // Constructors

        #region Accessors
        /// <summary>
        /// returns true if a value is set
        /// </summary>
        public bool has_value()
        {
            return this.has_value_;
        }

        /// <summary>
        /// returns the value
        /// </summary>
        public FenleZo.InputType get_value()
        {
            // Unboxing null throws, so callers must check has_value first.
            return (FenleZo.InputType)this.value_;
        }

        /// <summary>
        /// sets the value
        /// </summary>
        /// <param name="value">value to set</param>
        public void set_value(FenleZo.InputType value)
        {
            // Boxes and marks the value present, overwriting any earlier value.
            this.value_ = value;
            this.has_value_ = true;
        }
        #endregion // Accessors

        #region Conversion Operators
        /// <summary>
        /// converts input value to an OptionalInputType object
        /// </summary>
        /// <param name="value">value to set</param>
        public static implicit operator FenleZo.OptionalInputType(FenleZo.InputType value)
        {
            // Sets the value on a temporary, then returns a clone of it.
            FenleZo.OptionalInputType ret_val = new FenleZo.OptionalInputType();
            ret_val.set_value(value);
            return new FenleZo.OptionalInputType(ret_val);
        }

        /// <summary>
        /// returns the value in an OptionalInputType object
        /// </summary>
        /// <param name="value">optional object to extract value from</param>
        /// <returns>value, or NULL if value is null or does not have value</returns>
        public static implicit operator FenleZo.InputType? (FenleZo.OptionalInputType value)
        {
            // Unset maps to null.
            if (!value.has_value())
            {
                return null;
            }
            else
            {
                return value.get_value();
            }
        }

        /// <summary>
        /// converts input value to an OptionalInputType object
        /// </summary>
        /// <param name="value">value to set</param>
        public static implicit operator FenleZo.OptionalInputType(FenleZo.InputType? value)
        {
            FenleZo.OptionalInputType ret_val = new FenleZo.OptionalInputType();
            // A null nullable produces an empty optional.
            if (value.HasValue)
            { 
                ret_val.set_value(value.Value);
            }
            return new FenleZo.OptionalInputType(ret_val);
        }
        #endregion

        #region Marshalling
        /// <summary>
        /// Conversion to OptionalInputType, called by marshaller
        /// </summary>
        /// <param name="value">input value</param>
        static internal void op_Implicit(ref FenleZo.OptionalInputType a, NativeStd.InputTypeStorage* value)
        {
            // Builds from native InputTypeStorage through a storage constructor.
            a = new OptionalInputType(value);
        }

        /// <summary>
        /// Conversion to InputTypeStorage*, called by marshaller
        /// </summary>
        /// <param name="value">input value</param>
        /// <returns>converted value</returns>
        static internal NativeStd.InputTypeStorage* op_Implicit(NativeStd.InputTypeStorage* a, OptionalInputType value)
        {
            // Storage layout is an int enum at offset 0 and a bool flag at offset 4; the same
            // pointer is returned.
            if (value.has_value())
            {
                *((int*)((byte*)a)) = (int)value.get_value();
                *((bool*)(((byte*)a) + 4)) = true;
                return a;
            }
            else
            {
                *((bool*)(((byte*)a) + 4)) = false;
                // When unset, only the flag is written and the value slot is left as it was.
                return a;
            }
        }
        #endregion // Marshalling
    }

    /// <summary>
    /// Class wrapper for fenlezo::OptionalAvsCscValue
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    unsafe public sealed partial class OptionalAvsCscValue : FenleZo.IOptionalAvsCscValue
    {
        #region Data members
        /// <summary>
        /// Boxed AvsCscValue; it is null while unset.
        /// </summary>
        private System.Enum value_;
        /// <summary>
        /// Presence flag, checked before every read of value_.
        /// </summary>
        private bool has_value_;
        #endregion // Data members

        #region Constructors

        /// <summary>
        /// memberwise clone
        /// </summary>
        /// <param name="orig">original</param>
        public OptionalAvsCscValue(FenleZo.OptionalAvsCscValue orig)
        {
            // The clone shares the immutable enum box.
            this.value_ = orig.value_;
            this.has_value_ = orig.has_value();
        }

        /// <summary>
        /// Constructs OptionalAvsCscValue
        /// </summary>
        public OptionalAvsCscValue()
        {
            // Empty; reading the value now would throw.
            this.value_ = null;
            this.has_value_ = false;
        }
        #endregion // Constructors

        #region Accessors
        /// <summary>
        /// returns true if a value is set
        /// </summary>
        public bool has_value()
        {
            return this.has_value_;
        }

        /// <summary>
        /// returns the value
        /// </summary>
        public FenleZo.AvsCscValue get_value()
        {
            // Unboxes; this throws when no value has been set.
            return (FenleZo.AvsCscValue)this.value_;
        }

        /// <summary>
        /// sets the value
        /// </summary>
        /// <param name="value">value to set</param>
        public void set_value(FenleZo.AvsCscValue value)
        {
            // Marks present and overwrites any prior value.
            this.value_ = value;
            this.has_value_ = true;
        }
        #endregion // Accessors

        #region Conversion Operators
        /// <summary>
        /// converts input value to an OptionalAvsCscValue object
        /// </summary>
        /// <param name="value">value to set</param>
        public static implicit operator FenleZo.OptionalAvsCscValue(FenleZo.AvsCscValue value)
        {
            // Sets the value on a temporary and returns its clone.
            FenleZo.OptionalAvsCscValue ret_val = new FenleZo.OptionalAvsCscValue();
            ret_val.set_value(value);
            return new FenleZo.OptionalAvsCscValue(ret_val);
        }

        /// <summary>
        /// returns the value in an OptionalAvsCscValue object
        /// </summary>
        /// <param name="value">optional object to extract value from</param>
        /// <returns>value, or NULL if value is null or does not have value</returns>
        public static implicit operator FenleZo.AvsCscValue? (FenleZo.OptionalAvsCscValue value)
        {
            // Unset converts to null.
            if (!value.has_value())
            {
                return null;
            }
            else
            {
                return value.get_value();
            }
        }

        /// <summary>
        /// converts input value to an OptionalAvsCscValue object
        /// </summary>
        /// <param name="value">value to set</param>
        public static implicit operator FenleZo.OptionalAvsCscValue(FenleZo.AvsCscValue? value)
        {
            FenleZo.OptionalAvsCscValue ret_val = new FenleZo.OptionalAvsCscValue();
            // A null nullable yields an empty optional.
            if (value.HasValue)
            { 
                ret_val.set_value(value.Value);
            }
            return new FenleZo.OptionalAvsCscValue(ret_val);
        }
        #endregion

        #region Marshalling
        /// <summary>
        /// Conversion to OptionalAvsCscValue, called by marshaller
        /// </summary>
        /// <param name="value">input value</param>
        static internal void op_Implicit(ref FenleZo.OptionalAvsCscValue a, NativeStd.AvsCscValueStorage* value)
        {
            // Builds from native AvsCscValueStorage.
            a = new OptionalAvsCscValue(value);
        }

        /// <summary>
        /// Conversion to AvsCscValueStorage*, called by marshaller
        /// </summary>
        /// <param name="value">input value</param>
        /// <returns>converted value</returns>
        static internal NativeStd.AvsCscValueStorage* op_Implicit(NativeStd.AvsCscValueStorage* a, OptionalAvsCscValue value)
        {
            // Writes int value at offset 0 and flag at offset 4, and returns the pointer it was
            // given.
            if (value.has_value())
            {
                *((int*)((byte*)a)) = (int)value.get_value();
                *((bool*)(((byte*)a) + 4)) = true;
                return a;
            }
            else
            {
                *((bool*)(((byte*)a) + 4)) = false;
                // When unset, the value slot is not touched.
                return a;
            }
        }
        #endregion // Marshalling
    }

    /// <summary>
    /// Class wrapper for fenlezo::AvsCscResult
    /// </summary>
    [ComVisible(true)]
    unsafe public struct AvsCscResult
    {
        #region Data members
        /// <summary>
        /// Value struct of three check results; the fields are exposed read-only through
        /// properties.
        /// </summary>
        private FenleZo.AvsCscValue address_;
        private FenleZo.AvsCscValue cvv_;
        private FenleZo.AvsCscValue postCode_;
        #endregion // Data members

        #region Constructors

        /// <summary>
        /// Constructs AvsCscResult
        /// </summary>
        public AvsCscResult(FenleZo.AvsCscValue address, FenleZo.AvsCscValue postCode, FenleZo.AvsCscValue cvv)
        {
            // Parameters arrive as address, postCode, cvv, and each is stored under its matching
            // name regardless of field order.
            this.address_ = address;
            this.cvv_ = cvv;
            this.postCode_ = postCode;
        }
        #endregion // Constructors

        #region Properties
        
        /// <summary>
        /// gets the address_ field
        /// </summary>
        public FenleZo.AvsCscValue Address { get { return this.address_; } }
        /// <summary>
        /// gets the cvv_ field
        /// </summary>
        public FenleZo.AvsCscValue Cvv { get { return this.cvv_; } }
        /// <summary>
        /// gets the postCode_ field
        /// </summary>
        public FenleZo.AvsCscValue PostCode { get { return this.postCode_; } }
        #endregion // Properties

        #region Marshalling
        /// <summary>
        /// Conversion to AvsCscResult, called by marshaller
        /// </summary>
        /// <param name="value">input value</param>
        static internal FenleZo.AvsCscResult op_Implicit(fenlezo.AvsCscResult* value)
        {
            // Every field is assigned below before return, as required for the struct local to be
            // usable.
            FenleZo.AvsCscResult oret_val;
            // Native layout: address at byte offset 4, postCode at 8, cvv at 12, each an int cast
            // to the enum.
            oret_val.address_ = (FenleZo.AvsCscValue)(*((int*)(((byte*)value) + 4)));
            // Offset 12 is read into cvv, not postCode.
            oret_val.cvv_ = (FenleZo.AvsCscValue)(*((int*)(((byte*)value) + 12)));
            // Offset 8 is read into postCode.
            oret_val.postCode_ = (FenleZo.AvsCscValue)(*((int*)(((byte*)value) + 8)));
            return oret_val;
        }

        #endregion // Marshalling
    }

    /// <summary>
    /// Class wrapper for fenlezo::OptionalAvsCscResult
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    unsafe public sealed partial class OptionalAvsCscResult : FenleZo.IOptionalAvsCscResult
    {
        #region Data members
        /// <summary>
        /// Boxed AvsCscResult struct; it is null while unset. Boxing keeps a separate copy, so
        /// later changes to the source struct are not seen.
        /// </summary>
        private System.ValueType value_;
        /// <summary>
        /// Presence flag for value_.
        /// </summary>
        private bool has_value_;
        #endregion // Data members

        #region Constructors

        /// <summary>
        /// memberwise clone
        /// </summary>
        /// <param name="orig">original</param>
        public OptionalAvsCscResult(FenleZo.OptionalAvsCscResult orig)
        {
            // The clone shares the box; the boxed struct has no setters, so sharing does not leak
            // changes.
            this.value_ = orig.value_;
            this.has_value_ = orig.has_value();
        }

        /// <summary>
        /// Constructs OptionalAvsCscResult
        /// </summary>
        public OptionalAvsCscResult()
        {
            // Empty; get_value would throw on unboxing null.
            this.value_ = null;
            this.has_value_ = false;
        }
        #endregion // Constructors

        #region Accessors
        /// <summary>
        /// returns true if a value is set
        /// </summary>
        public bool has_value()
        {
            return this.has_value_;
        }

        /// <summary>
        /// returns the value
        /// </summary>
        public FenleZo.AvsCscResult get_value()
        {
            // Returns a copy of the boxed struct; this throws when unset.
            return (FenleZo.AvsCscResult)this.value_;
        }
        #endregion // Accessors

        #region Conversion Operators
        /// <summary>
        /// converts input value to an OptionalAvsCscResult object
        /// </summary>
        /// <param name="value">value to set</param>
        public static implicit operator FenleZo.OptionalAvsCscResult(FenleZo.AvsCscResult value)
        {
            FenleZo.OptionalAvsCscResult ret_val = new FenleZo.OptionalAvsCscResult();
            // Sets the value on a temporary, then returns its clone.
            ret_val.set_value(value);
            return new FenleZo.OptionalAvsCscResult(ret_val);
        }

        /// <summary>
        /// converts input value to an OptionalAvsCscResult object
        /// </summary>
        /// <param name="value">value to set</param>
        public static implicit operator FenleZo.OptionalAvsCscResult(FenleZo.AvsCscResult? value)
        {
            FenleZo.OptionalAvsCscResult ret_val = new FenleZo.OptionalAvsCscResult();
            // A null nullable gives an empty optional.
            if (value.HasValue)
            { 
                ret_val.set_value(value.Value);
            }
            return new FenleZo.OptionalAvsCscResult(ret_val);
        }

        /// <summary>
        /// returns the value in an OptionalAvsCscResult object
        /// </summary>
        /// <param name="value">optional object to extract value from</param>
        /// <returns>value, or NULL if value is null or does not have value</returns>
        public static implicit operator FenleZo.AvsCscResult? (FenleZo.OptionalAvsCscResult value)
        {
            // Unset converts to null.
            if (!value.has_value())
            {
                return null;
            }
            else
            {
                return value.get_value();
            }
        }

        #endregion

        #region Marshalling
        /// <summary>
        /// Conversion to OptionalAvsCscResult, called by marshaller
        /// </summary>
        /// <param name="value">input value</param>
        static internal void op_Implicit(ref FenleZo.OptionalAvsCscResult a, NativeStd.AvsCscResultStorage* value)
        {
            // Builds from native AvsCscResultStorage.
            a = new OptionalAvsCscResult(value);
        }

        #endregion // Marshalling
    }

    /// <summary>
    /// Class wrapper for fenlezo::OptionalCharacterMaskType
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    unsafe public sealed partial class OptionalCharacterMaskType : FenleZo.IOptionalCharacterMaskType
    {
        #region Data members
        /// <summary>
        /// Boxed CharacterMaskType; it is null while unset.
        /// </summary>
        private System.Enum value_;
        /// <summary>
        /// Presence flag, independent of value_.
        /// </summary>
        private bool has_value_;
        #endregion // Data members

        #region Constructors

        /// <summary>
        /// memberwise clone
        /// </summary>
        /// <param name="orig">original</param>
        public OptionalCharacterMaskType(FenleZo.OptionalCharacterMaskType orig)
        {
            // Shares the immutable enum box.
            this.value_ = orig.value_;
            this.has_value_ = orig.has_value();
        }

        /// <summary>
        /// Constructs OptionalCharacterMaskType
        /// </summary>
        public OptionalCharacterMaskType()
        {
            // Starts empty.
            this.value_ = null;
            this.has_value_ = false;
        }
        #endregion // Constructors

        #region Accessors
        /// <summary>
        /// returns true if a value is set
        /// </summary>
        public bool has_value()
        {
            return this.has_value_;
        }

        /// <summary>
        /// returns the value
        /// </summary>
        public FenleZo.CharacterMaskType get_value()
        {
            // Unboxing throws when unset.
            return (FenleZo.CharacterMaskType)this.value_;
        }

        /// <summary>
        /// sets the value
        /// </summary>
        /// <param name="value">value to set</param>
        public void set_value(FenleZo.CharacterMaskType value)
        {
            // Marks present and overwrites.
            this.value_ = value;
            this.has_value_ = true;
        }
        #endregion // Accessors

        #region Conversion Operators
        /// <summary>
        /// converts input value to an OptionalCharacterMaskType object
        /// </summary>
        /// <param name="value">value to set</param>
        public static implicit operator FenleZo.OptionalCharacterMaskType(FenleZo.CharacterMaskType value)
        {
            // Sets on a temporary and returns a clone.
            FenleZo.OptionalCharacterMaskType ret_val = new FenleZo.OptionalCharacterMaskType();
            ret_val.set_value(value);
            return new FenleZo.OptionalCharacterMaskType(ret_val);
        }

        /// <summary>
        /// returns the value in an OptionalCharacterMaskType object
        /// </summary>
        /// <param name="value">optional object to extract value from</param>
        /// <returns>value, or NULL if value is null or does not have value</returns>
        public static implicit operator FenleZo.CharacterMaskType? (FenleZo.OptionalCharacterMaskType value)
        {
            // Unset maps to null.
            if (!value.has_value())
            {
                return null;
            }
            else
            {
                return value.get_value();
            }
        }

        /// <summary>
        /// converts input value to an OptionalCharacterMaskType object
        /// </summary>
        /// <param name="value">value to set</param>
        public static implicit operator FenleZo.OptionalCharacterMaskType(FenleZo.CharacterMaskType? value)
        {
            FenleZo.OptionalCharacterMaskType ret_val = new FenleZo.OptionalCharacterMaskType();
            // A null nullable produces an empty optional.
            if (value.HasValue)
            { 
                ret_val.set_value(value.Value);
            }
            return new FenleZo.OptionalCharacterMaskType(ret_val);
        }
        #endregion

        #region Marshalling
        /// <summary>
        /// Conversion to OptionalCharacterMaskType, called by marshaller
        /// </summary>
        /// <param name="value">input value</param>
        static internal void op_Implicit(ref FenleZo.OptionalCharacterMaskType a, NativeStd.CharacterMaskTypeStorage* value)
        {
            // Builds from native CharacterMaskTypeStorage.
            a = new OptionalCharacterMaskType(value);
        }

        /// <summary>
        /// Conversion to CharacterMaskTypeStorage*, called by marshaller
        /// </summary>
        /// <param name="value">input value</param>
        /// <returns>converted value</returns>
        static internal NativeStd.CharacterMaskTypeStorage* op_Implicit(NativeStd.CharacterMaskTypeStorage* a, OptionalCharacterMaskType value)
        {
            // Int value at offset 0, bool flag at offset 4; the same pointer is returned.
            if (value.has_value())
            {
                *((int*)((byte*)a)) = (int)value.get_value();
                *((bool*)(((byte*)a) + 4)) = true;
                return a;
            }
            else
            {
                *((bool*)(((byte*)a) + 4)) = false;
                // Only the flag is cleared when unset.
                return a;
            }
        }
        #endregion // Marshalling
    }

    /// <summary>
    /// Class wrapper for fenlezo::OptionalContentType
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    unsafe public sealed partial class OptionalContentType : FenleZo.IOptionalContentType
    {
        #region Data members
        /// <summary>
        /// Boxed ContentType; it is null while unset.
        /// </summary>
        private System.Enum value_;
        /// <summary>
        /// Presence flag.
        /// </summary>
        private bool has_value_;
        #endregion // Data members

        #region Constructors

        /// <summary>
        /// memberwise clone
        /// </summary>
        /// <param name="orig">original</param>
        public OptionalContentType(FenleZo.OptionalContentType orig)
        {
            // Shares the immutable enum box.
            this.value_ = orig.value_;
            this.has_value_ = orig.has_value();
        }

        /// <summary>
        /// Constructs OptionalContentType
        /// </summary>
        public OptionalContentType()
        {
            // Starts empty.
            this.value_ = null;
            this.has_value_ = false;
        }
        #endregion // Constructors

        #region Accessors
        /// <summary>
        /// returns true if a value is set
        /// </summary>
        public bool has_value()
        {
            return this.has_value_;
        }

        /// <summary>
        /// returns the value
        /// </summary>
        public FenleZo.ContentType get_value()
        {
            // Unboxing throws when unset; check has_value first.
            return (FenleZo.ContentType)this.value_;
        }

        /// <summary>
        /// sets the value
        /// </summary>
        /// <param name="value">value to set</param>
        public void set_value(FenleZo.ContentType value)
        {
            // Marks present and overwrites.
            this.value_ = value;
            this.has_value_ = true;
        }
        #endregion // Accessors

        #region Conversion Operators
        /// <summary>
        /// converts input value to an OptionalContentType object
        /// </summary>
        /// <param name="value">value to set</param>
        public static implicit operator FenleZo.OptionalContentType(FenleZo.ContentType value)
        {
            // Sets on a temporary and returns a clone.
            FenleZo.OptionalContentType ret_val = new FenleZo.OptionalContentType();
            ret_val.set_value(value);
            return new FenleZo.OptionalContentType(ret_val);
        }

        /// <summary>
        /// returns the value in an OptionalContentType object
        /// </summary>
        /// <param name="value">optional object to extract value from</param>
        /// <returns>value, or NULL if value is null or does not have value</returns>
        public static implicit operator FenleZo.ContentType? (FenleZo.OptionalContentType value)
        {
            // Unset maps to null.
            if (!value.has_value())
            {
                return null;
            }
            else
            {
                return value.get_value();
            }
        }

        /// <summary>
        /// converts input value to an OptionalContentType object
        /// </summary>
        /// <param name="value">value to set</param>
        public static implicit operator FenleZo.OptionalContentType(FenleZo.ContentType? value)
        {
            FenleZo.OptionalContentType ret_val = new FenleZo.OptionalContentType();
            // A null nullable yields an empty optional.
            if (value.HasValue)
            { 
                ret_val.set_value(value.Value);
            }
            return new FenleZo.OptionalContentType(ret_val);
        }
        #endregion

        #region Marshalling
        /// <summary>
        /// Conversion to OptionalContentType, called by marshaller
        /// </summary>
        /// <param name="value">input value</param>
        static internal void op_Implicit(ref FenleZo.OptionalContentType a, NativeStd.ConnectionHandshakeOptional* value)
        {
            // Native storage for this optional is ConnectionHandshakeOptional, used with the same
            // int-plus-flag layout.
            a = new OptionalContentType(value);
        }

        /// <summary>
        /// Conversion to ConnectionHandshakeOptional*, called by marshaller
        /// </summary>
        /// <param name="value">input value</param>
        /// <returns>converted value</returns>
        static internal NativeStd.ConnectionHandshakeOptional* op_Implicit(NativeStd.ConnectionHandshakeOptional* a, OptionalContentType value)
        {
            // Int value at offset 0 and bool flag at offset 4 of ConnectionHandshakeOptional.
            if (value.has_value())
            {
                *((int*)((byte*)a)) = (int)value.get_value();
                *((bool*)(((byte*)a) + 4)) = true;
                return a;
            }
            else
            {
                *((bool*)(((byte*)a) + 4)) = false;
                // When unset, the value slot keeps its previous contents.
                return a;
            }
        }
        #endregion // Marshalling
    }

    /// <summary>
    /// Class wrapper for fenlezo::MenuEntry
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    unsafe public sealed class MenuEntry : MenuEntryBase, FenleZo.IMenuEntry
    {
        #region Constructors
        /// <summary>
        /// Wraps an existing managed MenuEntry; the base class decides whether the native object is
        /// shared or copied.
        /// </summary>
        internal MenuEntry(FenleZo.MenuEntry windows_value) : base(windows_value) { }
        /// <summary>
        /// Wraps a native ContactHandleHolder pointer; MenuEntryBase then owns it.
        /// </summary>
        internal MenuEntry(NativeStd.ContactHandleHolder* psdk_value) : base(psdk_value) { }
        #endregion // Constructors
    }

    /// <summary>
    /// Base class owning the native object of a MenuEntry
    /// </summary>
    unsafe public partial class MenuEntryBase : System.IDisposable
    {
        #region Data members
        /// <summary>
        /// Owned native object. Offset 0 is compared by Equals, and offset 4 holds a handle.
        /// </summary>
        private NativeStd.ContactHandleHolder* target_;
        #endregion // Data members

        #region Underlying C++ object
        /// <summary>
        /// Target (the native object)
        /// </summary>
        internal NativeStd.ContactHandleHolder* Target
        {
            // Returns the raw pointer unchecked.
            get
            {
                return this.target_;
            }
        }
        #endregion // Underlying C++ object

        #region Destructors
        /// <summary>
        /// The handle must be read before the block is deleted.
        /// </summary>
        private void Release_Target() // frees the native object
        {
            NativeStd.ContactHandleHolder* target = this.target_;
            if (target != null)
            {
                // Handle at byte offset 4, read as uint; zero skips the release.
                uint handle = (uint)(*(int*)(((byte*)target) + 4));
                if (handle != 0u)
                {
                    NativeModule.ReleaseHandle(handle);
                }
                // Frees the 8-byte block.
                NativeModule.Delete((void*)target, 8u);
                this.target_ = null;
            }
            // Keeps the wrapper alive until cleanup returns.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Clr Equals
        /// </summary>
        /// <param name = "obj">Object to compare this one to</param>
        /// <returns>true if obj is not null, and target is the same as this one</returns>
        public override bool Equals(object obj)
        {
            // Equality needs the identical runtime type.
            if (obj != null && this.GetType().Equals(obj.GetType()))
            {
                FenleZo.MenuEntryBase Right_Value = (FenleZo.MenuEntryBase)obj;
                // Compares the leading ints of the native blocks.
                bool ret_val = *(int*)this.target_ == *(int*)Right_Value.target_;
                GC.KeepAlive(this);
                return ret_val;
            }
            return false;
        }

        /// <summary>
        /// Releases the native object
        /// </summary>
        /// <param name="disposing">true when called from Dispose</param>
        protected virtual void Dispose(bool disposing)
        {
            // Releases native state on every path.
            Release_Target();
        }

        /// <summary>
        /// Clr Dispose
        /// </summary>
        public void Dispose()
        {
            // Frees native memory, then suppresses finalization.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion // Destructors
    }

    /// <summary>
    /// Class wrapper for fenlezo::RequestParameters
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    unsafe public sealed class RequestParameters : RequestParametersBase, FenleZo.IRequestParameters
    {
        #region Constructors
        /// <summary>
        /// Wraps an existing managed RequestParameters; the base class decides whether the native
        /// object is shared or copied.
        /// </summary>
        internal RequestParameters(FenleZo.RequestParameters windows_value) : base(windows_value) { }
        /// <summary>
        /// Wraps a native ContactlessHandleHolder pointer; RequestParametersBase then owns it.
        /// </summary>
        internal RequestParameters(NativeStd.ContactlessHandleHolder* psdk_value) : base(psdk_value) { }
        #endregion // Constructors
    }

    /// <summary>
    /// Base class owning the native object of a RequestParameters
    /// </summary>
    unsafe public partial class RequestParametersBase : System.IDisposable
    {
        #region Data members
        /// <summary>
        /// Owned native object. Offset 0 drives Equals, and offset 4 is a handle.
        /// </summary>
        private NativeStd.ContactlessHandleHolder* target_;
        #endregion // Data members

        #region Underlying C++ object
        /// <summary>
        /// Target (the native object)
        /// </summary>
        internal NativeStd.ContactlessHandleHolder* Target
        {
            // Returns the raw pointer unchecked.
            get
            {
                return this.target_;
            }
        }
        #endregion // Underlying C++ object

        #region Destructors
        /// <summary>
        /// Read the handle, release it if nonzero, then delete the 8-byte block.
        /// </summary>
        private void Release_Target() // frees the native object
        {
            NativeStd.ContactlessHandleHolder* target = this.target_;
            if (target != null)
            {
                // Unsigned handle from byte offset 4.
                uint handle = (uint)(*(int*)(((byte*)target) + 4));
                if (handle != 0u)
                {
                    NativeModule.ReleaseHandle(handle);
                }
                // Frees the native block with size 8u.
                NativeModule.Delete((void*)target, 8u);
                this.target_ = null;
            }
            // Wrapper stays reachable through the native calls.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Clr Equals
        /// </summary>
        /// <param name = "obj">Object to compare this one to</param>
        /// <returns>true if obj is not null, and target is the same as this one</returns>
        public override bool Equals(object obj)
        {
            // Exact runtime type match is required.
            if (obj != null && this.GetType().Equals(obj.GetType()))
            {
                FenleZo.RequestParametersBase Right_Value = (FenleZo.RequestParametersBase)obj;
                // Equal when the leading ints of the two native blocks match.
                bool ret_val = *(int*)this.target_ == *(int*)Right_Value.target_;
                GC.KeepAlive(this);
                return ret_val;
            }
            return false;
        }

        /// <summary>
        /// Releases the native object
        /// </summary>
        /// <param name="disposing">true when called from Dispose</param>
        protected virtual void Dispose(bool disposing)
        {
            // Releases native state regardless of disposing.
            Release_Target();
        }

        /// <summary>
        /// Clr Dispose
        /// </summary>
        public void Dispose()
        {
            // Explicit dispose, then no finalization.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion // Destructors
    }
}
