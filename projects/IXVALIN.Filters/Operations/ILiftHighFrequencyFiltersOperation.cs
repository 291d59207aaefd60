/*
 * Declares two actions that lift the high-frequency filters down or up.
 */
namespace IXVALIN.Filters.Operations
{
    internal interface ILiftHighFrequencyFiltersOperation
    {
        void LiftDown();
        void LiftUp();
    }
}
