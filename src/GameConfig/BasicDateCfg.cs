/*
 * Wraps a serialized list of BasicDate rows, each a flat record of numeric values plus an id, and
 * returns that list through GetList for the Config<BasicDate> base. BasicDate has no logic of its
 * own: every value sits in a protected serialized field and is read through a virtual getter with
 * no setter. Other code can therefore read a loaded row but not change it, while a subclass could
 * override a getter to return something else.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameConfig
{
    [Serializable]
    public class BasicDateCfg : Config<BasicDate>
    {
        [SerializeField]
        private List<BasicDate> configs = new List<BasicDate>();

        /// <summary>
        /// Hands back the same List instance that Unity fills, not a copy; edits through the
        /// returned IList alter the config in place.
        /// </summary>
        public override IList GetList()
        {
            return configs;
        }
    }


    /// <summary>
    /// Unity matches these fields to stored data by name, so renaming one, including spellings such
    /// as m_GetBoxSpacng or m_SaleElemt, drops its saved value unless the old name is mapped with
    /// FormerlySerializedAs.
    /// </summary>
    [Serializable]
    public class BasicDate : IConfig
    {
        /// <summary>
        /// None of these fields has an initializer, so a value absent from the serialized data
        /// reads as zero.
        /// </summary>
        [SerializeField]
        protected int m_id;

        [SerializeField]
        protected int m_InitialGold;

        [SerializeField]
        protected int m_InitialDiamonds;

        [SerializeField]
        protected int m_DefaultField;

        [SerializeField]
        protected int m_DefaultShelf;

        [SerializeField]
        protected int m_InterstitialAdInterval;

        [SerializeField]
        protected int m_BoxOpenTime;

        [SerializeField]
        protected int m_GetBoxSpacng;

        [SerializeField]
        protected float m_SaleElemt;

        [SerializeField]
        protected float m_increase1;

        [SerializeField]
        protected float m_increase2;

        [SerializeField]
        protected float m_Crit;

        [SerializeField]
        protected int m_CritDiamondPrice;

        [SerializeField]
        protected float m_OfflineRevenue;

        [SerializeField]
        protected float m_charmMax;

        /// <summary>
        /// m_EarningMax is the only 64-bit field; the other numeric values are int or float, so
        /// values beyond those types' ranges cannot be stored in them.
        /// </summary>
        [SerializeField]
        protected long m_EarningMax;

        [SerializeField]
        protected int m_SkipPrice;

        [SerializeField]
        protected int m_SkipLimit;

        [SerializeField]
        protected float m_EffectiveCharm;

        [SerializeField]
        protected float m_DefaultCustomerSpeed;

        [SerializeField]
        protected float m_CustomerFast;

        [SerializeField]
        protected float m_StoreVideoSpacing;

        [SerializeField]
        protected float m_LevelUpSpacing;

        [SerializeField]
        protected int m_CharmPrice;

        [SerializeField]
        protected float m_OfflineMax;

        [SerializeField]
        protected int m_MemberReward;

        [SerializeField]
        protected float m_GameCustomerTime;

        [SerializeField]
        protected float m_LinkGameDuration;

        [SerializeField]
        protected int m_LinkGameRewardTimes;

        [SerializeField]
        protected int m_SecondPreDay;

        /// <summary>
        /// Getters return their backing field unchanged, with no clamping or conversion, so a zero
        /// or negative value in the data reaches callers as is.
        /// </summary>
        public virtual int id
        { get { return m_id; } }
        public virtual int InitialGold
        { get { return m_InitialGold; } }
        public virtual int InitialDiamonds
        { get { return m_InitialDiamonds; } }
        public virtual int DefaultField
        { get { return m_DefaultField; } }
        public virtual int DefaultShelf
        { get { return m_DefaultShelf; } }
        public virtual int InterstitialAdInterval
        { get { return m_InterstitialAdInterval; } }
        public virtual int BoxOpenTime
        { get { return m_BoxOpenTime; } }
        public virtual int GetBoxSpacng
        { get { return m_GetBoxSpacng; } }
        public virtual float SaleElemt
        { get { return m_SaleElemt; } }
        public virtual float increase1
        { get { return m_increase1; } }
        public virtual float increase2
        { get { return m_increase2; } }
        public virtual float Crit
        { get { return m_Crit; } }
        public virtual int CritDiamondPrice
        { get { return m_CritDiamondPrice; } }
        public virtual float OfflineRevenue
        { get { return m_OfflineRevenue; } }
        public virtual float charmMax
        { get { return m_charmMax; } }
        public virtual long EarningMax
        { get { return m_EarningMax; } }
        public virtual int SkipPrice
        { get { return m_SkipPrice; } }
        public virtual int SkipLimit
        { get { return m_SkipLimit; } }
        public virtual float EffectiveCharm
        { get { return m_EffectiveCharm; } }
        public virtual float DefaultCustomerSpeed
        { get { return m_DefaultCustomerSpeed; } }
        public virtual float CustomerFast
        { get { return m_CustomerFast; } }
        public virtual float StoreVideoSpacing
        { get { return m_StoreVideoSpacing; } }
        public virtual float LevelUpSpacing
        { get { return m_LevelUpSpacing; } }
        public virtual int CharmPrice
        { get { return m_CharmPrice; } }
        public virtual float OfflineMax
        { get { return m_OfflineMax; } }
        public virtual int MemberReward
        { get { return m_MemberReward; } }
        public virtual float GameCustomerTime
        { get { return m_GameCustomerTime; } }
        public virtual float LinkGameDuration
        { get { return m_LinkGameDuration; } }
        public virtual int LinkGameRewardTimes
        { get { return m_LinkGameRewardTimes; } }
        public virtual int SecondPreDay
        { get { return m_SecondPreDay; } }

    }
}
