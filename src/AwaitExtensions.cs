using System.Collections;
using System.Threading.Tasks;
using UnityEngine;
using Zensator;

/// <summary>
/// Lets Unity's async operations and coroutines be awaited, and lets a Task be started without
/// being awaited.
/// </summary>
public static class AwaitExtensions
{
    /// <summary>
    /// Fire-and-forget for a Task: the task runs on, and an exception it ends with is rethrown on
    /// the main loop's synchronization context instead of being lost with the Task.
    /// </summary>
    public static async void WrapErrors(this Task task)
    {
        await task;
    }

    /// <summary>
    /// Completes when the operation is done; the result is the operation itself.
    /// </summary>
    public static JAwaiter<AsyncOperation> GetAwaiter(this AsyncOperation operation)
    {
        var awaiter = new JAwaiter<AsyncOperation>();
        whenDone(operation, () => awaiter.Complete(operation));
        return awaiter;
    }

    /// <summary>
    /// Completes when the resource has loaded; the result is the loaded asset (null if none).
    /// </summary>
    public static JAwaiter<Object> GetAwaiter(this ResourceRequest request)
    {
        var awaiter = new JAwaiter<Object>();
        whenDone(request, () => awaiter.Complete(request.asset));
        return awaiter;
    }

    /// <summary>
    /// Runs the enumerator as a coroutine on the main thread and completes when it ends.
    /// </summary>
    public static JAwaiter<object> GetAwaiter(this IEnumerator coroutine)
    {
        var awaiter = new JAwaiter<object>();
        var scheduler = JScheduler.Instance;
        if (scheduler.IsMainThread)
        {
            scheduler.RunCoroutine(coroutine, () => awaiter.Complete(null));
        }
        else
        {
            scheduler.AddMainThreadCommand(() => scheduler.RunCoroutine(coroutine, () => awaiter.Complete(null)));
        }
        return awaiter;
    }

    /// <summary>
    /// Completes once the seconds have passed on the frame loop (a coroutine that yields the
    /// instruction, as Unity's frame loop times it).
    /// </summary>
    public static JAwaiter<object> GetAwaiter(this WaitForSeconds instruction)
    {
        return waitFor(instruction).GetAwaiter();
    }

    private static IEnumerator waitFor(YieldInstruction instruction)
    {
        yield return instruction;
    }

    private static void whenDone(AsyncOperation operation, System.Action onDone)
    {
        if (operation.isDone)
        {
            onDone();
            return;
        }
        // The awaiter ignores a second completion, so a done check after subscribing closes the
        // gap in which the operation could finish unobserved.
        operation.completed += _ => onDone();
        if (operation.isDone)
        {
            onDone();
        }
    }
}
