/*
 * A random-event popup that grants one Buff reward, paid for either with 3 diamonds or by watching
 * a rewarded video. Both paths end in GetReward, which adds the reward, closes the window and logs
 * the output.
 */
using Dorrimex.Analysis;
using UnityEngine;

public class EarningEventView : UIWindow
{
	[Inject]
	StateModel stateModel { get; set; }
	[Inject]
	RewardComponent RewardComponent { get; set; }
	
	public void DiamondBuy()
	{
		// The spend is logged and the reward given only when MinusDiamond succeeds.
		if (stateModel.MinusDiamond (3)) {
			AnalysisManager.Instance.Event ("DiamondUsed", "Type", "EarningEvent", "Count", 3);
			GetReward ();
		}
	}
	protected override void OnEnable()
	{
		base.OnEnable();
		AnalysisManager.Instance.Event("RewardVideo", "Type", "EarningEvent", "State", "Ready");
	}
	public void FreeBuy()
	{
		ADInterface.Instance.ShowRewardedVideo("EarningEvent",()=>{
			GetReward();
		});
	}

	private void GetReward()
	{
		RewardData rewardData = new RewardData (RewardSource.RandomEvent) {
			type = RewardType.Buff,
			value = 1
		};
		this.RewardComponent.AddReward (rewardData);
		Close ();
		AnalysisManager.Instance.Event ("RandomOutPut", "Type", "coins*5");
	}

	public override void Close ()
	{
		base.Close ();
	}
}
