/*
 * One cell in an avatar shop list. SetData stores an AvatarData together with select and buy
 * callbacks and renders it, and taps on the cell, the normal buy button or the ad button are
 * routed back to those callbacks with the same data. Rendering depends on the avatar state: locked
 * avatars show a lock and an unlock hint, while others show a price or an ad button, buy buttons
 * only while unlocked but not owned, and a grey look unless owned. The new tag is shown once, and
 * the flag is cleared as it is shown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DIY_ShopItemView : GameBehaviour, IPointerClickHandler
{
    public Image icon_image;
    public Image tag_image;
    public Image lock_image;
    public Image buyType_image;
    public GameObject buttons;
    public Text name_text;
    public Text price_Text;
    public Text unlock_text;
    public GameObject unLock_obj;
    public GameObject newTag_obj;
    public GameObject effect_obj;

    public Sprite[] buyTypeSprites;

    public ADBtnStateComponent aDBtnState;
    public Button normalBtn;

    public GreySpriteToggle spriteToggle;

    private AvatarData avatarData;
    private Action<AvatarData> onClick;
    private Action<AvatarData> onClickBuy;

    protected override void Awake()
    {
        base.Awake();
        newTag_obj.gameObject.SetActive(false);

        // Set once here; it reads avatarData and onClickBuy at click time, so it always follows
        // whatever SetData stored last.
        aDBtnState.onClickBtn = state =>
        {
            onClickBuy?.Invoke(avatarData);
        };
    }

    public void SetData(AvatarData avatarData, Action<AvatarData> onClickSelect, Action<AvatarData> onClickBuy)
    {
        this.avatarData = avatarData;
        this.onClick = onClickSelect;
        this.onClickBuy = onClickBuy;

        UpdateView();
    }

    public void UpdateView()
    {
        newTag_obj.SetActive(avatarData.isNew);
        // Clearing the flag right after showing it means any later UpdateView, including the one
        // after a click, hides the tag.
        avatarData.isNew = false;

        var info = avatarData.Vo;
        if (string.IsNullOrEmpty(info.name_Keys))
        {
            name_text.text = info.Name;
        }
        else
        {
            TextConfig.SetTextTerm(name_text, info.name_Keys);
        }

        if (avatarData.state.Value == AvatarData.State.Lock)
        {
            unLock_obj.gameObject.SetActive(false);
            lock_image.gameObject.SetActive(true);
            TextConfig.SetTextTerm(unlock_text, avatarData.Vo.unlock_Keys);
        }
        else
        {
            lock_image.gameObject.SetActive(false);
            unLock_obj.gameObject.SetActive(true);
            if (info.BuyType == (int)BuyType.AdReward)
            {
                aDBtnState.gameObject.SetActive(true);
                normalBtn.gameObject.SetActive(false);
            }
            else
            {
                aDBtnState.gameObject.SetActive(false);
                normalBtn.gameObject.SetActive(true);

                // buyTypeSprites needs an entry for each non-negative BuyType used; gold prices
                // use Glod and every other type uses Dimond. A negative BuyType shows the normal
                // button without changing its sprite or price.
                if (info.BuyType >= 0)
                {
                    buyType_image.sprite = buyTypeSprites[info.BuyType];
                    price_Text.GetComponent<PriceTextCtr>().SetValue(info.BuyType == (int)BuyType.Glod ? BuyType.Glod : BuyType.Dimond, info.Price);
                }
            }
          
            buttons.SetActive(avatarData.state.Value == AvatarData.State.UnLock);
            spriteToggle.Value = avatarData.state.Value != AvatarData.State.Owned;

            // The icon is only set in this branch, so a locked cell keeps whatever icon it had
            // before.
            SpriteConfig.Instance.SetAvatarSprite(icon_image, avatarData.uid);
        }
    }

    public void SetSelect(bool isSelect)
    {
        tag_image.gameObject.SetActive(isSelect);
    }

    public void SetEffect(bool active)
    {
        effect_obj.gameObject.SetActive(active);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The select callback runs before the re-render, so any change it makes to avatarData is
        // shown.
        onClick?.Invoke(avatarData);

        newTag_obj.gameObject.SetActive(false);
        UpdateView();
    }

    public void OnClickBtn()
    {
        onClickBuy?.Invoke(avatarData);
    }

    private int GetUnlockLevel()
    {
        int levelId = -1;
        var levelCfg = this.GetConfig<GameConfig.LevelValueCfg>();
        foreach (var level in levelCfg)
        {
            if (level.SkinID == avatarData.uid)
            {
                levelId = level.id;
                break;
            }
        }
        return levelId;
    }
}
