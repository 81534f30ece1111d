/*
 * One cell in the handbook grid, drawing a Goods entry: its icon and shadow from the element
 * atlas, a star for Advance quality, and its level. Clicking the cell reports the Goods to the
 * owning HandBookView, which tracks the selection and calls SetSelect on the cells.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.U2D;
using DG.Tweening;

public class HandBookItemView : View, IPointerClickHandler
{
	public GameObject bg0;
	public GameObject bg1;
	public Text level;
	public Image elementSprite;
	public Image eleShadow;
	public Image selectImage;
	public Image newTag;
	public Image img_star;

	private HandBookView view;
	public Goods elemt { get; private set; }
	private SpriteAtlas spriteAtlas;

	[Inject]
	ShopComponent ShopComponent { get; set; }
	[Inject]
	StateModel stateModel { get; set; }
	[Inject]
	StoreComponent StoreComponent { get; set; }

	public void SetData(Goods data, HandBookView view)
	{
		elemt = data;
		this.view = view;
		UpdateView();
	}

	public void UpdateView()
	{
		spriteAtlas = SpriteConfig.Instance.ElementAtlas;
		bg0.gameObject.SetActive(false);
		bg1.gameObject.SetActive(true);
		var sprite = spriteAtlas.GetSprite(elemt.Vo.IconName);
		// A missing sprite hides the image instead of leaving an old sprite visible.
		if (sprite)
		{
			elementSprite.enabled = true;
			elementSprite.sprite = sprite;
		}
		else
		{
			elementSprite.enabled = false;
		}

		var shadow = spriteAtlas.GetSprite(elemt.Vo.ShadowName);
		if (shadow)
		{
			eleShadow.enabled = true;
			eleShadow.sprite = shadow;
		}
		else
		{
			eleShadow.enabled = false;
		}
		img_star.gameObject.SetActive(elemt.quality == QualityType.Advance);
		level.text = "LV." + elemt.Vo.id;
	}
	public void SetSelect(bool value)
	{
		// Returning early on an unchanged value keeps the scale tween from restarting when the
		// list refreshes.
		if (selectImage.enabled == value)
			return;
		selectImage.enabled = value;
		if(value){
			bg1.transform.DOScale(1.02f,0.2f);
		}else{
			bg1.transform.DOScale(1,0.2f);
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		view.SelectCurElement(elemt);
	}

	void UpdateNewTagState()
	{
		// The new tag shows only for the element whose level equals the store's newElementFlag.
		if (StoreComponent.newElementFlag == elemt.level)
			newTag.gameObject.SetActive(true);
		else
			newTag.gameObject.SetActive(false);
	}
}
