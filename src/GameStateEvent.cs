/// <summary>
/// Lists player state events for currency, experience, level, rewards, VIP, a new day, and app
/// pause or quit.
/// </summary>
[EventTag]
public enum GameStateEvent
{
    OnDiamondUpdate,
    OnMoneyUpdate,            
    OnEarnMoney,              
    OnExpUpdate,              
    OnLevelUpdate,            
    OnGetLevelReward,         
    OnOffLineReward,
    OnVipChange,
    OnNewDay,
    OnApplicationPause,
    OnApplicationQuit
}
