/*
 * Declares a factory building a low-frequency filter controller from a filter model and a filter
 * set type model.
 */
using IXVALIN.Filters.Model;

namespace IXVALIN.Filters.Controller
{
    internal interface ILowFrequencyFilterControllerFactory
    {        
        ILowFrequencyFilterController Create(IFilter lowFrequencyFilterModel, IFilterSetType filterSetTypeModel);
    }
}
