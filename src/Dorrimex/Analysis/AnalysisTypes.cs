/*
 * Account and gender types for analytics. GenderType's Unknown is -1, so zero and the default is
 * Male.
 */
namespace Dorrimex.Analysis
{
    public enum AccountType
    {
        Default = 0,
        QQ = 1,
        WeChat = 2,
        Google = 3,
        Other = 999,
    }

    public enum GenderType
    {
        Unknown = -1,
        Male = 0,
        Female = 1,
    }
}
