/*
 * Gives every config entry an integer id.
 */
namespace GameConfig
{
    public interface IConfig
    {
        int id { get; }
    }
}
