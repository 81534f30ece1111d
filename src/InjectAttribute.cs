using System;

/// <summary>
/// Marks a property that ViewContext.Inject fills with a module, a component of the current shop,
/// or the current shop.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class InjectAttribute : Attribute
{
}
