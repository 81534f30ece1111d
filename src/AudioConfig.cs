/*
 * Asset that maps each AudioManager BGM and Clip value to a string name through two serializable
 * dictionaries edited in the inspector.
 */
using System;
using UnityEngine;
using RotaryHeart.Lib.SerializableDictionary;
using Dorrimex;

[CreateAssetMenu(fileName = "AudioConfig.asset", menuName = "ScriptConfig/AudioConfig")]
public class AudioConfig : BaseScriptConfig<AudioConfig>
{
    public BGMNames bgmNames;
    public ClipNames clipNames;
    [Serializable]
    public class ClipNames : SerializableDictionaryBase<AudioManager.Clip, string> { }
    [Serializable]
    public class BGMNames : SerializableDictionaryBase<AudioManager.BGM, string> { }

}
