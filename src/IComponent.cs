/// <summary>
/// Contract for a disposable component that is attached to an entity through Init and then advanced
/// through Update.
/// </summary>
public interface IComponent : IObject, System.IDisposable
{
    bool IsDisposed { get; }

    IEntity parent { get; }

    void Init(IEntity parent);

    void Update(float time);
}
