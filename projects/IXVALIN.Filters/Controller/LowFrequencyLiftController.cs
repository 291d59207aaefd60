/*
 * Moves the low frequency filter one step down or up within the active filter set when the filters
 * view asks for a lift, and keeps a lift counter in the model in step. Positions come from an
 * index to Rdnet display name map chosen by the active set type, so the same filter can sit at
 * different indexes in the Rdnet and local sets. Each step that happens runs the change operation,
 * adjusts the counter and adds an undo restore point. Button states and the shown counter follow
 * model events, and Dispose detaches every handler added in the constructor.
 */
using System;
using IXVALIN.Filters.Filter;
using IXVALIN.Filters.Gui.Interfaces;
using IXVALIN.Filters.Model;
using FilterSetTypes = IXVALIN.Filters.Model.FilterSetTypes;
using IXVALIN.Filters.Operations;
using S4.Plugin.UndoHistory;

namespace IXVALIN.Filters.Controller
{
	internal class LowFrequencyLiftController : ILowFrequencyLiftController
	{
		#region Constructors
		
		public LowFrequencyLiftController(IModel model, IFiltersView filtersView, IIndexToRdnetDisplayNameMap indexToRdnetDisplayNameMap, IChangeLowFrequencyFilterOperation changeLowFrequencyFilterOperation, IUndoHistory undoHistory)
		{
			Utils.Throw.IfNull(model, "model");
			Utils.Throw.IfNull(filtersView, "filtersView");
			Utils.Throw.IfNull(indexToRdnetDisplayNameMap, "indexToRdnetDisplayNameMap");
			Utils.Throw.IfNull(changeLowFrequencyFilterOperation, "changeLowFrequencyFilterOperation");
			Utils.Throw.IfNull(undoHistory, "undoHistory");
			
			_model = model;
			_filtersView = filtersView;
			_indexToRdnetDisplayNameMap = indexToRdnetDisplayNameMap;
			_changeLowFrequencyFilterOperation = changeLowFrequencyFilterOperation;
			_undoHistory = undoHistory;
			
			filtersView.LowFrequencyLiftDownRequested += ChangeFilterToPrevious;
			filtersView.LowFrequencyLiftUpRequested += ChangeFilterToNext;
			_model.LowFrequencyLiftCounterChanged += UpdateLiftCounterModelToView;
			_model.LowFrequencyFilter.RdnetDisplayNameChanged += UpdateLiftButtonEnabledState;
			_model.FilterSetType.TypeChanged += TryUpdateLiftButtonEnabledState;
			
			// Initial sync, since the handlers above only fire on later changes.
			UpdateLiftButtonEnabledState();
			UpdateLiftCounterModelToView();
		}
		#endregion

		
		#region Public Methods
        
		public void Dispose()
		{
			_model.LowFrequencyLiftCounterChanged -= UpdateLiftCounterModelToView;
			_model.LowFrequencyFilter.RdnetDisplayNameChanged -= UpdateLiftButtonEnabledState;
			_model.FilterSetType.TypeChanged -= TryUpdateLiftButtonEnabledState;
			_filtersView.LowFrequencyLiftDownRequested -= ChangeFilterToPrevious;
			_filtersView.LowFrequencyLiftUpRequested -= ChangeFilterToNext;
		}
		#endregion

		#region Private Methods
		
		private void UpdateLiftCounterModelToView()
		{
			_filtersView.LowFrequencyLiftCounter = _model.LowFrequencyLiftCounter;	
		}

