using System;

/// <summary>
/// The method listens to every value of the enum.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class ListenAllEventAttribute : Attribute
{
    public Type EnumType { get; }

    public ListenAllEventAttribute(Type enumType)
    {
        EnumType = enumType;
    }
}
