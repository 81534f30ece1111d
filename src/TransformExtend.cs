/*
 * Helpers over a Transform's direct children only. They collect components, destroy children,
 * visit them in reverse, and keep a list of child views in step with a data count by cloning or
 * hiding.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TransformExtend
{

    /// <summary>
    /// 得到所有子物体的组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="transform"></param>
    /// <returns></returns>
    public static List<T> GetChilds<T>(this Transform transform)
    {
        var childCount = transform.childCount;

        List<T> result = new List<T>();

        // Grandchildren are not searched, and children without a T are skipped.
        for (int i = 0; i < childCount; i++)
        {
            var component = transform.GetChild(i).GetComponent<T>();
            if (component != null)
                result.Add(component);
        }

        return result;

    }

    /// <summary>
    /// 释放所有子物体
    /// </summary>
    /// <param name="transform"></param>
    public static void DestroyAllChild(this Transform transform)
    {
        // Destroy is deferred to the end of the frame, so the children stay counted until then.
        if (transform == null || transform.childCount == 0)
            return;
        //倒着遍历来sibing slower
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            //会有延迟？
            GameObject.Destroy(transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 遍历孩子，每个孩子执行action
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="action"></param>
    public static void ForeachChild(this Transform transform,System.Action<Transform> action)
    {
        // Reverse order lets the action detach or destroy the current child without skipping
        // another.
        if (transform == null || transform.childCount == 0)
            return;
        //倒着遍历来sibing slower
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            action.Invoke(transform.GetChild(i));
       
        }
    }

    /// <summary>
    /// 更新孩子刷新数据，如果孩子数量不够，拷贝第一个孩子来生成，如果多余，把多余的孩子隐藏
    /// </summary>
    /// <param name="grid"></param>
    /// <param name="count"></param>
    /// <param name="updater"></param>
    public static void UpdateChild(this Transform grid, int count,System.Action<int,Transform> updater = null)
    {

        // The first child is the template for new rows, so an empty grid does nothing, even when
        // count is positive.
        if (grid.childCount == 0)
        {
            return;
        }

        //模板
        var template = grid.GetChild(0).gameObject;
        // With 3 children and count 5, children 0–2 get updated and two clones get indices 3 and
        // 4. With count 1, child 0 is updated and children 1–2 are hidden. With count 0, the
        // template itself is hidden.
        int i = 0;
        //现在有的
        for (; i < grid.childCount && i < count; i++)
        {
            var child = grid.GetChild(i);
            child.gameObject.SetActive(true);
            //update
            updater?.Invoke(i, child);
        }
        //生成
        if (count > grid.childCount)
        {
            for (; i < count; i++)
            {
                GameObject clone = GameObject.Instantiate(template, grid);
                // The template may be hidden, and a clone starts in the template's state, so it is
                // reactivated.
                clone.gameObject.SetActive(true);
                updater?.Invoke(i, clone.transform);
            }
        }
        else if (grid.childCount > count)//隐藏
        {
            for (; i < grid.childCount; i++)
            {
                var child = grid.GetChild(i);
                child.gameObject.SetActive(false);
            }
        }


    }



}
