/*
 * Holds the queue of ticker messages that LanternView scrolls, as a lazily created singleton.
 * AddData drops a duplicate (same event and same info strings) and a ShopCanLevelUP message the
 * store cannot act on; HandleData then refreshes rival earnings text and either appends the
 * message or moves a priority one ahead of ordinary ones. The view shows element 0 and removes it
 * with ClearData once it has scrolled past, so the components the checks read must be set on the
 * instance before messages arrive.
 */
using GameConfig;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class LanterData
{
    static private LanterData Instance;
    public List<LanterMessage> LanterMessage = new List<LanterMessage>();

    [Inject]
    public StoreComponent StoreComponent { get; set; }
    [Inject]
    public ShopComponent ShopComponent { get; set; }
    [Inject]
    public CompetitorComponent CompetitorComponent { get; set; }
    [Inject]
    public UnLockComponent UnLockComponent { get; set; }


    /// <summary>
    /// Created on first access and then shared; nothing here resets it.
    /// </summary>
    static public LanterData instance
    {
        get
        {
            if (Instance == null)
            {
                Instance = new LanterData();
            }
            return Instance;
        }
    }
    /// <summary>
    /// LanterMessage is filled field by field without new, which the language allows only for a
    /// struct, so each message is a value copy; only its info array is shared by reference.
    /// </summary>
    public void AddData(LanterEvent LanterEvent, bool IsCycle, bool IsPriority, Color Color,params string[] info)
    {
        LanterMessage lanterMessage;
        lanterMessage.lanterEvent = LanterEvent;
        lanterMessage.isCycle = IsCycle;
        lanterMessage.isPriority = IsPriority;
        lanterMessage.color = Color;
        lanterMessage.info = info;

        this.AddData(lanterMessage);
    }
    public void AddData(LanterMessage lanterMessage)
    {
        if (this.CheckSameData(lanterMessage) && this.CheckLevelData(lanterMessage))
        {
            this.HandleData(lanterMessage);
        }
    }
    public void HandleData(LanterMessage lanterMessage)
    {
        lanterMessage = this.RivalIncomeMessage(lanterMessage);
        if (this.IsPriority(lanterMessage))
        {
            this.PriorityMessage(lanterMessage);
        }
        else
        {
            this.LanterMessage.Add(lanterMessage);
        }

    }
    /// <summary>
    /// Index 0 is the message on screen, so the scan starts at 1 and the new message goes before
    /// the first ordinary one. Example: with queue [A, P1, B] where only P1 is priority, B at the
    /// end is ordinary, the loop skips P1 at 1 and inserts at 2, giving [A, P1, P2, B]. Whenever
    /// this branch runs the last element is ordinary, so the loop always finds a slot.
    /// </summary>
    public void PriorityMessage(LanterMessage lantermessage)
    {
        //队列最多一条数据时直接添加
        if (this.LanterMessage.Count <= 1)
        {
            this.LanterMessage.Add(lantermessage);
            return;
        }
        //全局有数据并且最后一个消息是全局
        if (this.IsPriority(this.LanterMessage[this.LanterMessage.Count - 1]))
        {
            this.LanterMessage.Add(lantermessage);


        }
        else
        {
            //需要插入消息的情况
            for (int i = 1; i < this.LanterMessage.Count; i++)
            {
                if (!this.IsPriority(this.LanterMessage[i]))
                {
                    this.LanterMessage.Insert(i,lantermessage);
                    return;
                }
            }
        }

    }
    public void ClearAllData()
    {
        this.LanterMessage.Clear();
    }
    public void ClearData(LanterMessage lantermessage)
    {
        this.LanterMessage.Remove(lantermessage);
    }
    //相同类型且相同内容的话就返回false
    public bool CheckSameData(LanterMessage lantermessage)
    {
        for (int i = 0; i < this.LanterMessage.Count; i++)
        {
            if (this.LanterMessage[i].lanterEvent == lantermessage.lanterEvent)
            {
                if(this.LanterMessage[i].info.SequenceEqual(lantermessage.info))
                {
                    return false;
                }
            }
        }
        

        return true;
    }
    public bool CheckLevelData(LanterMessage lantermessage)
    {
        // A ShopCanLevelUP message passes only while the store can level up and is not already
        // upgrading; every other event passes.
        if (lantermessage.lanterEvent == LanterEvent.ShopCanLevelUP)
        {
            if (this.StoreComponent.CanLevelUp && !this.StoreComponent.IsUpgrading)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return true;

    }
    public LanterMessage RivalIncomeMessage(LanterMessage lantermessage)
    {
        if (lantermessage.lanterEvent == LanterEvent.RivalIncome )
        {
            if (this.ShopComponent != null)
            {
                lantermessage.info[0] = this.CompetitorComponent.GetCurCompetitor().TotleEarning.NumberToString(false);
            }
        }

        return lantermessage;
    }
    public bool IsPriority(LanterMessage lantermessage )
    {
        if(lantermessage.isPriority)
        {
            return true;
        }

        return false;
    }
    public bool IsCycle(LanterMessage lantermessage)
    {
        if (lantermessage.isCycle)
        {
            return true;
        }

        return false;
    }
    public void RefreshData()
    {
        this.ClearAllData();
        if (this.UnLockComponent.IsUnlock(UnlockType.ShopLevelUp))
        {
            instance.AddData(LanterEvent.ShopCanLevelUP, true, false, Color.red, "");
        }
        instance.AddData(LanterEvent.RivalIncome, true, false, Color.green,
            this.CompetitorComponent.GetCurCompetitor().TotleEarning.NumberToString(false)
            );

    }
    

}
