/*
 * Picks one of four row layouts for a ranking entry, hides them all and shows and fills the chosen
 * one. Rank 1 uses items[1] even for the player; otherwise the player's row uses items[0], other
 * ranks below 4 use items[2], and the rest use items[3].
 */
using System.Numerics;
using UnityEngine;

public class RankItemSwitcherView : MonoBehaviour
{
    public RankItemView[] items;

    public void SetItem(int ranknum, string name, BigInteger score, bool isSelf)
    {
        RankItemView targetItem;
        if (ranknum == 1)
        {
            targetItem = items[1];
        }
        else if (isSelf)
        {
            targetItem = items[0];
        }
        else if (ranknum < 4)
        {
            targetItem = items[2];
        }
        else
        {
            targetItem = items[3];
        }

        foreach (var item in items)
        {
            item.gameObject.SetActive(false);
        }

        targetItem.gameObject.SetActive(true);

        targetItem.SetData(ranknum, name, score.NumberToString(), isSelf);
    }
}
