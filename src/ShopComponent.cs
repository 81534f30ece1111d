using Dorrimex.Analysis;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
public class ShopComponent : EntityComponent
{
  [Serialize("MaxElementLevel", false)]
  public Property<int> MaxElementLevel = new Property<int>(1);
  [Serialize("maxLvElementCount", false)]
  public Property<int> maxLvElementCount = new Property<int>(0);
  [Serialize("tableSlots", false)]
  public CollectionProperty<TableSlot> tableSlots = new CollectionProperty<TableSlot>();
  [Serialize("shelfes", false)]
  public CollectionProperty<Shelf> shelfes = new CollectionProperty<Shelf>();
  [Serialize("queue", false)]
  private Queue<Element> queue = new Queue<Element>();
  [Serialize("EnergyCount", false)]
  public Property<int> EnergyCount = new Property<int>(0);
  [Serialize("TotleEarning", false)]
  public readonly Property<BigInteger> TotleEarning = new Property<BigInteger>();
  [Serialize("DaliyEarning", false)]
  public readonly Property<double> DaliyEarning = new Property<double>();
  public float boxTimer;
  [Serialize("unLockElements", false)]
  private HashSet<int> unLockElements = new HashSet<int>();
  private StateModel stateModel;
  private float timer;
  private float speedFactor;
  private float buffFactor;

  public ShopComponent()
  {
  }

  public ShopComponent(SerializationInfo info, StreamingContext context)
    : base(info, context)
  {
  }

  public override void Init(IEntity parent)
  {
    base.Init(parent);
    this.boxTimer = Singleton<ConfigManager>.Instance.BasicConfic.GetBoxSpacng;
    this.stateModel = this.GetModule<StateModel>();
    this.InitSlot();
    this.UpdateCustomSpeed();
    foreach (Element tableElement in this.GetTableElements())
      this.AddUnlockElement(tableElement);
  }

  private void InitSlot()
  {
    Shelf shelfByPos = this.GetShelfByPos(5);
    if (shelfByPos == null)
    {
      shelfByPos = new Shelf();
      shelfByPos.pos = 5;
      this.shelfes.Add(shelfByPos);
    }
    shelfByPos.shelfSlots[0].isLock.Value = false;
    shelfByPos.shelfSlots[1].isLock.Value = false;
    IEnumerable<GameConfig.LevelValue> collection = ((IEnumerable<GameConfig.LevelValue>) this.GetConfig<GameConfig.LevelValueCfg>()).Where<GameConfig.LevelValue>((Func<GameConfig.LevelValue, bool>) (c => c.id <= (int) this.stateModel.Level));
    int num1 = Singleton<ConfigManager>.Instance.BasicConfic.DefaultField;
    int num2 = Singleton<ConfigManager>.Instance.BasicConfic.DefaultShelf;
    foreach (GameConfig.LevelValue levelValue in collection)
    {
      if (levelValue.ShelfField > 0)
        num2 += levelValue.ShelfField;
      if (levelValue.SyntheticField > 0)
        num1 += levelValue.SyntheticField;
    }
    int num3 = this.tableSlots.Count;
    for (int index = num1 - num3; index > 0; --index)
      this.AddTableSlot();
    int num4 = 0;
    foreach (Shelf shelf in this.shelfes)
    {
      if (shelf.quality == QualityType.Normal)
      {
        foreach (ShelfSlot shelfSlot in shelf.shelfSlots)
        {
          if (!shelfSlot.isLock.Value)
            ++num4;
        }
      }
    }
    for (int index = num2 - num4; index > 0; --index)
      this.AddShelfSlot();
  }

  public List<int> GetUnlockElements()
  {
    IEnumerable<int> unLockElements = (IEnumerable<int>) this.unLockElements;
    return Enumerable.ToList<int>(Enumerable.OrderBy<int, int>(unLockElements, (Func<int, int>) (e => e)));
  }

  public bool IsUnlock(int id) => this.unLockElements.Contains(id);

  public TableSlot GetTableSolt(int pos)
  {
    return this.tableSlots.Find((Predicate<TableSlot>) (t => t.pos == pos));
  }

  public Shelf GetShelfByPos(int pos)
  {
    return this.shelfes.Find((Predicate<Shelf>) (s => s.pos == pos));
  }

