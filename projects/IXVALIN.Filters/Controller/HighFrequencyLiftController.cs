/*
 * Drives the high frequency lift up and lift down buttons of the filters view. A button request
 * runs the lift operation, records an undo restore point and refreshes which buttons are enabled.
 * Model events for the lift counter, the per-filter lift state and the set type also refresh the
 * view. Button state comes from comparing each filter's lift index with the size of the active
 * filter set.
 */
namespace IXVALIN.Filters.Controller
{
    using System;
    using System.Linq;
    using IXVALIN.Filters.Filter;
    using IXVALIN.Filters.Gui.Interfaces;
    using IXVALIN.Filters.Model;
    using IXVALIN.Filters.Operations;
    using IXVALIN.Utils;
    using S4.Plugin.UndoHistory;

    internal class HighFrequencyLiftController : IHighFrequencyLiftController
    {
        private readonly IModel _model;
        private readonly IUndoHistory _undoHistory;
        private readonly IFiltersView _filtersView;
        private readonly IIndexToRdnetDisplayNameMap _indexToRdnetDisplayNameMap;
        private readonly ILiftHighFrequencyFiltersOperation _liftHighFrequencyFiltersOperation;

        public HighFrequencyLiftController(IModel model, IFiltersView filtersView, IIndexToRdnetDisplayNameMap indexToRdnetDisplayNameMap, 
                                            ILiftHighFrequencyFiltersOperation liftHighFrequencyFiltersOperation, IUndoHistory undoHistory)
        {
            Throw.IfNull(model, "model");
            Throw.IfNull(filtersView, "filtersView");
            Throw.IfNull(indexToRdnetDisplayNameMap, "indexToRdnetDisplayNameMap");
            Throw.IfNull(liftHighFrequencyFiltersOperation, "liftHighFrequencyFiltersOperation");
            Throw.IfNull(undoHistory, "undoHistory");

            _model = model;
            _filtersView = filtersView;
            _indexToRdnetDisplayNameMap = indexToRdnetDisplayNameMap;
            _liftHighFrequencyFiltersOperation = liftHighFrequencyFiltersOperation;
            _undoHistory = undoHistory;

            // The set type is watched because switching sets changes CurrentFilterSetSize, and
            // with it whether lifting up is possible.
            _model.HighFrequencyLiftCounterChanged += UpdateLiftCounterModelToView;
            _model.HighFrequencyFiltersLiftStateChanged += UpdateLiftButtonEnabledState;
            _model.FilterSetType.TypeChanged += UpdateLiftButtonEnabledState;

            _filtersView.HighFrequencyLiftDownRequested += DecreaseFilters;
            _filtersView.HighFrequencyLiftUpRequested += IncreaseFilters;

            // Copies the counter and the button state once, so the view is correct before any
            // event fires.
            UpdateLiftCounterModelToView();
            UpdateLiftButtonEnabledState();
        }

        /// <summary>
        /// Detaches all five handlers attached in the constructor.
        /// </summary>
        public void Dispose()
        {
            _model.HighFrequencyLiftCounterChanged -= UpdateLiftCounterModelToView;
            _model.HighFrequencyFiltersLiftStateChanged -= UpdateLiftButtonEnabledState;
            _model.FilterSetType.TypeChanged -= UpdateLiftButtonEnabledState;
            _filtersView.HighFrequencyLiftDownRequested -= DecreaseFilters;
            _filtersView.HighFrequencyLiftUpRequested -= IncreaseFilters;
        }

        void UpdateLiftCounterModelToView()
        {
            _filtersView.HighFrequencyLiftCounter = _model.HighFrequencyLiftCounter;
        }

        void IncreaseFilters()
        {
            _liftHighFrequencyFiltersOperation.LiftUp();
            // Restore points for lifts carry an empty description.
            _undoHistory.CreateRestorePoint("High Frequency Filter lifted", "");
            UpdateLiftButtonEnabledState();
        }

        void DecreaseFilters()
        {
            _liftHighFrequencyFiltersOperation.LiftDown();
            _undoHistory.CreateRestorePoint("High Frequency Filter lifted", "");
            UpdateLiftButtonEnabledState();
        }

        /// <summary>
        /// Up stays enabled while some filter can still move up, and down while some filter is
        /// above index 0. An empty lift state disables both, since no filter can move.
        /// </summary>
        void UpdateLiftButtonEnabledState()
        {
            _filtersView.HighFrequencyLiftUpEnabled = AllFilterValueIndicesAreMaximized() == false;
            _filtersView.HighFrequencyLiftDownEnabled = AllFilterValueIndicesAreMinimized() == false;
        }

        private bool AllFilterValueIndicesAreMaximized()
        {
            // Example: with a set size of 5 and lift state {4, 4, 2}, the 2 gives 2 + 1 < 5, so
            // lift up stays enabled; with {4, 4, 4} no entry qualifies and it is disabled.
            return _model.HighFrequencyFiltersLiftState.Any(l => l + 1 < CurrentFilterSetSize()) == false;
        }

        private bool AllFilterValueIndicesAreMinimized()
        {
            return _model.HighFrequencyFiltersLiftState.Any(l => l > 0) == false;
        }

        /// <summary>
        /// Returns the size of the active set's index map: the Local map while the Local set is
        /// active, otherwise the Rdnet map.
        /// </summary>
        private int CurrentFilterSetSize()
        {
            if (_model.FilterSetType.Type == IXVALIN.Filters.Model.FilterSetTypes.Local)
            {
                return _indexToRdnetDisplayNameMap.HighFrequencyLocalFilterSetIndexToRdnetDisplayNameMap.Count;
            }

            return _indexToRdnetDisplayNameMap.HighFrequencyRdnetFilterSetIndexToRdnetDisplayNameMap.Count;
        }
    }
}
