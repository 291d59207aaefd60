/*
 * Builds the whole filters controller graph from the shared model, undo history, available filters
 * and set-filter operation. One index-to-display-name map is created from the available filters
 * and shared by the filter set type, high frequency and lift parts. The low frequency filter
 * operation is shared by the low frequency filter controller and the low frequency lift
 * controller, so both write through the same model and set-filter path. Each operation is built
 * first and then handed to the factory that pairs it with the undo history. Views come from the
 * singleton view factories.
 */
namespace IXVALIN.Filters {
	using IXVALIN.Filters.Controller;
	using IXVALIN.Filters.Filter;
	using IXVALIN.Filters.Gui.Factories;
	using IXVALIN.Filters.Model;
	using IXVALIN.Filters.Operations;

	using S4.Plugin.UndoHistory;

	internal class FiltersControllerFactory {
		public FiltersController Create(IModel model, IUndoHistory undoHistory,
			IAvailableDisplayFilters availableDisplayFilters, ISetFilterOperation setFilterOperation) {
			// Built once and passed to every consumer, so all of them translate between indices
			// and display names with the same table.
			var indexToRdnetDisplayNameMap =
				new IndexToRdnetDisplayNameMap(availableDisplayFilters);
			var changeFilterSetTypeOperation = new ChangeFilterSetTypeOperation(availableDisplayFilters,
				indexToRdnetDisplayNameMap, model, setFilterOperation);
			var filterSetTypeControllerFactory =
				new FilterSetTypeControllerFactory(changeFilterSetTypeOperation, undoHistory, model);
			// Shares the map with the filter set type and high frequency lift operations, so a
			// lift index written by one is read with the same keys by the others.
			var changeHighFrequencyFilterOperation = new ChangeHighFrequencyFilterOperation(
				indexToRdnetDisplayNameMap, model, setFilterOperation);
			var boxFilterControllerFactory = new BoxFilterControllerFactory(availableDisplayFilters,
				FilterViewFactory.Instance, changeHighFrequencyFilterOperation, undoHistory);
			var changeLowFrequencyFilterOperation = new ChangeLowFrequencyFilterOperation(model,
				setFilterOperation);
			var lowFrequencyFilterControllerFactory = new LowFrequencyFilterControllerFactory(
				availableDisplayFilters, FilterViewFactory.Instance, changeLowFrequencyFilterOperation,
				undoHistory);
			var changeSubFrequencyFilterOperation = new ChangeSubFrequencyFilterOperation(model,
				setFilterOperation);
			var subFrequencyFilterControllerFactory = new SubFrequencyFilterControllerFactory(
				availableDisplayFilters, FilterViewFactory.Instance, changeSubFrequencyFilterOperation,
				undoHistory);
			// Reuses changeLowFrequencyFilterOperation rather than a lift-specific operation,
			// unlike the high frequency lift below.
			var lowFrequencyLiftControllerFactory = new LowFrequencyLiftControllerFactory(model,
				indexToRdnetDisplayNameMap, changeLowFrequencyFilterOperation, undoHistory);
			var liftHighFrequencyFiltersOperation = new LiftHighFrequencyFiltersOperation(
				indexToRdnetDisplayNameMap, model, setFilterOperation);
			var highFrequencyLiftControllerFactory = new HighFrequencyLiftControllerFactory(model,
				indexToRdnetDisplayNameMap, liftHighFrequencyFiltersOperation, undoHistory);
			return new FiltersController(FiltersViewFactory.Instance, filterSetTypeControllerFactory,
				boxFilterControllerFactory, lowFrequencyFilterControllerFactory,
				subFrequencyFilterControllerFactory, model, lowFrequencyLiftControllerFactory,
				highFrequencyLiftControllerFactory);
		}
	}
}
