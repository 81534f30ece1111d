/*
 * Serializable dialogue table: TalkInfoCfg keeps the rows that GetList returns, and each TalkInfo
 * row gives one line with its group, speaker, portrait and bubble side. TalkInfoEx replaces Text
 * and Name with translations of text_Keys and name_Keys, so the stored strings act as fallbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameConfig
{
    [Serializable]
	public class TalkInfoCfg : Config<TalkInfo>
	{
        [SerializeField]
		private List<TalkInfo> configs = new List<TalkInfo>();

		#region Public methods
		/// <summary>
		/// Gets the list.
		/// </summary>
		/// <returns>The list.</returns>
		public override System.Collections.IList GetList(){
			// Returns the stored list itself, not a copy.
			return this.configs;
		} 

		#endregion
	}

	[Serializable]
	public class TalkInfo : IConfig{
		#region Fields

		[SerializeField]
		protected int m_id;
		[SerializeField]
		protected int m_GroupID;
		[SerializeField]
		protected string m_Name;
		[SerializeField]
		protected string m_Head;
		[SerializeField]
		protected int m_Pos;
		/// <summary>
		/// Untranslated line; TalkInfoEx falls back to it when no translation of text_Keys exists.
		/// </summary>
		[SerializeField]
		protected string m_Text;
		[SerializeField]
		protected string m_text_Keys;
		[SerializeField]
		protected string m_name_Keys;

		#endregion

		#region Properties

		/// <summary>
		/// 对话数值表
		/// </summary>
		public virtual int id{
			get{
				return this.m_id;
			}
		}

		/// <summary>
		/// 会话组ID
		/// </summary>
		public virtual int GroupID{
			get{
				return this.m_GroupID;
			}
		}

		/// <summary>
		/// 顾客名字
		/// </summary>
		public virtual string Name{
			get{
				return this.m_Name;
			}
		}

		/// <summary>
		/// 顾客头像
		/// </summary>
		public virtual string Head{
			get{
				return this.m_Head;
			}
		}

		/// <summary>
		/// 顾客对话气泡的方向，1右 2左
		/// </summary>
		public virtual int Pos{
			get{
				return this.m_Pos;
			}
		}

		/// <summary>
		/// 顾客说的话
		/// </summary>
		public virtual string Text{
			get{
				return this.m_Text;
			}
		}

		/// <summary>
		/// 本地化key
		/// </summary>
		public virtual string text_Keys{
			get{
				return this.m_text_Keys;
			}
		}

		/// <summary>
		/// Key that TalkInfoEx translates in place of Name.
		/// </summary>
		public virtual string name_Keys{
			get{
				return this.m_name_Keys;
			}
		}

		#endregion
	}
}
