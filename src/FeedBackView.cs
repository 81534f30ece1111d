/*
 * Logs an analytics event when the contact panel opens, and another when one of its buttons is
 * clicked, tagged with that button's type string.
 */
using Dorrimex.Analysis;
using UnityEngine;

public class FeedBackView : MonoBehaviour
{
    protected void OnEnable()
    {
        AnalysisManager.Instance.Event("UI_Interview","Type", "ContactUs");
    }

    public void OnClickBtn(string type)
    {
        AnalysisManager.Instance.Event("ContactUs", "Type", type);
    }
}
