using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

public class LinkGameManager : GameBehaviour {
    public static LinkGameManager Ins;
    float leftTime;
    float linkGameTimer;
    int maxLevel;

    public LinkGameController controller { get; private set; }
    public bool IsPlaying { get; private set; }
    public GameCustomer customer { get; private set; }
    [Inject]
    private BuffComponent BuffComponent { get; set; }
    [Inject]
    private ShopComponent ShopComponent { get; set; }
    [Inject]
    private StateModel StateModel { get; set; }
    [Inject]
    private GameModel GameModel { get; set; }

    public State linkGameState { get; set; }

    protected override void Awake() {
        base.Awake();
        Ins = this;
        maxLevel = this.GetConfig<GameConfig.ElemtValueCfg>().Count;
    }

    public void ResetGame(){
        linkGameTimer = 0;
        if(linkGameState == LinkGameManager.State.Playing)
        {
            this.GameModel.ThawTime();
        }
        linkGameState = LinkGameManager.State.Prepare;
    }

    //点击进入小游戏
    public void StartLinkGame() {
        if(linkGameState == State.Opening)
        {
            linkGameState = State.Playing;
            int maxLv = ShopComponent.MaxElementLevel.Value;//背包最高等级的值
            maxLv = maxLv < 6 ? 6 : maxLv;
            int lv = UnityEngine.Random.Range(maxLv+1,maxLv+4);
            lv = lv > maxLevel ? maxLevel : lv;//随机的为level，还要基于背包内的最好cake等级范围(抽出来的是)

            this.GameModel.FreezeTime();
            StartLinkGame(lv);
        }
    }

    //开启小游戏检查
    private void CheckLinkGameOpen() {
        //如果拥有buff,游戏不能开启
        if(this.BuffComponent.HasBuff((int)BuffId.打包时间次数))
        {
            return;
        }

        //视觉的最高蛋糕等级需要>=6才能触发小游戏
        int maxLv = ShopComponent.MaxElementLevel.Value;
        if(maxLv < 6)//没视觉的话就没意义，因为这个小游戏就是用来加速合成的
        {
            return;
        }
        OpenLinkGame();
    }

    //开启小游戏机会
    public void OpenLinkGame() {
        linkGameTimer = 0;
        linkGameState = State.Opening;
        Dispatch(GameEvent.OnLinkGameOpen);
    }

    
    private async void StartLinkGame(int lv)
    {
        if (controller && controller.isPlaying)
        {
            return;
        }
        if(controller == null)
        {
            controller = Spawn("Prefabs/Scene/LinkGame/LinkGame",transform).GetComponent<LinkGameController>();//这个效果是创建的时候已经关掉了
            controller.OnWin = OnWin;
        }
        Dispatch(GameEvent.OnLinkGameStart);
        controller.gameObject.SetActive(true);
        controller.Reset();//重置棋盘
        controller.InitBoard(lv);//加载棋盘
        controller.slider.value = 1;
        controller.StartPlay();//grid管理器中的方法
        await Task.Delay(3000);
        IsPlaying = true;
        leftTime = Singleton<ConfigManager>.Instance.BasicConfig.LinkGameDuration;
        AudioManager.PlayClip(AudioManager.Clip.小游戏开始);
        AudioManager.PlayBGM(AudioManager.BGM.Heart);

        customer = ActorFactory.Instance.AddGameCustomer(lv);//创建一个客人
        customer.onCheckOut += OnGameCustomerCheckOut;

        Dorrimex.Analysis.AnalysisManager.Instance.Event("MiniGame","State", "Start");
    }

    //游戏小游戏客人退出
    private async void OnGameCustomerCheckOut()
    {
        ForceLose();
        Dorrimex.Analysis.AnalysisManager.Instance.Event("MiniGame","State", "Fail");
        await Task.Delay(3000);
        Hide();
    }

    //强制失败
    void ForceLose(){
        SetResult(false);
        if(controller && controller.isPlaying)
        {
            controller.Lose();
        }
        ResetGame();
        Dispatch(GameEvent.OnLinkGameLose);
    }

    //当联连看小游戏获胜
    private async void OnWin() {
        SetResult(true);
        ResetGame();
        Dispatch(GameEvent.OnLinkGameWin);//通知农场流量得分
        Dorrimex.Analysis.AnalysisManager.Instance.Event("MiniGame","State", "Finish");

        //buff加速打包buff时间
        BuffData data = BuffComponent.GetBuff((int)BuffId.打包时间次数);
        if (data != null)
        {
            ShopComponent.EnergyCount.Value = 3;
        }
        else
        {
            ShopComponent.EnergyCount.Value += 1;
        }
        if(ShopComponent.EnergyCount.Value >= 3)
        {
            BuffComponent.AddBuff((int)BuffId.打包时间次数);//小游戏胜利后，五分钟打包食物时间增益
            ShopComponent.EnergyCount.Value = 0;
        }

        //客人走后休息一些时间，然后给钱
        //数据
        var sellingElements = ShopComponent.GetSellingElements();
        double income = sellingElements.Sum((e)=>e.Vo.sanckEarning);
        if(data != null)
        {
            income = income * data.Vo.Vaule;
        }
        var moneyStr = Extend.NumberToString(income);
        //动画效果
        for (int i = 0; i < Singleton<ConfigManager>.Instance.BasicConfig.LinkGameRewardTimes; i++)
        {
            StateModel.AddMoney(income);
            Dispatch(GameStateEvent.OnEarnMoney, income);
            await Task.Delay(TimeSpan.FromSeconds(0.2f));
        }
        await Task.Delay(2000);
        Hide();
    }

    //关闭小游戏
    public void Close(){
        if(IsPlaying)//游戏开启的话就是一种强制失败的感觉
        {
            ForceLose();
            Hide();
            Dorrimex.Analysis.AnalysisManager.Instance.Event("MiniGame","State", "Close");
        }
    }

    //隐藏小游戏所有相关ui
    void Hide(){//这是小游戏界面的关闭
        if(IsPlaying) return;
        controller.gameObject.SetActive(false);//关闭小游戏（关闭小游戏ui）
        ResetGame();
        Dispatch(GameEvent.OnLinkGameClose);
    }

    //设置小游戏结果
    void SetResult(bool isWin){
        if(IsPlaying)
        {
            customer.SetResult(isWin);
            customer.onCheckOut -= OnGameCustomerCheckOut;
            customer = null;
            if(isWin)
            {
                AudioManager.PlayClip(AudioManager.Clip.小游戏胜利);
            }
            else{
                AudioManager.PlayClip(AudioManager.Clip.小游戏失败);
            }
            IsPlaying = false;
        }
    }

    void Update() {
        //是否开启小游戏检查
        if(GuideView.IsGuiding) return;//新手引导

        if(linkGameState == State.Prepare)//游戏准备中
        {
            linkGameTimer += Time.deltaTime;
            if (linkGameTimer >= Singleton<ConfigManager>.Instance.BasicConfig.GameCustomerTime)
            {
                CheckLinkGameOpen();
            }
        }

        //游戏开启后才执行该逻辑
        if(IsPlaying && controller && controller.isPlaying)
        {
            leftTime -= Time.deltaTime;//time.deltatime在update里每次运行后的时间间隔
            controller.slider.value = leftTime / Singleton<ConfigManager>.Instance.BasicConfig.LinkGameDuration;//随时间的剩余游戏
        }

#if UNITY_EDITOR
        if(Input.GetKeyDown(KeyCode.A) && IsPlaying){//开启游戏的时候才按A有用
            controller.Win();
        }
#endif
    }

    public enum State{
        Prepare,
        Opening,
        Playing
    }
}
