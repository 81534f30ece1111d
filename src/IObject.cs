/// <summary>
/// Marker for framework objects.
/// </summary>
public interface IObject
{
}
