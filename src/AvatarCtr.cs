/*
 * Keeps every AvatarItem under this object showing the player's current avatar of one AvatarType.
 * Awake caches the children and the current avatar ID, and Start pushes the current avatar data to
 * each child. Later, each time the main window becomes the current UI and the ID has changed, an
 * update task is queued; it refreshes the cached ID, plays a clip and pushes the new data to the
 * children again.
 */
using System;
using UnityEngine;
using System.Threading.Tasks;

//管理装扮的产生
public class AvatarCtr : GameBehaviour
{
    public AvatarType type;
    public float time;
    public Vector3 effectOffsetPos;
    protected GameObject item;
    protected AvatarItem[] childs;

    [Inject]
    private AvatarComponent avatarComponent { get; set; }

    protected int m_id;

    protected override void Awake()
    {
        base.Awake();
        childs = GetComponentsInChildren<AvatarItem>();
        // This cached ID is what OnOpenView compares against to detect a change made while other
        // windows were open.
        m_id = avatarComponent.GetCurrentAvatarID(type);
    }

    protected override void Start()
    {
        base.Start();
        var avatarData = avatarComponent.GetCurrentAvatar(type);
        foreach (var child in childs)
        {
            child.SetAvatar(avatarData);
        }
    }


    [ListenEventType(UIEvent.OnCurrentUIChange, -100)]
    private void OnOpenView(UIWindow window)
    {
        if (window.Type == WindowType.Main)
        {
            int id = avatarComponent.GetCurrentAvatarID(type);
            if (m_id != id)
            {
                TaskQueueManager.Instance.Enqueue(nameof(AvatarCtr), OnItemChange);
            }
        }
    }

    protected virtual async Task OnItemChange()
    {
        OnUpdateItem();

        await Task.Delay(1);
    }

    protected void OnUpdateItem()
    {
        m_id = avatarComponent.GetCurrentAvatarID(type);
        AudioManager.PlayClip(AudioManager.Clip.开箱子);
        var avatarData = avatarComponent.GetCurrentAvatar(type);
        foreach (var child in childs)
        {
            child.SetAvatar(avatarData);
        }
    }
}
