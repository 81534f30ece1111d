/*
 * Serializable technology upgrade table: TechnologyValueCfg keeps the rows that GetList returns,
 * and each TechnologyValue row gives a level, buff type, effect, price and display strings.
 * TechnologyValueEx replaces Buffdesc and Name with translations of Buff_desc and Buff_name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameConfig
{
    [Serializable]
	public class TechnologyValueCfg : Config<TechnologyValue>
	{
        [SerializeField]
		private List<TechnologyValue> configs = new List<TechnologyValue>();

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
	public class TechnologyValue : IConfig{
		#region Fields

		[SerializeField]
		protected int m_id;
		[SerializeField]
		protected int m_Level;
		/// <summary>
		/// The buff type is an int code, its effect a float and its price a double.
		/// </summary>
		[SerializeField]
		protected int m_BuffName1;
		[SerializeField]
		protected float m_BuffEffect;
		[SerializeField]
		protected double m_BuffPrice;
		[SerializeField]
		protected string m_TagName;
		[SerializeField]
		protected string m_Icon;
		[SerializeField]
		protected string m_Buffdesc;
		[SerializeField]
		protected string m_Name;
		/// <summary>
		/// m_Buff_desc and m_Buff_name hold the keys that TechnologyValueEx passes to TextConfig;
		/// m_Buffdesc and m_Name are the stored texts used when no translation exists.
		/// </summary>
		[SerializeField]
		protected string m_Buff_desc;
		[SerializeField]
		protected string m_Buff_name;

		#endregion

		#region Properties

		/// <summary>
		/// 收益提升表ID
		/// </summary>
		public virtual int id{
			get{
				return this.m_id;
			}
		}

		/// <summary>
		/// 升级技术等级
		/// </summary>
		public virtual int Level{
			get{
				return this.m_Level;
			}
		}

		/// <summary>
		/// 升级Buff类型  1经验成长加成 2 广告收益加成 3魅力成长
		/// </summary>
		public virtual int BuffName1{
			get{
				return this.m_BuffName1;
			}
		}

		/// <summary>
		/// 升级buff 效果
		/// </summary>
		public virtual float BuffEffect{
			get{
				return this.m_BuffEffect;
			}
		}

		/// <summary>
		/// 所需水晶技术点
		/// </summary>
		public virtual double BuffPrice{
			get{
				return this.m_BuffPrice;
			}
		}

		/// <summary>
		/// Tag name and icon are returned as stored, with no translation lookup.
		/// </summary>
		public virtual string TagName{
			get{
				return this.m_TagName;
			}
		}

		public virtual string Icon{
			get{
				return this.m_Icon;
			}
		}

		/// <summary>
		/// 升级buff 描述
		/// </summary>
		public virtual string Buffdesc{
			get{
				return this.m_Buffdesc;
			}
		}

		/// <summary>
		/// 技术名称
		/// </summary>
		public virtual string Name{
			get{
				return this.m_Name;
			}
		}

		/// <summary>
		/// 升级buff 描述
		/// </summary>
		public virtual string Buff_desc{
			get{
				return this.m_Buff_desc;
			}
		}

		/// <summary>
		/// 技术名称
		/// </summary>
		public virtual string Buff_name{
			get{
				return this.m_Buff_name;
			}
		}

		#endregion
	}
}
