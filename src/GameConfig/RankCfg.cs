/*
 * Serializable ranking table: RankCfg keeps the rows that GetList returns, and each Rank row
 * exposes a player ID and total earnings set by serialization.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameConfig
{
    [Serializable]
	public class RankCfg : Config<Rank>
	{
        [SerializeField]
		private List<Rank> configs = new List<Rank>();

		#region Public methods
		/// <summary>
		/// Gets the list.
		/// </summary>
		/// <returns>The list.</returns>
		public override System.Collections.IList GetList(){
			// Returns the stored list itself.
			return this.configs;
		} 

		#endregion
	}

	[Serializable]
	public class Rank : IConfig{
		#region Fields

		[SerializeField]
		protected int m_id;
		/// <summary>
		/// The player ID is a long and total earnings a double, both wider than the int row id.
		/// </summary>
		[SerializeField]
		protected long m_PlayID;
		[SerializeField]
		protected double m_TotalEarnings;

		#endregion

		#region Properties
		/// <summary>
		/// 排行榜表ID
		/// </summary>
		public virtual int id{
			get{
				return this.m_id;
			}
		}

		/// <summary>
		/// 玩家id
		/// </summary>
		public virtual long PlayID{
			get{
				return this.m_PlayID;
			}
		}

		/// <summary>
		/// 玩家总收益数值
		/// </summary>
		public virtual double TotalEarnings{
			get{
				return this.m_TotalEarnings;
			}
		}

		#endregion
	}
}
