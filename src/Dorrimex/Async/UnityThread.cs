using System;
using System.Threading;

namespace Dorrimex.Async
{
    /// <summary>
    /// Runs actions on the main thread, in the next frame: they are posted to the main thread's
    /// SynchronizationContext, captured when the class is first used, so that first use must be on
    /// the main thread (the ad client's first callbacks, raised while ADInterface.Awake starts it).
    /// </summary>
    public static class UnityThread
    {
        static readonly SynchronizationContext mainContext = SynchronizationContext.Current;

        public static void ExecuteUpdate(Action action)
        {
            mainContext.Post(state => action(), null);
        }
    }
}
