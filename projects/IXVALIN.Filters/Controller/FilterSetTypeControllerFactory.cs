/*
 * Creates FilterSetTypeController instances bound to the model, change operation and undo history
 * given to this factory; only the filters view varies from call to call.
 */
namespace IXVALIN.Filters.Controller
{
    using IXVALIN.Filters.Gui.Interfaces;
    using IXVALIN.Filters.Model;
    using IXVALIN.Filters.Operations;
    using S4.Plugin.UndoHistory;

    internal class FilterSetTypeControllerFactory : IFilterSetTypeControllerFactory
    {
        private readonly IChangeFilterSetTypeOperation _changeFilterSetTypeOperation;
        private readonly IUndoHistory _undoHistory;
        private readonly IModel _model;

        /// <summary>
        /// Stores the dependencies unchecked; the FilterSetTypeController constructor rejects null
        /// ones when Create runs.
        /// </summary>
        public FilterSetTypeControllerFactory(IChangeFilterSetTypeOperation changeFilterSetTypeOperation, IUndoHistory undoHistory, IModel model)
        {
            _changeFilterSetTypeOperation = changeFilterSetTypeOperation;
            _undoHistory = undoHistory;
            _model = model;
        }

        public IFilterSetTypeController Create(IFiltersView view)
        {
            return new FilterSetTypeController(_model, view, _changeFilterSetTypeOperation, _undoHistory);
        }
    }
}
