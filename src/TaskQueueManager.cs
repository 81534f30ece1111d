using System;
using System.Collections.Generic;
using System.Threading.Tasks;

/// <summary>
/// Plays queued tasks one at a time, in the order they were queued. Execute (UIManager.Update,
/// only while the main window is up) starts the next task once the running one has completed.
/// Names label the tasks and are not de-duplicated.
/// </summary>
public class TaskQueueManager : Singleton<TaskQueueManager>
{
    readonly Queue<Func<Task>> tasks = new Queue<Func<Task>>();
    Task running;

    public void Enqueue(string name, Func<Task> task)
    {
        tasks.Enqueue(task);
    }

    /// <summary>
    /// Runs action in turn, then holds the queue for delay milliseconds.
    /// </summary>
    public void Enqueue(string name, Action action, int delay)
    {
        Enqueue(name, async () =>
        {
            action();
            await Task.Delay(delay);
        });
    }

    public void Execute()
    {
        if (running != null && !running.IsCompleted)
        {
            return;
        }
        running = tasks.Count > 0 ? tasks.Dequeue()() : null;
    }
}
