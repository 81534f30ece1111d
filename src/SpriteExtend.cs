/*
 * Sets an Image's sprite; a null sprite leaves the current one.
 */
using UnityEngine;
using UnityEngine.UI;

public static class SpriteExtend 
{

    public static void SetSprite(this Image image,Sprite sprite)
    {
        if (sprite)
            image.sprite = sprite;
    }
}
