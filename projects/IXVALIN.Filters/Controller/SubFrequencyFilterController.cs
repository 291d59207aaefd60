/*
 * Keeps a sub frequency filter selector view in step with the filter model and the active filter
 * set type. Local picks are mapped to Rdnet names before the change operation runs and an undo
 * restore point is recorded. Unlike the low frequency controller, it copes with an empty sub
 * frequency filter list: NotEmpty reports whether any filters exist, and CreateView leaves the
 * view unfilled and unhooked when there are none. The model and filter set type handlers are
 * attached in either case. Dispose detaches them together with the view handlers.
 */
using System.Collections.Generic;
using System.Linq;
using IXVALIN.Filters.Gui.Interfaces;
using IXVALIN.Filters.Model;
using FilterSetTypes = IXVALIN.Filters.Model.FilterSetTypes;
using IXVALIN.Filters.Operations;
using S4.Plugin.UndoHistory;

namespace IXVALIN.Filters.Controller
{
	internal class SubFrequencyFilterController : ISubFrequencyFilterController
	{
		#region Constructors
		
		public SubFrequencyFilterController(IFilterViewFactory filterViewFactory, Filter.IAvailableDisplayFilters availableDisplayFilters, IFilter subFrequencyFilterModel, IFilterSetType filterSetTypeModel, IChangeSubFrequencyFilterOperation changeSubFrequencyFilterOperation, IUndoHistory undoHistory)
		{
			Utils.Throw.IfNull(filterViewFactory, "filterViewFactory");
			Utils.Throw.IfNull(availableDisplayFilters, "availableDisplayFilters");
			Utils.Throw.IfNull(subFrequencyFilterModel, "subFrequencyFilterModel");
			Utils.Throw.IfNull(filterSetTypeModel, "filterSetTypeModel");
			Utils.Throw.IfNull(changeSubFrequencyFilterOperation, "changeSubFrequencyFilterOperation");
			Utils.Throw.IfNull(undoHistory, "undoHistory");
			
			_filterViewFactory = filterViewFactory;
			_availableDisplayFilters = availableDisplayFilters;
			_subFrequencyFilterModel = subFrequencyFilterModel;
			_filterSetTypeModel = filterSetTypeModel;
			_changeSubFrequencyFilterOperation = changeSubFrequencyFilterOperation;
			_undoHistory = undoHistory;

			_filterSetTypeModel.TypeChanged += UpdateViewAfterActiveFilterSetChanged;
			_subFrequencyFilterModel.RdnetDisplayNameChanged += UpdateViewAfterRdnetDisplayNameChanged;

			CreateView();
		}

		/// <summary>
		/// True when at least one sub frequency filter is available. With zero filters the count is
		/// not greater than EmptyCount.
		/// </summary>
		public bool NotEmpty
		{
			get
			{
				return _availableDisplayFilters.SubFrequencyFilters.Count() > EmptyCount;
			}
		}
		#endregion

		
		#region Public Methods
        
		public object View
		{
			get { return _view; }
		}

		public void Dispose()
		{
			_filterSetTypeModel.TypeChanged -= UpdateViewAfterActiveFilterSetChanged;
			_subFrequencyFilterModel.RdnetDisplayNameChanged -= UpdateViewAfterRdnetDisplayNameChanged;
			_view.SelectedFilterRdnetChanged -= UpdateAfterSelectedRdnetChanged;
			_view.SelectedFilterLocalChanged -= UpdateAfterSelectedLocalChanged;
		}
		#endregion

		#region Private Methods

		private void UpdateViewAfterActiveFilterSetChanged()
		{
			_view.ActiveFilterSet = FilterSetTypeConverter.ConvertFilterSetTypeToView(_filterSetTypeModel.Type);
		}

		private void UpdateViewAfterRdnetDisplayNameChanged()
		{
			_view.SelectedFilterRdnet = _subFrequencyFilterModel.RdnetDisplayName;
			SetLocalDisplayNameInView();
		}

