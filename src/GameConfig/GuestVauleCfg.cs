/*
 * Serializable visitor table: GuestVauleCfg keeps the rows that GetList returns, and each
 * GuestVaule row exposes read-only values set by serialization.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameConfig
{
    [Serializable]
	public class GuestVauleCfg : Config<GuestVaule>
	{
        [SerializeField]
		private List<GuestVaule> configs = new List<GuestVaule>();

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
	public class GuestVaule : IConfig{
		#region Fields

		[SerializeField]
		protected int m_id;
		/// <summary>
		/// Visitor name as stored; no translation lookup is done for it here.
		/// </summary>
		[SerializeField]
		protected string m_name;
		/// <summary>
		/// The unlock level is an int; the refresh chance and speed bounds are floats.
		/// </summary>
		[SerializeField]
		protected int m_UnlockLV;
		[SerializeField]
		protected float m_RefreshPro;
		/// <summary>
		/// Read as a pair with m_MaxSpeed, the two ends of the speed range.
		/// </summary>
		[SerializeField]
		protected float m_MinSpeed;
		[SerializeField]
		protected float m_MaxSpeed;

		#endregion

		#region Properties
		/// <summary>
		/// 访客数值表
		/// </summary>
		public virtual int id{
			get{
				return this.m_id;
			}
		}

		/// <summary>
		/// 访客名
		/// </summary>
		public virtual string name{
			get{
				return this.m_name;
			}
		}

		/// <summary>
		/// 开启等级
		/// </summary>
		public virtual int UnlockLV{
			get{
				return this.m_UnlockLV;
			}
		}

		/// <summary>
		/// 访客刷新概率
		/// </summary>
		public virtual float RefreshPro{
			get{
				return this.m_RefreshPro;
			}
		}

		/// <summary>
		/// 访客购买速度随机最小值 访问速度越快用最大值，否则用最小值
		/// </summary>
		public virtual float MinSpeed{
			get{
				return this.m_MinSpeed;
			}
		}

		/// <summary>
		/// 访客购买速度随机最大值 访问速度越快用最大值，否则用最小值
		/// </summary>
		public virtual float MaxSpeed{
			get{
				return this.m_MaxSpeed;
			}
		}

		#endregion
	}
}
