/*
 * Applies a filter to one output box. It builds a name from the low and high Rdnet names, looks it
 * up by TypeId in the first filter set, and passes that filter's transfer function to the output
 * access.
 */
using System;
using System.Linq;
using IXVALIN.Filters.Filter;
using IXVALIN.Utils;
using S4.Plugin.SystemDefinitionFilterData;
using S4.Plugin.VirtualDSP.OutputFilters;

namespace IXVALIN.Filters.Operations
{
    internal class SetFilterOperation : ISetFilterOperation
    {
        private readonly IFilterConverter                _filterConverter;
        private readonly ISystemDefinitionFilterData     _systemDefinitionFilterData;
        private readonly IOutputFilterAccess             _outputFilterAccess;

        public SetFilterOperation( 
            IFilterConverter filterConverter,
            ISystemDefinitionFilterData systemDefinitionFilterData,
            IOutputFilterAccess outputFilterAccess )
        {
            Throw.IfNull( filterConverter, nameof( filterConverter ) );
            Throw.IfNull( systemDefinitionFilterData, nameof( systemDefinitionFilterData ) );
            Throw.IfNull( outputFilterAccess, nameof( outputFilterAccess ) );

            _filterConverter            = filterConverter;
            _systemDefinitionFilterData = systemDefinitionFilterData;
            _outputFilterAccess         = outputFilterAccess;
        }

        public void SetFilter( int boxIndex, string lowFrequencyRdnet, string highFrequencyRdnet )
        {
            var internalName           = _filterConverter.ConvertRdnetDisplayNamesToGllInternalName( lowFrequencyRdnet, highFrequencyRdnet );
            // SingleOrDefault throws if more than one filter has the id and returns null if none
            // has it; the null case is handled below.
            var filter                 = _systemDefinitionFilterData.FilterSets.First().Filters.SingleOrDefault( l => l.TypeId == internalName );

            if( filter == null )
            {
                throw new ArgumentException( "The first filter group in the gll does not contain a filter with id: " + internalName );
            }

            // boxIndex is passed through unchanged.
            _outputFilterAccess.SetFilter( boxIndex, filter.TransferFunction );
        }
    }
}
