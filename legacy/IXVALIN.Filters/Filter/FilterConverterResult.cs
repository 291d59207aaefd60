/*
 * Pairs the low and the high frequency display filter parsed from one filter display name.
 */
namespace IXVALIN.Filters.Filter
{
    internal class FilterConverterResult
    {
        public DisplayFilter LowFrequencyFilter { get; }
        public DisplayFilter HighFrequencyFilter  { get; }

        public FilterConverterResult( DisplayFilter lowFrequencyFilter, DisplayFilter highFrequencyFilter  )
        {
            LowFrequencyFilter = lowFrequencyFilter;
            HighFrequencyFilter  = highFrequencyFilter;
        }
    }
}
