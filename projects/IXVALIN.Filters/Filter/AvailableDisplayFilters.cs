/*
 * Builds the filter choices offered for display from the system definition's filter sets. The
 * constructor asks the converter to parse each filter's display name into a low-frequency and a
 * high-frequency DisplayFilter. It collects those parts from the first set, and the low-frequency
 * parts from the second set as sub filters when a second set exists. It keeps one entry per rdnet
 * display name and sorts the lists once. The three properties then expose them read-only.
 */
using System.Globalization;

namespace IXVALIN.Filters.Filter
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Utils;
    using S4.Plugin.SystemDefinitionFilterData;

    internal class AvailableDisplayFilters : IAvailableDisplayFilters
    {
        private readonly List<DisplayFilter> _lowFrequencyFilters;
        private readonly List<DisplayFilter> _highFrequencyFilters;
        private readonly List<DisplayFilter> _subFrequencyFilters;

        public AvailableDisplayFilters(
            ISystemDefinitionFilterData systemDefinitionFilterData,
            IFilterConverter filterConverter)
        {
            Throw.IfNull(systemDefinitionFilterData, "systemDefinitionFilterData");
            Throw.IfNull(filterConverter, "filterConverter");

            // Only the first two filter sets are read, so an empty list of sets is rejected here
            // rather than failing later at First().
            if (systemDefinitionFilterData.FilterSets.Any() == false)
            {
                throw new InvalidOperationException("SystemDefinitionFilterData must contain at least one filter group!");
            }

            var highFrequencyFiltersDict = new Dictionary<string, DisplayFilter>();
            var lowFrequencyFiltersDict = new Dictionary<string, DisplayFilter>();
            var subFrequencyFiltersDict = new Dictionary<string, DisplayFilter>();

            // Many filters share a low or high part, so each dictionary keeps only the first
            // DisplayFilter seen for a given rdnet display name and drops later duplicates.
            foreach (var filter in systemDefinitionFilterData.FilterSets.First().Filters)
            {
                var result = filterConverter.ConvertFilterDisplayNameToDisplayFilter(filter.DisplayName);

                if (lowFrequencyFiltersDict.ContainsKey(result.LowFrequencyFilter.DisplayNameRdnet) == false)
                {
                    lowFrequencyFiltersDict.Add(result.LowFrequencyFilter.DisplayNameRdnet, result.LowFrequencyFilter);
                }

                if (highFrequencyFiltersDict.ContainsKey(result.HighFrequencyFilter.DisplayNameRdnet) == false)
                {
                    highFrequencyFiltersDict.Add(result.HighFrequencyFilter.DisplayNameRdnet, result.HighFrequencyFilter);
                }
            }

            if(systemDefinitionFilterData.FilterSets.Count() > 1)
            {
                // For the second filter set only the low-frequency part of each parsed name is
                // kept, and it becomes a sub filter.
                foreach(var filter in systemDefinitionFilterData.FilterSets.ElementAt(1).Filters)
                {
                    var result = filterConverter.ConvertFilterDisplayNameToDisplayFilter(filter.DisplayName);

                    if (subFrequencyFiltersDict.ContainsKey(result.LowFrequencyFilter.DisplayNameRdnet) == false)
                    {
                        subFrequencyFiltersDict.Add(result.LowFrequencyFilter.DisplayNameRdnet, result.LowFrequencyFilter);
                    }

                }
            }
            // Ordering is numeric, not textual. The names "1.1", "15" and "2" sort as 1.1, 2, 15
            // for the high list, while Reverse makes the low list 15, 2, 1.1.
            _lowFrequencyFilters = lowFrequencyFiltersDict.Values.OrderBy(l => l.DisplayNameRdnet, new NumericDisplayNameComparer()).Reverse().ToList();
            _highFrequencyFilters = highFrequencyFiltersDict.Values.OrderBy(l => l.DisplayNameRdnet, new NumericDisplayNameComparer()).ToList();
            // Sub filters are not sorted and keep the dictionary's enumeration order.
            _subFrequencyFilters = subFrequencyFiltersDict.Values.ToList();

        }

        private class NumericDisplayNameComparer : IComparer<string>
        {

            /// <summary>
            /// Both names are parsed with the invariant culture, so "1.5" is read with a dot as the
            /// decimal separator. Any parse failure becomes an ArgumentException. With a single
            /// entry no comparison runs, so that name is not checked.
            /// </summary>
            public int Compare(string x, string y)
            {
                double numX, numY;

                try
                {
                    numX = double.Parse(x, CultureInfo.InvariantCulture);
                    numY = double.Parse(y, CultureInfo.InvariantCulture);
                }
                catch 
                {
                    throw new ArgumentException("All Rdnet display names must be numbers! For example: '1.1', '15'");
                }

                if (numX < numY)
                {
                    return -1;
                }

                if (numX > numY)
                {
                    return 1;
                }

                return 0;
            }
        }

        public IEnumerable<DisplayFilter> LowFrequencyFilters
        {
            get { return _lowFrequencyFilters; }
        }

        public IEnumerable<DisplayFilter> HighFrequencyFilters
        {
            get { return _highFrequencyFilters; }
        }

        public IEnumerable<DisplayFilter> SubFrequencyFilters
        {
            get { return _subFrequencyFilters; }
        }
    }
}
