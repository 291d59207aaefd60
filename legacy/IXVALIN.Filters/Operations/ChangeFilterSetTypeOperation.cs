/*
 * Switches the model between the Rdnet and Local filter sets. When switching to Local, any low or
 * high frequency filter whose display filter has no local name is renamed to the Rdnet filter
 * given by FilterInRdnetFilterSetToReplaceWithWhenSwitchingToLocal, and if anything was renamed,
 * every channel's filter pair is written again through the set-filter operation. In both
 * directions the high frequency lift state is rebuilt afterwards from the selected filters, using
 * the index map of the now-active set.
 */
using System.Collections.Generic;
using System.Linq;
using IXVALIN.Utils;
using IXVALIN.Filters.Filter;
using IXVALIN.Filters.Model;

namespace IXVALIN.Filters.Operations
{
    internal class ChangeFilterSetTypeOperation : IChangeFilterSetTypeOperation
    {
        private readonly IAvailableDisplayFilters _availableDisplayFilters;
        private readonly IIndexToRdnetDisplayNameMap _indexToRdnetDisplayNameMap;
        private readonly IModel _model;
        private readonly ISetFilterOperation _setFilterOperation;

        public ChangeFilterSetTypeOperation(IAvailableDisplayFilters availableDisplayFilters, IIndexToRdnetDisplayNameMap indexToRdnetDisplayNameMap, IModel model, ISetFilterOperation setFilterOperation)
        {
            Throw.IfNull(availableDisplayFilters, "availableDisplayFilters");
            Throw.IfNull(indexToRdnetDisplayNameMap, "indexToRdnetDisplayNameMap");
            Throw.IfNull(model, "model");
            Throw.IfNull(setFilterOperation, "setFilterOperation");

            _availableDisplayFilters = availableDisplayFilters;
            _indexToRdnetDisplayNameMap = indexToRdnetDisplayNameMap;
            _model = model;
            _setFilterOperation = setFilterOperation;
        }

        public void Execute(Model.FilterSetTypes value)
        {
            // The type is stored first because GetFilterValueIndex reads it when the lift state is
            // rebuilt at the end, so the indices come from the new set's map.
            _model.FilterSetType.Type = value;

            if (value == Model.FilterSetTypes.Local)
            {
                var lowFrequencyFilterWasChanged = ReplaceLowFrequencyFilterIfNecessary();
                var highFrequencyFiltersWereChanged = ReplaceHighFrequencyFiltersWhereNecessary();
                // Both replacement methods run before this check, so neither is skipped by
                // short-circuiting; filters are written only if at least one name changed, and
                // then for all channels, not just the renamed ones.
                if (lowFrequencyFilterWasChanged || highFrequencyFiltersWereChanged)
                    SetFilterTransferFunctionsIntoFocusVirtualDspFilterStage();
            }

            // Runs for Rdnet as well, so the lift indices always refer to the map of the active
            // set.
            SynchronizeHighFrequencyFiltersLiftStateToSelectedFilters();
        }

        private void SynchronizeHighFrequencyFiltersLiftStateToSelectedFilters()
        {
            var liftState = new List<int>();
            // Loops over the lift state's length and reads HighFrequencyFilters[i] for each entry,
            // so it relies on one lift entry per high frequency filter.
            for (var i = 0; i < _model.HighFrequencyFiltersLiftState.Count; i++)
            {
                liftState.Add(GetFilterValueIndex(_model.HighFrequencyFilters[i].RdnetDisplayName));
            }
            _model.HighFrequencyFiltersLiftState = liftState;
        }

        private bool ReplaceLowFrequencyFilterIfNecessary()
        {
            if (!LowFrequencyFilterMustBeReplaced())
                return false;
            _model.LowFrequencyFilter.RdnetDisplayName =
                GetLowFrequencyDisplayFilter().FilterInRdnetFilterSetToReplaceWithWhenSwitchingToLocal.Value;
            return true;
        }

        private bool ReplaceHighFrequencyFiltersWhereNecessary()
        {
            var indicesToReplace = IndicesOfHighFrequencyFiltersThatMustBeChanged();
            foreach (var i in indicesToReplace)
            {
                _model.HighFrequencyFilters[i].RdnetDisplayName =
                    GetHighFrequencyDisplayFilter(i).FilterInRdnetFilterSetToReplaceWithWhenSwitchingToLocal.Value;
            }
            return indicesToReplace.Any();
        }

        private bool LowFrequencyFilterMustBeReplaced()
        {
            var lowFrequencyFilter = GetLowFrequencyDisplayFilter();
            // A filter with no local display name has no place in the Local set and so must be
            // replaced.
            return lowFrequencyFilter.DisplayNameLocal.IsNull;
        }

        private DisplayFilter GetLowFrequencyDisplayFilter()
        {
            // Single throws if the model's low frequency name matches no available filter or more
            // than one, so the model name must be one of the listed Rdnet names.
            return _availableDisplayFilters.LowFrequencyFilters.Single(l => l.DisplayNameRdnet == _model.LowFrequencyFilter.RdnetDisplayName);
        }

        private DisplayFilter GetHighFrequencyDisplayFilter(int index)
        {
            return
                _availableDisplayFilters.HighFrequencyFilters.Single(
                    l => l.DisplayNameRdnet == _model.HighFrequencyFilters[index].RdnetDisplayName);
        }

        /// <summary>
        /// Collects indices first and renames afterwards, e.g. channels 0 and 2 lacking a local
        /// name give [0, 2] and only those two are renamed.
        /// </summary>
        private IEnumerable<int> IndicesOfHighFrequencyFiltersThatMustBeChanged()
        {
            var result = new List<int>();
            for (var i = 0; i < _model.HighFrequencyFilters.Count; i++)
            {
                var highFrequencyFilter = GetHighFrequencyDisplayFilter(i);
                if (highFrequencyFilter.DisplayNameLocal.IsNull)
                    result.Add(i);
            }
            return result;
        }

        private void SetFilterTransferFunctionsIntoFocusVirtualDspFilterStage()
        {
            for (var i = 0; i < _model.HighFrequencyFilters.Count; i++)
            {
                _setFilterOperation.SetFilter(i, _model.LowFrequencyFilter.RdnetDisplayName, _model.HighFrequencyFilters[i].RdnetDisplayName);
            }
        }

        private int GetFilterValueIndex(string rdnetDisplayName)
        {
            return _model.FilterSetType.Type == Model.FilterSetTypes.Rdnet
                ? _indexToRdnetDisplayNameMap.HighFrequencyRdnetFilterSetIndexToRdnetDisplayNameMap.GetByValue(rdnetDisplayName)
                : _indexToRdnetDisplayNameMap.HighFrequencyLocalFilterSetIndexToRdnetDisplayNameMap.GetByValue(rdnetDisplayName);
        }
    }
}
