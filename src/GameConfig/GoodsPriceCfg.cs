using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameConfig
{
    [Serializable]
	public class GoodsPriceCfg : Config<GoodsPrice>
	{
        [SerializeField]
		private List<GoodsPrice> configs = new List<GoodsPrice>();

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

	[Serializable]
	public class GoodsPrice : IConfig{
		#region Fields

		[SerializeField]
		protected int m_id;
		[SerializeField]
		protected int m_ProducType;
		[SerializeField]
		protected int m_GoodsKind;
		[SerializeField]
		protected string m_GoodsID;
		[SerializeField]
		protected float m_Goods;
		[SerializeField]
		protected float m_Price;
		[SerializeField]
		protected string m_TagName;
		[SerializeField]
		protected int m_HotLabel;
		[SerializeField]
		protected string m_Icon;
		[SerializeField]
		protected float m_Interval;
		[SerializeField]
		protected float m_ShowTime;
		[SerializeField]
		protected float m_BoostsTime;

		#endregion

		#region Properties

		/// <summary>
		/// 消耗金币购买物品表（首页1 强化页 2 新增页 3）
		/// </summary>
		public virtual int id{
			get{
				return this.m_id;
			}
		}

		/// <summary>
		/// 商品类型 1增益加成 2 获取项
		/// </summary>
		public virtual int ProducType{
			get{
				return this.m_ProducType;
			}
		}

		/// <summary>
		/// 商品子类型 1额外人数 2货币 3时间商城 4 DIY 5强化 6时间加速 7.金币加速
		/// </summary>
		public virtual int GoodsKind{
			get{
				return this.m_GoodsKind;
			}
		}

		/// <summary>
		/// 物品类型 0 cost花费 1 first第一次花费 2三连购 3十连购 4三连倍加速
		/// </summary>
		public virtual string GoodsID{
			get{
				return this.m_GoodsID;
			}
		}

		/// <summary>
		/// 物品数量
		/// </summary>
		public virtual float Goods{
			get{
				return this.m_Goods;
			}
		}

		/// <summary>
		/// 价格
		/// </summary>
		public virtual float Price{
			get{
				return this.m_Price;
			}
		}

		/// <summary>
		/// 体现消耗的文字
		/// </summary>
		public virtual string TagName{
			get{
				return this.m_TagName;
			}
		}

		/// <summary>
		/// 是否为热卖  1是 0不是
		/// </summary>
		public virtual int HotLabel{
			get{
				return this.m_HotLabel;
			}
		}

		/// <summary>
		/// 显示图片
		/// </summary>
		public virtual string Icon{
			get{
				return this.m_Icon;
			}
		}

		/// <summary>
		/// 间隔多长时间出现
		/// </summary>
		public virtual float Interval{
			get{
				return this.m_Interval;
			}
		}

		/// <summary>
		/// 出现后显示多长时间
		/// </summary>
		public virtual float ShowTime{
			get{
				return this.m_ShowTime;
			}
		}

		/// <summary>
		/// 获得的加速时间
		/// </summary>
		public virtual float BoostsTime{
			get{
				return this.m_BoostsTime;
			}
		}

		#endregion
	}
}
