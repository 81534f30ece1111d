/*
 * Serializable earning reward table: EarningRewardCfg keeps the list that GetList returns, and
 * each EarningReward row exposes read-only values filled by serialization.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameConfig
{
    [Serializable]
	public class EarningRewardCfg : Config<EarningReward>
	{
        [SerializeField]
		private List<EarningReward> configs = new List<EarningReward>();

		#region Public methods
		/// <summary>
		/// Gets the list.
		/// </summary>
		/// <returns>The list.</returns>
		public override System.Collections.IList GetList(){
			// Hands out the stored list itself rather than a copy, so a caller that modifies it
			// changes the table.
			return this.configs;
		} 

		#endregion
	}

	[Serializable]
	public class EarningReward : IConfig{
		#region Fields

		/// <summary>
		/// Fields are protected and exposed only through virtual getters, so a subclass can change
		/// what a row reports.
		/// </summary>
		[SerializeField]
		protected int m_id;
		[SerializeField]
		protected double m_TotleEarning;
		[SerializeField]
		protected int m_NeedMaxSnackLv;
		[SerializeField]
		protected int m_SnackID;
		#endregion

		#region Properties

		/// <summary>
		/// 收益目标表ID
		/// </summary>
		public virtual int id{
			get{
				return this.m_id;
			}
		}

		/// <summary>
		/// 累计收益达到多少奖励
		/// </summary>
		public virtual double TotleEarning{
			get{
				return this.m_TotleEarning;
			}
		}

		/// <summary>
		/// 需要解锁的零食最高级别
		/// </summary>
		public virtual int NeedMaxSnackLv{
			get{
				return this.m_NeedMaxSnackLv;
			}
		}

		/// <summary>
		/// 解锁零食ID
		/// </summary>
		public virtual int SnackID{
			get{
				return this.m_SnackID;
			}
		}

		#endregion
	}
}
