/*
 * Builds a sub frequency filter controller from one filter model and the filter set type model.
 */
using IXVALIN.Filters.Model;

namespace IXVALIN.Filters.Controller
{
    internal interface ISubFrequencyFilterControllerFactory
    {
        ISubFrequencyFilterController Create(IFilter subFrequencyFilterModel, IFilterSetType filterSetTypeModel);
    }
}
