// Stand-in for Cysharp's UniTask (the package is not available here): the awaitable an async UniTask method
// returns, carried here by a plain Task. Its continuations run where the awaits resume (the frame loop's
// main-thread context), as with a Task.
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Cysharp.Threading.Tasks
{
    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        readonly Task _task;

        internal UniTask(Task task) { _task = task; }

        public TaskAwaiter GetAwaiter() => (_task ?? Task.CompletedTask).GetAwaiter();
    }
}
