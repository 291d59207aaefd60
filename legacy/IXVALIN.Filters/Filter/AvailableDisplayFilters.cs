/*
 * Builds the lists of low and high frequency display filters from the filter display names in the
 * first filter set of the system definition data. Each name is split by the converter into one low
 * and one high filter, and repeated Rdnet names are kept only once. The Rdnet names are then
 * sorted by numeric value, high ascending and low descending.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using IXVALIN.Utils;
using S4.Plugin.SystemDefinitionFilterData;

namespace IXVALIN.Filters.Filter
{
    internal class AvailableDisplayFilters : IAvailableDisplayFilters
    {
        private readonly List<DisplayFilter> _lowFrequencyFilters;
        private readonly List<DisplayFilter> _highFrequencyFilters;

        public AvailableDisplayFilters( ISystemDefinitionFilterData systemDefinitionFilterData, IFilterConverter filterConverter )
        {
            Throw.IfNull( systemDefinitionFilterData, nameof( systemDefinitionFilterData ) );
            Throw.IfNull( filterConverter, nameof( filterConverter ) );

            // An empty set of filter sets would leave nothing to read below, so construction stops
            // here.
            if( systemDefinitionFilterData.FilterSets.Any() == false )
            {
                throw new InvalidOperationException( "SystemDefinitionFilterData must contain at least one filter group!" );
            }

            var highFrequencyFiltersByRdnetDisplayName = new Dictionary<string, DisplayFilter>();
            var lowFrequencyFiltersByRdnetDisplayName = new Dictionary<string, DisplayFilter>();

            // Only the first filter set is read; any further sets are ignored.
            foreach( var filter in systemDefinitionFilterData.FilterSets.First().Filters )
            {
                var converterResult = filterConverter.ConvertFilterDisplayNameToDisplayFilter( filter.DisplayName );

                //Dont add duplicates.
                if( lowFrequencyFiltersByRdnetDisplayName.ContainsKey( converterResult.LowFrequencyFilter.DisplayNameRdnet ) == false )
                {
                    // The first filter seen for an Rdnet name wins; later ones with the same name
                    // are dropped even if their local data differs.
                    lowFrequencyFiltersByRdnetDisplayName.Add( converterResult.LowFrequencyFilter.DisplayNameRdnet, converterResult.LowFrequencyFilter );
                }
                if( highFrequencyFiltersByRdnetDisplayName.ContainsKey( converterResult.HighFrequencyFilter.DisplayNameRdnet ) == false )
                {
                    highFrequencyFiltersByRdnetDisplayName.Add( converterResult.HighFrequencyFilter.DisplayNameRdnet, converterResult.HighFrequencyFilter );
                }
            }

            // Sorted numerically and then reversed, so low filters run from largest to smallest,
            // e.g. 15, 2, 1.1.
            _lowFrequencyFilters = lowFrequencyFiltersByRdnetDisplayName.Values
                .OrderBy( l => l.DisplayNameRdnet, new NumericDisplayNameComparer() )
                .Reverse()
                .ToList();
            // Sorted numerically ascending, e.g. 1.1, 2, 15, where an ordinal string sort would
            // give 1.1, 15, 2.
            _highFrequencyFilters = highFrequencyFiltersByRdnetDisplayName.Values
                .OrderBy( l => l.DisplayNameRdnet, new NumericDisplayNameComparer() )
                .ToList();
        }

        public IEnumerable<DisplayFilter> LowFrequencyFilters  { get { return _lowFrequencyFilters; } }
        public IEnumerable<DisplayFilter> HighFrequencyFilters { get { return _highFrequencyFilters; } }


        /// <summary>
        /// Compares two names as invariant-culture numbers, so "1.1" parses as one point one
        /// whatever the machine culture is.
        /// </summary>
        private class NumericDisplayNameComparer: IComparer<string>
        {
            public int Compare( string x, string y )
            {
                double a;
                double b;

                try
                {
                    a = double.Parse( x, CultureInfo.InvariantCulture); 
                    b = double.Parse( y, CultureInfo.InvariantCulture );
                }
                catch
                {
                    // Any parse failure in either name becomes an ArgumentException, which
                    // surfaces from the sort in the constructor.
                    throw new ArgumentException( "All Rdnet display names must be numbers! For example: '1.1', '15'" );
                }

                if( a < b )
                {
                    return -1;
                }

                if( a > b )
                {
                    return 1;
                }

                return 0;
            }
        }
    }
}
