/*
 * Changes one channel's high frequency filter: finds the channel index of the given filter object
 * in the model, renames it, writes the new name paired with the current low frequency filter to
 * that channel, and records the name's index in the active filter set as that channel's new lift
 * state.
 */
using System;
using System.Collections.Generic;
using IXVALIN.Utils;
using IXVALIN.Filters.Filter;
using IXVALIN.Filters.Model;
using Model_FilterSetTypes = IXVALIN.Filters.Model.FilterSetTypes;

namespace IXVALIN.Filters.Operations
{
    internal class ChangeHighFrequencyFilterOperation : IChangeHighFrequencyFilterOperation
    {
        private readonly IIndexToRdnetDisplayNameMap _indexToRdnetDisplayNameMap;
        private readonly IModel _model;
        private readonly ISetFilterOperation _setFilterOperation;

        public ChangeHighFrequencyFilterOperation(IIndexToRdnetDisplayNameMap indexToRdnetDisplayNameMap, IModel model, ISetFilterOperation setFilterOperation)
        {
            Throw.IfNull(model, "model");
            Throw.IfNull(indexToRdnetDisplayNameMap, "indexToRdnetDisplayNameMap");
            Throw.IfNull(setFilterOperation, "setFilterOperation");

            _indexToRdnetDisplayNameMap = indexToRdnetDisplayNameMap;
            _model = model;
            _setFilterOperation = setFilterOperation;
        }

        public void Execute(IFilter highFrequencyFilter, string newRdnetDisplayName)
        {
            var filterIndex = -1;
            // Matches by reference rather than by name, so two channels holding equal names stay
            // distinct; the loop does not stop at a match, so if the same instance appeared twice
            // the last position would be used.
            for (var i = 0; i < _model.HighFrequencyFilters.Count; i++)
            {
                if (ReferenceEquals(_model.HighFrequencyFilters[i], highFrequencyFilter))
                {
                    filterIndex = i;
                }
            }
            if (filterIndex == -1)
                throw new ArgumentException("The provided high frequency filter model is not contained in the model!");
            highFrequencyFilter.RdnetDisplayName = newRdnetDisplayName;
            _setFilterOperation.SetFilter(filterIndex, _model.LowFrequencyFilter.RdnetDisplayName, newRdnetDisplayName);
            // The lift state is copied, changed and assigned back, so the model receives a whole
            // new list instead of an edit made in place.
            var state = new List<int>(_model.HighFrequencyFiltersLiftState);
            state[filterIndex] = GetFilterValueIndex(newRdnetDisplayName);
            _model.HighFrequencyFiltersLiftState = state;
        }

        private int GetFilterValueIndex(string rdnetDisplayName)
        {
            return _model.FilterSetType.Type == Model_FilterSetTypes.Rdnet
                ? _indexToRdnetDisplayNameMap.HighFrequencyRdnetFilterSetIndexToRdnetDisplayNameMap.GetByValue(rdnetDisplayName)
                : _indexToRdnetDisplayNameMap.HighFrequencyLocalFilterSetIndexToRdnetDisplayNameMap.GetByValue(rdnetDisplayName);
        }
    }
}
