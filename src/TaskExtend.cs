using System.Collections;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

public static class TaskExtend
{
    /// <summary>
    /// A coroutine that waits until task is done, then rethrows its exception if it faulted.
    /// </summary>
    public static IEnumerator AsIEnumerator(this Task task)
    {
        while (!task.IsCompleted)
        {
            yield return null;
        }
        if (task.IsFaulted)
        {
            ExceptionDispatchInfo.Capture(task.Exception.InnerException).Throw();
        }
    }
}
