/*
 * Changes the filter of one high frequency channel, found by its filter object, sends the new
 * filter pair to the set-filter operation and updates that channel's lift index. The lift state
 * list is replaced with a modified copy rather than edited in place.
 */
namespace IXVALIN.Filters.Operations {
	using System;
	using System.Collections.Generic;

	using IXVALIN.Filters.Filter;
	using IXVALIN.Filters.Model;
	using IXVALIN.Utils;

	internal class ChangeHighFrequencyFilterOperation : IChangeHighFrequencyFilterOperation {
		private readonly IIndexToRdnetDisplayNameMap _indexToRdnetDisplayNameMap;
		private readonly IModel _model;
		private readonly ISetFilterOperation _setFilterOperation;

		public ChangeHighFrequencyFilterOperation(
			IIndexToRdnetDisplayNameMap indexToRdnetDisplayNameMap,
			IModel model,
			ISetFilterOperation setFilterOperation) {
			Throw.IfNull(model, "model");
			Throw.IfNull(indexToRdnetDisplayNameMap, "indexToRdnetDisplayNameMap");
			Throw.IfNull(setFilterOperation, "setFilterOperation");
			
			_indexToRdnetDisplayNameMap = indexToRdnetDisplayNameMap;
			_model = model;
			_setFilterOperation = setFilterOperation;
		}

		#region Implementation of IChangeHighFrequencyFilterOperation

		
		public void Execute(IFilter highFrequencyFilter, string newRdnetDisplayName) {
			// Finds the position by reference; because the loop never breaks, a filter object
			// listed twice resolves to its last position.
			int highFrequencyFilterIndex = -1;
			for (int i = 0; i < _model.HighFrequencyFilters.Count; i++) {
				if (_model.HighFrequencyFilters[i] == highFrequencyFilter) {
					highFrequencyFilterIndex = i;
				}
			}
			// -1 means the object is not in the model's list, and nothing has been changed yet.
			if (highFrequencyFilterIndex == -1) {
				throw new ArgumentException("The provided high frequency filter model is not contained in the model!");
			}

			highFrequencyFilter.RdnetDisplayName = newRdnetDisplayName;

			var lowFrequencyRdnetDisplayName = _model.LowFrequencyFilter.RdnetDisplayName;
			// A sub channel is paired with the sub filter instead of the low frequency filter.
			if (_model.IsSub(highFrequencyFilterIndex)) {
				lowFrequencyRdnetDisplayName = _model.SubFrequencyFilter.RdnetDisplayName;
			}

			_setFilterOperation.SetFilter(highFrequencyFilterIndex, lowFrequencyRdnetDisplayName, newRdnetDisplayName,
				_model.IsSub(highFrequencyFilterIndex));

			// Copied, then assigned, so the property setter runs; for example, state [0,2,1] with
			// index 1 and the new name at key 4 becomes [0,4,1].
			var newFilterSetLiftState = new List<int>(_model.HighFrequencyFiltersLiftState);
			newFilterSetLiftState[highFrequencyFilterIndex] = GetFilterValueIndex(newRdnetDisplayName); 
			_model.HighFrequencyFiltersLiftState = newFilterSetLiftState;
		}
		#endregion

		/// <summary>
		/// Looks the name up in the map of the currently active filter set.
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
