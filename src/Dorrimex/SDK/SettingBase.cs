using UnityEngine;

namespace Dorrimex.SDK
{
    /// <summary>
    /// A settings asset whose Instance is loaded from the Resources root by its type name on first
    /// use and cached.
    /// </summary>
    public abstract class SettingBase<T> : ScriptableObject where T : SettingBase<T>
    {
        private static T s_instance;

        public static T Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = Resources.Load<T>(typeof(T).Name);
                }
                return s_instance;
            }
        }
    }
}