  public void AddTableSlot()
  {
    if (this.tableSlots == null || this.tableSlots.Count >= 15)
      return;
    TableSlot tableSlot = new TableSlot();
    tableSlot.pos = this.tableSlots.Count;
    this.tableSlots.Add(tableSlot);
    this.Dispatch<GameEvent>(GameEvent.OnAddTableSlot);
    Dorrimex.Analysis.AnalysisManager.Instance.Event("RegionUnlock", "Type", (object) "Synthetic", "Count", (object) this.tableSlots.Count);
  }

  public void ClickTableElement(Element element)
  {
    if (element == null)
      return;
    switch (element.state)
    {
      case Element.State.Idle:
        break;
      case Element.State.Selling:
        this.TakeOffElement(element);
        break;
      case Element.State.Boxing:
        element.state = Element.State.Idle;
        break;
    }
  }

  public void AddShelfSlot()
  {
    foreach (Shelf shelfe in this.shelfes)
    {
      foreach (ShelfSlot shelfSlot in shelfe.shelfSlots)
      {
        if (shelfSlot.isLock.Value)
        {
          shelfSlot.isLock.Value = false;
          return;
        }
      }
    }
    int availableShelfPos = this.GetAvailableShelfPos();
    if (availableShelfPos < 0)
      return;
    Shelf shelf = new Shelf() { pos = availableShelfPos };
    shelf.shelfSlots[0].isLock.Value = false;
    this.shelfes.Add(shelf);
    Dorrimex.Analysis.AnalysisManager.Instance.Event("RegionUnlock", "Type", (object) "Shelf", "Count", (object) this.shelfes.Count);
  }

  public int GetAvailableShelfPos()
  {
    IEnumerable<Shelf> shelfes = (IEnumerable<Shelf>) this.shelfes;
    List<int> list = Enumerable.ToList<int>(Enumerable.Select<Shelf, int>(shelfes, (Func<Shelf, int>) (s => s.pos)));
    for (int pos = 0; pos < 6; ++pos)
    {
      if (!list.Contains(pos))
        return pos;
    }
    return -1;
  }

  public override void Update(float deltaTime)
  {
    base.Update(deltaTime);
    this.UpdateBoxReward(deltaTime);
    this.UpdateTableSlot(deltaTime);
    this.UpdatElement(deltaTime);
    this.UpdateCustomer(deltaTime);
  }

  private void UpdateBoxReward(float deltaTime)
  {
    this.boxTimer -= deltaTime;
    if ((double) this.boxTimer > 0.0)
      return;
    TableSlot emptyTableSlot = this.FindEmptyTableSlot();
    if (emptyTableSlot == null)
      return;
    this.boxTimer = Singleton<ConfigManager>.Instance.BasicConfic.GetBoxSpacng;
    int level = Math.Max(1, this.GetConfig<GameConfig.BoxValueCfg>()[(int) this.MaxElementLevel].PaperBoxReward);
    Element element = new Element()
    {
      Level = level,
      state = Element.State.Boxing,
      sourceType = Element.SourceType.Normal
    };
    this.AddElementToQueue(element);
    Dorrimex.Analysis.AnalysisManager.Instance.Event("SnackOutput", "Type", (object) "CustomerGift", "Level", (object) element.Level, "DiamondUsed", (object) 0);
  }

  private void UpdateTableSlot(float deltaTime)
  {
    if (this.queue.Count <= 0)
      return;
    TableSlot emptyTableSlot = this.FindEmptyTableSlot();
    if (emptyTableSlot == null)
      return;
    Element element = this.queue.Dequeue();
    this.AddElementOnTable(element, emptyTableSlot);
  }

  private void UpdatElement(float deltaTime)
  {
    if (UIManager.CurrentWindowType != WindowType.Main)
      return;
    foreach (TableSlot tableSlot in this.tableSlots)
    {
      Element element = tableSlot.element.Value;
      if (element != null)
      {
        switch (element.state)
        {
          case Element.State.Idle:
            element.Timer += (double) deltaTime;
            continue;
          case Element.State.Selling:
            continue;
          case Element.State.Boxing:
            element.Timer -= (double) deltaTime;
            if (element.Timer <= 0.0)
            {
              element.state = Element.State.Idle;
              continue;
            }
            continue;
        }
      }
    }
  }

