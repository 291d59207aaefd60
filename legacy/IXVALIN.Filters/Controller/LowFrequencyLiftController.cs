/*
 * Steps the single low-frequency filter up or down through the ordered list of the active filter
 * set. The current position is found by looking up the Rdnet name in that set's index map, and the
 * neighbouring index is turned back into a name and applied through the change operation. The
 * model's lift counter then moves by one and a restore point is recorded. Button states are
 * recomputed from the position after each request and on model events. Dispose detaches all five
 * handlers.
 */
using System;
using IXVALIN.Filters.Filter;
using IXVALIN.Filters.Gui.Interfaces;
using IXVALIN.Filters.Model;
using IXVALIN.Filters.Operations;
using IXVALIN.Utils;
using S4.Plugin.UndoHistory;

namespace IXVALIN.Filters.Controller
{
    internal class LowFrequencyLiftController : ILowFrequencyLiftController
    {
        private readonly IIndexToRdnetDisplayNameMap _indexToRdnetDisplayNameMap;
        private readonly IChangeLowFrequencyFilterOperation _changeLowFrequencyFilterOperation;
        private readonly IUndoHistory _undoHistory;
        private readonly IModel _model;
        private readonly IFiltersView _filtersView;

        public LowFrequencyLiftController(IModel model, IFiltersView filtersView, IIndexToRdnetDisplayNameMap indexToRdnetDisplayNameMap, IChangeLowFrequencyFilterOperation changeLowFrequencyFilterOperation, IUndoHistory undoHistory)
        {
            Throw.IfNull(model, nameof(model));
            Throw.IfNull(filtersView, nameof(filtersView));
            Throw.IfNull(indexToRdnetDisplayNameMap, nameof(indexToRdnetDisplayNameMap));
            Throw.IfNull(changeLowFrequencyFilterOperation, nameof(changeLowFrequencyFilterOperation));
            Throw.IfNull(undoHistory, nameof(undoHistory));
            _model = model;
            _filtersView = filtersView;
            _indexToRdnetDisplayNameMap = indexToRdnetDisplayNameMap;
            _changeLowFrequencyFilterOperation = changeLowFrequencyFilterOperation;
            _undoHistory = undoHistory;
            filtersView.LowFrequencyLiftDownRequested += ChangeFilterToPrevious;
            filtersView.LowFrequencyLiftUpRequested += ChangeFilterToNext;
            _model.LowFrequencyLiftCounterChanged += UpdateLiftCounterModelToView;
            _model.LowFrequencyFilter.RdnetDisplayNameChanged += UpdateLiftButtonEnabledState;
            // Only this handler is guarded. RdnetDisplayNameChanged and the constructor call the
            // unguarded update, so a lookup failure there propagates to the caller.
            _model.FilterSetType.TypeChanged += TryUpdateLiftButtonEnabledState;
            UpdateLiftButtonEnabledState();
            UpdateLiftCounterModelToView();
        }

        public void Dispose()
        {
            _model.LowFrequencyLiftCounterChanged -= UpdateLiftCounterModelToView;
            _model.LowFrequencyFilter.RdnetDisplayNameChanged -= UpdateLiftButtonEnabledState;
            _model.FilterSetType.TypeChanged -= TryUpdateLiftButtonEnabledState;
            _filtersView.LowFrequencyLiftDownRequested -= ChangeFilterToPrevious;
            _filtersView.LowFrequencyLiftUpRequested -= ChangeFilterToNext;
        }

        private void UpdateLiftCounterModelToView()
        {
            _filtersView.LowFrequencyLiftCounter = _model.LowFrequencyLiftCounter;
        }

