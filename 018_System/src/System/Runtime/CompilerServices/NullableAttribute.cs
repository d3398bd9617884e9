/*
 * Defines an internal attribute that carries nullable flag bytes and can appear at most once per
 * target.
 */
namespace System.Runtime.CompilerServices;

[AttributeUsage(
    AttributeTargets.Class | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.GenericParameter | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue,
    AllowMultiple=false, Inherited=false)]
internal sealed class NullableAttribute : Attribute
{
    public readonly byte[] NullableFlags;

    public NullableAttribute(byte nullableFlag)
    {
        // The single-byte form is wrapped in a one-element array, so NullableFlags is an array
        // either way.
        NullableFlags = new byte[] { nullableFlag };
    }

    public NullableAttribute(byte[] nullableFlags)
    {
        NullableFlags = nullableFlags;
    }
}
