/*
 * Fills one boost offer row from a config entry and hands the stored entry back through OnBuy when
 * clicked. SetData must run before a click so the entry is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BoostsItemView : View
{
    public Text nameLabel;
    public Text coinsLabel;
    public Text desLabel;
    public Text diamondLabel;

    public Image iconImage;
    public Sprite[] sprites;

    public Action<GameConfig.Boosts> OnBuy;

    GameConfig.Boosts data;

    public void SetData(GameConfig.Boosts data, double earningSpeed)
    {
        this.data = data;
        TextConfig.SetTextTerm(nameLabel, data.name_key);
        TextConfig.SetTextTerm(desLabel, data.des_key);
        // Boost ids count from 1, so id 1 maps to sprites[0]. An id past the end of the array
        // keeps whatever icon was shown before.
        if (data.id - 1 < sprites.Length)
        {
            iconImage.sprite = sprites[data.id - 1];
        }
        diamondLabel.text = data.diamond.ToString();
        // Coins shown are the per-second earning rate times the boost's hours times 3600 seconds.
        // For example, 5 per second for 2 hours gives 36000.
        double earningScore = earningSpeed * data.hour * 3600;
        coinsLabel.text = earningScore.NumberToString();
    }

    public void OnClick()
    {
        // With no handler attached, the click does nothing.
        if (OnBuy != null)
        {
            OnBuy(data);
        }
    }
}
