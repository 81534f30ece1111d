/*
 * Purchase kinds are spaced by ten, so default(IAPPayType) is 0, which has no name. IApPEvent
 * lists purchase-flow notifications from zero.
 */
namespace Dorrimex.IAP
{
    public enum IAPPayType
    {
        Repurchase = 10,
        Permanent = 20,
        Subscription = 30,
        RewardVideo = 40,
    }

    public enum IApPEvent
    {
        OnInit = 0,
        OnPayDone = 1,
        OnPayOnceDone = 2,
        OnSubscribeDone = 3,
        OnRestoreDone = 4,
        OnCheckSubscribe = 5,
    }
}