        private void ChangeFilterToPrevious()
        {
            int currentIndex = GetIndex(_model.LowFrequencyFilter.RdnetDisplayName);
            // At index 0 the filter, counter and undo history are left unchanged, but the buttons
            // are still refreshed.
            if (currentIndex > 0)
            {
                string previousFilter = GetFilter(currentIndex - 1);
                _changeLowFrequencyFilterOperation.Execute(previousFilter);
                DecrementLiftCounterInModel();
                _undoHistory.CreateRestorePoint("Low Frequency Filter lifted", "Low Frequency Filter lifted down to '" + previousFilter + "'");
            }
            UpdateLiftButtonEnabledState();
        }

        private void ChangeFilterToNext()
        {
            int currentIndex = GetIndex(_model.LowFrequencyFilter.RdnetDisplayName);
            // Example: in a set of 5 filters, index 3 can lift to 4, while index 4 is the last
            // valid index and is left unchanged.
            if (currentIndex < CurrentFilterSetSize() - 1)
            {
                string nextFilter = GetFilter(currentIndex + 1);
                _changeLowFrequencyFilterOperation.Execute(nextFilter);
                // The counter tracks net lifts: two steps up and one down leave it at 1.
                // FilterSetTypeController resets it to 0 when the filter set is changed from the
                // view.
                IncrementLiftCounterInModel();
                _undoHistory.CreateRestorePoint("Low Frequency Filter lifted", "Low Frequency Filter lifted up to '" + nextFilter + "'");
            }
            UpdateLiftButtonEnabledState();
        }

        private void IncrementLiftCounterInModel()
        {
            _model.LowFrequencyLiftCounter += 1;
        }

        private void DecrementLiftCounterInModel()
        {
            _model.LowFrequencyLiftCounter -= 1;
        }

        private void UpdateLiftButtonEnabledState()
        {
            // Uses the same bounds as the two change methods, so a button is enabled exactly when
            // its request would change the filter.
            _filtersView.LowFrequencyLiftUpEnabled = GetIndex(_model.LowFrequencyFilter.RdnetDisplayName) < CurrentFilterSetSize() - 1;
            _filtersView.LowFrequencyLiftDownEnabled = GetIndex(_model.LowFrequencyFilter.RdnetDisplayName) > 0;
        }

        private void TryUpdateLiftButtonEnabledState()
        {
            // Only ArgumentException is caught; any other exception from the lookup still
            // propagates.
            try
            {
                UpdateLiftButtonEnabledState();
            }
            catch (ArgumentException)
            {
                // Item does not exist in new filter set, -> state will be set anyway once changed
            }
        }

        private int GetIndex(string rdnetDisplayName)
        {
            // Rawdata reads the Rdnet low-frequency map and any other type reads the local map.
            // GetFilter and CurrentFilterSetSize pick their map by the same rule, so index, name
            // and size refer to one set while the type is unchanged.
            return _model.FilterSetType.Type == FilterSetTypes.Rawdata
                ? _indexToRdnetDisplayNameMap.LowFrequencyRdnetFilterSetIndexToRdnetDisplayNameMap.GetByValue(rdnetDisplayName)
                : _indexToRdnetDisplayNameMap.LowFrequencyLocalFilterSetIndexToRdnetDisplayNameMap.GetByValue(rdnetDisplayName);
        }

        private string GetFilter(int filterIndex)
        {
            return _model.FilterSetType.Type == FilterSetTypes.Rawdata
                ? _indexToRdnetDisplayNameMap.LowFrequencyRdnetFilterSetIndexToRdnetDisplayNameMap.GetByKey(filterIndex)
                : _indexToRdnetDisplayNameMap.LowFrequencyLocalFilterSetIndexToRdnetDisplayNameMap.GetByKey(filterIndex);
        }

        private int CurrentFilterSetSize()
        {
            return _model.FilterSetType.Type == FilterSetTypes.Rawdata
                ? _indexToRdnetDisplayNameMap.LowFrequencyRdnetFilterSetIndexToRdnetDisplayNameMap.Count
                : _indexToRdnetDisplayNameMap.LowFrequencyLocalFilterSetIndexToRdnetDisplayNameMap.Count;
        }
    }
}
