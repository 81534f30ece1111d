/*
 * Handles the prompt to start the link mini-game. The open event shows the view, logs an analytics
 * event, vibrates the device and starts a 15-second countdown. Update ticks the countdown only
 * while the view is active and no guide runs. When it runs out, the view closes and the game is
 * reset, while the start button closes the view and starts the game.
 */
using Facebook.Unity;
using UnityEngine;

public class LinkGameTrigger : UIBehaviour
{
    public GameObject view;
    private float timer;
    private float show_time = 15;

    [Inject]
    private ShopComponent ShopComponent { get; set; }

    [ListenEventType(GameEvent.OnLinkGameOpen)]
    void OnLinkGameOpen()
    {
        view.SetActive(true);
        Dorrimex.Analysis.AnalysisManager.Instance.Event("UI_Interview", "Type", "小游戏选择是否开始");
        timer = show_time;
        Handheld.Vibrate();
    }

    private void Update()
    {
        // A running guide or a hidden view pauses the countdown instead of consuming it.
        if (GuideView.IsGuiding || !view.activeInHierarchy)
            return;

        // Expiry needs the timer to drop below zero, so it fires one frame after reaching exactly
        // 0.
        if (timer < 0)
        {
            view.SetActive(false);
            // The reset is skipped when no LinkGameManager instance exists.
            LinkGameManager.Ins?.ResetGame();
        }
        else
        {
            timer -= Time.deltaTime;
        }
    }

    public void OnClickStart()
    {
        view.SetActive(false);
        LinkGameManager.Ins.StartLinkGame();
    }
}
