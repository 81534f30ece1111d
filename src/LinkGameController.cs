/*
 * Runs one round of the link game. InitBoard resets state, builds the board and makes sure a link
 * exists, StartPlay enables input, and SelectItem pairs two clicked items of equal level. A found
 * path is drawn for 0.3 seconds by PlayAnim, after which the first item is removed and the second
 * levels up. The round is won when one item is left, shown by an icon flying to the customer's
 * basket before Win. isAnim blocks new links while the line shows, isEndAnim blocks Close during
 * the flight, and Reset clears both.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//联连看主逻辑，控制整体流程
public class LinkGameController : GameBehaviour
{
    /// <summary>
    /// Holds the controller whose Awake ran most recently.
    /// </summary>
    public static LinkGameController Instance;
    public LinkBoard linkBoard;
    public LineRenderer lineRenderer;
    /// <summary>
    /// Called by Win without a null check, so it has to be assigned before any round can be won.
    /// </summary>
    public System.Action OnWin;
    public Image over_img;
    public Image win_img;
    public SliderGroup slider;
    public Image icon_img;

    /// <summary>
    /// Kept so Reset can stop a running merge before the board is cleared.
    /// </summary>
    private Coroutine animCoroutine;
    private LinkItem selectItem;
    private bool isAnim;
    private bool isEndAnim;

    public bool isPlaying { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    //加载棋盘数据(随机的list<int>存到board里)
    public void InitBoard(int level){
        Reset();
        linkBoard.InitBoard(level);//linkboard.cs
        CheckLinkable();
        SetSelectItem(null);
    }

    public void StartPlay(){//grid启动（关游戏的时候clear了，所以需要两个方法，一个clear,一个start）
        isPlaying = true;
    }

    //初始化ui和数据
    public void Reset(){//reset和initboard的顺序是不能变的，不然会读到清空board的board,来mapping的，然后报错log
        linkBoard.ClearBoard();
        ClearLine();
        if(animCoroutine!=null){
            StopCoroutine(animCoroutine);
        }
        over_img.gameObject.SetActive(false);
        win_img.gameObject.SetActive(false);
        icon_img.gameObject.SetActive(false);
        isPlaying = false;
        isAnim = false;
        isEndAnim = false;
    }

    //选中道具
    public void SelectItem(LinkItem item){
        if(!isPlaying) return;//(false)如果游戏没有开始,返回

        if(selectItem)//如果此物件已经选中
        {
            // A second click on the same item, on an item of another level, or any click while the
            // line shows just moves the selection to the clicked item.
            if(selectItem != item && selectItem.Level==item.Level & !isAnim)//确保第一个和第二个不一样，且等级为同一等级，且不在播放动画
            {
                var lines = linkBoard.Link(selectItem,item);//linkboard.cs,返回的是发现他们可以匹配的路径
                // A null path means the pair cannot be joined; the selection is dropped either
                // way, so the player picks again from scratch.
                if(lines!=null){
                    animCoroutine = StartCoroutine(PlayAnim(lines, selectItem, item));
                }
                SetSelectItem(null);
            }
            else
            {
                SetSelectItem(item);
            }
        }
        else
        {
            SetSelectItem(item);
        }
        AudioManager.PlayClip("按钮2");
    }

    //播放动画
    IEnumerator PlayAnim(List<LinkGame.Line> lines, LinkItem item0, LinkItem item1){
        DrawLine(lines);//把转折点都画出来，依次描点连线
        // isAnim is raised only after the line is drawn and held for 0.3 seconds, during which
        // SelectItem refuses new links.
        isAnim = true;
        yield return new WaitForSeconds(0.3f);
        isAnim = false;
        ClearLine();
        AudioManager.PlayClip(AudioManager.Clip.合成);
        // The first clicked item is removed and the second is upgraded, so the merged item stays
        // where the player clicked last.
        linkBoard.RemoveItem(item0);//把前面那个变为null
        linkBoard.LevelUp(item1);//把后面那个变为下一级
        if(linkBoard.IsWin())//检查是否所有道具都已经连完了---是则游戏结束
        {
            isEndAnim = true;
            icon_img.gameObject.SetActive(true);
            icon_img.sprite = item1.snack_img.sprite;
            icon_img.transform.position = item1.transform.position;
            icon_img.transform.localScale = Vector3.one;
            icon_img.transform.DOScale(0.2f,1);//变小到消失

            // The icon has already copied the last item's sprite and position, so it takes the
            // item's place on screen as the board clears.
            linkBoard.ClearBoard();//道具消失
            var follower = icon_img.gameObject.GetComponent<FollowTarget>();
            follower.MoveToTarget(LinkGameManager.Ins.customer.model.blasket.transform,1);//游戏小游戏胜利后，美食飞入购物车。
            follower.onFinish = ()=>{//飞入结束后
                isEndAnim = false;
                icon_img.gameObject.SetActive(false);
                //去掉指引
                IdentityManager.Instance.DeregisterIdentity("LinkGamePointA");//关闭新手指引
                IdentityManager.Instance.DeregisterIdentity("LinkGamePointB");

                SetSelectItem(null);
                Win();
            };
        }
        else
        {
            // Makes sure another move exists and points the hint at it.
            CheckLinkable();
        }
        animCoroutine = null;
    }

    void CheckLinkable(){//这个不是游戏机制，是为了玩家体验做的轮询，每行动一次就去查询一次
        var lines = linkBoard.CheckIsAnyLink();
        if(lines == null)
        {
            // Reshuffles and asks again, looping until the helper reports a path.
            do{
                RandomPos();
                lines = linkBoard.CheckIsAnyLink();
            }while(lines == null);

            SetSelectItem(null);
        }

        // The hint targets are the two ends of the path: the start of its first segment and the
        // end of its last.
        var itemA = linkBoard.GetItemByPoint(lines[0].a);
        IdentityManager.Instance.RegisterIdentity("LinkGamePointA",itemA.gameObject);//第一次进来的时候存入注册表，没有贴有新手指引的东西
        var itemB = linkBoard.GetItemByPoint(lines[lines.Count-1].b);
        IdentityManager.Instance.RegisterIdentity("LinkGamePointB",itemB.gameObject);
    }

    void DrawLine(List<LinkGame.Line> lines){
        // n segments give n+1 corners, the start of each segment plus the end of the last, so
        // three segments with two turns give four points; consecutive segments are taken to share
        // their ends.
        var points = new Vector3[lines.Count+1];
        for(int i=0;i<lines.Count;i++){
            points[i] = GetPos(lines[i].a);
        }
        points[points.Length-1] = GetPos(lines[lines.Count-1].b);
        lineRenderer.positionCount = points.Length;
        lineRenderer.SetPositions(points);
    }

    void ClearLine(){
        lineRenderer.positionCount = 0;
    }

    Vector3 GetPos(LinkGame.Point point){
        return linkBoard.GetPositionByPoint(point);
    }

    public void RandomPos(){
        linkBoard.RandomPos();
    }

    //设置选中的道具
    public void SetSelectItem(LinkItem item){
        // Clears the old highlight first so at most one item is highlighted; passing null only
        // clears it.
        if(selectItem)
        {
            selectItem.SetSelect(false);
        }
        if(item){
            item.SetSelect(true);
        }
        selectItem = item;
    }

    //游戏结束（失败）
    public void Lose(){
        Reset();
        over_img.gameObject.SetActive(true);
    }

    //游戏结束过关（正确）
    public void Win(){
        // Reset sets isPlaying to false, so no clicks are taken after the win.
        Reset();
        win_img.gameObject.SetActive(true);
        OnWin();
    }

    public void Close(){
        // Closing is ignored during the end flight so the basket animation and Win can finish.
        if(!isEndAnim)
        {
            LinkGameManager.Ins.Close();
        }
    }
}
