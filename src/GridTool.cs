/*
 * Lays out every child in a row along local x at index times value, in edit mode as well,
 * rerunning only when value changes.
 */
using UnityEngine;

/// <summary>
/// 网格子物体对齐
/// </summary>
[ExecuteInEditMode]
public class GridTool : MonoBehaviour {

    public float value;
    /// <summary>
    /// Starts at 0, so a value of 0 causes no layout until it changes; value 2 places children at x
    /// = 0, 2, 4.
    /// </summary>
    private float lastValue;

	void Start () {
	
	}
	
	void Update () {

        if(lastValue != value)
        {
            lastValue = value;
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).transform.localPosition = new Vector3(i * value, 0, 0);
            }
        }
	}
}
