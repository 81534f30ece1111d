/// <summary>
/// Gives typed access to config entries and to one basic config object.
/// </summary>
public interface IConfigData
{
    T GetConfig<T>() where T : GameConfig.Config;

    GameConfig.BasicDate BasicConfig { get; }
}
