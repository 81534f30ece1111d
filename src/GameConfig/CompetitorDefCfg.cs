/*
 * Keeps CompetitorDef rows in a serialized list and returns that same list through GetList for the
 * Config base.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameConfig
{
    [Serializable]
    public class CompetitorDefCfg : Config<CompetitorDef>
    {
        [SerializeField]
        private List<CompetitorDef> configs = new List<CompetitorDef>();

        public override IList GetList()
        {
            return configs;
        }
    }
}
