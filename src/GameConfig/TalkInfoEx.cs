/*
 * Text and Name return TextConfig translations of their keys, or the stored values when null.
 */
using UnityEngine;

namespace GameConfig
{
public class TalkInfoEx : TalkInfo
{
	 public override string Text{ 
		get {return TextConfig.GetTranslation(this.text_Keys) ?? base.Text;
		}
	}

	/// <summary>
	/// 顾客名字
	/// </summary>
	public override string Name{
		get {return TextConfig.GetTranslation(this.name_Keys) ?? base.Name;
		}
	}
}
}
