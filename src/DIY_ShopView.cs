/*
 * Shows a grid of avatar skins for one AvatarType and lets the player select owned skins or buy
 * unlocked ones. UpdateView rebuilds the grid from AvatarComponent each time the view is enabled.
 * It marks the current avatar as selected and highlights any uids passed in the parent window's
 * int[] ViewData. Avatar events then update single cells in place, finding each cell by child
 * index ID minus one. A purchase is checked against StateModel currency or paid for with a
 * rewarded video, and on success it becomes an Avatar reward passed to RewardComponent.
 */
using Dorrimex.Analysis;
using System.Collections.Generic;
using System.Linq;
using Cyrivan;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DIY_ShopView : View
{
	public AvatarType type;
	public Transform grid;
	public GameObject prefab;
	public GameObject taskPrefab;
	[Inject]
	AvatarComponent avatarComponent { get; set; }
	[Inject]
	StateModel StateModel { get; set; }
	[Inject]
	RewardComponent rewardComponent { get; set; }
	private UIWindow ui_parent;
	/// <summary>
	/// Cell that currently shows the selection mark, kept so the next avatar change can clear it
	/// without scanning the grid.
	/// </summary>
	private DIY_ShopItemView currentItem;
	protected override void Awake ()
	{
		base.Awake ();
		// One task panel is created per view and given this view's avatar type.
		var task = Instantiate (taskPrefab, transform);
		task.GetComponent<AvatarTaskView> ().type = type;
		ui_parent = this.GetComponentInParent<UIWindow> ();
	}
	protected override void OnEnable ()
	{
		base.OnEnable ();

		if(ADInterface.Instance.IsRewardedVideoReady()){
			AnalysisManager.Instance.Event("RewardVideo", "Type", "Skins", "State", "Ready");
		}
		UpdateView ();
	}
	[ListenEventType (AvatarEvent.OnAddAvatar)]
	void OnEvent (AvatarData data)
	{
		if (data.Type != type)
			return;
		// Cells are expected in ID order starting at 1, so ID 3 maps to child index 2.
		DIY_ShopItemView item = grid.GetChild (data.ID - 1).GetComponent<DIY_ShopItemView> ();
		item.UpdateView ();
	}

	[ListenEventType (AvatarEvent.OnAvatarChanage)]
	void OnAvatarChanage (AvatarData data)
	{
		if (data.Type != type)
			return;
		if (currentItem)
			currentItem.SetSelect (false);
		DIY_ShopItemView item = grid.GetChild (data.ID - 1).GetComponent<DIY_ShopItemView> ();
		item.SetSelect (true);
		currentItem = item;
	}

	public void UpdateView ()
	{
		AvatarData curAv = avatarComponent.GetCurrentAvatar (type);
		var datas = avatarComponent.GetListAvatar (type);
		List<int> ids = null;
		// When the parent window's data is an int[], it lists the avatar uids whose cells get the
		// effect highlight.
		if(ui_parent && ui_parent.ViewData!=null && ui_parent.ViewData is int[]){
			ids = (ui_parent.ViewData as int []).ToList();
		}
		UpdateGrid (grid, prefab, datas.Count, (i, cell) => {
			AvatarData avData = datas [i];
			DIY_ShopItemView item = cell.GetComponent<DIY_ShopItemView> ();
			item.SetData (avData, OnClickSet, OnClickBuy);
			if (curAv == avData) {
				item.SetSelect (true);
				currentItem = item;
			} else {
				item.SetSelect (false);
			}
			item.SetEffect(ids!=null && ids.Contains(avData.uid));
		});
	}


	private void OnClickSet (AvatarData avatarData)
	{
		AnalysisManager.Instance.Event ("FunctionBtn", "Type", "Skin","Data",type+":"+avatarData.ID);
		if (avatarData == null)
			return;
		// Only owned skins can be selected; clicking a skin in any other state does nothing.
		if (avatarData.state.Value == AvatarData.State.Owned) {
			avatarComponent.SelectAvatar (avatarData.uid);
		}
	}

	private void OnClickBuy (AvatarData avatarData)
	{
		// Buying is allowed only in the UnLock state. Money or diamonds are spent, and the skin
		// granted, only when MinusMoney or MinusDiamond reports success; the ad path grants the
		// skin only in the video's completion callback.
		if (avatarData != null && avatarData.state.Value == AvatarData.State.UnLock) {
			if (avatarData.Vo.BuyType == (int)BuyType.Glod) {
				if (StateModel.MinusMoney (avatarData.Vo.Price)) {
					AddAvatar (avatarData);
					AnalysisManager.Instance.Event ("SkinsOutput", "Type", avatarData.Type.ToString()+ avatarData.ID, "Way", "金币");
				}
			} else if (avatarData.Vo.BuyType == (int)BuyType.Dimond){
				if (StateModel.MinusDiamond ((long)avatarData.Vo.Price)) {
					AddAvatar (avatarData);
					AnalysisManager.Instance.Event ("SkinsOutput", "Type", avatarData.Type.ToString()+ avatarData.ID, "Way", "钻石");
					AnalysisManager.Instance.Event("DiamondUsed", "Type", "Skins:" + avatarData.Type.ToString() + avatarData.ID, "Count", avatarData.Vo.Price);
				}
			}else if (avatarData.Vo.BuyType == (int)BuyType.AdReward){
				ADInterface.Instance.ShowRewardedVideo ("Skins", () => {
					AddAvatar (avatarData);
					AnalysisManager.Instance.Event ("SkinsOutput", "Type", avatarData.Type.ToString()+ avatarData.ID, "Way", "视频");
				});
			}
		}
	}

	void AddAvatar (AvatarData avatarData)
	{
		// The state is checked again when the skin is granted, since the ad callback runs later
		// than the click.
		if (avatarData.state.Value == AvatarData.State.UnLock)
			rewardComponent.AddReward (new RewardData (RewardSource.AvatarShop) {
				type = RewardType.Avatar,
				value = avatarData.uid
			});
	}
}
