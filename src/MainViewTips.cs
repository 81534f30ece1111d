/*
 * Controls two hints on the main view. state_obj appears when no elements are selling and no guide
 * runs, and is refreshed on Start and on shelf slot updates. offLine_obj appears while an offline
 * reward is pending, with the amount written into its child Text, and it follows each change of
 * that reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainViewTips : GameBehaviour
{
	[Inject]
	StateModel state{ get; set; }
	[Inject]
	StoreComponent StoreComponent{ get; set; }
	[Inject]
	ShopComponent ShopComponent { get; set; }
	[Inject]
	RewardComponent RewardComponent { get; set; }

	public GameObject state_obj;
	public GameObject offLine_obj;

	ShopRoom shopRoom;

	protected override void Start() {
		base.Start();

		// The handler is attached in Start and removed in OnDestroy, so it lasts for the object's
		// whole life, even while it is disabled.
		RewardComponent.OffLineReward.OnValueChange += OffLineReward_OnValueChange;

		UpdateView();
		UpdateOffLineObj();
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		RewardComponent.OffLineReward.OnValueChange -= OffLineReward_OnValueChange;
	}

	private void OffLineReward_OnValueChange(double oldReward, double newReward)
	{
		UpdateOffLineObj();
	}

	[ListenEventType(GameEvent.OnShelfSlotUpdate)]
	void UpdateView() {
		// The hint is hidden during a guide even when the shelf is empty.
		state_obj.SetActive(ShopComponent.GetSellingElements().Count == 0 && !GuideView.IsGuiding);
	}

	void UpdateOffLineObj() {
		Property<double> money = RewardComponent.OffLineReward;
		offLine_obj.gameObject.SetActive(money > 0);
		// The first Text found under offLine_obj gets the amount. Without one, only the visibility
		// changes.
		Text label = offLine_obj.GetComponentInChildren<Text>();
		if (label) {
			label.text = money.Value.NumberToString(false);
		}
	}
}
