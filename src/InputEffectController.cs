/*
 * Shows pointer feedback for the primary mouse button. A click effect plays at the press point,
 * and a drag effect follows the pointer once it moves away from that point. The drag effect is
 * despawned on release. Screen positions are turned into world positions through the main camera,
 * with z set to 0 so the effects sit on the scene plane.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputEffectController : MonoBehaviour
{
    /// <summary>
    /// The vectors are compared exactly, so any change at all from the press point counts as
    /// movement.
    /// </summary>
    bool isMoved{
        get {
            return this.startPos != this.curPos;
        }
    }
    Vector3 startPos;
    Vector3 curPos;
    GameObject effect;
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            this.startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            this.startPos.z = 0;
            this.curPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            this.curPos.z = 0;
            this.OnClick();
        }

        if (Input.GetMouseButton(0))
        {
            this.curPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            this.curPos.z = 0;
            if (this.isMoved)
            {
                OnPress();
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            this.curPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            this.curPos.z = 0;
            if (this.effect)
            {
                BaseScriptConfig<EffectConfig>.Instance.DeSpawn(this.effect);
                this.effect = null;
            }
        }
    }

    void OnClick()
    {
        var effectGo = BaseScriptConfig<EffectConfig>.Instance.PlayEffect(BaseScriptConfig<EffectConfig>.Instance.click, transform);
        effectGo.transform.position = this.curPos;
    }

    void OnPress()
    {
        // The drag effect is created once per press and reused. It is deactivated while being
        // placed so it appears at the pointer rather than at this transform.
        if (effect==null)
        {
            this.effect = BaseScriptConfig<EffectConfig>.Instance.PlayEffect(BaseScriptConfig<EffectConfig>.Instance.drag, transform);
            effect.gameObject.SetActive(false);
            effect.transform.position = this.curPos;
            effect.gameObject.SetActive(true);
        }
        effect.transform.position = this.curPos;
    }
}
