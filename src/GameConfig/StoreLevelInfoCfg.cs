/*
 * Serializable shop level table: StoreLevelInfoCfg keeps the rows that GetList returns, and each
 * StoreLevelInfo row exposes read-only values set by serialization through virtual getters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameConfig
{
    [Serializable]
	public class StoreLevelInfoCfg : Config<StoreLevelInfo>
	{
        [SerializeField]
		private List<StoreLevelInfo> configs = new List<StoreLevelInfo>();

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

	/// <summary>
	/// Each protected field has a virtual getter named without the m_ prefix and no setter, so
	/// values change only through serialization or a subclass.
	/// </summary>
	[Serializable]
	public class StoreLevelInfo : IConfig{
		#region Fields

		[SerializeField]
		protected int m_id;
		[SerializeField]
		protected int m_MaxSnackLv;
		/// <summary>
		/// Level-up and broadcast times are ints, while the upgrade cost is a double.
		/// </summary>
		[SerializeField]
		protected int m_LevelUpTime;
		[SerializeField]
		protected int m_BroadcastTime;
		[SerializeField]
		protected double m_Cost;
		[SerializeField]
		protected int m_EarningLv;
		/// <summary>
		/// Charm rate is the only float field in this row.
		/// </summary>
		[SerializeField]
		protected float m_CharmRate;
		[SerializeField]
		protected int m_DiscountLv;
		[SerializeField]
		protected int m_SkinGroupID;
		[SerializeField]
		protected string m_Preview;
		/// <summary>
		/// Returned as the raw key; this class does not translate it.
		/// </summary>
		[SerializeField]
		protected string m_DesKey;

		#endregion

		#region Properties

		/// <summary>
		/// 商店等级数值表
		/// </summary>
		public virtual int id{
			get{
				return this.m_id;
			}
		}

		/// <summary>
		/// 可合成的最高零食等级
		/// </summary>
		public virtual int MaxSnackLv{
			get{
				return this.m_MaxSnackLv;
			}
		}

		/// <summary>
		/// 升级到下一级所需时间
		/// </summary>
		public virtual int LevelUpTime{
			get{
				return this.m_LevelUpTime;
			}
		}

		/// <summary>
		/// 店铺广播时间
		/// </summary>
		public virtual int BroadcastTime{
			get{
				return this.m_BroadcastTime;
			}
		}

		/// <summary>
		/// 花费金币升级到下一级
		/// </summary>
		public virtual double Cost{
			get{
				return this.m_Cost;
			}
		}

		/// <summary>
		/// 店铺收益等级（5等级起始，每级有15加成）
		/// </summary>
		public virtual int EarningLv{
			get{
				return this.m_EarningLv;
			}
		}

		/// <summary>
		/// 魅力值
		/// </summary>
		public virtual float CharmRate{
			get{
				return this.m_CharmRate;
			}
		}

		/// <summary>
		/// 折扣等级
		/// </summary>
		public virtual int DiscountLv{
			get{
				return this.m_DiscountLv;
			}
		}

		/// <summary>
		/// 店铺皮肤的id
		/// </summary>
		public virtual int SkinGroupID{
			get{
				return this.m_SkinGroupID;
			}
		}

		/// <summary>
		/// 未解锁店铺皮肤预览时显示的图片
		/// </summary>
		public virtual string Preview{
			get{
				return this.m_Preview;
			}
		}

		/// <summary>
		/// 升级到下一级关卡提醒描述
		/// </summary>
		public virtual string DesKey{
			get{
				return this.m_DesKey;
			}
		}

		#endregion
	}
}
