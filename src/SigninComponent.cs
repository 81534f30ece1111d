/*
 * Runs a seven-claim sign-in: at most one claim per day and seven in total, each paying the reward
 * configured for that claim's count through RewardComponent. OnNewDay clears the daily flag but
 * keeps the count, so missed days do not reset progress.
 */
using Dorrimex.Analysis;
using GameConfig;
using System;
using System.Runtime.Serialization;

[Serializable]
public class SigninComponent : EntityComponent
{
  [Serialize("IsSignined", false)]
  public bool IsSignedIn;
  [Serialize("SignidedCount", false)]
  public readonly Property<int> SignedInCount = new Property<int>(0);

  public SigninComponent()
  {
  }

  public SigninComponent(SerializationInfo info, StreamingContext context)
    : base(info, context)
  {
  }

  public bool NeedSignin => !this.IsSignedIn && this.SignedInCount.Value < 7;

  /// <summary>
  /// The count is incremented before the config lookup, so the first claim reads row 1. The seventh
  /// claim also pays the row's second reward.
  /// </summary>
  public void Signin()
  {
    if (this.IsSignedIn || this.SignedInCount.Value >= 7)
      return;
    this.IsSignedIn = true;
    ++this.SignedInCount.Value;
    GameConfig.Signin signin = this.GetConfig<SigninCfg>()[this.SignedInCount.Value];
    this.AddReward((SigninRewardType) signin.type, signin.value);
    if (this.SignedInCount.Value == 7)
      this.AddReward((SigninRewardType) signin.type2, signin.value2);
    AnalysisManager.Instance.Event("Login", "Days", this.SignedInCount);
    this.Dispatch<SigninEvent>(SigninEvent.OnSignined, this.SignedInCount.Value);
  }

  /// <summary>
  /// Boots go through AddBoostsReward, while Diamond, Box and Avatar become RewardData from source
  /// Sing. Any other type grants nothing.
  /// </summary>
  private void AddReward(SigninRewardType type, int value)
  {
    RewardComponent rewardComponent = this.GetCom<RewardComponent>();
    switch (type)
    {
      case SigninRewardType.Boots:
        rewardComponent.AddBoostsReward(value);
        break;
      case SigninRewardType.Diamond:
        rewardComponent.AddReward(new RewardData(RewardSource.Sing)
        {
          type = RewardType.Dimond,
          value = value
        });
        AnalysisManager.Instance.Event("DiamondOutPut", "Type", "Sign", "Count", value);
        break;
      case SigninRewardType.Box:
        rewardComponent.AddReward(new RewardData(RewardSource.Sing)
        {
          type = RewardType.Box,
          value = value
        });
        break;
      case SigninRewardType.Avatar:
        rewardComponent.AddReward(new RewardData(RewardSource.Sing)
        {
          type = RewardType.Avatar,
          value = value
        });
        AvatarData avatardata = this.GetCom<AvatarComponent>().GetAvatarData(value);
        AnalysisManager.Instance.Event("SkinsOutput", "Type", avatardata.Type.ToString() + avatardata.ID.ToString(), "Way", "Sign");
        break;
    }
  }

  /// <summary>
  /// Clears the flag on the SigninComponent found through the entity rather than through this
  /// directly.
  /// </summary>
  [ListenEventType(GameStateEvent.OnNewDay)]
  private void OnNewDay() => this.GetCom<SigninComponent>().IsSignedIn = false;
}
