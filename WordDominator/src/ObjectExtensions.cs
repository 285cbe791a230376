/*
 * Lets any .NET object pass through Java-typed APIs by wrapping it in a JavaHolder and unwrapping
 * it later. ToJavaObject and ToNetObject work as a pair; ToNetObject accepts only holders made by
 * ToJavaObject.
 */
namespace WordDominator;

public class JavaHolder : Java.Lang.Object
{
    /// <summary>
    /// The wrapped .NET object, set once in the constructor.
    /// </summary>
    public readonly object Instance;

    public JavaHolder(object instance)
    {
        this.Instance = instance;
    }
}

public static class ObjectExtensions
{
    public static TObject? ToNetObject<TObject>(this Java.Lang.Object? value)
    {
        if (value == null)
        {
            return default(TObject);
        }

        // The type is checked before the try block, so a foreign Java object that is rejected is
        // not disposed.
        if (!(value is JavaHolder)) // Check type before dispose
        {
            throw new InvalidOperationException("Unable to convert to .NET object. Only Java.Lang.Object created with .ToJavaObject() can be converted.");
        }

        try
        {
            // The wrapper is disposed whether or not the cast succeeds, so callers must not use
            // value after this call.
            return (TObject)((JavaHolder)value).Instance;
        }
        finally
        {
            value.Dispose(); // Dispose of the Java wrapper
        }
    }

    public static Java.Lang.Object? ToJavaObject<TObject>(this TObject value)
    {
        // Only for reference types does a default (null) value give null. For a value type, even 0
        // or false, a JavaHolder is still created.
        if (Object.Equals(value, default(TObject)) && !typeof(TObject).IsValueType)
        {
            return null;
        }

        return new JavaHolder(value!);
    }
}
