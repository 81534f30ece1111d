/*
 * A handbook window that lists every unlocked element in a looping scroll list and shows details
 * of the selected one. UpdateView rebuilds the list on enable and on free-time or max-level
 * events. On first show it selects the last unlocked level and centers the list on it. Selecting a
 * cell stores its Goods, redraws the visible cells so the highlight moves, and fills in the name,
 * level, sprite and two stat sliders.
 */
using GameConfig;
using Dorrimex.Util;
using UnityEngine;
using UnityEngine.UI;

public class HandBookView : UIWindow
{
	public Text nameLab;
	public Text levelLab;
	public Image shadow;
	public Image sprite;
	public SliderGroup charm;
	public SliderGroup earning;
	public GameObject itemPrefab;
	public Transform grid;
	public ScrollRect scrollRect;
	public ScrollLoop scrollLoop;

	private BuyType buyType;
	private Goods currentItem;
	[Inject]
	StoreComponent StoreComponent { get; set; }
	[Inject]
	ShopComponent ShopComponent{get;set;}

	protected override void OnEnable()
	{
		base.OnEnable();
		UpdateView ();
	}

	public void SelectCurElement(int level){
		// Selecting the level that is already current does nothing.
		if(currentItem!=null && currentItem.level==level)return;
		currentItem = StoreComponent.GetGoodsByLevel (level);
		UpdateCurElement ();
	}

	public void SelectCurElement(Goods goods){
		currentItem = goods;
		scrollLoop.UpdateChilds ();
		UpdateCurElement ();
	}

	private void UpdateCurElement(){
		SpriteConfig.Instance.SetSprite(currentItem,sprite,shadow);
		levelLab.text ="LV."+ currentItem.level;
		TextConfig.SetSnacksTerm(nameLab, currentItem.Vo.id);
		charm.value = currentItem.Vo.CharmUp;
		// Each slider is kept at 0.1 or more, so a stat of 0 still shows a small bar.
		if(charm.value<0.1f)
			charm.value = 0.1f;
		earning.value = currentItem.Vo.EarningUp;
		if(earning.value<0.1f)
			earning.value = 0.1f;
	}

	[ListenEventType(ShopEvent.OnLastFreeTimeChange)]
	[ListenEventType(GameEvent.OnElementMaxLevelUpdate)]
	void UpdateView(){
		var datas = ShopComponent.GetUnlockElements();
		scrollLoop.InitChilds(datas.Count, itemPrefab, (i, cell) => {
			HandBookItemView item = cell.GetComponent<HandBookItemView>();
			var vo = StoreComponent.GetGoodsByLevel(datas[i]);
			item.SetData(vo, this);
			item.SetSelect((vo==currentItem));
		});
		if(currentItem==null){
			SelectCurElement(datas[datas.Count-1]);
			scrollLoop.SetMiddleIndex(datas.Count-1);
		}
	}
}
