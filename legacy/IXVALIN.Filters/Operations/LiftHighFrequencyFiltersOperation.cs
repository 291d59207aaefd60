/*
 * Shifts every channel's high frequency filter one step through the active filter set's index map.
 * The lift state holds one index per channel and is moved by the same delta for all channels; only
 * channels whose new index falls inside the accepted range get a new filter name and a SetFilter
 * call, while the others keep their filter but still carry the shifted index. A counter in the
 * model tracks the net number of lift steps.
 */
using System.Collections.Generic;
using IXVALIN.Filters.Filter;
using IXVALIN.Filters.Model;
using IXVALIN.Utils;

namespace IXVALIN.Filters.Operations
{
    internal class LiftHighFrequencyFiltersOperation : ILiftHighFrequencyFiltersOperation
    {
        private readonly IIndexToRdnetDisplayNameMap _indexToRdnetDisplayNameMap;
        private readonly IModel _model;
        private readonly ISetFilterOperation _setFilterOperation;

        public LiftHighFrequencyFiltersOperation(IIndexToRdnetDisplayNameMap indexToRdnetDisplayNameMap, IModel model, ISetFilterOperation setFilterOperation)
        {
            Throw.IfNull(indexToRdnetDisplayNameMap, "indexToRdnetDisplayNameMap");
            Throw.IfNull(model, "model");
            Throw.IfNull(setFilterOperation, "setFilterOperation");

            _indexToRdnetDisplayNameMap = indexToRdnetDisplayNameMap;
            _model = model;
            _setFilterOperation = setFilterOperation;
        }

        public void LiftDown()
        {
            TranslateHighFrequencyFiltersLiftState(-1);
            for (var i = 0; i < _model.HighFrequencyFiltersLiftState.Count; i++)
            {
                // Downward steps apply only indices from 0 to size minus 2, e.g. 0 to 3 for a set
                // of 5 filters.
                if (_model.HighFrequencyFiltersLiftState[i] >= 0 && _model.HighFrequencyFiltersLiftState[i] < CurrentFilterSetSize() - 1)
                {
                    var filter = GetFilter(_model.HighFrequencyFiltersLiftState[i]);
                    _model.HighFrequencyFilters[i].RdnetDisplayName = filter;
                    _setFilterOperation.SetFilter(i, _model.LowFrequencyFilter.RdnetDisplayName, filter);
                }
            }
            // The counter changes by one on every call, whether or not any channel was updated.
            _model.HighFrequencyLiftCounter -= 1;
        }

        public void LiftUp()
        {
            TranslateHighFrequencyFiltersLiftState(1);
            for (var i = 0; i < _model.HighFrequencyFiltersLiftState.Count; i++)
            {
                // Upward steps apply only indices from 1 to size minus 1, e.g. 1 to 4 for a set of
                // 5 filters; a channel pushed to 5 keeps its filter but its state still reads 5.
                if (_model.HighFrequencyFiltersLiftState[i] > 0 && _model.HighFrequencyFiltersLiftState[i] < CurrentFilterSetSize())
                {
                    var filter = GetFilter(_model.HighFrequencyFiltersLiftState[i]);
                    _model.HighFrequencyFilters[i].RdnetDisplayName = filter;
                    _setFilterOperation.SetFilter(i, _model.LowFrequencyFilter.RdnetDisplayName, filter);
                }
            }
            _model.HighFrequencyLiftCounter += 1;
        }

        private void TranslateHighFrequencyFiltersLiftState(int delta)
        {
            var state = new List<int>(_model.HighFrequencyFiltersLiftState);
            for (var i = 0; i < state.Count; i++)
            {
                state[i] += delta;
            }
            _model.HighFrequencyFiltersLiftState = state;
        }

        private string GetFilter(int filterValueIndex)
        {
            return _model.FilterSetType.Type == Model.FilterSetTypes.Rdnet
                ? _indexToRdnetDisplayNameMap.HighFrequencyRdnetFilterSetIndexToRdnetDisplayNameMap.GetByKey(filterValueIndex)
                : _indexToRdnetDisplayNameMap.HighFrequencyLocalFilterSetIndexToRdnetDisplayNameMap.GetByKey(filterValueIndex);
        }

        /// <summary>
        /// Size of whichever map matches the current filter set type, read on every check so a type
        /// switch between calls is taken into account.
        /// </summary>
        private int CurrentFilterSetSize()
        {
            return _model.FilterSetType.Type == Model.FilterSetTypes.Rdnet ? _indexToRdnetDisplayNameMap.HighFrequencyRdnetFilterSetIndexToRdnetDisplayNameMap.Count : _indexToRdnetDisplayNameMap.HighFrequencyLocalFilterSetIndexToRdnetDisplayNameMap.Count;
        }
    }
}
