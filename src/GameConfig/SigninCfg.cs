/*
 * Serializable sign-in table: SigninCfg keeps the rows that GetList returns, and each Signin row
 * gives two reward kind and amount pairs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameConfig
{
    [Serializable]
	public class SigninCfg : Config<Signin>
	{
        [SerializeField]
		private List<Signin> configs = new List<Signin>();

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
	public class Signin : IConfig{
		#region Fields

		[SerializeField]
		protected int m_id;
		/// <summary>
		/// type/value and type2/value2 form two reward pairs, all stored as int.
		/// </summary>
		[SerializeField]
		protected int m_type;
		[SerializeField]
		protected int m_value;
		[SerializeField]
		protected int m_type2;
		[SerializeField]
		protected int m_value2;

		#endregion

		#region Properties

		/// <summary>
		/// 签到数值表
		/// </summary>
		public virtual int id{
			get{
				return this.m_id;
			}
		}

		/// <summary>
		/// 奖励种类
		/// </summary>
		public virtual int type{
			get{
				return this.m_type;
			}
		}

		/// <summary>
		/// 每天奖励金额
		/// </summary>
		public virtual int value{
			get{
				return this.m_value;
			}
		}

		/// <summary>
		/// 第二个奖励种类
		/// </summary>
		public virtual int type2{
			get{
				return this.m_type2;
			}
		}

		/// <summary>
		/// 第二奖励金额
		/// </summary>
		public virtual int value2{
			get{
				return this.m_value2;
			}
		}

		#endregion
	}
}
