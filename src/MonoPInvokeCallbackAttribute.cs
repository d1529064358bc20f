using System;

/// <summary>
/// This Mono attribute is required for iOS platform
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    /// <summary>
    /// The type argument is not stored, so the attribute only marks the method.
    /// </summary>
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
