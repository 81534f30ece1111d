/*
 * Name and Des return TextConfig translations of their keys, or the base values when the lookup is
 * null.
 */
using UnityEngine;

namespace GameConfig
{
public class AvatarInfoEx : AvatarInfo
{
	public override string Name{ 
		get {return TextConfig.GetTranslation(this.name_Keys) ?? base.Name;
		}
	}
}

public class AvatarTaskEx : AvatarTaskInfo
{
	public override string Des{ 
		get {return TextConfig.GetTranslation(this.m_Des_keys) ?? base.Des;
		}
	}
}
}
