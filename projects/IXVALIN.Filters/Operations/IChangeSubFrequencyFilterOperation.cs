/*
 * Changes the sub frequency filter to the one with the given Rd-Net display name.
 */
namespace IXVALIN.Filters.Operations
{
    internal interface IChangeSubFrequencyFilterOperation
    {
        void Execute(string newSubFrequencyRdnetDisplayName);
    }
}
