/*
 * Declares a factory creating a high-frequency lift controller for a filters view.
 */
using IXVALIN.Filters.Gui.Interfaces;

namespace IXVALIN.Filters.Controller
{
    internal interface IHighFrequencyLiftControllerFactory
    {
        IHighFrequencyLiftController Create(IFiltersView filtersView);
    }
}
