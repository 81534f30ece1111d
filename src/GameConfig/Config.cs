/*
 * Gives id-keyed lookup over the rows that a subclass returns from GetList. Init reads that list,
 * and if the first row's type has subtypes, it replaces each row with a new instance of the first
 * subtype after calling OverrideValue from the row onto it. Rows are stored both in a dictionary
 * by id and in a list kept in source order. Lookups, Count and enumeration read what Init fills,
 * so Init runs first. Config<T> casts the same results to the row type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace GameConfig
{
    public abstract class Config<T> : Config, IEnumerable<T> where T : IConfig
    {

        public new T this[int id] { get { return (T)base[id]; } }

        public new IEnumerator<T> GetEnumerator()
        {
            IEnumerator enumerator = base.GetEnumerator();
            while (enumerator.MoveNext())
            {
                yield return (T)enumerator.Current;
            }
        }

        public T Find(Func<T, bool> func)
        {
            foreach (var item in this)
            {
                if (func(item))
                {
                    return item;
                }
            }
            // With no match the result is default(T), which is null for class rows.
            return default(T);
        }
    }

    public abstract class Config : ScriptableObject, IEnumerable
    {
        protected Dictionary<int, IConfig> Dic;
        protected List<IConfig> datas;

        public abstract IList GetList();

        public void Init()
        {
            var table = GetList();

            Dic = new Dictionary<int, IConfig>();
            datas = new List<IConfig>();
            if (table == null || table.Count == 0) return;

            // The first row's type alone picks the subtype used for every row.
            var type = table[0].GetType();

            var subTypes = type.GetSubTypes();
            Debug.Log($"Init config --->{type.Name}");

            foreach (var row in table)
            {
                var data = row as IConfig;
                if(subTypes.Count >0)
                {
                    var newConfig = Activator.CreateInstance(subTypes[0]) as IConfig;
                    data.OverrideValue(newConfig, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    data = newConfig;

                }   
                // Dictionary.Add throws on a repeated id, so ids must be unique across the table.
                Dic.Add(data.id, data);
                datas.Add(data);
            }
            if (subTypes.Count > 0) Debug.Log($"overrid config --->{ subTypes[0].Name}");

        }
        public IEnumerator GetEnumerator()
        {
            return datas.GetEnumerator();
        }

        public int Count { get { return datas.Count; } }

        public IConfig this[int id]
        {
            get
            {
                // An unknown id gives null instead of throwing.
                return Dic.ContainsKey(id) ? Dic[id] : null;
            }
        }
    }
}
