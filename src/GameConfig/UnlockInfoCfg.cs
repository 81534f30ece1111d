using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameConfig
{
    [Serializable]
	public class UnlockInfoCfg : Config<UnlockInfo>
	{
        [SerializeField]
		private List<UnlockInfo> configs = new List<UnlockInfo>();

		#region Public methods
		/// <summary>
		/// Gets the list.
		/// </summary>
		/// <returns>The list.</returns>
		public override System.Collections.IList GetList(){
			return this.configs;
		} 

		#endregion
	}

	[Serializable]
	public class UnlockInfo : IConfig{
		#region Fields

		[SerializeField]
		protected int m_id;
		[SerializeField]
		protected int m_Type;
		[SerializeField]
		protected int m_Condition;
		[SerializeField]
		protected int m_Value;
		[SerializeField]
		protected string m_AnimSprite;
		[SerializeField]
		protected string m_NameKey;

		#endregion

		#region Properties

		/// <summary>
		/// 解锁数值表
		/// </summary>
		public virtual int id{
			get{
				return this.m_id;
			}
		}

		/// <summary>
		/// 类型 升级到下一级解锁：1装修外观 2合成台 3货架 4货架抽卡机 5 广告加成buff 6魔法生产线 7魔法抽卡机
		/// </summary>
		public virtual int Type{
			get{
				return this.m_Type;
			}
		}

		/// <summary>
		/// 解锁条件 类型1.2.3.4.5 1（解锁等级） 类型6.7 2（解锁等级）  类型6.7 1 并左下角显示解锁魔法生产线介绍图片
		/// </summary>
		public virtual int Condition{
			get{
				return this.m_Condition;
			}
		}

		/// <summary>
		/// 解锁价值 类型1.2.3.4.5不填  类型6.7为填空（广告介绍图片）
		/// </summary>
		public virtual int Value{
			get{
				return this.m_Value;
			}
		}

		/// <summary>
		/// 弹出介绍界面的动画播放的对应图片地址
		/// </summary>
		public virtual string AnimSprite{
			get{
				return this.m_AnimSprite;
			}
		}

		public virtual string NameKey{
			get{
				return this.m_NameKey;
			}
		}

		#endregion
	}
}
