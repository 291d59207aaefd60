/*
 * Captures the task scheduler of the synchronization context current at construction; with none
 * present, TaskScheduler.FromCurrentSynchronizationContext throws InvalidOperationException.
 */
using System.Threading.Tasks;

namespace IXVALIN.Statics.Utils
{
    internal class UiSynchronizationContext : ISynchronizationContext
    {
        public UiSynchronizationContext()
        {
            Scheduler = TaskScheduler.FromCurrentSynchronizationContext();
        }

        public TaskScheduler Scheduler { get; }
    }
}
