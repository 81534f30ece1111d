/*
 * Fills one leaderboard row from a rank, player ID, score and self flag. SetData first hides every
 * image, then turns on only those the rank case needs, so a reused row keeps no stale highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankItemView : MonoBehaviour
{
    public Image rankImage;
    public Image text_bg;
    public Image bgImage;
    public Sprite[] rankSprite;
    public Text rank;
    public Text nameText;
    public Text numText;
    public void SetData(int ranknum, string name, string score, bool isSelf)
    {
        if (text_bg)
        {
            text_bg.enabled = false;
        }
        
        if (rankImage)
        {
            rankImage.enabled = false;
        }
        if (bgImage)
        {
            bgImage.enabled = false;
        }
        if (rank)
        {
            rank.text = string.Empty;
        }
        
        if (ranknum < 0)
        {
            if (rank)
            {
                rank.text = "100+";
            }
            
            if (text_bg)
            {
                text_bg.enabled = true;
            }
        }
        else if(ranknum == 1)
        {
            // Rank 1 keeps whatever sprite rankImage already has and also turns on the bgImage
            // highlight.
            if (rankImage)
            {
                rankImage.enabled = true;
            }

            if (bgImage)
            {
                bgImage.enabled = true;
            }
        }
        else if (ranknum < 4)
        {
            if (rankImage)
            {
                // Ranks 2 and 3 pick their medal by ranknum - 1; for example, rank 3 uses
                // rankSprite[2], so the array needs at least three entries.
                rankImage.sprite = rankSprite[ranknum - 1];
                rankImage.enabled = true;
            }
        }
        else
        {
            if (rank)
            {
                rank.text = ranknum.ToString();
            }
            if (text_bg)
            {
                text_bg.enabled = true;
            }
        }
        if (nameText)
        {
            if (isSelf)
            {
                // The viewer's own row ignores name and shows the translated "You".
                nameText.text = TextConfig.GetTranslation("You");
            }
            else
            {
                nameText.text = "ID:" + name;
            }
        }
        if (numText)
        {
            // The score string is shown exactly as passed in.
            numText.text = score;
        }
    }
}
