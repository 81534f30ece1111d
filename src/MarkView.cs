/*
 * Shows a star rating prompt the first time a tracked element reaches level 10 or the player
 * shares, then routes the result. Submitting more than 3 stars opens the app market, and 3 or
 * fewer opens the feedback panel. Both submit and close hide the prompt and log the stars together
 * with what triggered it. The IsMark and IsMarkShowed flags on StateModel decide whether
 * CheckState may show the prompt at all.
 */
using Dorrimex.Analysis;
using Dorrimex.Event;
using System.Threading.Tasks;
using UnityEngine;

public class MarkView : GameBehaviour
{
    public StarGroups groups;

    public GameObject mark_obj;

    public GameObject feedBack;

    private Color color;

    bool flag;

    [Inject]
    private StateModel StateModel { get; set; }

    /// <summary>
    /// Set by each event handler just before it calls CheckState, so the analytics events record
    /// what opened the prompt.
    /// </summary>
    private string triggerType = string.Empty;

    protected override void Start()
    {
        base.Start();
        mark_obj.SetActive(false);
    }

    public void OnStarsChange()
    {
    }

    public void OnClickSubmit()
    {
        // Marking as rated, whatever the star count, stops CheckState from showing the prompt
        // again.
        StateModel.IsMark.Value = true;
        if (groups.Value > 3)
        {
            Singleton<PlatformManager>.Instance.OpenAppMarket();
        }
        else
        {
            feedBack.SetActive(true);
        }
        mark_obj.SetActive(false);
        AnalysisManager.Instance.Event("Rate", "Type", triggerType, "Star", groups.Value.ToString());
    }

    public void OnClickClose()
    {
        mark_obj.SetActive(false);
        AnalysisManager.Instance.Event("Rate", "Type", triggerType, "Star", groups.Value.ToString());
    }

    private async void CheckState()
    {
        if (!StateModel.IsMark.Value && !StateModel.IsMarkShowed.Value)
        {
            // The shown flag is set before the one-second wait, so another event arriving during
            // the delay does not show the prompt a second time.
            StateModel.IsMarkShowed.Value = true;

            AnalysisManager.Instance.Event("UI_Interview", "Type", "Rate");

            await Task.Delay(1000);

            mark_obj.SetActive(true);
        }
    }

    [ListenEventType(GameEvent.OnElementMaxLevelUpdate, -1)]
    private void OnElementMaxLevelUpdate(int level)
    {
        if (level >= 10)
        {
            triggerType = "10L.v";
            CheckState();
        }
    }

    [ListenEventType(ShareEvent.OnShare)]
    private void OnShare()
    {
        triggerType = "Share";
        CheckState();
    }
}
