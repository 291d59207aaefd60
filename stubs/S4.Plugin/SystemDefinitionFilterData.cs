// Stand-in for the S4 host: the filter data of the system definition (gll), grouped in filter sets.
using System.Collections.Generic;

namespace S4.Plugin.SystemDefinitionFilterData
{
    public interface IFilter
    {
        string DisplayName { get; }
        string TypeId { get; }
        object TransferFunction { get; }
    }

    public interface IFilterSet
    {
        IEnumerable<IFilter> Filters { get; }
    }

    public interface ISystemDefinitionFilterData
    {
        IEnumerable<IFilterSet> FilterSets { get; }
    }

    public class Filter : IFilter
    {
        public Filter(string displayName, string typeId, object transferFunction)
        {
            DisplayName = displayName;
            TypeId = typeId;
            TransferFunction = transferFunction;
        }

        public string DisplayName { get; }
        public string TypeId { get; }
        public object TransferFunction { get; }
    }

    public class FilterSet : IFilterSet
    {
        public FilterSet(IEnumerable<IFilter> filters)
        {
            Filters = filters;
        }

        public IEnumerable<IFilter> Filters { get; }
    }

    public class SystemDefinitionFilterData : ISystemDefinitionFilterData
    {
        public SystemDefinitionFilterData(params IFilterSet[] filterSets)
        {
            FilterSets = filterSets;
        }

        public IEnumerable<IFilterSet> FilterSets { get; }
    }
}
