using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the icon of one skin (avatar) in the shop level-up view.
/// </summary>
public class ShopLevelAvatarIcon : MonoBehaviour
{
    public Image icon;

    public void SetData(GameConfig.AvatarInfo info)
    {
        SpriteConfig.Instance.SetAvatarSprite(icon, info.id);
    }
}
