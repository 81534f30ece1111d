/*
 * Renders one shop slot for a goods level and buys it on tap. UpdateView picks a purchase mode in
 * priority order (free guide purchase, ad reward, gold, diamond), sets labels, background and
 * currency icon for it, and stores the mode in buyType. OnPointerClick then passes buyType to
 * StoreComponent.BuyElement. Levels above the diamond-buy limit show only a store-level unlock
 * hint and ignore taps. The slot redraws on guide start and end and after any purchase, and
 * registers itself with IdentityManager under a key built from its level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using Dorrimex.Event;
using UnityEngine.Purchasing;

public class ShopBarItem : GameBehaviour, IPointerClickHandler
{
    public GameObject contentObj;

    /// <summary>
    /// The goods shown, set only through SetData; UpdateView and clicks both read it, so SetData
    /// must come first.
    /// </summary>
    public Goods elemt { get; private set; }

    public Text level;

    public Text cost;

    public Text freeTag_lab;

    public Text freeCost_lab;

    public Image elementSprite;

    public Image eleShadow;

    public Image tagSprite;

    public Image buyType_image;

    public Image redLine;

    public Image bg_img;

    [Inject]
    private StateModel stateModel { get; set; }

    [Inject]
    private StoreComponent StoreComponent { get; set; }

    [Inject]
    private TechnologyComponent TechnologyComponent { get; set; }

    [Inject]
    private GuideModel GuideModel { get; set; }

    public Sprite[] buyTypeSprites;

    public Sprite[] bgSprites;

    public Text unLockDes;

    public GameObject finger_obj;

    private SpriteAtlas spriteAtlas;

    /// <summary>
    /// Mode chosen by the most recent UpdateView. If no branch matched, it keeps its earlier value.
    /// </summary>
    private BuyType buyType;

    /// <summary>
    /// The cost label's layout position, captured in Awake so UpdateView can restore it after the
    /// guide branch moves the label to x = 0.
    /// </summary>
    private Vector3 cost_pos;

    protected override void Awake()
    {
        base.Awake();
        cost_pos = cost.transform.localPosition;
    }

    public void SetData(Goods data)
    {
        // The identity key depends on the level, so the old key is removed before switching goods.
        // Without this, a reused slot would leave a stale registration pointing at this object.
        if (this.elemt != null)
        {
            Singleton<IdentityManager>.Instance.DeregisterIdentity("SnackbarItem" + this.elemt.level);
        }

        this.elemt = data;
        UpdateView();

        Singleton<IdentityManager>.Instance.RegisterIdentity("SnackbarItem" + this.elemt.level, gameObject);
    }

    [ListenEventType(GuideEvent.OnGuideStart, -1)]
    [ListenEventType(GuideEvent.OnGuideEnd, -1)]
    public void UpdateView()
    {
        spriteAtlas = SpriteConfig.Instance.ElementAtlas;
        // Above MaxDimondCanBuyLevel the goods cannot be bought. The content is hidden, and the
        // hint appears only when the shop level that sells it is above the current store level.
        if (elemt.level > StoreComponent.MaxDimondCanBuyLevel)
        {
            contentObj.gameObject.SetActive(false);
            ShopLevelData shopInfo = StoreComponent.GetShopLevelInfoBySnackLv(elemt.level);
            unLockDes.gameObject.SetActive(shopInfo.Level > StoreComponent.CurrentInfo.Level);

            if(unLockDes.gameObject.activeSelf)
            {
                // The hint text receives the required store level as its "level" parameter.
                unLockDes.SetTerm("UI/NeedStoreLv", new string[] { "level", shopInfo.Level.ToString() });
            }
            finger_obj.gameObject.SetActive(false);
        }
        else
        {

            Sprite sprite = spriteAtlas.GetSprite(elemt.Vo.IconName);
            if (sprite)
            {
                elementSprite.enabled = true;
                elementSprite.sprite = sprite;
            }
            else
            {
                elementSprite.enabled = false;
            }

            Sprite shadow = spriteAtlas.GetSprite(elemt.Vo.ShadowName);
            if (shadow)
            {
                eleShadow.enabled = true;
                eleShadow.sprite = shadow;
            }
            else
            {
                eleShadow.enabled = false;
            }

            level.text = "LV." + elemt.Vo.id.ToString();

            // Every mode-specific element is reset to the plain state first because the same slot
            // is reused across goods and modes. Each branch below turns on only what it needs.
            tagSprite.enabled = false;
            redLine.enabled = false;

            freeTag_lab.gameObject.SetActive(false);
            freeCost_lab.gameObject.SetActive(false);

            cost.gameObject.SetActive(false);
            buyType_image.enabled = true;

            cost.transform.localPosition = cost_pos;

            bg_img.sprite = bgSprites[0];

            // During the start guide, level 2 is free: it gets the highlighted background, free
            // labels and no currency icon.
            if (GuideModel.CurrentGuide == GuideStep.StartGuide && elemt.level == 2)
            {
                Goods goods = StoreComponent.GetGoodsByLevel(elemt.level);
                freeCost_lab.gameObject.SetActive(true);

                bg_img.sprite = bgSprites[1];

                cost.transform.localPosition = new Vector3(0, cost_pos.y, 0);
                buyType_image.enabled = false;

                buyType = BuyType.Guide;

                freeTag_lab.gameObject.SetActive(true);
            }
            else if (elemt.level == StoreComponent.VideoRewardLevel && StoreComponent.CanBuyElementByFree())
            {
                Goods goods = StoreComponent.GetGoodsByLevel(elemt.level);
                freeCost_lab.gameObject.SetActive(true);

                bg_img.sprite = bgSprites[1];

                SetBuyTypeIcon(buyType_image, BuyType.AdReward);
                buyType = BuyType.AdReward;

                freeTag_lab.gameObject.SetActive(true);
           }
            else if (elemt.level <= StoreComponent.MaxGlodCanBuyLevel)
            {
                GameConfig.TechnologyValue tech = StoreComponent.CurrentInfo.DiscountVo;
                if (tech != null)
                {
                    tagSprite.enabled = true;
                    tagSprite.sprite = SpriteConfig.Instance.ShopAtlas.GetSprite(tech.TagName);
                }

                Goods goods = StoreComponent.GetGoodsByLevel(elemt.level);
                cost.gameObject.SetActive(true);
                cost.GetComponent<PriceTextCtr>().SetValue(BuyType.Glod, StoreComponent.GetGoodsPrice(goods));

                SetBuyTypeIcon(buyType_image, BuyType.Glod);
                buyType = BuyType.Glod;
            }
            else if (elemt.level <= StoreComponent.MaxDimondCanBuyLevel)
            {
                cost.gameObject.SetActive(true);
                cost.GetComponent<PriceTextCtr>().SetValue(BuyType.Dimond, elemt.Vo.sanckDemond);

                SetBuyTypeIcon(buyType_image, BuyType.Dimond);
                buyType = BuyType.Dimond;
            }

            contentObj.gameObject.SetActive(true);
            // The pointing finger shows only on level 1, and only until the first purchase.
            finger_obj.gameObject.SetActive(elemt.level == 1 && !StoreComponent.HasBuy);
        }
    }

    private void SetBuyTypeIcon(Image icon, BuyType buyType)
    {
        // buyTypeSprites is indexed by the enum's integer value, so its order must follow BuyType.
        icon.sprite = buyTypeSprites[(int)buyType];
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Matches the locked state in UpdateView, so taps on goods above the diamond limit do
        // nothing.
        if (this.elemt.level > this.StoreComponent.MaxDimondCanBuyLevel)
        {
            return;
        }
        StoreComponent.BuyElement(elemt.Vo.id, buyType);
    }

    [ListenEventType(ShopEvent.OnBuyGoods)]
    private void OnBuyGoods()
    {
        UpdateView();
    }
}
