/*
 * Creates SubFrequencyFilterController instances. It passes along the shared view factory,
 * available filters, sub frequency change operation and undo history, together with the filter
 * model and the set type model given to each call.
 */
namespace IXVALIN.Filters.Controller
{
    using IXVALIN.Filters.Filter;
    using IXVALIN.Filters.Gui.Interfaces;
    using IXVALIN.Filters.Model;
    using IXVALIN.Filters.Operations;
    using S4.Plugin.UndoHistory;

    internal class SubFrequencyFilterControllerFactory : ISubFrequencyFilterControllerFactory
    {
        private readonly IAvailableDisplayFilters _availableDisplayFilters;
        private readonly IFilterViewFactory _filterViewFactory;
        private readonly IChangeSubFrequencyFilterOperation _changeSubFrequencyFilterOperation;
        private readonly IUndoHistory _undoHistory;


        /// <summary>
        /// Stores the four dependencies as given, with no null checks here, and reuses them for
        /// every controller this factory creates.
        /// </summary>
        public SubFrequencyFilterControllerFactory(IAvailableDisplayFilters availableDisplayFilters, IFilterViewFactory filterViewFactory, IChangeSubFrequencyFilterOperation changeSubFrequencyFilterOperation, IUndoHistory undoHistory)
        {
            _availableDisplayFilters = availableDisplayFilters;
            _filterViewFactory = filterViewFactory;
            _changeSubFrequencyFilterOperation = changeSubFrequencyFilterOperation;
            _undoHistory = undoHistory;
        }

        /// <summary>
        /// Each call returns a new controller for the sub frequency filter model and the set type
        /// model the caller passes in.
        /// </summary>
        public ISubFrequencyFilterController Create(IFilter subFrequencyFilterModel, IFilterSetType filterSetTypeModel)
        {
            return new SubFrequencyFilterController(_filterViewFactory, _availableDisplayFilters, subFrequencyFilterModel, filterSetTypeModel, _changeSubFrequencyFilterOperation, _undoHistory);
        }
    }
}
