using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using DG.Tweening;


#if UNITY_EDITOR

using UnityEditor;

#endif

public class ShelfItemView : GameBehaviour, IPointerClickHandler
{
    public GameObject board;
    public GameObject obstacle;
    public GameObject spr_super;
    public TextMeshPro unlockLab;

    public int Pos { get; private set; }
    [HideInInspector]
    public ShelfSlotItem[] slotItems;

    [Inject]
    ShopComponent ShopComponent { get; set; }
    [Inject]
    StateModel stateModel { get; set; }
    [Inject]
    BuffComponent BuffComponent { get; set; }

    protected override void Awake()
    {
        base.Awake();
        this.slotItems = this.GetComponentsInChildren<ShelfSlotItem>();
        foreach (var slot in this.slotItems)
        {
            slot.onDrop = (elementView) =>
             {
                this.ShopComponent.DropElementToShelf(elementView.element, slot.shelfSlot);
             };
        }

        ShopComponent.shelfes.OnAddItem += Shelfes_OnAddItem;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        ShopComponent.shelfes.OnAddItem -= Shelfes_OnAddItem;
    }

    private void Shelfes_OnAddItem(Shelf addedShelf)
    {
        if (addedShelf.pos == Pos)
        {
            UpdateView();
        }
    }

    protected override void Start()
    {
        base.Start();
        Pos = transform.parent.GetComponent<AvatarItem>().id;
        UpdateView();
    }

    void UpdateUnlockLv()
    {
        int unlockedCount = 0;
        foreach(var shelf in this.ShopComponent.shelfes)
        {
            foreach(var slot in shelf.shelfSlots)
            {
                if (!slot.isLock)
                {
                    ++unlockedCount;
                }
            }
        }
        int needCount = (Pos + 1) * 2-1;
        var nextLevel = (int)stateModel.Level + 1;
        for (int i = nextLevel; i <= this.GetConfig<GameConfig.LevelValueCfg>().Count; ++i)
        {
            var value = this.GetConfig<GameConfig.LevelValueCfg>()[i];
            if(value.ShelfField > 0)
            {
                unlockedCount += value.ShelfField;
                if(unlockedCount >= needCount)
                {
                    this.unlockLab.text = BaseScriptConfig<TextConfig>.Instance.GetLevelString(i);
                    break;
                }
            }
        }
        if(unlockedCount < needCount)
        {
            this.unlockLab.text = "V.I.P";
        }
    }

    Shelf shelf;
    [ListenAllEvent(typeof(BuffEvent))]
    public void UpdateView()
    {
        this.shelf = this.ShopComponent.GetShelfByPos(Pos);
        var isLock = shelf == null || (shelf.quality == QualityType.Advance && !this.BuffComponent.HasBuff(BuffType.AdvanceShelf));
        board.gameObject.SetActive(!isLock);
        obstacle.gameObject.SetActive(isLock);
        if(isLock)
        {
            if(shelf!=null && shelf.quality == QualityType.Advance)
            {
                obstacle.GetComponent<SpriteRenderer>().sprite = this.LoadAsset<Sprite>("Sprites/Scene/obstacle_vip");
                this.obstacle.GetComponentInChildren<TextMeshPro>().enabled = false;
            }
            else
            {
                obstacle.GetComponent<SpriteRenderer>().sprite = this.LoadAsset<Sprite>("Sprites/Scene/obstacle");
                this.obstacle.GetComponentInChildren<TextMeshPro>().enabled = true;
                UpdateUnlockLv();
            }
            for (int i = 0; i < slotItems.Length; i++)
            {
                var slotItem = slotItems[i];
                slotItem.Reset();
            }
        }else{
            if (spr_super)
            {
                spr_super.SetActive(shelf.quality == QualityType.Advance);
            }
            for (int i = 0;i<slotItems.Length && i < shelf.shelfSlots.Count; i++)
            {
                
                var shelfSlot = shelf.shelfSlots[i];
                var slotItem = slotItems[i];
                slotItem.SetData(shelfSlot);
            }
        }
        UpdateEffect();
    }

    GameObject effect;
    [ListenEventType(BuffEvent.OnAddBuff)]
    [ListenEventType(BuffEvent.OnRemoveBuff)]
    void UpdateEffect()
    {
        if(shelf != null && shelf.quality == QualityType.Advance)
        {
            if (this.BuffComponent.HasBuff(BuffType.AdvanceShelf))
            {
                if(effect == null)
                {
                    effect = BaseScriptConfig<EffectConfig>.Instance.PlayEffect(EffectConfig.EffectAsset.SuperShelf, transform);
                }
                effect.SetActive(true);
                effect.transform.localPosition = new Vector3(0, 1.25f, 0);
            }
            else if(effect)
            {
                effect.SetActive(false);
            }
        }
    }



    public void OnPointerClick(PointerEventData eventData)
    {
        if(shelf != null && shelf.quality == QualityType.Advance)
        {
            this.Dispatch(GameEvent.GameMessage, MessageType.NeedSuperSnack);
        }
    }
}
