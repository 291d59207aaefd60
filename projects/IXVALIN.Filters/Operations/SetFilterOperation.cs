/*
 * Applies a filter to one box by building its internal id from rdnet display names, finding the
 * filter with that TypeId in the system definition, and handing its transfer function to the
 * output filter access.
 */
namespace IXVALIN.Filters.Operations
{
    using System;
    using System.Linq;
    using S4.Plugin.SystemDefinitionFilterData;
    using S4.Plugin.VirtualDSP.OutputFilters;
    using Utils;
    using Filter;

    internal class SetFilterOperation : ISetFilterOperation
    {
        private readonly IFilterConverter _filterConverter;
        private readonly ISystemDefinitionFilterData _systemDefinitionFilterData;
        private readonly IOutputFilterAccess _outputFilterAccess;

        public SetFilterOperation(
            IFilterConverter filterConverter, 
            ISystemDefinitionFilterData systemDefinitionFilterData,
            IOutputFilterAccess outputFilterAccess)
        {
            Throw.IfNull(filterConverter, "filterConverter");
            Throw.IfNull(systemDefinitionFilterData, "systemDefinitionFilterData");
            Throw.IfNull(outputFilterAccess, "outputFilterAccess");

            _filterConverter = filterConverter;
            _systemDefinitionFilterData = systemDefinitionFilterData;
            _outputFilterAccess = outputFilterAccess;
        }

        public void SetFilter(int boxIndex, string lowFrequencyRdnet, string highFrequencyRdnet, bool sub = false)
        {
            var gllInternalName = _filterConverter.ConvertRdnetDisplayNamesToGllInternalName(lowFrequencyRdnet, highFrequencyRdnet);
            // Sub filters have no high part, so their id is built from the low name alone, for
            // example "LF2_HF-".
            if (sub) gllInternalName = _filterConverter.ConvertSubFilterNameToGllInternalName(lowFrequencyRdnet);

            IFilter filter = null;
            // Sub ids are searched in the second filter set when one exists. Otherwise, including
            // sub requests when only one set exists, the first set is searched.
            if (sub && _systemDefinitionFilterData.FilterSets.Count() > 1)
            {
                gllInternalName = _filterConverter.ConvertSubFilterNameToGllInternalName(lowFrequencyRdnet);
                // SingleOrDefault throws if more than one filter carries the same TypeId, and
                // returns null when none does.
                filter = _systemDefinitionFilterData.FilterSets.ElementAt(1).Filters.SingleOrDefault(l => l.TypeId == gllInternalName);
            }
            else
            {
                filter = _systemDefinitionFilterData.FilterSets.First().Filters.SingleOrDefault(l => l.TypeId == gllInternalName);

            }
            
            if (filter == null)
            {
                throw new ArgumentException("The first filter group in the gll does not contain a filter with id: " + gllInternalName);
            }
            
            _outputFilterAccess.SetFilter(boxIndex, filter.TransferFunction);
        }
    }
}
