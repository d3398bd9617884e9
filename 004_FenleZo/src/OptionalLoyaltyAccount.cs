/*
 * COM-visible optional LoyaltyAccount storing the struct boxed in value_ with a has_value_ flag.
 * Implicit conversions accept LoyaltyAccount or LoyaltyAccount? and hand back a copy of a
 * temporary filled through set_value, and converting to LoyaltyAccount? gives null when the flag
 * is false. An internal conversion builds a new instance from a native LoyaltyAccountNativeA
 * pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo;

[ComVisible(true)]
[ClassInterface(ClassInterfaceType.None)]
public sealed partial class OptionalLoyaltyAccount : IOptionalLoyaltyAccount
{
    /// <summary>
    /// Each read unboxes a copy of the six-string struct, while the strings inside it are shared
    /// references.
    /// </summary>
    private ValueType value_;

    private Boolean has_value_;

    public static implicit operator OptionalLoyaltyAccount(LoyaltyAccount value)
    {
        OptionalLoyaltyAccount optional;
        optional = new OptionalLoyaltyAccount();
        optional.set_value(value);
        return new OptionalLoyaltyAccount(optional);
    }

    unsafe public static implicit operator OptionalLoyaltyAccount(LoyaltyAccount? value)
    {
        OptionalLoyaltyAccount optional;
        LoyaltyAccount account;
        optional = new OptionalLoyaltyAccount();
        if (value.HasValue)
        {
            account = value.Value;
            optional.set_value(account);
        }

        return new OptionalLoyaltyAccount(optional);
    }

    /// <summary>
    /// A null reference here throws instead of returning null.
    /// </summary>
    public static implicit operator LoyaltyAccount?(OptionalLoyaltyAccount value)
    {
        if (value.has_value())
        {
            return (LoyaltyAccount)value.get_value();
        }

        LoyaltyAccount? empty;
        empty = null;
        return empty;
    }

    /// <summary>
    /// Copies orig's value only when has_value is true, so an empty source gives an empty copy.
    /// </summary>
    unsafe public OptionalLoyaltyAccount(OptionalLoyaltyAccount orig)
    {
        LoyaltyAccount account;
        value_ = null;
        has_value_ = orig.has_value();
        if (has_value_)
        {
            account = orig.get_value();
            value_ = (System.ValueType)account;
        }
    }

    unsafe public OptionalLoyaltyAccount()
    {
        value_ = null;
        has_value_ = false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public Boolean has_value()
    {
        return has_value_;
    }

    /// <summary>
    /// Throws when value_ is null, which is the case for an empty instance.
    /// </summary>
    public LoyaltyAccount get_value()
    {
        return (LoyaltyAccount)value_;
    }

    [System.Runtime.CompilerServices.SpecialName]
    unsafe internal static void op_Implicit(ref OptionalLoyaltyAccount result, NativeStd.LoyaltyAccountNativeA* value)
    {
        result = new OptionalLoyaltyAccount(value);
    }
}
