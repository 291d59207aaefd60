/*
 * Keeps a low frequency filter selector view in step with the filter model and the active filter
 * set type. The constructor subscribes to model events and builds the view through the injected
 * view factory, filling both the Rdnet and local lists. User picks in the view go through the
 * change operation and leave an undo restore point. The model works with Rdnet display names, so a
 * local pick is mapped to its Rdnet entry first. Dispose detaches the handlers added to the model,
 * the filter set type and the view.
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
	internal class LowFrequencyFilterController : ILowFrequencyFilterController
	{
		#region Constructors
		
		public LowFrequencyFilterController(IFilterViewFactory filterViewFactory, Filter.IAvailableDisplayFilters availableDisplayFilters, IFilter lowFrequencyFilterModel, IFilterSetType filterSetTypeModel, IChangeLowFrequencyFilterOperation changeLowFrequencyFilterOperation, IUndoHistory undoHistory)
		{
			Utils.Throw.IfNull(filterViewFactory, "filterViewFactory");
			Utils.Throw.IfNull(availableDisplayFilters, "availableDisplayFilters");
			Utils.Throw.IfNull(lowFrequencyFilterModel, "lowFrequencyFilterModel");
			Utils.Throw.IfNull(filterSetTypeModel, "filterSetTypeModel");
			Utils.Throw.IfNull(changeLowFrequencyFilterOperation, "changeLowFrequencyFilterOperation");
			Utils.Throw.IfNull(undoHistory, "undoHistory");
			
			_filterViewFactory = filterViewFactory;
			_availableDisplayFilters = availableDisplayFilters;
			_lowFrequencyFilterModel = lowFrequencyFilterModel;
			_filterSetTypeModel = filterSetTypeModel;
			_changeLowFrequencyFilterOperation = changeLowFrequencyFilterOperation;
			_undoHistory = undoHistory;

			// Model handlers are attached before CreateView, which fills the view directly, so
			// these only react to later changes.
			_filterSetTypeModel.TypeChanged += UpdateViewAfterActiveFilterSetChanged;
			_lowFrequencyFilterModel.RdnetDisplayNameChanged += UpdateViewAfterRdnetDisplayNameChanged;

			CreateView();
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
			_lowFrequencyFilterModel.RdnetDisplayNameChanged -= UpdateViewAfterRdnetDisplayNameChanged;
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
			_view.SelectedFilterRdnet = _lowFrequencyFilterModel.RdnetDisplayName;
			SetLocalDisplayNameInView();
		}

		private void CreateView()
		{
			_view = _filterViewFactory.Create();
			
			_view.AvailableFiltersRdnet = _availableDisplayFilters.LowFrequencyFilters.
				Select(l => l.DisplayNameRdnet);

			// Only entries with a local name are listed for the local set, while the Rdnet list
			// holds every low frequency filter.
			_view.AvailableFiltersLocal = GetLowFrequencyFiltersThatAreInLocalFilterSet().Select(l => l.DisplayNameLocal.Value);

			_view.SelectedFilterRdnet = _lowFrequencyFilterModel.RdnetDisplayName;
			
			SetLocalDisplayNameInView();

			_view.ActiveFilterSet = FilterSetTypeConverter.ConvertFilterSetTypeToView(_filterSetTypeModel.Type);

			// Attached only after the initial values are set, so filling the view neither runs the
			// change operation nor adds restore points.
			_view.SelectedFilterRdnetChanged += UpdateAfterSelectedRdnetChanged;
			_view.SelectedFilterLocalChanged += UpdateAfterSelectedLocalChanged;

		}

		private void SetLocalDisplayNameInView()
		{
			// Single needs exactly one available filter with the model's Rdnet name, otherwise
			// LINQ throws. An entry with no local name falls back to the entry named by its
			// replacement value. For example, model filter X has no local name and its replacement
			// Y has the local name y, so the view shows y.
			var selectedDisplayFilter = _availableDisplayFilters.LowFrequencyFilters.Single(l => l.DisplayNameRdnet == _lowFrequencyFilterModel.RdnetDisplayName);
			
			if (selectedDisplayFilter.DisplayNameLocal.IsNotNull)
			{
				_view.SelectedFilterLocal = selectedDisplayFilter.DisplayNameLocal.Value;
				return;
			}
			
			var selectedDisplayFilterReplacement = _availableDisplayFilters.LowFrequencyFilters.Single(l => l.DisplayNameRdnet == selectedDisplayFilter.FilterInRdnetFilterSetToReplaceWithWhenSwitchingToLocal.Value);
			
			_view.SelectedFilterLocal = selectedDisplayFilterReplacement.DisplayNameLocal.Value;
		}
		
		private void UpdateAfterSelectedRdnetChanged()
		{
			// Picks are ignored while the local set is active. SetLocalDisplayNameInView then sets
			// the local selection. If the view raises SelectedFilterLocalChanged for that,
			// UpdateAfterSelectedLocalChanged returns at once because the type is Rdnet.
			if (_filterSetTypeModel.Type == FilterSetTypes.Local)
			{
				return;
			}
			
			UpdateModel(_view.SelectedFilterRdnet);
			SetLocalDisplayNameInView();
			_undoHistory.CreateRestorePoint("Low Frequency Filter changed", "Low Frequency Filter changed to '" + _view.SelectedFilterRdnet + "'");
		}

		private void UpdateAfterSelectedLocalChanged()
		{
			if (_filterSetTypeModel.Type == FilterSetTypes.Rdnet)
			{
				return;
			}
			
			// The local name is mapped back to its Rdnet entry because the change operation takes
			// Rdnet names. The Rdnet selection in the view is then moved to match.
			var selected = _availableDisplayFilters.LowFrequencyFilters.Single(l => l.DisplayNameLocal.Value == _view.SelectedFilterLocal);
			
			UpdateModel(selected.DisplayNameRdnet);
			SetRdnetDisplayNameInView(selected.DisplayNameRdnet);
			_undoHistory.CreateRestorePoint("Low Frequency Filter changed", "Low Frequency Filter changed to '" + _view.SelectedFilterLocal + "'");
		}

		private void SetRdnetDisplayNameInView(string rdnetDisplayName)
		{
			_view.SelectedFilterRdnet = rdnetDisplayName;
		}

		private void UpdateModel(string rdnetDisplayName)
		{
			_changeLowFrequencyFilterOperation.Execute(rdnetDisplayName);
		}
		
		private IEnumerable<Filter.DisplayFilter> GetLowFrequencyFiltersThatAreInLocalFilterSet()
		{
			return _availableDisplayFilters.LowFrequencyFilters.Where(l => l.DisplayNameLocal.IsNotNull);
		}
		#endregion
		
		# region Private Fields
		private readonly IFilterViewFactory _filterViewFactory;
		private readonly Filter.IAvailableDisplayFilters _availableDisplayFilters;
		private readonly IFilter _lowFrequencyFilterModel;
		private readonly IFilterSetType _filterSetTypeModel;
		private readonly IChangeLowFrequencyFilterOperation _changeLowFrequencyFilterOperation;
		private readonly IUndoHistory _undoHistory;
		private IFilterView _view;
		#endregion
	}
}
