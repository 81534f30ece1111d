/// <summary>
/// Looks up modules by type through a single generic call.
/// </summary>
public interface IContext
{
    T GetModule<T>() where T : Module;
}
