using System;
using System.Threading;

namespace Dorrimex.Async
{
    /// <summary>
    /// Runs actions on the main thread, in the next frame: they are posted to the main thread's
    /// SynchronizationContext, the one current at the last call made on the main thread (calls from
    /// other threads have none of their own).
    /// </summary>
    public static class UnityThread
    {
        static SynchronizationContext mainContext;

        public static void ExecuteUpdate(Action action)
        {
            mainContext = SynchronizationContext.Current ?? mainContext;
            mainContext.Post(state => action(), null);
        }
    }
}
