/*
 * Switches an Image between its own material and a grey material loaded from
 * "Material/GreySprite". Awake caches the original material so turning grey off restores it;
 * SetValue adds the component to a target on demand.
 */
using UnityEngine;
using UnityEngine.UI;

using Dorrimex.Util;
/// <summary>
/// 灰色图片设置
/// </summary>
public class GreySpriteToggle : MonoBehaviour {
    
    public Image image;

    bool _value;

    Material material;
	// Use this for initialization
	void Awake () {
        if(!image)
        {
            image = GetComponent<Image>();
        }
        material = image.material;
	}

    public static void SetValue(GameObject target,bool isGrey)
    {

        var image = target.GetComponent<Image>();
        if (!image) return;

        // Adding the component to an active object runs Awake at once, so the original material is
        // cached before Value is set.
        var toggle = image.gameObject.GetOrAddComponent<GreySpriteToggle>();
        toggle.Value = isGrey;
    }

    

    //灰色
    public bool Value
    {
        get { return _value; }
        set { _value = value; SetMaterial(); }
    }

    void SetMaterial()
    {
        if (!_value)
        {
            image.material = material;
        }
        else
        {
            image.material = ResourcesManager.Instance.LoadAsset<Material>("Material/GreySprite");
        }
    }
}
