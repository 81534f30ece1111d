/*
 * Shows or hides the shared top bar whenever the current UI window changes, listening with the
 * highest priority. It registers whichever close button is in use under the "CloseBtn" identity.
 */
using Dorrimex.Event;
using UnityEngine;

public class TopBarView : GameBehaviour
{
    public Canvas canvas;

    public GameObject root;

    public GameObject closeBtn;

    protected override void Awake()
    {
        base.Awake();
        this.root.SetActive(false);
    }

    [ListenEventType(UIEvent.OnCurrentUIChange, int.MaxValue)]
    public void UpdateState(UIWindow window)
    {
        if (this.canvas)
        {
            if (window.isShowTopBar)
            {
                this.root.SetActive(true);
                // Sorting one above the window's canvas draws the bar just over that window.
                this.canvas.sortingOrder = window.GetComponent<Canvas>().sortingOrder + 1;
                Singleton<IdentityManager>.Instance.RegisterIdentity("CloseBtn", closeBtn);
            }
            else
            {
                this.root.SetActive(false);
                // Windows without the top bar register their own close button, if they have one.
                if (window.close)
                {
                    Singleton<IdentityManager>.Instance.RegisterIdentity("CloseBtn", window.close.gameObject);
                }
            }
        }
    }

    public void Back()
    {
        UIManager.Instance.Back();
    }
}