		private void ChangeFilterToPrevious()
		{
			int index = GetIndex(_model.LowFrequencyFilter.RdnetDisplayName);
			
			// Index 0 is the first filter of the set, so nothing moves there, but the buttons are
			// refreshed in either case.
			if (index > 0)
			{
				var filter = GetFilter(index - 1);
				_changeLowFrequencyFilterOperation.Execute(filter);
				DecrementLiftCounterInModel();
				_undoHistory.CreateRestorePoint("Low Frequency Filter lifted", "Low Frequency Filter lifted down to '" + filter + "'");
			}

			UpdateLiftButtonEnabledState();
		}
		private void ChangeFilterToNext()
		{
			int index = GetIndex(_model.LowFrequencyFilter.RdnetDisplayName);

			// The last valid index is the size minus one. With five filters and the current one at
			// index 2, the filter at index 3 is applied and the counter rises by one. At index 4
			// the step is skipped.
			if (index < CurrentFilterSetSize() - 1)
			{
				var filter = GetFilter(index + 1);
				_changeLowFrequencyFilterOperation.Execute(filter);
				IncrementLiftCounterInModel();
				_undoHistory.CreateRestorePoint("Low Frequency Filter lifted", "Low Frequency Filter lifted up to '" + filter + "'");
			}
			
			UpdateLiftButtonEnabledState();
		}

		private void IncrementLiftCounterInModel()
		{
			_model.LowFrequencyLiftCounter ++;
		}
		private void DecrementLiftCounterInModel()
		{
			_model.LowFrequencyLiftCounter --;
		}

		private void UpdateLiftButtonEnabledState()
		{
			// Each button is enabled only when a neighbour exists in the active set. With five
			// filters, index 4 disables up and enables down, and index 0 does the reverse.
			_filtersView.LowFrequencyLiftUpEnabled = GetIndex(_model.LowFrequencyFilter.RdnetDisplayName) < CurrentFilterSetSize() - 1;
			_filtersView.LowFrequencyLiftDownEnabled = GetIndex(_model.LowFrequencyFilter.RdnetDisplayName) > 0;
		}
		
		/// <summary>
		/// Used for filter set type changes. An ArgumentException raised while recomputing is
		/// ignored, and the buttons keep their previous state.
		/// </summary>
		private void TryUpdateLiftButtonEnabledState()
		{
			try
			{
				UpdateLiftButtonEnabledState();
			}
			catch(ArgumentException)
			{
				//Not worried about error if this is changed at the wrong time.
			}
		}		

		private int GetIndex(string rdnetDisplayName)
		{
			// Both maps hold Rdnet display names. GetIndex, GetFilter and CurrentFilterSetSize
			// each pick the map for the active set type, so they agree within one call.
			if (_model.FilterSetType.Type == FilterSetTypes.Rdnet)
			{
				return _indexToRdnetDisplayNameMap.LowFrequencyRdnetFilterSetIndexToRdnetDisplayNameMap.GetByValue(rdnetDisplayName);	
			}
			
			return _indexToRdnetDisplayNameMap.LowFrequencyLocalFilterSetIndexToRdnetDisplayNameMap.GetByValue(rdnetDisplayName);	
		}

		private string GetFilter(int filterIndex)
		{
			if (_model.FilterSetType.Type == FilterSetTypes.Rdnet)
			{
				return _indexToRdnetDisplayNameMap.LowFrequencyRdnetFilterSetIndexToRdnetDisplayNameMap.GetByKey(filterIndex);	
			}
			
			return _indexToRdnetDisplayNameMap.LowFrequencyLocalFilterSetIndexToRdnetDisplayNameMap.GetByKey(filterIndex);
		}

		private int CurrentFilterSetSize()
		{
			if (_model.FilterSetType.Type == FilterSetTypes.Rdnet)
			{
				return _indexToRdnetDisplayNameMap.LowFrequencyRdnetFilterSetIndexToRdnetDisplayNameMap.Count;
			}
			
			return _indexToRdnetDisplayNameMap.LowFrequencyLocalFilterSetIndexToRdnetDisplayNameMap.Count;
		}
		#endregion
		
		# region Private Fields
		private readonly IIndexToRdnetDisplayNameMap _indexToRdnetDisplayNameMap;
		private readonly IChangeLowFrequencyFilterOperation _changeLowFrequencyFilterOperation;
		private readonly IUndoHistory _undoHistory;
		private readonly IModel _model;
		private readonly IFiltersView _filtersView;
		#endregion
	}
}
