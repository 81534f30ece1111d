using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class QuickBuyItem : View
{
	public Text price;
	public Text level;
	public Image sncakImage;
	public SpriteAtlas spriteAtlas;

	[Inject]
	StoreComponent StoreComponent{ get ; set;}
	[Inject]
	ShopComponent ShopComponent { get; set; }

	protected override void Awake() {
		base.Awake();

	}

	protected override void Start() {
		base.Start();
		UpdateView();
	}

	[ListenEventType(ShopEvent.OnShopLevelUp)]
	[ListenEventType(ShopEvent.OnBuyGoods)]
	[ListenEventType(GameEvent.OnElementMaxLevelUpdate)]
	void UpdateView() {
		GameConfig.BoxValue cfg = GetConfig<GameConfig.BoxValueCfg>()[(int)ShopComponent.MaxElementLevel];
		int gototLv = cfg.QuickBuy;
		
		Goods good = StoreComponent.GetGoodsByLevel(gototLv);
		double value = StoreComponent.GetGoodsPrice(good);

		price.text = "$" + Extend.NumberToString(value, false);
		level.text = "Lv." + gototLv;

		GameConfig.ElemtValue cfg2 = GetConfig<GameConfig.ElemtValueCfg>()[gototLv];
		sncakImage.sprite = spriteAtlas.GetSprite(cfg2.IconName);
	}

	public void OnClickBuy() {
		StoreComponent.QuickBuy();
	}

	[ListenEventType("QuickBuyGuideEvent", -10)]
	void QuickBuyFail() {
		if (GuideView.currentGuide) return;
		UIPanel panel = UIManager.Instance?.ShowView(WindowType.Store) as UIPanel;
		panel.SetChildPanel("StoreView");

		GameConfig.BoxValue cfg = GetConfig<GameConfig.BoxValueCfg>()[(int)ShopComponent.MaxElementLevel];

		GameObject o = panel.GetPanel("StoreView");
		if (o) {
			o.SendMessage("SelectCurElement", cfg.QuickBuy);
		}

	}
}
