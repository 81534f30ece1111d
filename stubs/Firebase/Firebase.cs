// Stand-in for the Firebase Unity SDK: FirebaseApp's dependency check, which answers Available at
// once, its default app, and Crashlytics.LogException, which writes the exception to the log.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available
    }

    public sealed class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();

        FirebaseApp() { }

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Crashlytics
{
    public static class Crashlytics
    {
        /// <summary>A non-fatal report: here it goes to the log.</summary>
        public static void LogException(Exception exception)
        {
            Debug.Log("Crashlytics non-fatal: " + exception);
        }
    }
}
