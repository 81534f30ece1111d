/*
 * Runs the shop board: table slots holding elements, shelves whose unlocked slots put elements on
 * sale, a queue of elements waiting for a free table slot, and earnings counters. Update drives
 * one frame in fixed order: the gift-box timer enqueues an element, one queued element moves onto
 * the table, element timers advance, and the customer timer fires OnAddCustomer. Placing, merging,
 * shelving and removing elements keep customer speed and the unlocked-level set current through
 * UpdateCustomerSpeed and UpdateMaxLevelElement. Init must run before Update, because it loads
 * stateModel, builds slots and computes speedFactor.
 */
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
  public readonly Property<double> DailyEarning = new Property<double>();
  /// <summary>
  /// Seconds until the next gift box. It is reset from GetBoxSpacng only when a box is actually
  /// produced.
  /// </summary>
  public float boxTimer;
  [Serialize("unLockElements", false)]
  private HashSet<int> unLockElements = new HashSet<int>();
  private StateModel stateModel;
  /// <summary>
  /// Weighted time accumulated toward the next customer.
  /// </summary>
  private float timer;
  /// <summary>
  /// Sum of GuestReflash over selling elements. While it is zero, UpdateCustomer brings no
  /// customers.
  /// </summary>
  private float speedFactor;
  /// <summary>
  /// Value of the SpeedMultiplied buff, refreshed by UpdateCustomTimeSpeed when its events arrive.
  /// </summary>
  private float buffFactor;

  public ShopComponent()
  {
  }

  public ShopComponent(SerializationInfo info, StreamingContext context)
    : base(info, context)
  {
  }

  /// <summary>
  /// Order matters. stateModel must be set before InitSlot reads the level, and slots must exist
  /// before speed and unlocked levels are derived from the table.
  /// </summary>
  public override void Init(IEntity parent)
  {
    base.Init(parent);
    this.boxTimer = Singleton<ConfigManager>.Instance.BasicConfig.GetBoxSpacng;
    this.stateModel = this.GetModule<StateModel>();
    this.InitSlot();
    this.UpdateCustomerSpeed();
    foreach (Element tableElement in this.GetTableElements())
      this.AddUnlockElement(tableElement);
  }

  /// <summary>
  /// Raises slot counts to what the player's level grants and never removes any. The shelf at
  /// position 5 is created if absent, and its first two slots are opened. Each target is the config
  /// default plus every positive ShelfField or SyntheticField of levels up to the current one. For
  /// example, DefaultField 6 plus two reached levels adding 1 each gives 8, so 2 table slots are
  /// added when 6 exist.
  /// </summary>
  private void InitSlot()
  {
    Shelf advanceShelf = this.GetShelfByPos(5);
    if (advanceShelf == null)
    {
      advanceShelf = new Shelf();
      advanceShelf.pos = 5;
      this.shelfes.Add(advanceShelf);
    }
    advanceShelf.shelfSlots[0].isLock.Value = false;
    advanceShelf.shelfSlots[1].isLock.Value = false;
    IEnumerable<GameConfig.LevelValue> reachedLevels = this.GetConfig<GameConfig.LevelValueCfg>().Where(c => c.id <= (int) this.stateModel.Level);
    int tableFieldCount = Singleton<ConfigManager>.Instance.BasicConfig.DefaultField;
    int shelfFieldCount = Singleton<ConfigManager>.Instance.BasicConfig.DefaultShelf;
    foreach (GameConfig.LevelValue levelValue in reachedLevels)
    {
      if (levelValue.ShelfField > 0)
        shelfFieldCount += levelValue.ShelfField;
      if (levelValue.SyntheticField > 0)
        tableFieldCount += levelValue.SyntheticField;
    }
    for (int index = tableFieldCount - this.tableSlots.Count; index > 0; --index)
      this.AddTableSlot();
    // Only unlocked slots on Normal-quality shelves count toward the shelf target, so slots on
    // other shelves do not reduce the number added.
    int unlockedShelfSlots = 0;
    foreach (Shelf shelf in this.shelfes)
    {
      if (shelf.quality == QualityType.Normal)
      {
        foreach (ShelfSlot shelfSlot in shelf.shelfSlots)
        {
          if (!shelfSlot.isLock.Value)
            ++unlockedShelfSlots;
        }
      }
    }
    // Each AddShelfSlot call either unlocks one locked slot or creates a new shelf.
    for (int index = shelfFieldCount - unlockedShelfSlots; index > 0; --index)
      this.AddShelfSlot();
  }

  public List<int> GetUnlockElements()
  {
    // Returns an ascending copy, since the set itself has no order.
    return this.unLockElements.OrderBy(e => e).ToList();
  }

  public bool IsUnlock(int id) => this.unLockElements.Contains(id);

  public TableSlot GetTableSlot(int pos)
  {
    return this.tableSlots.Find(t => t.pos == pos);
  }

  public Shelf GetShelfByPos(int pos)
  {
    return this.shelfes.Find(s => s.pos == pos);
  }

  /// <summary>
  /// Caps the table at 15 slots. The new slot's pos equals the previous count, so positions stay
  /// 0..Count-1 while slots are only added here.
  /// </summary>
  public void AddTableSlot()
  {
    if (this.tableSlots == null || this.tableSlots.Count >= 15)
      return;
    TableSlot tableSlot = new TableSlot();
    tableSlot.pos = this.tableSlots.Count;
    this.tableSlots.Add(tableSlot);
    this.Dispatch<GameEvent>(GameEvent.OnAddTableSlot);
    Dorrimex.Analysis.AnalysisManager.Instance.Event("RegionUnlock", "Type", "Synthetic", "Count", this.tableSlots.Count);
  }

  /// <summary>
  /// Clicking a selling element takes it off its shelf. Clicking a boxed element opens it to Idle
  /// without waiting for its timer.
  /// </summary>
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

  /// <summary>
  /// First unlocks the first locked slot on any existing shelf, in shelf order and regardless of
  /// quality. Only when nothing is locked does it create a shelf at the lowest free position, with
  /// just its first slot open. With all six positions used and nothing locked, nothing happens.
  /// </summary>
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
    Dorrimex.Analysis.AnalysisManager.Instance.Event("RegionUnlock", "Type", "Shelf", "Count", this.shelfes.Count);
  }

  /// <summary>
  /// Returns the lowest position from 0 to 5 that no shelf uses, or -1 when all six are taken.
  /// </summary>
  public int GetAvailableShelfPos()
  {
    List<int> usedPositions = this.shelfes.Select(s => s.pos).ToList();
    for (int pos = 0; pos < 6; ++pos)
    {
      if (!usedPositions.Contains(pos))
        return pos;
    }
    return -1;
  }

  public override void Update(float deltaTime)
  {
    base.Update(deltaTime);
    this.UpdateBoxReward(deltaTime);
    this.UpdateTableSlot(deltaTime);
    this.UpdateElement(deltaTime);
    this.UpdateCustomer(deltaTime);
  }

  /// <summary>
  /// The timer keeps running below zero while the table is full, so a box appears on the first
  /// frame a slot frees up. The box level comes from the BoxValueCfg row for MaxElementLevel,
  /// clamped to at least 1. The box is queued, and UpdateTableSlot places it later in the same
  /// Update.
  /// </summary>
  private void UpdateBoxReward(float deltaTime)
  {
    this.boxTimer -= deltaTime;
    if (this.boxTimer > 0f)
      return;
    TableSlot emptyTableSlot = this.FindEmptyTableSlot();
    if (emptyTableSlot == null)
      return;
    this.boxTimer = Singleton<ConfigManager>.Instance.BasicConfig.GetBoxSpacng;
    int level = Math.Max(1, this.GetConfig<GameConfig.BoxValueCfg>()[(int) this.MaxElementLevel].PaperBoxReward);
    Element element = new Element()
    {
      Level = level,
      state = Element.State.Boxing,
      sourceType = Element.SourceType.Normal
    };
    this.AddElementToQueue(element);
    Dorrimex.Analysis.AnalysisManager.Instance.Event("SnackOutput", "Type", "CustomerGift", "Level", element.Level, "DiamondUsed", 0);
  }

  /// <summary>
  /// Moves at most one queued element per frame, and only when a table slot is empty. An element
  /// whose level AddElementOnTable rejects is dequeued without being placed.
  /// </summary>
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

  /// <summary>
  /// Element timers advance only while the main window is open. Idle elements count up, boxed
  /// elements count down and open to Idle at zero or below, and selling elements are untouched.
  /// </summary>
  private void UpdateElement(float deltaTime)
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
            element.Timer += deltaTime;
            continue;
          case Element.State.Selling:
            continue;
          case Element.State.Boxing:
            element.Timer -= deltaTime;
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

  /// <summary>
  /// The run rate is scaled by 1 + buffFactor + speedFactor and by the charm rate. For example,
  /// buff 0.5, speedFactor 0.5 and charm 0 give 2, so a DefaultCustomerSpeed of 10 brings a
  /// customer every 5 seconds. Any overshoot past the threshold is discarded when the timer resets.
  /// </summary>
  private void UpdateCustomer(float deltaTime)
  {
    if (this.speedFactor <= 0f)
      return;
    float speed = 1f + this.buffFactor + this.speedFactor;
    float newTimer = this.timer + deltaTime * speed * (1f + this.GetCom<StoreComponent>().CurrentInfo.CharmRate);
    this.timer = newTimer;
    if (newTimer < Singleton<ConfigManager>.Instance.BasicConfig.DefaultCustomerSpeed)
      return;
    this.timer = 0.0f;
    this.Dispatch<GameEvent>(GameEvent.OnAddCustomer);
  }

  /// <summary>
  /// Must run after any change to which elements are selling. An element put on a shelf also stays
  /// in its table slot, and its Selling state is what counts here.
  /// </summary>
  public void UpdateCustomerSpeed()
  {
    this.speedFactor = this.GetSellingElements().Sum(a => a.Vo.GuestReflash);
  }

  /// <summary>
  /// Refreshes buffFactor on VIP changes, shop level-ups and any buff event.
  /// </summary>
  [ListenEventType(GameStateEvent.OnVipChange)]
  [ListenEventType(ShopEvent.OnShopLevelUp)]
  [ListenAllEvent(typeof (BuffEvent))]
  public void UpdateCustomTimeSpeed()
  {
    this.buffFactor = this.GetCom<BuffComponent>().GetValueByType(BuffType.SpeedMultiplied);
  }

  /// <summary>
  /// Earnings are the sum of the goods' sanckEarning scaled by the earnings buff. If any good is
  /// Advance quality, there is roughly a 20% chance (Random.value &gt;= 0.8) of doubling. For
  /// example, goods of 30 and 20 with a 0.5 buff give 75, or 150 on a crit. Totals of zero or less
  /// are ignored.
  /// </summary>
  public void CheckOut(Customer customer)
  {
    float earningsFactor = 1f + this.GetCom<BuffComponent>().GetValueByType(BuffType.EarningsMultiplied);
    double baseEarning = customer.goods.Sum(g => g.Vo.sanckEarning);
    int critMultiplier = 1;
    if (customer.goods.Any(g => g.quality == QualityType.Advance))
      critMultiplier = UnityEngine.Random.value >= 0.8f ? 2 : 1;
    double earn = baseEarning * earningsFactor * critMultiplier;
    if (earn <= 0.0)
      return;
    // The BigInteger total drops the fraction of earn, while the daily total and the money credit
    // keep the double.
    this.TotleEarning.Value = this.TotleEarning.Value + new BigInteger(earn);
    this.DailyEarning.Value = this.DailyEarning.Value + earn;
    this.GetModule<StateModel>().AddMoney(earn);
    this.Dispatch<GameStateEvent>(GameStateEvent.OnEarnMoney, earn, critMultiplier == 2);
  }

  /// <summary>
  /// Resets only the daily counter, so TotleEarning keeps accumulating.
  /// </summary>
  [ListenEventType(GameModel.Event.OnDayStart)]
  private void OnDayStart() => this.DailyEarning.Value = 0.0;

  /// <summary>
  /// Returns the first empty slot in list order.
  /// </summary>
  public TableSlot FindEmptyTableSlot()
  {
    foreach (TableSlot tableSlot in this.tableSlots)
    {
      if (tableSlot != null && tableSlot.element.Value == null)
        return tableSlot;
    }
    return null;
  }

  public Element AddElementToQueue(Element element)
  {
    this.queue.Enqueue(element);
    return element;
  }

  /// <summary>
  /// Silently ignores levels outside 1..ElemtValueCfg.Count and slots that are already occupied.
  /// </summary>
  public void AddElementOnTable(Element element, TableSlot slot)
  {
    if (element.Level < 1 || element.Level > this.GetConfig<GameConfig.ElemtValueCfg>().Count)
      return;
    if (slot.element.Value == null)
    {
      slot.element.Value = element;
      this.UpdateMaxLevelElement(element);
      this.UpdateCustomerSpeed();
      this.Dispatch<GameEvent>(GameEvent.OnAddElement);
    }
  }

  private void AddUnlockElement(Element ele)
  {
    if (this.unLockElements.Contains(ele.Level))
      return;
    this.unLockElements.Add(ele.Level);
  }

  /// <summary>
  /// Every element's level is recorded as unlocked, but Advance elements stop there. A new record
  /// level pays that level's SanckReward once, rechecks unlocks and sends notifications. A Normal
  /// element at the top Normal level also increments maxLvElementCount on every call.
  /// </summary>
  public void UpdateMaxLevelElement(Element ele)
  {
    this.AddUnlockElement(ele);
    if (ele.quality == QualityType.Advance)
      return;
    if (ele.Level > (int) this.MaxElementLevel)
    {
      this.MaxElementLevel.Value = ele.Level;
      this.GetModule<StateModel>().AddMoney(ele.Vo.SanckReward);
      this.GetCom<UnLockComponent>().CheckUnlock();
      this.Dispatch<GameEvent>(GameEvent.OnElementMaxLevelUpdate, this.MaxElementLevel.Value);
      if (this.GetCom<UnLockComponent>().IsUnlock(UnlockType.ShopLevelUp))
        this.Dispatch<LanterMes>(LanterMes.ShopCanLevelUP);
      this.Dispatch<LanterMes>(LanterMes.SnackLevelUp, ele.Level.ToString());
    }
    if (ele.quality != QualityType.Normal || !this.IsMaxLevel(ele))
      return;
    ++this.maxLvElementCount.Value;
  }

  /// <summary>
  /// Sets Idle even when the element is on no shelf. Only the shelf slot is cleared, and the
  /// element stays in its table slot.
  /// </summary>
  public void TakeOffElement(Element element)
  {
    element.state = Element.State.Idle;
    ShelfSlot slotByElement = this.FindShelfSlotByElement(element);
    if (slotByElement == null)
      return;
    slotByElement.element.Value = null;
    this.Dispatch<GameEvent>(GameEvent.OnShelfSlotUpdate, slotByElement);
    this.UpdateCustomerSpeed();
  }

  /// <summary>
  /// Compares against the highest config id of Normal entries for Normal elements. Any other
  /// quality is compared against the Advance maximum.
  /// </summary>
  public bool IsMaxLevel(Element e)
  {
    return e.quality == QualityType.Normal ? e.Level == this.GetConfig<GameConfig.ElemtValueCfg>().Where(a => a.QualityType == (int) QualityType.Normal).Max(a => a.id) : e.Level == this.GetConfig<GameConfig.ElemtValueCfg>().Where(a => a.QualityType == (int) QualityType.Advance).Max(a => a.id);
  }

  /// <summary>
  /// Merges only two distinct elements of equal level and quality. It is blocked at the quality's
  /// top level, or for Normal elements at the store's MaxSnackLv; isShowMsg false suppresses the
  /// message. On success the target survives with Level + 1, and the dragged element is removed
  /// from wherever it sits.
  /// </summary>
  private void MergeElement(Element dragItem, Element targetItem, bool isShowMsg = true)
  {
    if (dragItem == targetItem || dragItem.Level != targetItem.Level || dragItem.quality != targetItem.quality)
      return;
    if (this.IsMaxLevel(dragItem))
    {
      if (!isShowMsg)
        return;
      this.Dispatch<GameEvent>(GameEvent.GameMessage, MessageType.ElementMaxLevelLimit);
    }
    else if (dragItem.quality == QualityType.Normal && dragItem.Level >= this.GetCom<StoreComponent>().CurrentInfo.MaxSnackLv)
    {
      if (!isShowMsg)
        return;
      this.Dispatch<GameEvent>(GameEvent.GameMessage, MessageType.ShopLevelLimt);
    }
    else
    {
      if (dragItem.state == Element.State.Boxing)
        dragItem.state = Element.State.Idle;
      if (targetItem.state == Element.State.Boxing)
        targetItem.state = Element.State.Idle;
      // Experience comes from the target's pre-merge level, because Level is incremented
      // afterwards.
      if (targetItem.quality == QualityType.Normal)
        this.AddExp(targetItem.Vo.ExpGet);
      // If only the dragged element was selling, the target takes over its shelf slot so the shelf
      // stays filled. RemoveElement then no longer finds the dragged element on that shelf.
      if (dragItem.state == Element.State.Selling && targetItem.state != Element.State.Selling)
      {
        targetItem.state = Element.State.Selling;
        this.FindShelfSlotByElement(dragItem).element.Value = targetItem;
      }
      ++targetItem.Level;
      this.RemoveElement(dragItem);
      this.UpdateCustomerSpeed();
      this.UpdateMaxLevelElement(targetItem);
      this.Dispatch<GameEvent>(GameEvent.OnElementMerged, targetItem);
      Dorrimex.Analysis.AnalysisManager.Instance.Event("Merge", "Level", targetItem.Level);
    }
  }

  /// <summary>
  /// Advance-quality elements cannot be deleted, and only a message is raised for them.
  /// </summary>
  public void DeleteElement(Element e)
  {
    if (e.quality == QualityType.Advance)
    {
      this.Dispatch<GameEvent>(GameEvent.GameMessage, MessageType.CantDeleteSuperElement);
    }
    else
    {
      this.RemoveElement(e);
      this.Dispatch<GameEvent>(GameEvent.OnDeleteElement);
    }
  }

  /// <summary>
  /// Clears the element from its table slot and from any shelf slot, since a selling element
  /// occupies one of each. Only the shelf change dispatches an event.
  /// </summary>
  public void RemoveElement(Element element)
  {
    TableSlot tableSlot = this.FindTableSlotByElement(element);
    if (tableSlot != null)
      tableSlot.element.Value = null;
    ShelfSlot shelfSlot = this.FindShelfSlotByElement(element);
    if (shelfSlot == null)
      return;
    shelfSlot.element.Value = null;
    this.Dispatch<GameEvent>(GameEvent.OnShelfSlotUpdate, shelfSlot);
  }

  public ShelfSlot FindShelfSlotByElement(Element element)
  {
    foreach (Shelf shelf in this.shelfes)
    {
      foreach (ShelfSlot shelfSlot in shelf.shelfSlots)
      {
        if (shelfSlot.element.Value == element)
          return shelfSlot;
      }
    }
    return null;
  }

  public TableSlot FindTableSlotByElement(Element element)
  {
    foreach (TableSlot tableSlot in this.tableSlots)
    {
      if (tableSlot.element.Value == element)
        return tableSlot;
    }
    return null;
  }

  public Shelf FindShelfByShelfSlot(ShelfSlot shelfSlot)
  {
    foreach (Shelf shelf in this.shelfes)
    {
      foreach (ShelfSlot slot in shelf.shelfSlots)
      {
        if (slot == shelfSlot)
          return shelf;
      }
    }
    return null;
  }

  /// <summary>
  /// Advance elements need the AdvanceShelf buff; otherwise NoSuperShelfBuff is raised with the
  /// element and slot. The target must be an unlocked, empty slot on a shelf of matching quality.
  /// An element already on a shelf is taken off first, which resets it to Idle, so it can move
  /// between shelf slots. A boxed element is refused. The analytics event is sent only for levels
  /// up to 5.
  /// </summary>
  public void DropElementToShelf(Element element, ShelfSlot shelfSlot)
  {
    if (element.quality == QualityType.Advance && !this.GetCom<BuffComponent>().HasBuff(BuffType.AdvanceShelf))
    {
      this.Dispatch<GameEvent>(GameEvent.NoSuperShelfBuff, element, shelfSlot);
    }
    else
    {
      if (this.FindShelfByShelfSlot(shelfSlot).quality != element.quality || shelfSlot.isLock.Value || !(shelfSlot.element.Value == null))
        return;
      if (this.FindShelfSlotByElement(element) != null)
        this.TakeOffElement(element);
      if (element.state != Element.State.Idle)
        return;
      element.state = Element.State.Selling;
      shelfSlot.element.Value = element;
      this.UpdateCustomerSpeed();
      this.Dispatch<GameEvent>(GameEvent.OnShelfSlotUpdate, shelfSlot);
      if (element.Level > 5)
        return;
      Dorrimex.Analysis.AnalysisManager.Instance.Event("PutOnShelf", "Level", element.Level);
    }
  }

  /// <summary>
  /// Works only for elements already in a table slot. An empty target moves the element, an equal
  /// level attempts a merge (MergeElement still checks quality), and anything else swaps the two.
  /// </summary>
  public void DropElementToTableSlot(Element element, TableSlot tableSlot)
  {
    TableSlot currentSlot = this.FindTableSlotByElement(element);
    if (currentSlot == null || currentSlot == tableSlot)
      return;
    if (tableSlot.element.Value == null)
    {
      tableSlot.element.Value = element;
      currentSlot.element.Value = null;
    }
    else if (element.Level == tableSlot.element.Value.Level)
    {
      this.MergeElement(element, (Element) tableSlot.element);
    }
    else
    {
      currentSlot.element.Value = (Element) tableSlot.element;
      tableSlot.element.Value = element;
      this.Dispatch<GameEvent>(GameEvent.OnExchangeElement, currentSlot, tableSlot);
    }
  }

  /// <summary>
  /// No experience is gained at the last configured level, which has no row for Level + 1. Crossing
  /// the threshold raises the level by exactly one and carries the remainder. For example, 80 exp
  /// plus 50 against a threshold of 100 leaves 30 at the next level. Reaching the last level
  /// instead pins Exp at that level's threshold.
  /// </summary>
  private void AddExp(double value)
  {
    if (this.GetConfig<GameConfig.LevelValueCfg>()[(int) this.stateModel.Level + 1] == null)
      return;
    double exp = this.GetConfig<GameConfig.LevelValueCfg>()[(int) this.stateModel.Level].exp;
    double newExp = value + this.stateModel.Exp.Value;
    if (newExp >= exp)
    {
      this.stateModel.Level.Value++;
      this.GetCom<UnLockComponent>().CheckUnlock();
      Dorrimex.Analysis.AnalysisManager.Instance.Event("Level", "Level", this.stateModel.Level);
      if (this.GetConfig<GameConfig.LevelValueCfg>()[(int) this.stateModel.Level + 1] == null)
        this.stateModel.Exp.Value = this.GetConfig<GameConfig.LevelValueCfg>()[(int) this.stateModel.Level].exp;
      else
        this.stateModel.Exp.Value = newExp - exp;
    }
    else
      this.stateModel.Exp.Value = newExp;
  }

  public TableSlot GetTableSlotByPos(int pos)
  {
    foreach (TableSlot tableSlot in this.tableSlots)
    {
      if (tableSlot != null && tableSlot.pos == pos)
        return tableSlot;
    }
    return null;
  }

  /// <summary>
  /// Uses the first open slot on a shelf of the element's own quality, and does nothing when there
  /// is none.
  /// </summary>
  public void PutElementOnShelf(Element element)
  {
    ShelfSlot slot = this.FindEmptyShelfSlot(element.quality);
    if (slot == null)
      return;
    this.DropElementToShelf(element, slot);
  }

  public ShelfSlot FindEmptyShelfSlot(QualityType type = QualityType.Normal)
  {
    foreach (Shelf shelf in this.shelfes)
    {
      if (shelf.quality == type)
      {
        foreach (ShelfSlot shelfSlot in shelf.shelfSlots)
        {
          if (!shelfSlot.isLock.Value && shelfSlot.element.Value == null)
            return shelfSlot;
        }
      }
    }
    return null;
  }

  /// <summary>
  /// Counts only elements in table slots, including those that are also selling.
  /// </summary>
  public int GetElementCountByLevel(int level)
  {
    int count = 0;
    foreach (TableSlot tableSlot in this.tableSlots)
    {
      if (tableSlot.element.Value != null && tableSlot.element.Value.Level == level)
        ++count;
    }
    return count;
  }

  /// <summary>
  /// Returns elements in table-slot order. Selling elements are included because they stay in their
  /// table slot.
  /// </summary>
  public List<Element> GetTableElements()
  {
    List<Element> tableElements = new List<Element>();
    foreach (TableSlot tableSlot in this.tableSlots)
    {
      if ((Element) tableSlot.element != null)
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

  public double GetCurrentEarningPerSecond()
  {
    return this.GetEarningSpeed(this.GetSellingElements());
  }

  /// <summary>
  /// Per-second rate that mirrors UpdateCustomer: a customer every DefaultCustomerSpeed / speed
  /// seconds, each paying the summed earnings. For example, earnings 10 with no buffs, GuestReflash
  /// sum 1, charm 0 and DefaultCustomerSpeed 10 give speed 2, divisor 5 and a result of 2 per
  /// second.
  /// </summary>
  public double GetEarningSpeed(List<Element> elements)
  {
    double earning = elements.Sum(a => a.Vo.sanckEarning);
    float earningsFactor = 1f + this.GetCom<BuffComponent>().GetValueByType(BuffType.EarningsMultiplied);
    float buffSpeed = 1f + this.GetCom<BuffComponent>().GetValueByType(BuffType.SpeedMultiplied);
    float speed = buffSpeed + elements.Sum(a => a.Vo.GuestReflash);
    float charmedSpeed = speed * (1f + this.GetCom<StoreComponent>().CurrentInfo.CharmRate);
    float divisor = Singleton<ConfigManager>.Instance.BasicConfig.DefaultCustomerSpeed / charmedSpeed;
    return earning * earningsFactor / divisor;
  }

  /// <summary>
  /// Estimates offline income as if the highest-level table elements filled every unlocked shelf
  /// slot, on shelves of any quality. For example, 3 unlocked slots and levels 7, 5, 5, 2 use 7, 5,
  /// 5. VIP adds 20% before the OfflineRevenue factor.
  /// </summary>
  public double GetOffLineEarningSpeed()
  {
    int unlockedSlotCount = 0;
    foreach (Shelf shelf in this.shelfes)
      unlockedSlotCount += shelf.shelfSlots.Count(s => !s.isLock.Value);
    List<Element> tableElements = this.GetTableElements();
    tableElements.Sort((a, b) => b.Level.CompareTo(a.Level));
    List<Element> topElements = new List<Element>();
    for (int index = 0; index < tableElements.Count && index < unlockedSlotCount; ++index)
      topElements.Add(tableElements[index]);
    double earningSpeed = this.GetEarningSpeed(topElements);
    if ((bool) this.GetModule<StateModel>().Vip)
      earningSpeed *= 1.2f;
    return earningSpeed * Singleton<ConfigManager>.Instance.BasicConfig.OfflineRevenue;
  }

  /// <summary>
  /// Sorting by level and then slot position puts equal levels next to each other. The first
  /// adjacent equal pair is therefore the lowest mergeable level, with the lower position first.
  /// Quality is not compared here, since MergeElement rejects mismatches. Returns null for an empty
  /// table or when no pair is found.
  /// </summary>
  public Element[] FindCanMergeElement()
  {
    List<Element> tableElements = this.GetTableElements();
    if (tableElements.Count == 0)
      return null;
    tableElements.Sort((a, b) =>
    {
      int order = a.Level.CompareTo(b.Level);
      if (order == 0)
      {
        int pos1 = this.FindTableSlotByElement(a).pos;
        int pos2 = this.FindTableSlotByElement(b).pos;
        order = pos1.CompareTo(pos2);
      }
      return order;
    });
    Element previous = tableElements[0];
    for (int index = 1; index < tableElements.Count; ++index)
    {
      Element current = tableElements[index];
      if (previous.Level == current.Level && this.IsLevelValid(current.Level))
        return new Element[2]{ previous, current };
      previous = current;
    }
    return null;
  }

  public bool IsLevelValid(int level)
  {
    // Excludes the last config level, Count, so pairs already at the top level are never offered.
    return level > 0 && level < this.GetConfig<GameConfig.ElemtValueCfg>().Count;
  }

  [ListenEventType(InputEvent.AutoMerge)]
  public void AutoMerge()
  {
    Element[] canMergeElement = this.FindCanMergeElement();
    if (canMergeElement == null)
      return;
    this.MergeElement(canMergeElement[1], canMergeElement[0], false);
    Dorrimex.Analysis.AnalysisManager.Instance.Event("AutoMerge", "Level", canMergeElement[0].Level);
  }
}
