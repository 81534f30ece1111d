/*
 * Holds BoxValue rows, each an id and three int values, in a serialized list that GetList returns
 * to the Config<BoxValue> base; values are read-only through virtual getters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameConfig
{
    [Serializable]
    public class BoxValueCfg : Config<BoxValue>
    {
        [SerializeField]
        private List<BoxValue> configs = new List<BoxValue>();

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public override IList GetList()
        {
            return configs;
        }
    }


    /// <summary>
    /// All four fields are int with no initializers, so missing data reads as 0.
    /// </summary>
    [Serializable]
    public class BoxValue : IConfig
    {
        [SerializeField]
        protected int m_id;

        [SerializeField]
        protected int m_PaperBoxReward;

        [SerializeField]
        protected int m_GoldBoxReward;

        [SerializeField]
        protected int m_QuickBuy;

        public virtual int id
        { get { return m_id; } }
        public virtual int PaperBoxReward
        { get { return m_PaperBoxReward; } }
        public virtual int GoldBoxReward
        { get { return m_GoldBoxReward; } }
        public virtual int QuickBuy
        { get { return m_QuickBuy; } }

    }
}
