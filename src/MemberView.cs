/*
 * Membership panel that hides the purchase button once the player is VIP, re-checking and playing
 * its sound on enable and on every VIP change; clicking starts the VIP in-app purchase.
 */
using GameConfig;
using UnityEngine;
using UnityEngine.UI;

public class MemberView : View
{
    [Inject] private StateModel StateModel { get; set; }
    [Inject] private IAPComponent IAPComponent { get; set; }

    public Button button;

    protected override void OnEnable()
    {
        base.OnEnable();
        UpdateView();
    }

    [ListenEventType(GameStateEvent.OnVipChange)]
    public void UpdateView()
    {
        button.gameObject.SetActive(!StateModel.Vip);
        AudioManager.PlayClip(AudioManager.Clip.会员界面);
    }

    public void OnClick()
    {
        IAPComponent.BuyVip();
    }
}
