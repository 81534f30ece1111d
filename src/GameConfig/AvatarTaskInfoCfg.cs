/*
 * Holds the avatar task table as a serialized list of AvatarTaskInfo rows, returned through
 * GetList for the Config<AvatarTaskInfo> base; each row exposes its serialized fields through
 * read-only virtual getters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameConfig
{
    [Serializable]
    public class AvatarTaskInfoCfg : Config<AvatarTaskInfo>
    {
        [SerializeField]
        private List<AvatarTaskInfo> configs = new List<AvatarTaskInfo>();

        /// <summary>
        /// The list object itself is returned, so changes made through the IList reach the stored
        /// rows.
        /// </summary>
        public override IList GetList()
        {
            return configs;
        }
    }


    [Serializable]
    public class AvatarTaskInfo : IConfig
    {
        [SerializeField]
        protected int m_id;

        [SerializeField]
        protected int m_Type;

        [SerializeField]
        protected int m_Count;

        [SerializeField]
        protected int m_RewardType;

        /// <summary>
        /// m_Num is the only double field in the row; the other numeric fields are int.
        /// </summary>
        [SerializeField]
        protected double m_Num;

        [SerializeField]
        protected string m_Des;

        [SerializeField]
        protected string m_Des_keys;

        public virtual int id
        { get { return m_id; } }
        public virtual int Type
        { get { return m_Type; } }
        public virtual int Count
        { get { return m_Count; } }
        public virtual int RewardType
        { get { return m_RewardType; } }
        public virtual double Num
        { get { return m_Num; } }
        public virtual string Des
        { get { return m_Des; } }
        public virtual string Des_keys
        { get { return m_Des_keys; } }

    }
}
