/*
 * Declares a factory whose Create method returns a filters view.
 */
namespace IXVALIN.Filters.Gui.Interfaces
{
    public interface IFiltersViewFactory
    {
        IFiltersView Create();
    }
}
