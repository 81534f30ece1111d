/*
 * Buffdesc and Name return TextConfig translations of the Buff_desc and Buff_name keys, falling
 * back to the stored texts when null.
 */
using UnityEngine;

namespace GameConfig
{
public class TechnologyValueEx : TechnologyValue
{
	/// <summary>
	/// 升级buff 描述
	/// </summary>
	public override string Buffdesc{
		get{
			return TextConfig.GetTranslation(this.Buff_desc) ?? base.Buffdesc;
		}
	}
		
	/// <summary>
	/// 技术名称
	/// </summary>
	public override string Name{
		get{
			return TextConfig.GetTranslation(this.Buff_name) ?? base.Name;
		}
	}
}
}
