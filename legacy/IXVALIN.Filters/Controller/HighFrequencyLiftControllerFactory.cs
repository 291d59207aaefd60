/*
 * Creates a HighFrequencyLiftController for a given IFiltersView, passing along the model, index
 * map, lift operation and undo history received at construction.
 */
using IXVALIN.Filters.Filter;
using IXVALIN.Filters.Gui.Interfaces;
using IXVALIN.Filters.Model;
using IXVALIN.Filters.Operations;
using S4.Plugin.UndoHistory;

namespace IXVALIN.Filters.Controller
{
    internal class HighFrequencyLiftControllerFactory : IHighFrequencyLiftControllerFactory
    {
        private readonly IModel _model;
        private readonly IIndexToRdnetDisplayNameMap _indexToRdnetDisplayNameMap;
        private readonly ILiftHighFrequencyFiltersOperation _liftHighFrequencyFiltersOperation;
        private readonly IUndoHistory _undoHistory;

        public HighFrequencyLiftControllerFactory(IModel model, IIndexToRdnetDisplayNameMap indexToRdnetDisplayNameMap, ILiftHighFrequencyFiltersOperation liftHighFrequencyFiltersOperation, IUndoHistory undoHistory)
        {
            _model = model;
            _indexToRdnetDisplayNameMap = indexToRdnetDisplayNameMap;
            _liftHighFrequencyFiltersOperation = liftHighFrequencyFiltersOperation;
            _undoHistory = undoHistory;
        }

        /// <summary>
        /// The new controller subscribes to model and view events and writes the counter and button
        /// states into the view in its constructor. The view must therefore be usable when this is
        /// called. The caller owns the result and disposes it.
        /// </summary>
        public IHighFrequencyLiftController Create(IFiltersView filtersView)
        {
            return new HighFrequencyLiftController(_model, filtersView, _indexToRdnetDisplayNameMap, _liftHighFrequencyFiltersOperation, _undoHistory);
        }
    }
}
