/*
 * Builds four fixed two-way maps between list positions and Rdnet names, one per frequency band
 * and filter set. They are computed once in the constructor from the available display filters, in
 * their sorted order. Local maps count only filters that have a local name, yet they still map to
 * Rdnet names.
 */
using System.Linq;
using S4.Plugin.SystemDefinitionFilterData;
using IXVALIN.Utils;

namespace IXVALIN.Filters.Filter
{
    internal class IndexToRdnetDisplayNameMap : IIndexToRdnetDisplayNameMap
    {
        private readonly IAvailableDisplayFilters _availableDisplayFilters;

        /// <summary>
        /// Rdnet maps use each filter's position in the full list; local maps use its position
        /// among filters with a local name.
        /// </summary>
        private BidirectionalMap< int, string > _highFrequencyRdnetFilterSetIndexToValueMap;
        private BidirectionalMap< int, string > _lowFrequencyRdnetFilterSetIndexToValueMap;
        private BidirectionalMap< int, string > _highFrequencyLocalFilterSetIndexToValueMap;
        private BidirectionalMap< int, string > _lowFrequencyLocalFilterSetIndexToValueMap;

        public IndexToRdnetDisplayNameMap( IAvailableDisplayFilters availableDisplayFilters )
        {
            Throw.IfNull( availableDisplayFilters, nameof( availableDisplayFilters ) );

            _availableDisplayFilters = availableDisplayFilters;

            CreateHighFrequencyFilterIndexToDisplayNameMap();

            CreateLowFrequencyFilterIndexToDisplayNameMap();
        }

        public BidirectionalMap< int, string > HighFrequencyRdnetFilterSetIndexToRdnetDisplayNameMap
        {
            get { return _highFrequencyRdnetFilterSetIndexToValueMap; }
        }

        public BidirectionalMap< int, string > LowFrequencyRdnetFilterSetIndexToRdnetDisplayNameMap
        {
            get { return _lowFrequencyRdnetFilterSetIndexToValueMap; }
        }

        public BidirectionalMap< int, string > HighFrequencyLocalFilterSetIndexToRdnetDisplayNameMap
        {
            get { return _highFrequencyLocalFilterSetIndexToValueMap; }
        }

        public BidirectionalMap< int, string > LowFrequencyLocalFilterSetIndexToRdnetDisplayNameMap
        {
            get { return _lowFrequencyLocalFilterSetIndexToValueMap; }
        }


        private void CreateHighFrequencyFilterIndexToDisplayNameMap()
        {
            _highFrequencyRdnetFilterSetIndexToValueMap = new BidirectionalMap< int, string >();
            _highFrequencyLocalFilterSetIndexToValueMap = new BidirectionalMap< int, string >();

            // localIndex only advances for filters with a local name, so local positions stay
            // gapless.
            int localIndex = 0;
            for( int i = 0; i < _availableDisplayFilters.HighFrequencyFilters.Count(); i++ )
            {
                var filter = _availableDisplayFilters.HighFrequencyFilters.ElementAt( i );
                var filterDisplayName = filter.DisplayNameRdnet;
                
                // Example: high filters [1.1 (local), 2 (no local), 15 (local)] give Rdnet map
                // 0→1.1, 1→2, 2→15 and local map 0→1.1, 1→15.
                _highFrequencyRdnetFilterSetIndexToValueMap.Add( i, filterDisplayName );

                if( filter.DisplayNameLocal.IsNotNull )
                {
                    _highFrequencyLocalFilterSetIndexToValueMap.Add( localIndex, filter.DisplayNameRdnet );
                    localIndex++;
                }
            }
        }

        /// <summary>
        /// Same scheme as the high band, but over LowFrequencyFilters, which run in descending
        /// numeric order.
        /// </summary>
        private void CreateLowFrequencyFilterIndexToDisplayNameMap()
        {
            _lowFrequencyRdnetFilterSetIndexToValueMap = new BidirectionalMap< int, string >();
            _lowFrequencyLocalFilterSetIndexToValueMap = new BidirectionalMap< int, string >();

            int localIndex = 0;
            for( int i = 0; i < _availableDisplayFilters.LowFrequencyFilters.Count(); i++ )
            {
                var filter = _availableDisplayFilters.LowFrequencyFilters.ElementAt( i );
                var filterDisplayName = filter.DisplayNameRdnet;
                
                _lowFrequencyRdnetFilterSetIndexToValueMap.Add( i, filterDisplayName );

                if( filter.DisplayNameLocal.IsNotNull )
                {
                    _lowFrequencyLocalFilterSetIndexToValueMap.Add( localIndex, filter.DisplayNameRdnet );
                    localIndex++;
                }
            }
        }
    }
}
