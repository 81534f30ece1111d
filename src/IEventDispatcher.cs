/// <summary>
/// Registers a handler against an event key; both are untyped objects.
/// </summary>
public interface IEventDispatcher
{
    void AddListener(object type, object handler);
}
