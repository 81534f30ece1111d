/*
 * Draws one cell of the store's scrolling snack list for a Goods passed in by StoreView.
 * UpdateView hides locked levels above the diamond cap. For other levels it shows the icon, shadow
 * and one price: a struck-through gold price for the free ad level, gold up to the gold cap, or
 * diamonds up to the diamond cap. A tap hands the Goods back to StoreView.SelectCurElement, which
 * highlights the cell through SetSelect and may clear the shared newElementFlag. That is why the
 * new tag is checked again after a click.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;

public class StoreItemView : View, IPointerClickHandler
{
    /// <summary>
    /// StoreView decides the highlight by comparing this reference with its selected Goods.
    /// </summary>
    public Goods elemt { get; private set; }
    public GameObject bg0;
    public GameObject bg1;
    public Text _name;
    public Text level;
    public Text level2;
    public Text cost;
    public Image elementSprite;
    public Image eleShadow;
    public Image tagSprite;
    public Image icon;
    public Image selectImage;
    public Image redLine;
    public Image freeTag;
    public Image newTag;
    public Sprite[] buyTypeSprites;
    SpriteAtlas spriteAtlas;

    [Inject]
    StoreComponent StoreComponent { get; set; }
    [Inject]
    private TechnologyComponent TechnologyComponent { get; set; }
    StoreView storeView;
    public void SetData(Goods data, StoreView storeView)
    {
        elemt = data;
        this.storeView = storeView;
        UpdateView();
    }
    public void UpdateView()
    {
        spriteAtlas = SpriteConfig.Instance.ElementAtlas;
        // Levels above the diamond cap are locked: only the level label on the bg0 backdrop shows,
        // and the early return skips pricing and the new tag.
        if (elemt.level > StoreComponent.MaxDimondCanBuyLevel)
        {
            level2.text = "LV." + elemt.Vo.id;
            bg0.gameObject.SetActive(true);
            bg1.gameObject.SetActive(false);
            return;
        }
        _name.text = elemt.Vo.SanckName;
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

        Sprite shdow = spriteAtlas.GetSprite(elemt.Vo.ShadowName);

        if (shdow)
        {
            eleShadow.enabled = true;
            eleShadow.sprite = shdow;
        }
        else
        {
            eleShadow.enabled = false;
        }
        level.text = "LV." + elemt.Vo.id;
        tagSprite.enabled=false;
        redLine.enabled = false;
        freeTag.gameObject.SetActive(false);
        // The branches are tried in order. The ad-reward level wins while a free buy is available;
        // otherwise levels up to the gold cap are priced in gold, then levels up to the diamond
        // cap in diamonds.
        if (elemt.level == StoreComponent.VideoRewardLevel&&StoreComponent.CanBuyElementByFree())
        {
            var goods = StoreComponent.GetGoodsByLevel(elemt.level);
            var price = StoreComponent.GetGoodsPrice(goods);
            cost.GetComponent<PriceTextCtr>().SetValue(BuyType.Glod, price, false);
            SetBuyTypeIcon(icon, BuyType.Glod);
            redLine.enabled = true;
            freeTag.gameObject.SetActive(true);
        }
        else if (elemt.level <= StoreComponent.MaxGlodCanBuyLevel)
        {
            // An active discount technology only adds its tag sprite here; the number shown still
            // comes from GetGoodsPrice.
            var discount = TechnologyComponent.GetCurTechnologyVo(TechnologyType.Discount);
            if (discount != null)
            {
                tagSprite.enabled = true;
                tagSprite.sprite = SpriteConfig.Instance.ShopAtlas.GetSprite(discount.TagName);
            }
            var goods = StoreComponent.GetGoodsByLevel(elemt.level);
            var price = StoreComponent.GetGoodsPrice(goods);
            cost.GetComponent<PriceTextCtr>().SetValue(BuyType.Glod, price, true);
            SetBuyTypeIcon(icon, BuyType.Glod);
        }
        else if (elemt.level <= StoreComponent.MaxDimondCanBuyLevel)
        {
            cost.text = elemt.Vo.sanckDemond.ToString();

            cost.GetComponent<PriceTextCtr>().SetValue(BuyType.Dimond, elemt.Vo.sanckDemond, true);
            SetBuyTypeIcon(icon, BuyType.Dimond);
        }
        bg0.gameObject.SetActive(false);
        bg1.gameObject.SetActive(true);
        UpdateNewTagState();
    }
    void SetBuyTypeIcon(Image icon,BuyType buyType)
    {
        // The sprite array is indexed by the enum value, so its order must follow BuyType: Glod 0,
        // Dimond 1, AdReward 2.
        icon.sprite = buyTypeSprites[(int)buyType];
    }
    public void SetSelect(bool value)
    {
        // Returns when the state is unchanged, so repeated calls during list rebuilds don't
        // restart the scale tween on bg1.
        if (selectImage.enabled == value) return;
        selectImage.enabled = value;
        if (value)
        {
            bg1.transform.DOScale(1.02f, 0.2f);
        }
        else
        {
            bg1.transform.DOScale(1, 0.2f);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Locked cells ignore taps, matching the early return in UpdateView.
        if (elemt.level > StoreComponent.MaxDimondCanBuyLevel)
        {
            return;
        }
        storeView.SelectCurElement(elemt);
        // Checked again after selecting, since StoreView.UpdateCurElement sets newElementFlag to 0
        // when the flagged level is selected.
        UpdateNewTagState();
    }

    void UpdateNewTagState()
    {
        // newElementFlag holds a single level, so at most one cell shows the new tag at a time.
        if (StoreComponent.newElementFlag == elemt.level)
        {
            newTag.gameObject.SetActive(true);
        }
        else
        {
            newTag.gameObject.SetActive(false);
        }
    }
}
