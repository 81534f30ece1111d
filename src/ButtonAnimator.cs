/*
 * Plays Normal, Highlighted and Pressed animator states from pointer events and plays the button
 * sound on release. If the object has no Animator, Awake adds one and loads its controller from
 * Resources at "Animation/Button", so that controller must contain those three state names.
 */
using Dorrimex.Util;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 按钮动画
/// </summary>
public class ButtonAnimator : MonoBehaviour, IPointerEnterHandler,IPointerExitHandler,IPointerDownHandler,IPointerUpHandler{

    bool isPressed = false;
    bool isEnter = false;

    UnityEngine.UI.Button button;

    Animator animator;
	// Use this for initialization
	void Awake () {
        animator = GetComponent<Animator>();
        if(!animator)
        {
            animator = gameObject.AddComponent<Animator>();
            animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animation/Button");
        }

        button = GetComponent<UnityEngine.UI.Button>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isPressed = true;
        animator.Play("Pressed");
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isEnter = true;
        animator.Play("Highlighted");
    }

    /// <summary>
    /// While the button is still held, leaving it keeps the Pressed look; the release then decides
    /// the final state.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        isEnter = false;
        if (!isPressed)
        {
            animator.Play("Normal");
        }
    }

    /// <summary>
    /// Release goes back to Highlighted if the pointer is still over the button, so pressing,
    /// dragging off and releasing ends in Normal.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        isPressed = false;
        if (isEnter)
        {
            animator.Play("Highlighted");
        }
        else
        {
            animator.Play("Normal");
        }

        AudioManager.PlayClip(AudioManager.Clip.按钮, 1f);
    }
    
}
