/*
 * Declares a factory building a box filter controller from one high-frequency filter model and a
 * filter set type model.
 */
using IXVALIN.Filters.Model;

namespace IXVALIN.Filters.Controller
{
    internal interface IBoxFilterControllerFactory
    {
        IBoxFilterController Create(IFilter highFrequencyFilterModel, IFilterSetType filterSetTypeModel);
    }
}
