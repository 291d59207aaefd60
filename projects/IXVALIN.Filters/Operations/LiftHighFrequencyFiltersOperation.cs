/*
 * Moves every channel's high frequency filter one step down or up within the active filter set.
 * Each lift first shifts all lift state indices by the same delta. It then applies the filter at
 * the new index to each channel whose index is in range, sends that pair through the set-filter
 * operation, and finally adjusts HighFrequencyLiftCounter by the same step. Out-of-range indices
 * stay shifted in the lift state but leave the channel's filter unchanged, so a later opposite
 * lift can bring them back into range.
 */
namespace IXVALIN.Filters.Operations {
	using System.Collections.Generic;

	using IXVALIN.Filters.Filter;
	using IXVALIN.Filters.Model;
	using IXVALIN.Utils;

	internal class LiftHighFrequencyFiltersOperation : ILiftHighFrequencyFiltersOperation {
		private readonly IIndexToRdnetDisplayNameMap _indexToRdnetDisplayNameMap;
		private readonly IModel _model;
		private readonly ISetFilterOperation _setFilterOperation;

		public LiftHighFrequencyFiltersOperation(
			IIndexToRdnetDisplayNameMap indexToRdnetDisplayNameMap,
			IModel model,
			ISetFilterOperation setFilterOperation) {
			Throw.IfNull(indexToRdnetDisplayNameMap, "indexToRdnetDisplayNameMap");
			Throw.IfNull(model, "model");
			Throw.IfNull(setFilterOperation, "setFilterOperation");
			
			_indexToRdnetDisplayNameMap = indexToRdnetDisplayNameMap;
			_model = model;
			_setFilterOperation = setFilterOperation;
		}

		#region ILiftHighFrequencyFiltersOperation Members

		public void LiftDown() {
			// Indices are shifted for all channels before the range check, including those whose
			// filter is left unchanged.
			TranslateHighFrequencyFiltersLiftState(-1);
			for (int i = 0; i < _model.HighFrequencyFiltersLiftState.Count; i++) {
				// LiftDown applies indices from 0 to size minus 2; for example, with 5 filters, 0
				// to 3 are applied while a shifted index of 4 or -1 changes nothing.
				if ((_model.HighFrequencyFiltersLiftState[i] >= 0) 
					&& (_model.HighFrequencyFiltersLiftState[i] < CurrentFilterSetSize()-1)) {
					var filterSetMemberRdNetDisplayNameValue = GetFilter(_model.HighFrequencyFiltersLiftState[i]);
					_model.HighFrequencyFilters[i].RdnetDisplayName = filterSetMemberRdNetDisplayNameValue;
					string lowFrequencyRdnetDisplayName = _model.LowFrequencyFilter.RdnetDisplayName;
					if (_model.IsSub(i)) {
						lowFrequencyRdnetDisplayName = _model.SubFrequencyFilter.RdnetDisplayName;
					}
					_setFilterOperation.SetFilter(i, lowFrequencyRdnetDisplayName,
						filterSetMemberRdNetDisplayNameValue, _model.IsSub(i));
				}
			}
			// The counter moves even when no channel was in range.
			_model.HighFrequencyLiftCounter -= 1;
		}

		public void LiftUp() {
			TranslateHighFrequencyFiltersLiftState(1);
			for (int i = 0; i < _model.HighFrequencyFiltersLiftState.Count; i++) {
				// LiftUp applies indices from 1 to size minus 1; for example, with 5 filters, 1 to
				// 4 are applied while 0 or 5 change nothing.
				if ((_model.HighFrequencyFiltersLiftState[i] > 0) 
					&& (_model.HighFrequencyFiltersLiftState[i] < CurrentFilterSetSize())) {
					var filterSetMemberRdNetDisplayNameValue = GetFilter(_model.HighFrequencyFiltersLiftState[i]);
					_model.HighFrequencyFilters[i].RdnetDisplayName = filterSetMemberRdNetDisplayNameValue;
					string lowFrequencyRdnetDisplayName = _model.LowFrequencyFilter.RdnetDisplayName;
					if (_model.IsSub(i)) {
						lowFrequencyRdnetDisplayName = _model.SubFrequencyFilter.RdnetDisplayName;
					}
					_setFilterOperation.SetFilter(i, lowFrequencyRdnetDisplayName,
						filterSetMemberRdNetDisplayNameValue, _model.IsSub(i));
				}
			}
			_model.HighFrequencyLiftCounter += 1;
		}

		#endregion
		private void TranslateHighFrequencyFiltersLiftState(int delta) {
			// Copied and reassigned, so the model's setter receives a new list.
			var newFilterSetLiftState = new List<int>(_model.HighFrequencyFiltersLiftState);
			for (int i = 0; i < newFilterSetLiftState.Count; i++) {
				newFilterSetLiftState[i] += delta;
			}
			_model.HighFrequencyFiltersLiftState = newFilterSetLiftState;
		}

		/// <summary>
		/// GetByKey maps a lift index back to a display name in the map of the active set.
		/// </summary>
		private string GetFilter(int filterValueIndex) {
			if (_model.FilterSetType.Type == FilterSetTypes.Rdnet) {
				return _indexToRdnetDisplayNameMap.HighFrequencyRdnetFilterSetIndexToRdnetDisplayNameMap.GetByKey(
					filterValueIndex);
			}

			return _indexToRdnetDisplayNameMap.HighFrequencyLocalFilterSetIndexToRdnetDisplayNameMap.GetByKey(
				filterValueIndex);
		}

		/// <summary>
		/// Size of the active set's map, which bounds the ranges checked in LiftDown and LiftUp.
		/// </summary>
		private int CurrentFilterSetSize() {
			if (_model.FilterSetType.Type == FilterSetTypes.Rdnet) {
				return _indexToRdnetDisplayNameMap.HighFrequencyRdnetFilterSetIndexToRdnetDisplayNameMap.Count;
			}

			return _indexToRdnetDisplayNameMap.HighFrequencyLocalFilterSetIndexToRdnetDisplayNameMap.Count;
		}
	}
}
