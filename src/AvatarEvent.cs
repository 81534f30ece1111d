/// <summary>
/// Lists avatar categories and the events raised when avatars are added, changed, unlocked or pay a
/// reward.
/// </summary>
public enum AvatarType
{
    Shelf,
    Table,
    Floor,
    Carpet,
    Item,
}
public enum AvatarEvent
{ 
    OnAddAvatar,
    OnAvatarChanage,
    OnGetReward,
    OnAvatarUnlock
}
