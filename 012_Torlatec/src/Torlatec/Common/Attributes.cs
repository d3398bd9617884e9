using System;

namespace Torlatec.Common
{
    /// <summary>
    /// Marks a key property with the table its value refers to. CacheFilter names an SQLCacheFilter
    /// type that narrows the lookup; IsValidate off leaves the value unchecked against the table.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class ForeignKeyAttribute : Attribute
    {
        public Type ForeignKeyTable { get; set; }
        public Type CacheFilter { get; set; }
        public bool IsValidate { get; set; } = true;
        public bool ShowPropertyName { get; set; }
    }

    /// <summary>A property that is computed on the client and has no column of its own.</summary>
    public class NoSQLAttribute : Attribute, NoSQL { }

    /// <summary>The mark NoSQLAttribute carries; the code looks the attribute up by it (typeof(NoSQL)).</summary>
    public interface NoSQL { }

    /// <summary>A field that is kept out of the record cache.</summary>
    public class DoNotPutInCacheAttribute : Attribute { }

    /// <summary>A property that is not sent when the record is transferred.</summary>
    public class DontTransferAttribute : Attribute { }

    /// <summary>A property that is not stored with the record.</summary>
    public class NotStoredAttribute : Attribute { }

    /// <summary>The property that holds the record's id.</summary>
    public class IdFieldAttribute : Attribute { }

    /// <summary>The property that links the record to its master.</summary>
    public class MasterFieldAttribute : Attribute { }

    /// <summary>A lookup property that picks its values from Table.</summary>
    public class LookupAttribute : Attribute
    {
        public Type Table { get; set; }
    }

    /// <summary>A property that holds one of the five dimensions of the company.</summary>
    public class DimensionAttribute : Attribute
    {
        public DimensionType Type { get; set; }
    }

    /// <summary>Display name and ISO code of an enum member (CountryISOCode).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StringAttribute : Attribute
    {
        public string Name { get; }
        public string Iso { get; }
        public StringAttribute(string name, string iso) { Name = name; Iso = iso; }
    }

    /// <summary>The number of an enum member (CountryISOCode), repeated as data.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class IntegerAttribute : Attribute
    {
        public int Value { get; }
        public IntegerAttribute(int value) { Value = value; }
    }
}

// Named in using lines; the attributes themselves stand in Torlatec.Common.
namespace Torlatec.Common.Attributes { }
