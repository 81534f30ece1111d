/*
 * A clickable tile in the pair-matching mini-game. It holds a level, which picks its sprite
 * through SpriteConfig, and a grid Point. Clicks go to LinkGameController, which decides selection
 * and sets the highlight back through SetSelect.
 */
using LinkGame;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LinkItem : MonoBehaviour, IPointerClickHandler
{
    public int Level { get; private set; }
    public Image snack_img;
    public Image select_img;

    public Point point;
    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        LinkGameController.Instance.SelectItem(this);
    }

    public void SetLevel(int level)
    {
        Level = level;
        // The sprite always follows the level, so a LevelUp also refreshes the picture.
        SpriteConfig.Instance.SetElementSprite(level, snack_img);
    }

    public void SetPoint(Point point)
    {
        this.point = point;
    }

    public void LevelUp()
    {
        SetLevel(Level+1);
    }

    public void SetSelect(bool value)
    {
        select_img.enabled = value;
    }
}
