/*
 * Shows flagObj whenever at least one avatar is in the UnLock state, checking on Start and again
 * each time an avatar is added or unlocked.
 */
using UnityEngine;

public class AvatarFlagChecker : GameBehaviour
{
    public GameObject flagObj;
    public WindowOpenBtn openBtn;

    [Inject]
    private AvatarComponent avatarComponent { get; set; }

    protected override void Start()
    {
        base.Start();
        CheckState();
    }

    [ListenEventType(AvatarEvent.OnAddAvatar)]
    [ListenEventType(AvatarEvent.OnAvatarUnlock)]
    private void CheckState()
    {
        var list = avatarComponent.GetAvatarListByState(AvatarData.State.UnLock);
        if (flagObj)
            flagObj.SetActive(list.Count > 0);

    }
}
