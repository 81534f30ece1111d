/*
 * Serializable photo table: SkinPhotoInfoCfg keeps the rows that GetList returns, and each
 * SkinPhotoInfo row gives its skin IDs, text ID, name and sprite path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameConfig
{
    [Serializable]
	public class SkinPhotoInfoCfg : Config<SkinPhotoInfo>
	{
        [SerializeField]
		private List<SkinPhotoInfo> configs = new List<SkinPhotoInfo>();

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
	public class SkinPhotoInfo : IConfig{
		#region Fields

		[SerializeField]
		protected int m_id;
		[SerializeField]
		protected int[] m_skins;
		[SerializeField]
		protected string m_textID;
		[SerializeField]
		protected string m_name;
		[SerializeField]
		protected string m_spritePath;

		#endregion

		#region Properties
		/// <summary>
		/// 照片数据表ID
		/// </summary>
		public virtual int id{
			get{
				return this.m_id;
			}
		}

		/// <summary>
		/// Returns the stored array itself, so changing its elements changes the row.
		/// </summary>
		public virtual int[] skins{
			get{
				return this.m_skins;
			}
		}

		/// <summary>
		/// Text ID, name and sprite path are returned as stored, with no translation lookup here.
		/// </summary>
		public virtual string textID{
			get{
				return this.m_textID;
			}
		}

		public virtual string name{
			get{
				return this.m_name;
			}
		}

		public virtual string spritePath{
			get{
				return this.m_spritePath;
			}
		}

		#endregion
	}
}
