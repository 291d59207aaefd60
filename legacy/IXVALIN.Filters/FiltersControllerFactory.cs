/*
 * Builds the fully wired FiltersController from the model, undo history, available display filters
 * and filter-setting operation. One IndexToRdnetDisplayNameMap is built from the available display
 * filters and shared by the filter set type, high frequency and lift paths, so they all translate
 * between list indices and Rdnet display names the same way. Each operation that changes the model
 * and writes filters is created first and then passed into a controller factory together with the
 * undo history.
 */
using IXVALIN.Filters.Controller;
using IXVALIN.Filters.Filter;
using IXVALIN.Filters.Gui.Factories;
using IXVALIN.Filters.Model;
using IXVALIN.Filters.Operations;
using S4.Plugin.UndoHistory;

namespace IXVALIN.Filters
{
    internal class FiltersControllerFactory
    {
        public FiltersController Create(IModel model, IUndoHistory undoHistory, IAvailableDisplayFilters availableDisplayFilters, ISetFilterOperation setFilterOperation)
        {
            var availableFilters = new IndexToRdnetDisplayNameMap(availableDisplayFilters);
            var changeFilterSetTypeOperation = new ChangeFilterSetTypeOperation(availableDisplayFilters, availableFilters, model, setFilterOperation);
            var changeFilterSetTypeController = new FilterSetTypeControllerFactory(changeFilterSetTypeOperation, undoHistory, model);
            var changeHighFrequencyFilterOperation = new ChangeHighFrequencyFilterOperation(availableFilters, model, setFilterOperation);
            var highFrequencyFilterControllerFactory = new BoxFilterControllerFactory(availableDisplayFilters, FilterViewFactory.Instance, changeHighFrequencyFilterOperation, undoHistory);
            // A single low frequency operation instance backs both the low frequency filter
            // controller and the low frequency lift controller.
            var changeLowFrequencyFilterOperation = new ChangeLowFrequencyFilterOperation(model, setFilterOperation);
            var lowFrequencyFilterControllerFactory = new LowFrequencyFilterControllerFactory(availableDisplayFilters, FilterViewFactory.Instance, changeLowFrequencyFilterOperation, undoHistory);
            var lowFrequencyLiftController = new LowFrequencyLiftControllerFactory(model, availableFilters, changeLowFrequencyFilterOperation, undoHistory);
            var liftHighFrequencyFiltersOperation = new LiftHighFrequencyFiltersOperation(availableFilters, model, setFilterOperation);
            var highFrequencyLiftController = new HighFrequencyLiftControllerFactory(model, availableFilters, liftHighFrequencyFiltersOperation, undoHistory);
            return new FiltersController(FiltersViewFactory.Instance, changeFilterSetTypeController, highFrequencyFilterControllerFactory, lowFrequencyFilterControllerFactory, model, lowFrequencyLiftController, highFrequencyLiftController);
        }
    }
}
