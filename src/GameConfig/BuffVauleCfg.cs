/*
 * Holds the BuffVaule table as a serialized list returned by GetList for the Config<BuffVaule>
 * base; each row pairs an id, a name and a kind with a float Vaule, two int time values, an int
 * price and a key string, all read-only through virtual getters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameConfig
{
    [Serializable]
    public class BuffVauleCfg : Config<BuffVaule>
    {
        [SerializeField]
        private List<BuffVaule> configs = new List<BuffVaule>();

        /// <summary>
        /// The same List instance is returned, so edits through the IList change the stored rows.
        /// </summary>
        public override IList GetList()
        {
            return configs;
        }
    }


    [Serializable]
    public class BuffVaule : IConfig
    {
        [SerializeField]
        protected int m_id;

        [SerializeField]
        protected string m_BuffName;

        [SerializeField]
        protected int m_BuffKind;

        /// <summary>
        /// The field keeps its spelling m_Vaule; renaming it stops Unity from loading existing data
        /// into it.
        /// </summary>
        [SerializeField]
        protected float m_Vaule;

        [SerializeField]
        protected int m_BuffTime;

        [SerializeField]
        protected int m_BuffMaxTime;

        [SerializeField]
        protected int m_BuffPrice;

        [SerializeField]
        protected string m_name_keys;

        public virtual int id
        { get { return m_id; } }
        public virtual string BuffName
        { get { return m_BuffName; } }
        public virtual int BuffKind
        { get { return m_BuffKind; } }
        public virtual float Vaule
        { get { return m_Vaule; } }
        public virtual int BuffTime
        { get { return m_BuffTime; } }
        public virtual int BuffMaxTime
        { get { return m_BuffMaxTime; } }
        public virtual int BuffPrice
        { get { return m_BuffPrice; } }
        public virtual string name_keys
        { get { return m_name_keys; } }

    }
}
