/*
 * Declares a factory creating a filter set type controller for a given filters view.
 */
using IXVALIN.Filters.Gui.Interfaces;

namespace IXVALIN.Filters.Controller
{
    internal interface IFilterSetTypeControllerFactory 
    {
        IFilterSetTypeController Create(IFiltersView view);
    }
}
