using System;
using UnityEngine;

namespace GameConfig
{
    [Serializable]
	public class CompetitorDef : IConfig
	{
		#region Fields

		[SerializeField]
		protected int m_id;
		[SerializeField]
		protected double m_TotleEarning;
		[SerializeField]
		protected double m_NextThreshold;
		[SerializeField]
		protected string m_Name;
		[SerializeField]
		protected int m_ShopLevel;
		[SerializeField]
		protected int m_MaxSnackLevel;
		[SerializeField]
		protected double m_EarningPreSecond;

		#endregion

		#region Properties

		/// <summary>
		/// 竞争对手数值表ID
		/// CompetitorID
		/// </summary>
		public virtual int id{
			get{
				return this.m_id;
			}
		}

		/// <summary>
		/// 竞争对手大致总收益额
		/// Competitor's earnings from the beginning.
		/// </summary>
		public virtual double TotleEarning{
			get{
				return this.m_TotleEarning;
			}
		}

		/// <summary>
		/// 总收益额门槛，超过该值升级
		/// Competitor upgrades shop if his earning exceeds this value
		/// </summary>
		public virtual double NextThreshold{
			get{
				return this.m_NextThreshold;
			}
		}

		public virtual string Name{
			get{
				return this.m_Name;
			}
		}

		/// <summary>
		/// 对手商店等级
		/// Shop level
		/// </summary>
		public virtual int ShopLevel{
			get{
				return this.m_ShopLevel;
			}
		}

		/// <summary>
		/// 可合成的最强物体等级
		/// Type of product he can synthetize
		/// </summary>
		public virtual int MaxSnackLevel{
			get{
				return this.m_MaxSnackLevel;
			}
		}

		/// <summary>
		/// 每秒单核数值
		/// Amount of earning each second
		/// </summary>
		public virtual double EarningPreSecond{
			get{
				return this.m_EarningPreSecond;
			}
		}

		#endregion
	}
}
