/*
 * BuffName returns the translation of name_keys, or the base name when null.
 */
using UnityEngine;

namespace GameConfig
{
public class BuffInfoEx : BuffVaule
{
	public override string BuffName{ 
		get {return TextConfig.GetTranslation(this.name_keys) ?? base.BuffName; }
}

}
}
