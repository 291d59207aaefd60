/*
 * Declares a factory creating a low-frequency lift controller for a filters view.
 */
using IXVALIN.Filters.Gui.Interfaces;

namespace IXVALIN.Filters.Controller
{
    internal interface ILowFrequencyLiftControllerFactory
    {
        ILowFrequencyLiftController Create(IFiltersView filtersView);
    }
}
