/*
 * Drives the high-frequency lift buttons and counter for all box filters at once. Up or down
 * requests from the view run the lift operation, record a restore point and then recompute which
 * buttons are enabled from the model's per-filter lift state. Model events for the counter, the
 * lift state and the filter-set type also refresh the view. Dispose detaches all five handlers.
 */
using System;
using System.Linq;
using IXVALIN.Filters.Filter;
using IXVALIN.Filters.Gui.Interfaces;
using IXVALIN.Filters.Model;
using IXVALIN.Filters.Operations;
using IXVALIN.Utils;
using S4.Plugin.UndoHistory;

namespace IXVALIN.Filters.Controller
{
    internal class HighFrequencyLiftController : IHighFrequencyLiftController
    {
        private readonly IModel _model;
        private readonly IUndoHistory _undoHistory;
        private readonly IFiltersView _filtersView;
        private readonly IIndexToRdnetDisplayNameMap _indexToRdnetDisplayNameMap;
        private readonly ILiftHighFrequencyFiltersOperation _liftHighFrequencyFiltersOperation;

        public HighFrequencyLiftController(
            IModel model,
            IFiltersView filtersView,
            IIndexToRdnetDisplayNameMap indexToRdnetDisplayNameMap,
            ILiftHighFrequencyFiltersOperation liftHighFrequencyFiltersOperation,
            IUndoHistory undoHistory)
        {
            Throw.IfNull(model, nameof(model));
            Throw.IfNull(filtersView, nameof(filtersView));
            Throw.IfNull(indexToRdnetDisplayNameMap, nameof(indexToRdnetDisplayNameMap));
            Throw.IfNull(liftHighFrequencyFiltersOperation, nameof(liftHighFrequencyFiltersOperation));
            Throw.IfNull(undoHistory, nameof(undoHistory));
            _model = model;
            _filtersView = filtersView;
            _indexToRdnetDisplayNameMap = indexToRdnetDisplayNameMap;
            _liftHighFrequencyFiltersOperation = liftHighFrequencyFiltersOperation;
            _undoHistory = undoHistory;
            _model.HighFrequencyLiftCounterChanged += UpdateLiftCounterModelToView;
            _model.HighFrequencyFiltersLiftStateChanged += UpdateLiftButtonEnabledState;
            _model.FilterSetType.TypeChanged += UpdateLiftButtonEnabledState;
            _filtersView.HighFrequencyLiftDownRequested += DecreaseFilters;
            _filtersView.HighFrequencyLiftUpRequested += IncreaseFilters;
            // Initial push so the view shows the current counter and button states before any
            // event fires.
            UpdateLiftCounterModelToView();
            UpdateLiftButtonEnabledState();
        }

        public void Dispose()
        {
            _model.HighFrequencyLiftCounterChanged -= UpdateLiftCounterModelToView;
            _model.HighFrequencyFiltersLiftStateChanged -= UpdateLiftButtonEnabledState;
            _model.FilterSetType.TypeChanged -= UpdateLiftButtonEnabledState;
            _filtersView.HighFrequencyLiftDownRequested -= DecreaseFilters;
            _filtersView.HighFrequencyLiftUpRequested -= IncreaseFilters;
        }
        
        private void UpdateLiftCounterModelToView()
        {
            _filtersView.HighFrequencyLiftCounter = _model.HighFrequencyLiftCounter;
        }
        
        private void IncreaseFilters()
        {
            _liftHighFrequencyFiltersOperation.LiftUp();
            _undoHistory.CreateRestorePoint("High Frequency Filter lifted", string.Empty);
            // Recomputed directly after the lift even though the lift-state event is subscribed
            // too. The buttons are then correct whether or not the operation raises that event.
            UpdateLiftButtonEnabledState();
        }
        
        private void DecreaseFilters()
        {
            _liftHighFrequencyFiltersOperation.LiftDown();
            _undoHistory.CreateRestorePoint("High Frequency Filter lifted", string.Empty);
            UpdateLiftButtonEnabledState();   
        }
        
        private void UpdateLiftButtonEnabledState()
        {
            // Up stays enabled while at least one filter can still rise, and down while at least
            // one is above index 0. With a set size of 4 and lift state {3, 1}, up is enabled
            // because 1 + 1 < 4, and down is enabled because 3 > 0.
            _filtersView.HighFrequencyLiftUpEnabled = !AllFilterValueIndicesAreMaximized();
            _filtersView.HighFrequencyLiftDownEnabled = !AllFilterValueIndicesAreMinimized();
        }

        private bool AllFilterValueIndicesAreMaximized()
        {
            // An entry l is at the top when l + 1 reaches the set size, i.e. l is the last valid
            // index. With an empty lift state, both checks return true and both buttons are
            // disabled. The set size is re-read for each element.
            return !_model.HighFrequencyFiltersLiftState.Any(l => l + 1 < CurrentFilterSetSize());
        }

        private bool AllFilterValueIndicesAreMinimized()
        {
            return !_model.HighFrequencyFiltersLiftState.Any(l => l > 0);
        }

        private int CurrentFilterSetSize()
        {
            // Rawdata uses the Rdnet high-frequency map and any other type uses the local map, so
            // the size follows the active filter set.
            return _model.FilterSetType.Type == FilterSetTypes.Rawdata
                ? _indexToRdnetDisplayNameMap.HighFrequencyRdnetFilterSetIndexToRdnetDisplayNameMap.Count
                : _indexToRdnetDisplayNameMap.HighFrequencyLocalFilterSetIndexToRdnetDisplayNameMap.Count;
        }
    }
}