  private void UpdateCustomer(float deltaTime)
  {
    if ((double) this.speedFactor <= 0.0)
      return;
    float num1 = 1f + this.buffFactor + this.speedFactor;
    float num2 = this.timer + deltaTime * num1 * (1f + this.GetCom<StoreComponent>().CurrentInfo.CharmRate);
    this.timer = num2;
    if ((double) num2 < (double) Singleton<ConfigManager>.Instance.BasicConfic.DefaultCustomerSpeed)
      return;
    this.timer = 0.0f;
    this.Dispatch<GameEvent>(GameEvent.OnAddCustomer);
  }

  public void UpdateCustomSpeed()
  {
    IEnumerable<Element> sellingElements = (IEnumerable<Element>) this.GetSellingElements();
    this.speedFactor = Enumerable.Sum<Element>(sellingElements, (Func<Element, float>) (a => a.Vo.GuestReflash));
  }

  [ListenEventType(GameStateEvent.OnVipChange)]
  [ListenEventType(ShopEvent.OnShopLevelUp)]
  [ListenAllEvent(typeof (BuffEvent))]
  public void UpdateCustomTimeSpeed()
  {
    this.buffFactor = this.GetCom<BuffComponent>().GetValueByType(BuffType.SpeedMultiplied);
  }

  public void CheckOut(Customer customer)
  {
    float buffFactor = 1f + this.GetCom<BuffComponent>().GetValueByType(BuffType.EarningsMultiplied);
    IEnumerable<Element> goods = (IEnumerable<Element>) customer.goods;
    double num = Enumerable.Sum<Element>(goods, (Func<Element, double>) (g => (double) g.Vo.sanckEarning));
    int buf = 1;
    IEnumerable<Element> goods1 = (IEnumerable<Element>) customer.goods;
    if (Enumerable.Any<Element>(goods1, (Func<Element, bool>) (g => g.quality == QualityType.Advance)))
      buf = (double) UnityEngine.Random.value >= 0.800000011920929 ? 2 : 1;
    double earn = num * (double) buffFactor * (double) buf;
    if (earn <= 0.0)
      return;
    this.TotleEarning.Value = this.TotleEarning.Value + new BigInteger(earn);
    this.DaliyEarning.Value = this.DaliyEarning.Value + earn;
    this.GetModule<StateModel>().AddMoney(earn);
    this.Dispatch<GameStateEvent>(GameStateEvent.OnEarnMoney, (object) earn, (object) (buf == 2));
  }

  [ListenEventType(GameModel.Event.OnDayStart)]
  private void OnDayStart() => this.DaliyEarning.Value = 0.0;

  public TableSlot FindEmptyTableSlot()
  {
    foreach (TableSlot tableSlot in this.tableSlots)
    {
      if (tableSlot != null && tableSlot.element.Value == null)
        return tableSlot;
    }
    return (TableSlot) null;
  }

  public Element AddElementToQueue(Element element)
  {
    this.queue.Enqueue(element);
    return element;
  }

  public void AddElementOnTable(Element element, TableSlot slot)
  {
    if (element.Level < 1 || element.Level > this.GetConfig<GameConfig.ElemtValueCfg>().Count)
      return;
    if (slot.element.Value == null)
    {
      slot.element.Value = element;
      this.UpdateMaxLevelElement(element);
      this.UpdateCustomSpeed();
      this.Dispatch<GameEvent>(GameEvent.OnAddElement);
    }
  }

  private void AddUnlockElement(Element ele)
  {
    if (this.unLockElements.Contains(ele.Level))
      return;
    this.unLockElements.Add(ele.Level);
  }

  public void UpdateMaxLevelElement(Element ele)
  {
    this.AddUnlockElement(ele);
    if (ele.quality == QualityType.Advance)
      return;
    if (ele.Level > (int) this.MaxElementLevel)
    {
      this.MaxElementLevel.Value = ele.Level;
      this.GetModule<StateModel>().AddMoney((double) ele.Vo.SanckReward);
      this.GetCom<UnLockComponent>().CheckUnlcok();
      this.Dispatch<GameEvent>(GameEvent.OnElementMaxLevelUpdate, (object) this.MaxElementLevel.Value);
      if (this.GetCom<UnLockComponent>().IsUnlock(UnlockType.ShopLevelUp))
        this.Dispatch<LanterMes>(LanterMes.ShopCanLevelUP);
      this.Dispatch<LanterMes>(LanterMes.SnackLevelUp, (object) ele.Level.ToString());
    }
    if (ele.quality != QualityType.Normal || !this.IsMaxLevel(ele))
      return;
    ++this.maxLvElementCount.Value;
  }

