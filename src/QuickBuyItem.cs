/*
 * Quick-buy button for the goods matching the highest unlocked element. The BoxValue entry for
 * MaxElementLevel gives a quick-buy level. The store maps that level to goods and a price, and the
 * element config supplies the icon name looked up in the atlas. The view refreshes on Start, shop
 * level-up, purchases and max-level changes. A guide event opens the store on that element
 * instead.
 */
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
		// Both UpdateView and QuickBuyFail index BoxValueCfg by MaxElementLevel, so the config
		// needs an entry for every reachable max level.
		GameConfig.BoxValue cfg = GetConfig<GameConfig.BoxValueCfg>()[(int)ShopComponent.MaxElementLevel];
		int quickBuyLevel = cfg.QuickBuy;
		
		Goods good = StoreComponent.GetGoodsByLevel(quickBuyLevel);
		double value = StoreComponent.GetGoodsPrice(good);

		price.text = "$" + value.NumberToString(false);
		level.text = "Lv." + quickBuyLevel;

		// The icon comes from the element entry at the quick-buy level itself, not at
		// MaxElementLevel.
		GameConfig.ElemtValue elementCfg = GetConfig<GameConfig.ElemtValueCfg>()[quickBuyLevel];
		sncakImage.sprite = spriteAtlas.GetSprite(elementCfg.IconName);
	}

	public void OnClickBuy() {
		// The purchase is handed to StoreComponent. A successful buy raises OnBuyGoods, which
		// refreshes this view.
		StoreComponent.QuickBuy();
	}

	[ListenEventType("QuickBuyGuideEvent", -10)]
	void QuickBuyFail() {
		// Nothing opens while a guide is running.
		if (GuideView.currentGuide) return;
		UIPanel panel = UIManager.Instance?.ShowView(WindowType.Store) as UIPanel;
		// The StoreView child panel must be selected before GetPanel fetches it below.
		panel.SetChildPanel("StoreView");

		GameConfig.BoxValue cfg = GetConfig<GameConfig.BoxValueCfg>()[(int)ShopComponent.MaxElementLevel];

		GameObject storeView = panel.GetPanel("StoreView");
		if (storeView) {
			// SendMessage calls SelectCurElement by name on the StoreView object's components,
			// passing the quick-buy level.
			storeView.SendMessage("SelectCurElement", cfg.QuickBuy);
		}

	}
}
