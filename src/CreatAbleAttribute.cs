using System;

/// <summary>
/// Marks a ScriptableObject type whose asset can be created from the editor.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class CreatAbleAttribute : Attribute
{
}
