/*
 * Keeps the Boosts table as a serialized list returned through GetList for Config<Boosts>; each
 * Boosts row stores an id, a float hour value, an int diamond value and four strings, all read
 * through get-only virtual properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameConfig
{
    [Serializable]
    public class BoostsCfg : Config<Boosts>
    {
        [SerializeField]
        private List<Boosts> configs = new List<Boosts>();

        /// <summary>
        /// Returns the stored list itself, so changes through the IList affect this config.
        /// </summary>
        public override IList GetList()
        {
            return configs;
        }
    }


    [Serializable]
    public class Boosts : IConfig
    {
        [SerializeField]
        protected int m_id;

        [SerializeField]
        protected float m_hour;

        [SerializeField]
        protected int m_diamond;

        [SerializeField]
        protected string m_name;

        [SerializeField]
        protected string m_des;

        /// <summary>
        /// The plain name and des strings and their _key counterparts are separate serialized
        /// fields; nothing here derives one from the other.
        /// </summary>
        [SerializeField]
        protected string m_name_key;

        [SerializeField]
        protected string m_des_key;

        public virtual int id
        { get { return m_id; } }
        public virtual float hour
        { get { return m_hour; } }
        public virtual int diamond
        { get { return m_diamond; } }
        public virtual string name
        { get { return m_name; } }
        public virtual string des
        { get { return m_des; } }
        public virtual string name_key
        { get { return m_name_key; } }
        public virtual string des_key
        { get { return m_des_key; } }

    }
}
