/*
 * Creates BoxFilterController instances and supplies the view factory, the available filter list,
 * the change operation and the undo history held here. A caller passes only the filter model and
 * the set type model for each new controller.
 */
namespace IXVALIN.Filters.Controller
{
    using IXVALIN.Filters.Filter;
    using IXVALIN.Filters.Gui.Interfaces;
    using IXVALIN.Filters.Model;
    using IXVALIN.Filters.Operations;
    using S4.Plugin.UndoHistory;

    internal class BoxFilterControllerFactory : IBoxFilterControllerFactory
    {
        private readonly IAvailableDisplayFilters _availableDisplayFilters;
        private readonly IFilterViewFactory _filterViewFactory;
        private readonly IChangeHighFrequencyFilterOperation _changeHighFrequencyFilterOperation;
        private readonly IUndoHistory _undoHistory;

        /// <summary>
        /// Stores the dependencies without checks; a null one is rejected only when Create runs the
        /// BoxFilterController constructor.
        /// </summary>
        public BoxFilterControllerFactory(IAvailableDisplayFilters availableDisplayFilters, IFilterViewFactory filterViewFactory, IChangeHighFrequencyFilterOperation changeHighFrequencyFilterOperation, IUndoHistory undoHistory)
        {
            _availableDisplayFilters = availableDisplayFilters;
            _filterViewFactory = filterViewFactory;
            _changeHighFrequencyFilterOperation = changeHighFrequencyFilterOperation;
            _undoHistory = undoHistory;
        }

        /// <summary>
        /// Each call builds a new controller with its own view, and every controller it creates
        /// shares the held dependencies.
        /// </summary>
        public IBoxFilterController Create(IFilter highFrequencyFilterModel, IFilterSetType filterSetTypeModel)
        {
            return new BoxFilterController(_filterViewFactory, _availableDisplayFilters, highFrequencyFilterModel, filterSetTypeModel, _changeHighFrequencyFilterOperation, _undoHistory);
        }
    }
}
