/*
 * Builds one IBoxFilterController per high-frequency filter. Services shared by all box
 * controllers are taken once at construction, and the per-filter model and the filter-set type
 * model are supplied on each Create call.
 */
using IXVALIN.Filters.Filter;
using IXVALIN.Filters.Model;
using IXVALIN.Filters.Operations;
using S4.Plugin.UndoHistory;

namespace IXVALIN.Filters.Controller
{
    internal class BoxFilterControllerFactory : IBoxFilterControllerFactory
    {
        private readonly IAvailableDisplayFilters _availableDisplayFilters;
        private readonly Gui.Interfaces.IFilterViewFactory _filterViewFactory;
        private readonly IChangeHighFrequencyFilterOperation _changeHighFrequencyFilterOperation;
        private readonly IUndoHistory _undoHistory;

        public BoxFilterControllerFactory(IAvailableDisplayFilters availableDisplayFilters, Gui.Interfaces.IFilterViewFactory filterViewFactory, IChangeHighFrequencyFilterOperation changeHighFrequencyFilterOperation, IUndoHistory undoHistory)
        {
            _availableDisplayFilters = availableDisplayFilters;
            _filterViewFactory = filterViewFactory;
            _changeHighFrequencyFilterOperation = changeHighFrequencyFilterOperation;
            _undoHistory = undoHistory;
        }

        /// <summary>
        /// Every call returns a new controller that receives the same view factory, display
        /// filters, change operation and undo history. All box controllers therefore act on shared
        /// services. Note that the view factory is passed before the display filters, the reverse
        /// of this constructor's order.
        /// </summary>
        public IBoxFilterController Create(IFilter highFrequencyFilterModel, IFilterSetType filterSetTypeModel)
        {
            return new BoxFilterController(_filterViewFactory, _availableDisplayFilters, highFrequencyFilterModel, filterSetTypeModel, _changeHighFrequencyFilterOperation, _undoHistory);
        }
    }
}
