/*
 * Shows one earnings reward row with its earning target and required level, plus one of three
 * state objects: taken, claimable or locked. A click anywhere on the item runs the callback passed
 * to SetData.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Dorrimex.Mvc;

public class DailyPaperRewardItem : View, IPointerClickHandler
{

    [Inject]
    ShopComponent ShopComponent { get; set; }
    [Inject]
    CompetitorComponent competitorComponent { get; set; }

    public Image snack_img;
    public Text totleEarning_lab;
    public Text needLv_lab;
    public GameObject[] stateObjs;


    System.Action onClick;

    public Sprite box_sprite;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null) onClick();
    }

    public void SetData(GameConfig.EarningReward reward, bool isGet, System.Action onClick)
    {
        this.onClick = onClick;
        this.totleEarning_lab.text = reward.TotleEarning.NumberToString();
        this.needLv_lab.SetTermParam("level", reward.NeedMaxSnackLv.ToString());

        // All state objects are hidden first, so exactly one of the first three ends up active.
        // stateObjs needs at least three entries.
        foreach (GameObject obj in stateObjs)
            obj.SetActive(false);

        // The box sprite is restored on every call, so a reused row never keeps an old snack
        // sprite. Only taken rewards replace it with the snack.
        snack_img.sprite = box_sprite;

        if (isGet)
        {
            stateObjs[0].SetActive(true);
            SpriteConfig.Instance.SetElementSprite(reward.SnackID, snack_img);
        }
        else if(competitorComponent.CanTakeReward(reward.id))
        {
            stateObjs[1].SetActive(true);
        }
        else
        {
            stateObjs[2].SetActive(true);
        }

        GreySpriteToggle.SetValue(this.snack_img.gameObject, isGet);
    }

}
