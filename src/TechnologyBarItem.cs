/*
 * Shows one technology upgrade level with its effect and price, and buys it on tap. UpdateView
 * hides the content for locked levels. Otherwise it labels the level as an earnings bonus or a
 * discount, picks the icon, and shows either the gold price when buyable or an owned label. A tap
 * asks TechnologyComponent to buy, then redraws from that component's state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GameConfig;

public class TechnologyBarItem : GameBehaviour, IPointerClickHandler
{
    public Text level;

    public Text cost;

    public Text des_lab;

    public Text rate_Lab;

    public Text ownedLab;

    public Image iconImage;

    public Image buyTypeImage;

    public GameObject content_obj;

    public Sprite[] discount_sprites;
    public float[] discount_sprite_map;
    public TechnologyValue data { get; private set; }

    [Inject]
    private TechnologyComponent TechnologyComponent { get; set; }

    public void OnPointerClick(PointerEventData eventData)
    {
        TechnologyComponent.BuyTechnology(data);
        UpdateView();
    }

    public void SetData(TechnologyValue cfg)
    {
        this.data = cfg;
        UpdateView();
    }

    public void UpdateView()
    {
        // BuffName1 holds the technology type as an integer.
        var type = (TechnologyType)data.BuffName1;
        var curLevel = TechnologyComponent.curLevels[type];
        level.text = "LV." + data.Level;

        if (TechnologyComponent.IsLock(data))
        {
            content_obj.SetActive(false);
            return;
        }

        content_obj.SetActive(true);

        // Any type other than Discount is labelled as earnings.
        TextConfig.SetTextTerm(des_lab, type == TechnologyType.Discount ?"Discount" : "Earning");
        if(type == TechnologyType.Earnings)
        {
            rate_Lab.text = "+" + data.BuffEffect.RateToString();
            SpriteConfig.Instance.SetSprite(iconImage,data);
        }
        else
        {
            rate_Lab.text = "-" + data.BuffEffect.RateToString();
            iconImage.sprite = null;
            // discount_sprite_map runs parallel to discount_sprites, and the first threshold at or
            // above the effect picks the sprite. For example, with thresholds 0.1 and 0.2, an
            // effect of 0.15 picks index 1.
            for (int i = 0; i < discount_sprite_map.Length; i++)
            {
                float map = discount_sprite_map[i];
                if(data.BuffEffect <= map)
                {
                    iconImage.sprite = discount_sprites[i];
                    break;
                }
            }

            // An effect above every threshold falls back to the last sprite.
            if(iconImage.sprite == null && discount_sprites.Length > 0)
            {
                iconImage.sprite = discount_sprites[discount_sprites.Length - 1];
            }
        }
      
        // When the level is neither buyable nor owned, the cost and owned labels keep their
        // previous state.
        if (TechnologyComponent.IsCanBuy(data))
        {
            cost.GetComponent<PriceTextCtr>().SetValue(BuyType.Glod,(Int64)data.BuffPrice);
            ownedLab.gameObject.SetActive(false);
            cost.gameObject.SetActive(true);
        }
        else if (TechnologyComponent.IsOwned(data))
        {
            cost.gameObject.SetActive(false);
            ownedLab.gameObject.SetActive(true);
        }
    }
}
