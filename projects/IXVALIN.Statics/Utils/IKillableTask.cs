/*
 * Pairs a running task with a way to kill it.
 */
using System.Threading.Tasks;

namespace IXVALIN.Statics.Utils
{
    internal interface IKillableTask<T>
    {
        Task<T> Task { get; }
        void Kill();
    }
}