		private void CreateView()
		{
			_view = _filterViewFactory.Create();

			// With no sub frequency filters the view is returned without lists, selections or
			// handlers, so user picks never reach this controller. The removals in Dispose then
			// have no effect, since removing a handler that was never added does nothing in C#.
			if (_availableDisplayFilters.SubFrequencyFilters.Count() <= EmptyCount)
			{
				return;
			}
			
			_view.AvailableFiltersRdnet = _availableDisplayFilters.SubFrequencyFilters.
				Select(l => l.DisplayNameRdnet);

			_view.AvailableFiltersLocal = GetSubFrequencyFiltersThatAreInLocalFilterSet().Select(l => l.DisplayNameLocal.Value);
			
			_view.SelectedFilterRdnet = _subFrequencyFilterModel.RdnetDisplayName;
			
			SetLocalDisplayNameInView();

			_view.ActiveFilterSet = FilterSetTypeConverter.ConvertFilterSetTypeToView(_filterSetTypeModel.Type);

			// Attached after the initial values are set, so filling the view neither runs the
			// change operation nor adds a restore point.
			_view.SelectedFilterRdnetChanged += UpdateAfterSelectedRdnetChanged;
			_view.SelectedFilterLocalChanged += UpdateAfterSelectedLocalChanged;

		}

		private void SetLocalDisplayNameInView()
		{
			// Single throws unless exactly one entry has the model's Rdnet name. An entry without
			// a local name falls back to the entry named by its replacement value, and that
			// entry's local name is shown.
			var selectedDisplayFilter = _availableDisplayFilters.SubFrequencyFilters.Single(l => l.DisplayNameRdnet == _subFrequencyFilterModel.RdnetDisplayName);
			
			if (selectedDisplayFilter.DisplayNameLocal.IsNotNull)
			{
				_view.SelectedFilterLocal = selectedDisplayFilter.DisplayNameLocal.Value;
				return;
			}
			
			var selectedDisplayFilterReplacement = _availableDisplayFilters.SubFrequencyFilters.Single(l => l.DisplayNameRdnet == selectedDisplayFilter.FilterInRdnetFilterSetToReplaceWithWhenSwitchingToLocal.Value);
			
			_view.SelectedFilterLocal = selectedDisplayFilterReplacement.DisplayNameLocal.Value;
		}
		
		private void UpdateAfterSelectedRdnetChanged()
		{
			// Picks are ignored while the local set is active. The guard in
			// UpdateAfterSelectedLocalChanged likewise ignores the local selection that
			// SetLocalDisplayNameInView sets here, should the view raise an event for it.
			if (_filterSetTypeModel.Type == FilterSetTypes.Local)
			{
				return;
			}
			
			UpdateModel(_view.SelectedFilterRdnet);
			SetLocalDisplayNameInView();
			_undoHistory.CreateRestorePoint("Sub Frequency Filter changed", "Sub Frequency Filter changed to '" + _view.SelectedFilterRdnet + "'");
		}

		private void UpdateAfterSelectedLocalChanged()
		{
			if (_filterSetTypeModel.Type == FilterSetTypes.Rdnet)
			{
				return;
			}
			
			// Single finds the one entry with the picked local name. The model takes its Rdnet
			// name, and the Rdnet selection in the view is moved to match.
			var selected = _availableDisplayFilters.SubFrequencyFilters.Single(l => l.DisplayNameLocal.Value == _view.SelectedFilterLocal);
			
			UpdateModel(selected.DisplayNameRdnet);
			SetRdnetDisplayNameInView(selected.DisplayNameRdnet);
			_undoHistory.CreateRestorePoint("Sub Frequency Filter changed", "Sub Frequency Filter changed to '" + _view.SelectedFilterLocal + "'");
		}

		private void SetRdnetDisplayNameInView(string rdnetDisplayName)
		{
			_view.SelectedFilterRdnet = rdnetDisplayName;
		}

		private void UpdateModel(string rdnetDisplayName)
		{
			_changeSubFrequencyFilterOperation.Execute(rdnetDisplayName);
		}
		
		private IEnumerable<Filter.DisplayFilter> GetSubFrequencyFiltersThatAreInLocalFilterSet()
		{
			// Entries without a local name are left out, so the local list can be shorter than the
			// Rdnet list.
			return _availableDisplayFilters.SubFrequencyFilters.Where(l => l.DisplayNameLocal.IsNotNull);
		}
		#endregion
		
		# region Private Fields
		private readonly IFilterViewFactory _filterViewFactory;
		private readonly Filter.IAvailableDisplayFilters _availableDisplayFilters;
		private readonly IFilter _subFrequencyFilterModel;
		private readonly IFilterSetType _filterSetTypeModel;
		private readonly IChangeSubFrequencyFilterOperation _changeSubFrequencyFilterOperation;
		private readonly IUndoHistory _undoHistory;
		private IFilterView _view;
		private const int EmptyCount = 0;
		#endregion
	}
}
