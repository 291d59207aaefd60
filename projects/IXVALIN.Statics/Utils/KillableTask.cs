/*
 * Runs one function on a dedicated thread and reports its result, exception or cancellation
 * through a TaskCompletionSource; Kill cancels the task and aborts the thread if it has not
 * finished.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace IXVALIN.Statics.Utils
{
    internal class KillableTask<T> : IKillableTask<T>
    {
        private readonly TaskCompletionSource<T> _taskCompletionSource;
        private Thread _thread;
        private readonly object _lock = new object();

        public KillableTask()
        {
            _taskCompletionSource = new TaskCompletionSource<T>();
        }

        public Task<T> Task => _taskCompletionSource.Task;

        public void Kill()
        {
            lock (_lock)
            {
                // The lock makes cancelling and setting a result mutually exclusive: the thread is
                // aborted only when cancellation won, never after a result or exception was
                // stored.
                var completed = _taskCompletionSource.TrySetCanceled();
                if (completed) _thread.Abort();
            }
        }

        public void Run(Func<T> action)
        {
            _thread = new Thread(
                () =>
                {
                    try
                    {
                        var result = action.Invoke();
                        lock (_lock) _taskCompletionSource.TrySetResult(result);
                    }
                    catch (ThreadAbortException)
                    {
                        // The abort comes from Kill, which has already cancelled the task, so it
                        // is reset and the thread simply ends.
                        Thread.ResetAbort();
                    }
                    catch (Exception exception)
                    {
                        lock (_lock) _taskCompletionSource.TrySetException(exception);
                    }
                });
            _thread.Start();
        }
    }
}
