using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameConfig
{
    /// <summary>
    /// 转盘配置
    /// </summary>
    [System.Serializable]
	public class LotteryCfg : Config<Lottery>
	{
        [SerializeField]
		private List<Lottery> configs = new List<Lottery>();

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

    /// <summary>
    /// 转盘单项配置
    /// </summary>
    [System.Serializable]
	public class Lottery : IConfig{
		#region Fields

        [SerializeField]
		protected int m_id;
		[SerializeField]
		protected int m_type;
		[SerializeField]
		protected double m_value;
		[SerializeField]
		protected float m_probability;
		[SerializeField]
		protected string m_des;

		#endregion

		#region Properties

		/// <summary>
		/// 奖励数值表ID
		/// </summary>
		public virtual int id{
			get{
				return this.m_id;
			}
		}

		/// <summary>
		/// 转盘奖励类型
		/// </summary>
		public virtual int type{
			get{
				return this.m_type;
			}
		}

		/// <summary>
		/// 奖励金额
		/// </summary>
		public virtual double value{
			get{
				return this.m_value;
			}
		}

		/// <summary>
		/// 出现概率
		/// </summary>
		public virtual float probability{
			get{
				return this.m_probability;
			}
		}

		/// <summary>
		/// 描述
		/// </summary>
		public virtual string des{
			get{
				return this.m_des;
			}
		}

		#endregion
	}
}
