/*
 * Turns the mask object on when the reporter is shown and off when it is hidden, after the base
 * handling runs.
 */
using UnityEngine;

public class CustomReporterReceiver : ReporterMessageReceiver {
    public GameObject mask;

    protected override void OnShowReporter()
    {
        base.OnShowReporter();
        mask.SetActive(true);
    }

    protected override void OnHideReporter()
    {
        base.OnHideReporter();
        mask.SetActive(false);
    }
}
