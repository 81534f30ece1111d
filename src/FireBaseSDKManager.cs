/*
 * Checks Firebase dependencies when its object wakes; on success it stores the default app and
 * logs a GameLaunch analytics event with the local time.
 */
using System;
using Firebase.Analytics;
using UnityEngine;
public class FireBaseSDKManager : MonoBehaviour
{

    public static FireBaseSDKManager Instance;
    public Firebase.FirebaseApp app { get; private set; }
    async void Awake()
    {
        Instance = this;
        Debug.Log("start resolve all Firebase dependencies");
        // Awake returns here, so until the check completes Instance is already set but app is
        // still null.
        var status = await Firebase.FirebaseApp.CheckAndFixDependenciesAsync();
        if(status == Firebase.DependencyStatus.Available)
        {
            app = Firebase.FirebaseApp.DefaultInstance;
            Debug.Log($"resolve all Firebase dependencies: {status}");
            Dorrimex.Analysis.AnalysisManager.Instance.Event("GameLaunch", "LocalTime", TimeManager.Now);
        }
        else
        {
            Debug.LogError($"Could not resolve all Firebase dependencies: {status}");
        }
    }
}