  public void TakeOffElement(Element element)
  {
    element.state = Element.State.Idle;
    ShelfSlot slotByElement = this.FindShelfSlotByElement(element);
    if (slotByElement == null)
      return;
    slotByElement.element.Value = (Element) null;
    this.Dispatch<GameEvent>(GameEvent.OnShelfSlotUpdate, (object) slotByElement);
    this.UpdateCustomSpeed();
  }

  public bool IsMaxLevel(Element e)
  {
    return e.quality == QualityType.Normal ? e.Level == Enumerable.Max<GameConfig.ElemtValue>(Enumerable.Where<GameConfig.ElemtValue>((IEnumerable<GameConfig.ElemtValue>) this.GetConfig<GameConfig.ElemtValueCfg>(), (Func<GameConfig.ElemtValue, bool>) (a => a.QualityType == 0)), (Func<GameConfig.ElemtValue, int>) (a => a.id)) : e.Level == Enumerable.Max<GameConfig.ElemtValue>(Enumerable.Where<GameConfig.ElemtValue>((IEnumerable<GameConfig.ElemtValue>) this.GetConfig<GameConfig.ElemtValueCfg>(), (Func<GameConfig.ElemtValue, bool>) (a => a.QualityType == 1)), (Func<GameConfig.ElemtValue, int>) (a => a.id));
  }

  private void MergeElement(Element dragItem, Element targetItem, bool isShowMsg = true)
  {
    if (dragItem == targetItem || dragItem.Level != targetItem.Level || dragItem.quality != targetItem.quality)
      return;
    if (this.IsMaxLevel(dragItem))
    {
      if (!isShowMsg)
        return;
      this.Dispatch<GameEvent>(GameEvent.GameMessage, (object) MessageType.ElementMaxLevelLimit);
    }
    else if (dragItem.quality == QualityType.Normal && dragItem.Level >= this.GetCom<StoreComponent>().CurrentInfo.MaxSnackLv)
    {
      if (!isShowMsg)
        return;
      this.Dispatch<GameEvent>(GameEvent.GameMessage, (object) MessageType.ShopLevelLimt);
    }
    else
    {
      if (dragItem.state == Element.State.Boxing)
        dragItem.state = Element.State.Idle;
      if (targetItem.state == Element.State.Boxing)
        targetItem.state = Element.State.Idle;
      if (targetItem.quality == QualityType.Normal)
        this.AddExp(targetItem.Vo.ExpGet);
      if (dragItem.state == Element.State.Selling && targetItem.state != Element.State.Selling)
      {
        targetItem.state = Element.State.Selling;
        this.FindShelfSlotByElement(dragItem).element.Value = targetItem;
      }
      ++targetItem.Level;
      this.RemoveEle(dragItem);
      this.UpdateCustomSpeed();
      this.UpdateMaxLevelElement(targetItem);
      this.Dispatch<GameEvent>(GameEvent.OnElementMerged, (object) targetItem);
      Dorrimex.Analysis.AnalysisManager.Instance.Event("Merge", "Level", (object) targetItem.Level);
    }
  }

  public void DeleteElement(Element e)
  {
    if (e.quality == QualityType.Advance)
    {
      this.Dispatch<GameEvent>(GameEvent.GameMessage, (object) MessageType.CantDeleteSuperElement);
    }
    else
    {
      this.RemoveEle(e);
      this.Dispatch<GameEvent>(GameEvent.OnDeleteElement);
    }
  }

  public void RemoveEle(Element element)
  {
    TableSlot slotByElement1 = this.FindTableSlotByElement(element);
    if (slotByElement1 != null)
      slotByElement1.element.Value = (Element) null;
    ShelfSlot slotByElement2 = this.FindShelfSlotByElement(element);
    if (slotByElement2 == null)
      return;
    slotByElement2.element.Value = (Element) null;
    this.Dispatch<GameEvent>(GameEvent.OnShelfSlotUpdate, (object) slotByElement2);
  }

  public ShelfSlot FindShelfSlotByElement(Element element)
  {
    foreach (Shelf shelfe in this.shelfes)
    {
      foreach (ShelfSlot shelfSlot in shelfe.shelfSlots)
      {
        if (shelfSlot.element.Value == element)
          return shelfSlot;
      }
    }
    return (ShelfSlot) null;
  }

  public TableSlot FindTableSlotByElement(Element element)
  {
    foreach (TableSlot tableSlot in this.tableSlots)
    {
      if (tableSlot.element.Value == element)
        return tableSlot;
    }
    return (TableSlot) null;
  }

