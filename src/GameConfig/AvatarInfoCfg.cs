/*
 * Stores avatar table rows as a Unity-serialized list of AvatarInfo records and exposes that list,
 * untyped, through the GetList override of Config<AvatarInfo>. Each AvatarInfo keeps its values in
 * protected serialized fields and offers them only through read-only virtual getters, so callers
 * cannot change a loaded row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameConfig
{
    [Serializable]
    public class AvatarInfoCfg : Config<AvatarInfo>
    {
        [SerializeField]
        private List<AvatarInfo> configs = new List<AvatarInfo>();

        /// <summary>
        /// Returns the live serialized list rather than a copy, so anything added or removed
        /// through the IList changes this config's data.
        /// </summary>
        public override IList GetList()
        {
            return configs;
        }
    }


    /// <summary>
    /// Unity matches these fields to stored data by name, so renaming any m_ field stops its saved
    /// value from loading.
    /// </summary>
    [Serializable]
    public class AvatarInfo : IConfig
    {
        [SerializeField]
        protected int m_id;

        [SerializeField]
        protected int m_Type;

        [SerializeField]
        protected string m_Name;

        [SerializeField]
        protected int m_State;

        [SerializeField]
        protected int m_BuyType;

        [SerializeField]
        protected double m_Price;

        [SerializeField]
        protected string m_Icon;

        [SerializeField]
        protected string m_Model;

        [SerializeField]
        protected string m_name_Keys;

        [SerializeField]
        protected string m_unlock_Keys;

        public virtual int id
        { get { return m_id; } }
        public virtual int Type
        { get { return m_Type; } }
        public virtual string Name
        { get { return m_Name; } }
        public virtual int State
        { get { return m_State; } }
        public virtual int BuyType
        { get { return m_BuyType; } }
        public virtual double Price
        { get { return m_Price; } }
        public virtual string Icon
        { get { return m_Icon; } }
        public virtual string Model
        { get { return m_Model; } }
        public virtual string name_Keys
        { get { return m_name_Keys; } }
        public virtual string unlock_Keys
        { get { return m_unlock_Keys; } }

    }
}
