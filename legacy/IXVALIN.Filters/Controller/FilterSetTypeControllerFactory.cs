/*
 * Creates a FilterSetTypeController for a given IFiltersView, supplying the model, change
 * operation and undo history held from construction.
 */
using IXVALIN.Filters.Gui.Interfaces;
using IXVALIN.Filters.Operations;
using S4.Plugin.UndoHistory;

namespace IXVALIN.Filters.Controller
{
    internal class FilterSetTypeControllerFactory : IFilterSetTypeControllerFactory
    {
        private readonly IChangeFilterSetTypeOperation _changeFilterSetTypeOperation;
        private readonly IUndoHistory _undoHistory;
        private readonly Model.IModel _model;

        public FilterSetTypeControllerFactory(
            IChangeFilterSetTypeOperation changeFilterSetTypeOperation, 
            IUndoHistory undoHistory, Model.IModel model)
        {
            _changeFilterSetTypeOperation = changeFilterSetTypeOperation;
            _undoHistory = undoHistory;
            _model = model;
        }

        /// <summary>
        /// Each call builds a new controller that subscribes to the shared model and the view at
        /// once. The caller owns it and must dispose it to detach those handlers.
        /// </summary>
        public IFilterSetTypeController Create(IFiltersView view)
        {
            return new FilterSetTypeController(_model, view, _changeFilterSetTypeOperation, _undoHistory);
        }
    }
}
