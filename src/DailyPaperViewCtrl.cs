/*
 * On each day end, reopens the DailyPaper window at once if it is already in the window stack, or
 * otherwise queues it for the next return to the main UI. It then queues a RandomReward window and
 * GameModel.NextDay for that return, registered in this order.
 */
using UnityEngine;

public class DailyPaperViewCtrl : UIController
{
    [Inject]
    private CompetitorComponent competitor { get; set; }

    [Inject]
    private GameModel gameModel { get; set; }

    [ListenEventType(GameModel.Event.OnDayEnd)]
    private void OnDayEnd()
    {
        UIWindow window = UIManager.Instance.FindWindowInStack(WindowType.DailyPaper);
        if (window)
        {
            window.Close();
            ShowWindow(WindowType.DailyPaper, this);
        }
        else
        {
            UIManager.Instance.AddActionOnBackMainUI(() =>
            {
                ShowWindow(WindowType.DailyPaper, this);
            });
        }

        UIManager.Instance.AddActionOnBackMainUI(() =>
        {
            ShowWindow(WindowType.RandomReward, this);
        });

        UIManager.Instance.AddActionOnBackMainUI(() =>
        {
            gameModel.NextDay();
        });
    }
}
