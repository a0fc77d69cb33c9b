/*
 * Kinds of value a property can hold, numbered from Empty at 0 through Guid at 16.
 */
namespace UnityPlugin
{
    public enum PropertyType
    {
        Empty,
        UInt8,
        Int16,
        UInt16,
        Int32,
        UInt32,
        Int64,
        UInt64,
        Single,
        Double,
        Char16,
        Boolean,
        String,
        Inspectable,
        DateTime,
        TimeSpan,
        Guid
    }
}
