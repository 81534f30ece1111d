// Stand-in for Unity-Logs-Viewer's ReporterMessageReceiver, in the modified form the game builds on:
// the Reporter sends OnShowReporter / OnHideReporter to it when the log console opens and closes,
// and subclasses override them (protected virtual here, private in the stock asset).
using UnityEngine;

public class ReporterMessageReceiver : MonoBehaviour
{
    protected virtual void OnShowReporter()
    {
    }

    protected virtual void OnHideReporter()
    {
    }
}
