namespace Dorrimex.SDK
{
    /// <summary>
    /// Base of the per-platform SDK classes; they add no members.
    /// </summary>
    public class SDKBase
    {
    }
}
