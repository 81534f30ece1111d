/*
 * Customer for the mini game: shows a target snack picked by level, walks to the second-to-last
 * point over a configured time, then walks out and is destroyed. During the guide it waits until
 * the LinkGameGuide step ends. SetResult shows a win or lose marker, hides the snack and sends the
 * customer out at once.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class GameCustomer : Actor , IPointerClickHandler
{
    public SpriteRenderer sr_snack;
    public GameObject gameLose;
    public GameObject gameWin;


    public int SnackLevel { get; private set; }
    Transform endPos;


    public override void SetData(Customer customer, ActorFactory factory)
    {
        base.SetData(customer, factory);

        // Overrides the animation rate set from moveSpeed in the base SetData.
        model.animator.speed = 0.5f;
        endPos = factory.posTrans[factory.posTrans.Count - 1];
       
        gameLose.gameObject.SetActive(false);
        gameWin.gameObject.SetActive(false);
       
        sr_snack.transform.parent.gameObject.SetActive(true);

        // During the guide, movement starts only from OnGuideEnd.
        if (!GuideView.IsGuiding )
        {
           MoveToEndLine();
        }
    }


    [ListenEventType(GuideEvent.OnGuideEnd)]
    void OnGuideEnd(GuideStep guideStep)
    {
        if (guideStep == GuideStep.LinkGameGuide)
        {
            MoveToEndLine();
        }
    }


    public  void MoveToEndLine()
    {
        // Not speed based: LinkGameDuration is the total walking time, whatever the distance.
        MoveToIndex(factory.posTrans.Count - 2, Singleton<ConfigManager>.Instance.BasicConfig.LinkGameDuration).OnComplete(() => {
            MoveOut();
        }) ;
    }

    public void MoveOut()
    {
        // Speed based: moveSpeed is read as units per second for the last stretch.
        MoveToIndex(factory.posTrans.Count-1, customer.moveSpeed).OnComplete(DestroyActor).SetSpeedBased();
    }

    public void SetResult(bool isWin)
    {
        gameWin.gameObject.SetActive(isWin);
        gameLose.gameObject.SetActive(!isWin);

        sr_snack.transform.parent.gameObject.SetActive(false);

        // MoveToIndex kills the running walk, so its OnComplete does not start a second MoveOut.
        MoveOut();
    }

    public void SetTargetSnack(int lv)
    {
        SnackLevel = lv;
        sr_snack.sprite = SpriteConfig.Instance.GetElementSprite(lv);
    }

    #region IPointerClickHandler implementation
    public void OnPointerClick(PointerEventData eventData)
    {
    }
    #endregion
}
