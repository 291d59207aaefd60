/*
 * Declares an operation that sets the low-frequency filter by Rdnet display name.
 */
namespace IXVALIN.Filters.Operations
{
    internal interface IChangeLowFrequencyFilterOperation
    {
        void Execute(string newLowFrequencyRdnetDisplayName);
    }
}
