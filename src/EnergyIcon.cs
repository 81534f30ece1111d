/*
 * Drives the energy icon. The sprite follows the energy count, or sprites[3] with an effect while
 * the heart buff is active. While enabled, the icon listens to energy and buff changes and polls
 * the heart buff once a second to swap backgrounds and show its countdown. Every view update also
 * shows or hides the whole object according to the highest element level, and hiding it runs
 * OnDisable, which drops those subscriptions and stops the polling.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyIcon : GameBehaviour
{
    public Image icon;
    public Text time_text;
    public GameObject effect;
    public GameObject group;
    public GameObject bg0;
    public GameObject bg1;
    public Sprite[] sprites;

    [Inject]
    private ShopComponent ShopComponent { get; set; }

    [Inject]
    private BuffComponent BuffComponent { get; set; }

    protected override void OnEnable()
    {
        base.OnEnable();
        ShopComponent.EnergyCount.OnChange += UpdateView;
        BuffComponent.OnBuffChange += BuffComponent_OnBuffChange;
        // UpdateBuff runs at once, then every second, until OnDisable cancels it by name.
        InvokeRepeating("UpdateBuff", 0, 1);
        UpdateView(ShopComponent.EnergyCount.Value);
    }

    void BuffComponent_OnBuffChange()
    {
        UpdateView(ShopComponent.EnergyCount.Value);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        ShopComponent.EnergyCount.OnChange -= UpdateView;
        BuffComponent.OnBuffChange -= BuffComponent_OnBuffChange;
        CancelInvoke("UpdateBuff");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // OnDestroy removes the same handlers again. Removing a delegate that is no longer
        // attached does nothing, so running after OnDisable is harmless.
        ShopComponent.EnergyCount.OnChange -= UpdateView;
        BuffComponent.OnBuffChange -= BuffComponent_OnBuffChange;
    }

    [ListenEventType(GameEvent.OnElementMaxLevelUpdate)]
    void UpdateState()
    {
        // The icon is shown only from max element level 6 upward. For example, level 5 hides it
        // and level 6 shows it.
        if ((int) ShopComponent.MaxElementLevel >= 6)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void UpdateView(int value)
    {
        if (BuffComponent.HasBuff(BuffType.Heart))
        {
            // The heart state always uses index 3, so sprites needs at least four entries.
            icon.sprite = sprites[3];
            effect.SetActive(true);
            // The clip plays on every view update while the heart buff lasts, including each
            // energy change.
            AudioManager.PlayClip(AudioManager.Clip.大热卖提示, 1);
        }
        else
        {
            // Counts above the last index are clamped. With four sprites, an energy value of 7
            // shows sprites[3].
            value = Mathf.Min(value, sprites.Length - 1);

            icon.sprite = sprites[value];
            effect.SetActive(false);
        }

        // Visibility is rechecked after every sprite change.
        UpdateState();
    }

    [ListenEventType(GameEvent.OnLinkGameWin)]
    void OnLinkGameWin()
    {
        group.SetActive(true);
    }

    void UpdateBuff()
    {
        var time = BuffComponent.GetBuffTimeByType(BuffType.Heart);
        if (time > 0)
        {
            bg0.SetActive(false);
            bg1.SetActive(true);
            time_text.text = TimeUtil.ToTimeString(time);
            // The countdown is shown and hidden through the parent of time_text, so its frame goes
            // with it.
            time_text.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            bg1.SetActive(false);
            bg0.SetActive(true);
            time_text.transform.parent.gameObject.SetActive(false);
        }
    }
}
