/// <summary>
/// An object that holds components.
/// </summary>
public interface IEntity
{
    T GetComponent<T>() where T : class, IComponent;
}
