using UnityEngine;

namespace Dorrimex.Util
{
    public static class UnityExtend
    {
        public static T GetOrAddComponent<T>(this GameObject go) where T : Component
        {
            var component = go.GetComponent<T>();
            return component ? component : go.AddComponent<T>();
        }

        public static T GetOrAddComponent<T>(this Component component) where T : Component
        {
            return component.gameObject.GetOrAddComponent<T>();
        }

        /// <summary>
        /// Sets layer on go and all its children, inactive ones too.
        /// </summary>
        public static void SetLayerRecursion(this GameObject go, int layer)
        {
            foreach (var child in go.GetComponentsInChildren<Transform>(true))
            {
                child.gameObject.layer = layer;
            }
        }

        /// <summary>
        /// Destroys all children (at the end of the frame).
        /// </summary>
        public static void ClearChild(this Transform transform)
        {
            transform.DestroyAllChild();
        }
    }
}
