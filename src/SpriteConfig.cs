/*
 * Sprite lookup asset, loaded once from Resources on first access to Instance. Element, shop and
 * gem-shop sprites are fetched by name from their atlases, while box, buy-type, earnings-buff and
 * blasket sprites are indexed from arrays by enum or id. Every setter ends in SetSprite(Image,
 * Sprite), which ignores a null image and keeps the current sprite when the lookup finds none.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Dorrimex;


[CreatAble]
public class SpriteConfig : ScriptableObject
{
    public SpriteAtlas ElementAtlas;
    public SpriteAtlas ShopAtlas;
    public SpriteAtlas GemShopAtlas;
    public Sprite[] boxSprites;
    public Sprite[] boxShadowSprites;
    public Sprite[] buyTypes;
    public Sprite[] earningsBuffs;
    public Sprite[] blaskets;
    private static SpriteConfig s_instance;
    /// <summary>
    /// Loads the asset from the ScriptableConfigs/SpriteConfig resource path on first use and
    /// caches it in s_instance for later calls.
    /// </summary>
    public static SpriteConfig Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = ResourcesManager.Instance.LoadAsset<SpriteConfig>("ScriptableConfigs/SpriteConfig");
            }
            return s_instance;
        }
    }

    /// <summary>
    /// blasketId is used directly as an index into blaskets.
    /// </summary>
    public Sprite GetBlasketSprite(Customer customer)
    {
        return blaskets[customer.blasketId];
    }


    /// <summary>
    /// The index is the value divided by the array length and then capped at the last slot, e.g.
    /// with 4 sprites a value of 9 gives 2, and a value of 20 gives 5, capped to 3.
    /// </summary>
    public void SetEarningsBuffSprite(Image image, float value)
    {
        int index = (int)(value / earningsBuffs.Length);
        index = Mathf.Min(index, earningsBuffs.Length - 1);

        SetSprite(image, earningsBuffs[index]);
    }

    public void SetSprite(GameConfig.ElemtValue vo, Image image, Image shadow = null)
    {
        SetSprite(image, this.ElementAtlas.GetSprite(vo.IconName));
        SetSprite(shadow, this.ElementAtlas.GetSprite(vo.ShadowName));
    }
    public Sprite GetElementSprite(GameConfig.ElemtValue vo)
    {
        return this.ElementAtlas.GetSprite(vo.IconName);
    }

    public Sprite GetElementSprite(int lv)
    {
        return GetElementSprite(ConfigManager.Instance.GetConfig<GameConfig.ElemtValueCfg>()[lv]);
    }
    /// <summary>
    /// Leaves both images unchanged when the level has no row in ElemtValueCfg.
    /// </summary>
    public void SetElementSprite(int level, Image image, Image shadow = null)
    {
        var config = ConfigManager.Instance.GetConfig<GameConfig.ElemtValueCfg>()[level];
        if (config != null)
        {
            SetSprite(config, image, shadow);
        }
    }

    /// <summary>
    /// The source type indexes both arrays at the same position, so each box sprite must sit at the
    /// same slot as its shadow.
    /// </summary>
    public void SetBoxSprite(Element element, Image image, Image shadow = null)
    {
        SetSprite(image, boxSprites[(int)element.sourceType]);
        SetSprite(shadow, boxShadowSprites[(int)element.sourceType]);
    }

    public void SetSprite(Element element, Image image, Image shadow = null)
    {
        SetSprite(image, this.ElementAtlas.GetSprite(element.Vo.IconName));
        SetSprite(shadow, this.ElementAtlas.GetSprite(element.Vo.ShadowName));
    }
    public void SetSprite(Goods goods, Image image, Image shadow = null)
    {
        SetSprite(image, this.ElementAtlas.GetSprite(goods.Vo.IconName));
        SetSprite(shadow, this.ElementAtlas.GetSprite(goods.Vo.ShadowName));
    }

    public void SetSprite(Image image, BuyType buyType)
    {
        SetSprite(image, buyTypes[(int)buyType]);
    }


    public void SetSprite(Image image, GameConfig.TechnologyValue value)
    {

        SetSprite(image, this.ShopAtlas.GetSprite(value.Icon));
    }

    public void SetGemTagSprite(Image image, GameConfig.GoodsPrice value)
    {

        SetSprite(image, this.GemShopAtlas.GetSprite(value.TagName));
    }
    public void SetGemIconSprite(Image image, GameConfig.GoodsPrice value)
    {

        SetSprite(image, this.GemShopAtlas.GetSprite(value.Icon));
    }


    public void SetAvatarSprite(Image image, int uid)
    {
        SetSprite(image, GetAvatarSprite(uid));
    }
    /// <summary>
    /// Builds the Resources path from the avatar row's Icon, so the sprite must sit under
    /// Sprites/Avatar with that name.
    /// </summary>
    public Sprite GetAvatarSprite(int uid)
    {
        var avatarInfo = ConfigManager.Instance.GetConfig<GameConfig.AvatarInfoCfg>()[uid];
        return ResourcesManager.Instance.LoadAsset<Sprite>("Sprites/Avatar/" + avatarInfo.Icon);
    }

    /// <summary>
    /// A null image is skipped, and a null sprite leaves the existing sprite in place rather than
    /// blanking it.
    /// </summary>
    public void SetSprite(Image image, Sprite sprite)
    {
        if (!image)
        {
            return;
        }
        if (sprite)
        {
            image.sprite = sprite;
        }
    }
}
