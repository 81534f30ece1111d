/*
 * Models a purchasable item whose config record is chosen by level and cached. Its price grows
 * geometrically with buyTimes. Both constructors and GetObjectData go through the base Deserialize
 * and Serialize helpers.
 */
using GameConfig;
using System;
using System.Runtime.Serialization;

[Serializable]
public class Goods : Base, ISerializable
{
  private ElemtValue vo;

  public Goods()
  {
  }

  public Goods(SerializationInfo info, StreamingContext context)
  {
    this.Deserialize(info);
  }

  [Serialize("level", false)]
  public int level { get; set; }

  [Serialize("buyTimes", false)]
  public int buyTimes { get; set; }

  public double originalPrice
  {
    get
    {
      float priceIncrease = 0;
      if (this.level == 1)
        priceIncrease = Singleton<ConfigManager>.Instance.BasicConfig.increase1;
      else
        priceIncrease = Singleton<ConfigManager>.Instance.BasicConfig.increase2;
      // Compound growth: sanckGold 100 with increase 0.1 and buyTimes 2 gives 100 * 1.1^2 = 121.
      // Level 1 uses increase1 and every other level uses increase2.
      return Vo.sanckGold * Math.Pow(priceIncrease + 1f, buyTimes);
    }
  }

  public QualityType quality => (QualityType) this.Vo.QualityType;

  public ElemtValue Vo
  {
    get
    {
      // Reloads the cached record whenever level has changed since the last lookup, which is
      // detected by comparing the cached id with level.
      if (this.vo == null || this.vo.id != this.level)
        this.vo = this.GetConfig<ElemtValueCfg>()[this.level];
      return this.vo;
    }
  }

  public void GetObjectData(SerializationInfo info, StreamingContext context)
  {
    this.Serialize(info);
  }
}
