/*
 * Immutable set of six loyalty strings, built either by the public constructor or by the internal
 * conversion from a native fenlezo.LoyaltyAccount. The conversion walks six optional strings laid
 * out 28 bytes apart, from offset 0 up to 140, and maps each one whose presence byte is zero to
 * null; the rest go through Module1.ReadUtf8String. In memory the order is entry mode,
 * identification type, identification support, loyalty id, additional data, brand, which matches
 * the constructor's parameter order.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo;

[ComVisible(true)]
public struct LoyaltyAccount
{
    private String additionalLoyaltyData_;

    private String entryMode_;

    private String identificationSupport_;

    private String identificationType_;

    private String loyaltyBrand_;

    private String loyaltyId_;

    /// <summary>
    /// Parameter order differs from field declaration order, and every argument is a string, so
    /// swapping two arguments at a call site compiles silently but puts values in the wrong fields.
    /// </summary>
    public LoyaltyAccount(String entryMode, String identificationType, String identificationSupport, String loyaltyId, String additionalLoyaltyData, String loyaltyBrand)
    {
        additionalLoyaltyData_ = additionalLoyaltyData;
        entryMode_ = entryMode;
        identificationSupport_ = identificationSupport;
        identificationType_ = identificationType;
        loyaltyBrand_ = loyaltyBrand;
        loyaltyId_ = loyaltyId;
    }

    public String AdditionalLoyaltyData
    {
        get
        {
            return additionalLoyaltyData_;
        }
    }

    public String EntryMode
    {
        get
        {
            return entryMode_;
        }
    }

    public String IdentificationSupport
    {
        get
        {
            return identificationSupport_;
        }
    }

    public String IdentificationType
    {
        get
        {
            return identificationType_;
        }
    }

    public String LoyaltyBrand
    {
        get
        {
            return loyaltyBrand_;
        }
    }

    public String LoyaltyId
    {
        get
        {
            return loyaltyId_;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    unsafe internal static LoyaltyAccount op_Implicit(fenlezo.LoyaltyAccount* value)
    {
        String loyaltyBrand;
        String additionalLoyaltyData;
        NativeStd.NativeOptionalString* brandField;
        String loyaltyId;
        NativeStd.NativeOptionalString* additionalField;
        String identificationSupport;
        NativeStd.NativeOptionalString* loyaltyIdField;
        String identificationType;
        NativeStd.NativeOptionalString* supportField;
        NativeStd.NativeOptionalString* typeField;
        // Brand is the last optional: offset 140, with its presence byte at 140 + 24 = 164.
        brandField = (NativeStd.NativeOptionalString*)((nint)value + 140);
        if (*(byte*)((nint)brandField + 24) == 0)
        {
            loyaltyBrand = null;
        }
        else
        {
            loyaltyBrand = Module1.ReadUtf8String((NativeStd.NativeString*)brandField);
        }

        // Additional data is at offset 112, with its presence byte at 136.
        additionalField = (NativeStd.NativeOptionalString*)((nint)value + 112);
        if (*(byte*)((nint)additionalField + 24) == 0)
        {
            additionalLoyaltyData = null;
        }
        else
        {
            additionalLoyaltyData = Module1.ReadUtf8String((NativeStd.NativeString*)additionalField);
        }

        // Loyalty id is at offset 84, with its presence byte at 108.
        loyaltyIdField = (NativeStd.NativeOptionalString*)((nint)value + 84);
        if (*(byte*)((nint)loyaltyIdField + 24) == 0)
        {
            loyaltyId = null;
        }
        else
        {
            loyaltyId = Module1.ReadUtf8String((NativeStd.NativeString*)loyaltyIdField);
        }

        // Identification support is at offset 56, with its presence byte at 80.
        supportField = (NativeStd.NativeOptionalString*)((nint)value + 56);
        if (*(byte*)((nint)supportField + 24) == 0)
        {
            identificationSupport = null;
        }
        else
        {
            identificationSupport = Module1.ReadUtf8String((NativeStd.NativeString*)supportField);
        }

        // Identification type is at offset 28, with its presence byte at 52.
        typeField = (NativeStd.NativeOptionalString*)((nint)value + 28);
        if (*(byte*)((nint)typeField + 24) == 0)
        {
            identificationType = null;
        }
        else
        {
            identificationType = Module1.ReadUtf8String((NativeStd.NativeString*)typeField);
        }

        String entryMode;
        // Entry mode sits at the start of the struct, so its presence byte is at offset 24 of
        // value itself.
        if (*(byte*)((nint)value + 24) == 0)
        {
            entryMode = null;
        }
        else
        {
            entryMode = Module1.ReadUtf8String((NativeStd.NativeString*)value);
        }

        // Fields are read from the highest offset down, but each one is assigned by name, so the
        // read order does not change the result.
        LoyaltyAccount account;
        account.additionalLoyaltyData_ = additionalLoyaltyData;
        account.entryMode_ = entryMode;
        account.identificationSupport_ = identificationSupport;
        account.identificationType_ = identificationType;
        account.loyaltyBrand_ = loyaltyBrand;
        account.loyaltyId_ = loyaltyId;
        return account;
    }
}