  public Shelf FindShelfbyShelfSlot(ShelfSlot shelfSlot)
  {
    foreach (Shelf shelfe in this.shelfes)
    {
      foreach (ShelfSlot shelfSlot1 in shelfe.shelfSlots)
      {
        if (shelfSlot1 == shelfSlot)
          return shelfe;
      }
    }
    return (Shelf) null;
  }

  public void DropElementToShelf(Element element, ShelfSlot shelfSlot)
  {
    if (element.quality == QualityType.Advance && !this.GetCom<BuffComponent>().HasBuff(BuffType.AdvanceShelf))
    {
      this.Dispatch<GameEvent>(GameEvent.NoSuperShelfBuff, (object) element, (object) shelfSlot);
    }
    else
    {
      if (this.FindShelfbyShelfSlot(shelfSlot).quality != element.quality || shelfSlot.isLock.Value || !(shelfSlot.element.Value == (Element) null))
        return;
      if (this.FindShelfSlotByElement(element) != null)
        this.TakeOffElement(element);
      if (element.state != Element.State.Idle)
        return;
      element.state = Element.State.Selling;
      shelfSlot.element.Value = element;
      this.UpdateCustomSpeed();
      this.Dispatch<GameEvent>(GameEvent.OnShelfSlotUpdate, (object) shelfSlot);
      if (element.Level > 5)
        return;
      Dorrimex.Analysis.AnalysisManager.Instance.Event("PutOnShelf", "Level", (object) element.Level);
    }
  }

  public void DropElementToTableSlot(Element element, TableSlot tableSlot)
  {
    TableSlot slotByElement = this.FindTableSlotByElement(element);
    if (slotByElement == null || slotByElement == tableSlot)
      return;
    if (tableSlot.element.Value == (Element) null)
    {
      tableSlot.element.Value = element;
      slotByElement.element.Value = (Element) null;
    }
    else if (element.Level == tableSlot.element.Value.Level)
    {
      this.MergeElement(element, (Element) tableSlot.element);
    }
    else
    {
      slotByElement.element.Value = (Element) tableSlot.element;
      tableSlot.element.Value = element;
      this.Dispatch<GameEvent>(GameEvent.OnExchangeElement, (object) slotByElement, (object) tableSlot);
    }
  }

  private void AddExp(double value)
  {
    if (this.GetConfig<GameConfig.LevelValueCfg>()[(int) this.stateModel.Level + 1] == null)
      return;
    double exp = this.GetConfig<GameConfig.LevelValueCfg>()[(int) this.stateModel.Level].exp;
    double num = value + (double) this.stateModel.Exp.Value;
    if (num >= exp)
    {
      this.stateModel.Level.Value++;
      this.GetCom<UnLockComponent>().CheckUnlcok();
      Dorrimex.Analysis.AnalysisManager.Instance.Event("Level", "Level", (object) this.stateModel.Level);
      if (this.GetConfig<GameConfig.LevelValueCfg>()[(int) this.stateModel.Level + 1] == null)
        this.stateModel.Exp.Value = this.GetConfig<GameConfig.LevelValueCfg>()[(int) this.stateModel.Level].exp;
      else
        this.stateModel.Exp.Value = num - exp;
    }
    else
      this.stateModel.Exp.Value = num;
  }

  public TableSlot GetTableSlotByPos(int pos)
  {
    foreach (TableSlot tableSlot in this.tableSlots)
    {
      if (tableSlot != null && tableSlot.pos == pos)
        return tableSlot;
    }
    return (TableSlot) null;
  }

  public void PutElementOnShelf(Element element)
  {
    ShelfSlot slot = this.FindEmptyShelfSlot(element.quality);
    if (slot == null)
      return;
    this.DropElementToShelf(element, slot);
  }

  public ShelfSlot FindEmptyShelfSlot(QualityType type = QualityType.Normal)
  {
    foreach (Shelf shelfe in this.shelfes)
    {
      if (shelfe.quality == type)
      {
        foreach (ShelfSlot shelfSlot in shelfe.shelfSlots)
        {
          if (!shelfSlot.isLock.Value && shelfSlot.element.Value == (Element) null)
            return shelfSlot;
        }
      }
    }
    return (ShelfSlot) null;
  }

