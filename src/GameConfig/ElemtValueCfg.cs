/*
 * Serializable snack table: ElemtValueCfg keeps the rows that GetList returns, and each ElemtValue
 * row exposes read-only values set by serialization through virtual getters. ElementValueEx
 * overrides SanckName with a translation of name_keys, so the stored name serves as the fallback.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameConfig
{
    [System.Serializable]
	public class ElemtValueCfg : Config<ElemtValue>
	{
        [SerializeField]
		private List<ElemtValue> configs = new List<ElemtValue>();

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

    [System.Serializable]
	public class ElemtValue : IConfig{
		#region Fields

        [SerializeField]
		protected int m_id;
		/// <summary>
		/// Plain name; ElementValueEx shows it only when TextConfig has no translation for
		/// name_keys.
		/// </summary>
		[SerializeField]
		protected string m_SanckName;
		[SerializeField]
		protected int m_QualityType;
		[SerializeField]
		protected string m_IconName;
		[SerializeField]
		protected string m_ShadowName;
		/// <summary>
		/// The gold price is stored as a double, while the diamond price below is an int.
		/// </summary>
		[SerializeField]
		protected double m_sanckGold;
		[SerializeField]
		protected int m_sanckDemond;
		[SerializeField]
		protected double m_sanckEarning;
		/// <summary>
		/// The bonus values in this row are floats, while gold and earning amounts use double.
		/// </summary>
		[SerializeField]
		protected float m_GuestReflash;
		/// <summary>
		/// Stored as a long, unlike the double gold values.
		/// </summary>
		[SerializeField]
		protected long m_SanckReward;
		[SerializeField]
		protected int m_ExpGet;
		[SerializeField]
		protected float m_EarningUp;
		[SerializeField]
		protected float m_CharmUp;
		[SerializeField]
		protected float m_SecondEarning;
		/// <summary>
		/// Localization key used by ElementValueEx; this base class does not look it up.
		/// </summary>
		[SerializeField]
		protected string m_name_keys;

		#endregion

		#region Properties

		/// <summary>
		/// 零食表ID
		/// </summary>
		public virtual int id{
			get{
				return this.m_id;
			}
		}

		/// <summary>
		/// 零食名
		/// </summary>
		public virtual string SanckName{
			get{
				return this.m_SanckName;
			}
		}

		/// <summary>
		/// 零食级别
		/// </summary>
		public virtual int QualityType{
			get{
				return this.m_QualityType;
			}
		}

		/// <summary>
		/// 零食图标
		/// </summary>
		public virtual string IconName{
			get{
				return this.m_IconName;
			}
		}

		/// <summary>
		/// 零食阴影
		/// </summary>
		public virtual string ShadowName{
			get{
				return this.m_ShadowName;
			}
		}

		/// <summary>
		/// 零食售卖金币
		/// </summary>
		public virtual double sanckGold{
			get{
				return this.m_sanckGold;
			}
		}

		/// <summary>
		/// 零食售卖钻石
		/// </summary>
		public virtual int sanckDemond{
			get{
				return this.m_sanckDemond;
			}
		}

		/// <summary>
		/// 零食售卖广告收益倍数
		/// </summary>
		public virtual double sanckEarning{
			get{
				return this.m_sanckEarning;
			}
		}

		/// <summary>
		/// 零食引发的访客刷新概率提升，固定提升
		/// </summary>
		public virtual float GuestReflash{
			get{
				return this.m_GuestReflash;
			}
		}

		/// <summary>
		/// 合成标品的卖出奖励
		/// </summary>
		public virtual long SanckReward{
			get{
				return this.m_SanckReward;
			}
		}

		/// <summary>
		/// 合成零食获得的经验
		/// </summary>
		public virtual int ExpGet{
			get{
				return this.m_ExpGet;
			}
		}

		/// <summary>
		/// 零食引发的店铺收益的加成
		/// </summary>
		public virtual float EarningUp{
			get{
				return this.m_EarningUp;
			}
		}

		/// <summary>
		/// 代价：魅力提升
		/// </summary>
		public virtual float CharmUp{
			get{
				return this.m_CharmUp;
			}
		}

		/// <summary>
		/// 单核数值提升：单核数值提升
		/// </summary>
		public virtual float SecondEarning{
			get{
				return this.m_SecondEarning;
			}
		}

		/// <summary>
		/// 本地化key
		/// </summary>
		public virtual string name_keys{
			// Exposed so ElementValueEx can look up the translated snack name.
			get{
				return this.m_name_keys;
			}
		}

		#endregion
	}
}
