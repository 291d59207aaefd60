/*
 * Supplies the task scheduler on which continuations can be scheduled.
 */
using System.Threading.Tasks;

namespace IXVALIN.Statics.Utils
{
    internal interface ISynchronizationContext
    {
        TaskScheduler Scheduler { get; }
    }
}
