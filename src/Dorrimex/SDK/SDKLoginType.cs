/*
 * Login channels; Channel is zero and therefore the default.
 */
namespace Dorrimex.SDK
{
    public enum SDKLoginType
    {
        Channel = 0,
        QQ = 1,
        WeChat = 2,
    }
}
