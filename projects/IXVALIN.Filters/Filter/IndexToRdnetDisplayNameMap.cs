/*
 * Numbers the available display filters by position so that list indexes can be translated to
 * rdnet display names and back. Both pairs of maps are built once in the constructor from the
 * already sorted lists in IAvailableDisplayFilters. Later changes to those filters are not
 * reflected.
 */
namespace IXVALIN.Filters.Filter
{
    using System.Linq;
    using Utils;

    internal class IndexToRdnetDisplayNameMap : IIndexToRdnetDisplayNameMap
    {
        private readonly IAvailableDisplayFilters _availableDisplayFilters;
        private BidirectionalMap<int, string> _highFrequencyRdnetFilterSetIndexToValueMap;
        private BidirectionalMap<int, string> _lowFrequencyRdnetFilterSetIndexToValueMap;
        private BidirectionalMap<int, string> _highFrequencyLocalFilterSetIndexToValueMap;
        private BidirectionalMap<int, string> _lowFrequencyLocalFilterSetIndexToValueMap;

        public IndexToRdnetDisplayNameMap(IAvailableDisplayFilters availableDisplayFilters)
        {
            Throw.IfNull(availableDisplayFilters, "availableDisplayFilters");

            // The field must be set before the two builders run, because they read the filters
            // through it.
            _availableDisplayFilters = availableDisplayFilters;
            CreateHighFrequencyFilterIndexToDisplayNameMap();
            CreateLowFrequencyFilterIndexToDisplayNameMap();
        }

        public BidirectionalMap<int, string> HighFrequencyRdnetFilterSetIndexToRdnetDisplayNameMap
        { 
            get { return _highFrequencyRdnetFilterSetIndexToValueMap; }
        }

        public BidirectionalMap<int, string> LowFrequencyRdnetFilterSetIndexToRdnetDisplayNameMap
        {
            get { return _lowFrequencyRdnetFilterSetIndexToValueMap; }
        }

        public BidirectionalMap<int, string> HighFrequencyLocalFilterSetIndexToRdnetDisplayNameMap
        {
            get { return _highFrequencyLocalFilterSetIndexToValueMap; }
        }

        public BidirectionalMap<int, string> LowFrequencyLocalFilterSetIndexToRdnetDisplayNameMap
        {
            get { return _lowFrequencyLocalFilterSetIndexToValueMap; }
        }

        private void CreateHighFrequencyFilterIndexToDisplayNameMap()
        {
            _highFrequencyRdnetFilterSetIndexToValueMap = new BidirectionalMap<int, string>();
            _highFrequencyLocalFilterSetIndexToValueMap = new BidirectionalMap<int, string>();
            
            // The rdnet map uses every filter's position, while the local map counts only filters
            // that have a local name. For filters A (local), B (none) and C (local), the rdnet map
            // is 0→A, 1→B, 2→C and the local map is 0→A, 1→C.
            int indexInLocalFilterSet = 0;
            for (var i = 0; i < _availableDisplayFilters.HighFrequencyFilters.Count(); i++)
            {
                var availableFilter = _availableDisplayFilters.HighFrequencyFilters.ElementAt(i);

                _highFrequencyRdnetFilterSetIndexToValueMap.Add(i, availableFilter.DisplayNameRdnet);

                if (availableFilter.DisplayNameLocal.IsNotNull)
                {
                    // Even the local map stores the rdnet display name as its value, so callers
                    // work with rdnet names in both filter set modes.
                    _highFrequencyLocalFilterSetIndexToValueMap.Add(indexInLocalFilterSet, availableFilter.DisplayNameRdnet);
                    ++indexInLocalFilterSet;
                }
            }
        }

        /// <summary>
        /// Mirrors the high-frequency builder over the low-frequency list, which is sorted in
        /// descending numeric order.
        /// </summary>
        private void CreateLowFrequencyFilterIndexToDisplayNameMap()
        {
            _lowFrequencyRdnetFilterSetIndexToValueMap = new BidirectionalMap<int, string>();
            _lowFrequencyLocalFilterSetIndexToValueMap = new BidirectionalMap<int, string>();
            
            int indexInLocalFilterSet = 0;
            for (var i = 0; i < _availableDisplayFilters.LowFrequencyFilters.Count(); i++)
            {
                var availableFilter = _availableDisplayFilters.LowFrequencyFilters.ElementAt(i);

                _lowFrequencyRdnetFilterSetIndexToValueMap.Add(i, availableFilter.DisplayNameRdnet);

                if (availableFilter.DisplayNameLocal.IsNotNull)
                {
                    _lowFrequencyLocalFilterSetIndexToValueMap.Add(indexInLocalFilterSet, availableFilter.DisplayNameRdnet);
                    ++indexInLocalFilterSet;
                }
            }
        }
    }
}
