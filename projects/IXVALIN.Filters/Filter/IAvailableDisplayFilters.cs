/*
 * Declares the selectable display filters, listed separately for the low-frequency, high-frequency
 * and sub-frequency bands.
 */
using System.Collections.Generic;

namespace IXVALIN.Filters.Filter
{
    internal interface IAvailableDisplayFilters
    {
        IEnumerable<DisplayFilter> LowFrequencyFilters { get; }
        IEnumerable<DisplayFilter> HighFrequencyFilters { get; }
        IEnumerable<DisplayFilter> SubFrequencyFilters { get; }
    }
}
