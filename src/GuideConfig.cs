/*
 * Asset holding the guide view prefab and a serializable map from each GuideStep to its
 * GuideTrigger.
 */
using System;
using UnityEngine;
using RotaryHeart.Lib.SerializableDictionary;
using Dorrimex;

public class GuideConfig : BaseScriptConfig<GuideConfig>
{
    public GameObject guideView;
    public Triggers triggers;

    [Serializable]
    public class Triggers : SerializableDictionaryBase<GuideStep, GuideTrigger> { }
}
