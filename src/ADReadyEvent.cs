/*
 * Logs a reward video Ready analytics event, tagged with eventName, whenever this object is
 * enabled.
 */
using Dorrimex.Analysis;
using UnityEngine;

public class ADReadyEvent : MonoBehaviour
{
	public string eventName;

	void OnEnable()
    {
        AnalysisManager.Instance.Event("RewardVideo", "Type", eventName, "State", "Ready");
    }
}
