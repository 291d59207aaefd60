/*
 * Pairs the low-frequency and high-frequency DisplayFilter parsed from one filter display name.
 */
namespace IXVALIN.Filters.Filter
{
    internal class FilterConverterResult
    {
        public FilterConverterResult(DisplayFilter lowFrequencyFilter, DisplayFilter highFrequencyFilter)
        {
            LowFrequencyFilter = lowFrequencyFilter;
            HighFrequencyFilter = highFrequencyFilter;
        }

        public DisplayFilter LowFrequencyFilter { get; }
        public DisplayFilter HighFrequencyFilter { get; }
    }
}
