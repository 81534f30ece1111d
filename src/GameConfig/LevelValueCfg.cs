/*
 * Serializable shop level table: LevelValueCfg keeps the rows that GetList returns, and each
 * LevelValue row exposes read-only values set by serialization.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameConfig
{
    [Serializable]
	public class LevelValueCfg : Config<LevelValue>
	{
        [SerializeField]
		private List<LevelValue> configs = new List<LevelValue>();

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
	/// Each field pairs with a virtual getter named without the m_ prefix, so a subclass can change
	/// what is reported.
	/// </summary>
	[Serializable]
	public class LevelValue : IConfig{
		#region Fields

		[SerializeField]
		protected int m_id;
		/// <summary>
		/// Experience is a double so large thresholds fit; the diamond reward below is an int,
		/// while the gold reward is a double.
		/// </summary>
		[SerializeField]
		protected double m_exp;
		[SerializeField]
		protected int m_DiamondsReward;
		[SerializeField]
		protected double m_GoldRewards;
		/// <summary>
		/// Merge table and shelf counts are plain ints.
		/// </summary>
		[SerializeField]
		protected int m_SyntheticField;
		[SerializeField]
		protected int m_ShelfField;
		[SerializeField]
		protected int m_SkinID;

		#endregion

		#region Properties

		/// <summary>
		/// 店铺等级表id
		/// </summary>
		public virtual int id{
			get{
				return this.m_id;
			}
		}

		/// <summary>
		/// 解锁所需的经验值，下一级升级所需
		/// </summary>
		public virtual double exp{
			get{
				return this.m_exp;
			}
		}

		/// <summary>
		/// 升级奖励钻石
		/// </summary>
		public virtual int DiamondsReward{
			get{
				return this.m_DiamondsReward;
			}
		}

		/// <summary>
		/// 升级奖励金币
		/// </summary>
		public virtual double GoldRewards{
			get{
				return this.m_GoldRewards;
			}
		}

		/// <summary>
		/// 开启的合成台数量
		/// </summary>
		public virtual int SyntheticField{
			get{
				return this.m_SyntheticField;
			}
		}

		/// <summary>
		/// 开启的货架数量
		/// </summary>
		public virtual int ShelfField{
			get{
				return this.m_ShelfField;
			}
		}

		/// <summary>
		/// 商店外观id
		/// </summary>
		public virtual int SkinID{
			get{
				return this.m_SkinID;
			}
		}

		#endregion
	}
}
