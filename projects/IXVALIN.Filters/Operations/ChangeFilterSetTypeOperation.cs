/*
 * Switches the model between the Rdnet and Local filter sets. When switching to Local, the low
 * frequency filter and any high frequency filter without a local display name are replaced by the
 * filter each one names as its replacement. All channel filters are pushed again through the
 * set-filter operation only if something changed. In either direction the lift state is then
 * rebuilt, so each entry is the index of the channel's current filter in the map of the newly
 * active set.
 */
namespace IXVALIN.Filters.Operations {
	using System.Collections.Generic;
	using System.Linq;

	using IXVALIN.Filters.Filter;
	using IXVALIN.Filters.Model;
	using IXVALIN.Utils;

	internal class ChangeFilterSetTypeOperation : IChangeFilterSetTypeOperation {
		private readonly IAvailableDisplayFilters _availableDisplayFilters;
		private readonly IIndexToRdnetDisplayNameMap _indexToRdnetDisplayNameMap;
		private readonly IModel _model;
		private readonly ISetFilterOperation _setFilterOperation;

		public ChangeFilterSetTypeOperation(
			IAvailableDisplayFilters availableDisplayFilters,
			IIndexToRdnetDisplayNameMap indexToRdnetDisplayNameMap,
			IModel model,
			ISetFilterOperation setFilterOperation) {
			Throw.IfNull(availableDisplayFilters, "availableDisplayFilters");
			Throw.IfNull(indexToRdnetDisplayNameMap, "indexToRdnetDisplayNameMap");
			Throw.IfNull(model, "model");
			Throw.IfNull(setFilterOperation, "setFilterOperation");

			_availableDisplayFilters = availableDisplayFilters;
			_indexToRdnetDisplayNameMap = indexToRdnetDisplayNameMap;
			_model = model;
			_setFilterOperation = setFilterOperation;
		}

		#region Implementation of IChangeFilterSetTypeOperation

		public void Execute(FilterSetTypes value) {
			// Set first, because GetFilterValueIndex reads it to choose which map to search.
			_model.FilterSetType.Type = value;
			if (value == FilterSetTypes.Local) {
				bool lowFrequencyFilterModified = ReplaceLowFrequencyFilterIfNecessary();
				bool highFrequencyFilterModified = ReplaceHighFrequencyFiltersWhereNecessary();
				if (lowFrequencyFilterModified || highFrequencyFilterModified) {
					SetFilterTransferFunctionsIntoFocusVirtualDspFilterStage();
				}
			}
			// Runs in both directions, so switching to Rdnet also re-indexes the lift state
			// against the Rdnet map.
			SynchronizeHighFrequencyFiltersLiftStateToSelectedFilters();
		}
		#endregion

		/// <summary>
		/// Loops over the lift state count and indexes HighFrequencyFilters with it, so both lists
		/// must have the same length.
		/// </summary>
		private void SynchronizeHighFrequencyFiltersLiftStateToSelectedFilters() {
			List<int> newFilterIndices = new List<int>();
			for (int i = 0; i < _model.HighFrequencyFiltersLiftState.Count; i++) {
				newFilterIndices.Add(GetFilterValueIndex(_model.HighFrequencyFilters[i].RdnetDisplayName));
			}
			_model.HighFrequencyFiltersLiftState = newFilterIndices;
		}

		private bool ReplaceLowFrequencyFilterIfNecessary() {
			if (!LowFrequencyFilterMustBeReplaced()) {
				return false;
			}
			// The replacement name comes from the display filter that matches the current low
			// frequency name.
			_model.LowFrequencyFilter.RdnetDisplayName =
				GetLowFrequencyDisplayFilter().FilterInRdnetFilterSetToReplaceWithWhenSwitchingToLocal.Value;
			return true;
		}

		private bool ReplaceHighFrequencyFiltersWhereNecessary() {
			// Indices are collected before any replacement, so each lookup sees the original
			// names.
			var highFrequencyFiltersToBeChangedIndices = IndicesOfHighFrequencyFiltersThatMustBeChanged();
			foreach (var index in highFrequencyFiltersToBeChangedIndices) {
				var filterToReplaceWith =
					GetHighFrequencyDisplayFilter(index)
						.FilterInRdnetFilterSetToReplaceWithWhenSwitchingToLocal.Value;
				_model.HighFrequencyFilters[index].RdnetDisplayName = filterToReplaceWith;
			}

			return highFrequencyFiltersToBeChangedIndices.Any();
		}

		private bool LowFrequencyFilterMustBeReplaced() {
			return GetLowFrequencyDisplayFilter().DisplayNameLocal.IsNull;
		}

		private DisplayFilter GetLowFrequencyDisplayFilter() {
			// Single throws if the current name matches no available filter or more than one.
			return _availableDisplayFilters.LowFrequencyFilters.Single(l => l.DisplayNameRdnet ==
			                                                                _model.LowFrequencyFilter.RdnetDisplayName);
		}

		private DisplayFilter GetHighFrequencyDisplayFilter(int index) {
			return _availableDisplayFilters.HighFrequencyFilters.Single(l =>
				l.DisplayNameRdnet == _model.HighFrequencyFilters[index].RdnetDisplayName);
		}

		private IEnumerable<int> IndicesOfHighFrequencyFiltersThatMustBeChanged() {
			var result = new List<int>();
			for (int i = 0; i < _model.HighFrequencyFilters.Count; i++) {
				var set = GetHighFrequencyDisplayFilter(i);
				// A null local display name marks a filter that has no counterpart in the Local
				// set.
				if (set.DisplayNameLocal.IsNull) {
					result.Add(i);
				}
			}

			return result;
		}

		/// <summary>
		/// Each channel gets the sub filter instead of the low frequency filter when IsSub is true
		/// for it, together with its own high frequency filter.
		/// </summary>
		private void SetFilterTransferFunctionsIntoFocusVirtualDspFilterStage() {
			for (int i = 0; i < _model.HighFrequencyFilters.Count; i++) {
				string lowFrequencyRdnetDisplayName = _model.LowFrequencyFilter.RdnetDisplayName;
				if (_model.IsSub(i)) {
					lowFrequencyRdnetDisplayName = _model.SubFrequencyFilter.RdnetDisplayName;
				}
				_setFilterOperation.SetFilter(i, lowFrequencyRdnetDisplayName,
					_model.HighFrequencyFilters[i].RdnetDisplayName, _model.IsSub(i));
			}
		}

		/// <summary>
		/// GetByValue returns the key for the name in the map of the active set; for example, in
		/// Local mode a name stored under key 3 gives 3.
		/// </summary>
		private int GetFilterValueIndex(string rdnetDisplayName) {
			if (_model.FilterSetType.Type == FilterSetTypes.Rdnet) {
				return _indexToRdnetDisplayNameMap.HighFrequencyRdnetFilterSetIndexToRdnetDisplayNameMap.GetByValue(
					rdnetDisplayName);
			}

			return _indexToRdnetDisplayNameMap.HighFrequencyLocalFilterSetIndexToRdnetDisplayNameMap.GetByValue(
				rdnetDisplayName);
		}
	}
}