  public int GetElementCountByLevel(int level)
  {
    int num = 0;
    foreach (TableSlot tableSlot in this.tableSlots)
    {
      if (tableSlot.element.Value != null && tableSlot.element.Value.Level == level)
        ++num;
    }
    return num;
  }

  public List<Element> GetTableElements()
  {
    List<Element> tableElements = new List<Element>();
    foreach (TableSlot tableSlot in this.tableSlots)
    {
      if ((Element) tableSlot.element != (Element) null)
        tableElements.Add((Element) tableSlot.element);
    }
    return tableElements;
  }

  public List<Element> GetSellingElements()
  {
    List<Element> sellingElements = new List<Element>();
    foreach (Element tableElement in this.GetTableElements())
    {
      if (tableElement.state == Element.State.Selling)
        sellingElements.Add(tableElement);
    }
    return sellingElements;
  }

  public double GetCurrentEarningPreSecond()
  {
    List<Element> sellingElements = this.GetSellingElements();
    return this.GetEarningSpeed(sellingElements);
  }

  public double GetEarningSpeed(List<Element> es)
  {
    IEnumerable<Element> es1 = (IEnumerable<Element>) es;
    double num1 = Enumerable.Sum<Element>(es1, (Func<Element, double>) (a => (double) a.Vo.sanckEarning));
    float valueByType = 1f + this.GetCom<BuffComponent>().GetValueByType(BuffType.EarningsMultiplied);
    float num2 = 1f + this.GetCom<BuffComponent>().GetValueByType(BuffType.SpeedMultiplied);
    IEnumerable<Element> es2 = (IEnumerable<Element>) es;
    float num3 = num2 + Enumerable.Sum<Element>(es2, (Func<Element, float>) (a => a.Vo.GuestReflash));
    float num4 = num3 * (1f + this.GetCom<StoreComponent>().CurrentInfo.CharmRate);
    float divisor = Singleton<ConfigManager>.Instance.BasicConfic.DefaultCustomerSpeed / num4;
    return num1 * (double) valueByType / (double) divisor;
  }

  public double GetOffLineEarningSpeed()
  {
    int num1 = 0;
    foreach (Shelf shelfe in this.shelfes)
      num1 += Enumerable.Count<ShelfSlot>((IEnumerable<ShelfSlot>) shelfe.shelfSlots, (Func<ShelfSlot, bool>) (s => !s.isLock.Value));
    List<Element> tableElements = this.GetTableElements();
    tableElements.Sort((Comparison<Element>) ((a, b) => b.Level.CompareTo(a.Level)));
    List<Element> es = new List<Element>();
    for (int index = 0; index < tableElements.Count && index < num1; ++index)
      es.Add(tableElements[index]);
    double earningSpeed = this.GetEarningSpeed(es);
    if ((bool) this.GetModule<StateModel>().Vip)
      earningSpeed *= 1.20000004768372;
    return earningSpeed * (double) Singleton<ConfigManager>.Instance.BasicConfic.OfflineRevenue;
  }

  public Element[] FindCanMergeElement()
  {
    List<Element> tableElements = this.GetTableElements();
    if (tableElements.Count == 0)
      return (Element[]) null;
    tableElements.Sort((Comparison<Element>) ((a, b) =>
    {
      int num1 = a.Level.CompareTo(b.Level);
      if (num1 == 0)
      {
        int pos1 = this.FindTableSlotByElement(a).pos;
        int pos2 = this.FindTableSlotByElement(b).pos;
        num1 = pos1.CompareTo(pos2);
      }
      return num1;
    }));
    Element element1 = tableElements[0];
    for (int index = 1; index < tableElements.Count; ++index)
    {
      Element element2 = tableElements[index];
      if (element1.Level == element2.Level && this.IsLevelValid(element2.Level))
        return new Element[2]{ element1, element2 };
      element1 = element2;
    }
    return (Element[]) null;
  }

  public bool IsLevelValid(int level)
  {
    return level > 0 && level < this.GetConfig<GameConfig.ElemtValueCfg>().Count;
  }

  [ListenEventType(InputEvent.AutoMerge)]
  public void AutoMerge()
  {
    Element[] canMergeElement = this.FindCanMergeElement();
    if (canMergeElement == null)
      return;
    this.MergeElement(canMergeElement[1], canMergeElement[0], false);
    Dorrimex.Analysis.AnalysisManager.Instance.Event("AutoMerge", "Level", (object) canMergeElement[0].Level);
  }
}
