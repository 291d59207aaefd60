/*
 * Declares four two-way maps between a filter index and its Rdnet display name, one for each
 * pairing of band (high or low frequency) with filter set type (Rdnet or Local).
 */
using IXVALIN.Utils;

namespace IXVALIN.Filters.Filter
{
    internal interface IIndexToRdnetDisplayNameMap
    {
        BidirectionalMap<int, string> HighFrequencyRdnetFilterSetIndexToRdnetDisplayNameMap { get; }
        BidirectionalMap<int, string> LowFrequencyRdnetFilterSetIndexToRdnetDisplayNameMap { get; }

        BidirectionalMap<int, string> HighFrequencyLocalFilterSetIndexToRdnetDisplayNameMap { get; }
        BidirectionalMap<int, string> LowFrequencyLocalFilterSetIndexToRdnetDisplayNameMap { get; }
    }
}
