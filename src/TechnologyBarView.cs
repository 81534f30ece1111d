/*
 * Builds the technology list for the scroll view from the whole config in three passes over every
 * technology type. The first pass adds each type's next level (current plus one). The second adds
 * each type's reached levels from highest to lowest. The third adds each type's later levels in
 * config order. The list is rebuilt on enable and whenever a current level changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorrimex.Event;
using Dorrimex.Extension;
using GameConfig;

public class TechnologyBarView : GameBehaviour
{
    public ScrollLoop scrollLoop;

    public UnityEngine.GameObject itemPrefab;
    [Inject]
    private TechnologyComponent TechnologyComponent { get; set; }

    protected override void OnEnable()
    {
        base.OnEnable();
        UpdateView();
    }

    [ListenEventType(TechnologyEvent.OnCurLevelUpdate)]
    private void UpdateView()
    {
        TechnologyValueCfg cfg = GetConfig<TechnologyValueCfg>();
        var result = new List<TechnologyValue>();
        foreach (var type in Enum.GetValues(typeof(TechnologyType)))
        {
            // Find returns null once a type is at its last configured level, so that type adds
            // nothing here.
            var value = cfg.Find(a => a.Level == TechnologyComponent.curLevels[(TechnologyType)type] + 1
            && a.BuffName1 == (int)type);

            if (value != null)
            {
                result.Add(value);
            }
        }

        foreach(var type in Enum.GetValues(typeof(TechnologyType)))
        {
            // For a current level of 2, this pass takes levels 1 and 2 ordered 2 then 1. Level 3
            // was added in the first pass, and levels 4 and up come in the last.
            var reachedLevels = cfg.Where(a => a.Level < TechnologyComponent.curLevels[(TechnologyType)type] + 1
             && a.BuffName1 == (int)type).ToList();
            reachedLevels.Sort((v1,v2) => v2.Level.CompareTo(v1.Level));
            result.AddRange(reachedLevels);
        }

        foreach (var type in Enum.GetValues(typeof(TechnologyType)))
        {
            var laterLevels = cfg.Where(a => a.Level > TechnologyComponent.curLevels[(TechnologyType)type] + 1
             && a.BuffName1 == (int)type);

            result.AddRange(laterLevels);
        }

        scrollLoop.InitChilds(result.Count, itemPrefab, (i, cell) =>
        {
            var itemLoop = cell.GetComponent<TechnologyBarItem>();
            itemLoop.SetData(result[i]);
        });
    }
}
