/*
 * Declares a factory whose Create method returns a filter view.
 */
namespace IXVALIN.Filters.Gui.Interfaces
{
	public interface IFilterViewFactory
	{
		IFilterView Create();
	}
}
