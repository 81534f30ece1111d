/*
 * SanckName returns the translation of name_keys, or the stored name when null.
 */
using UnityEngine;

namespace GameConfig
{
public class ElementValueEx : ElemtValue
{
	/// 零食名
	public override string SanckName { 
		get {return TextConfig.GetTranslation(this.name_keys) ?? base.SanckName; }
	}
}
}
