/*
 * des and name return TextConfig translations of des_key and name_key, or base values when null.
 */
using UnityEngine;

namespace GameConfig
{
public class BoostsEx : Boosts
{
	/// <summary>
	/// 体现消耗的文字
	/// </summary>
	public override string des{
		get{
			return TextConfig.GetTranslation(this.des_key) ?? base.des;
		}
	}

	/// <summary>
	/// 物品名字
	/// </summary>
	public override string name{
		get{
			return TextConfig.GetTranslation(this.name_key) ?? base.name;
		}
	}
}
}
