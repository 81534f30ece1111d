/// <summary>
/// Callback that is run when an object is despawned.
/// </summary>
public interface IDespawnHandler
{
    void OnDespawn();
}
