/*
 * Declares an operation assigning a new Rdnet display name to a given high-frequency filter.
 */
using IXVALIN.Filters.Model;

namespace IXVALIN.Filters.Operations
{
    internal interface IChangeHighFrequencyFilterOperation
    {
        void Execute(IFilter highFrequencyFilter, string newRdnetDisplayName);
    }
}
