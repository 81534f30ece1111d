/*
 * Holds the image and description text of one reward row in the level-up window.
 */
using Dorrimex.View;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpRewardItemView : GameBehaviour
{
    public Image image;
    public Text des;
}
