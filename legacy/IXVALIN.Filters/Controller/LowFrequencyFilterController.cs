/*
 * Drives one low-frequency filter selector that offers two lists, one of Rdnet display names and
 * one of local display names, while the model is always updated with an Rdnet name. A selection in
 * the active set's list is translated to an Rdnet name, applied through the change operation and
 * recorded as a restore point. The other list is then moved to the matching entry. Model events
 * for the filter-set type and the Rdnet name push changes back into the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVALIN.Filters.Filter;
using IXVALIN.Filters.Model;
using IXVALIN.Filters.Operations;
using IXVALIN.Utils;
using S4.Plugin.UndoHistory;

using IFilterView = IXVALIN.Filters.Gui.Interfaces.IFilterView;
using IFilterViewFactory = IXVALIN.Filters.Gui.Interfaces.IFilterViewFactory;

namespace IXVALIN.Filters.Controller
{
    internal class LowFrequencyFilterController : ILowFrequencyFilterController
    {
        private readonly IFilterViewFactory _filterViewFactory;
        private readonly IAvailableDisplayFilters _availableDisplayFilters;
        private readonly IFilter _lowFrequencyFilterModel;
        private readonly IFilterSetType _filterSetTypeModel;
        private readonly IChangeLowFrequencyFilterOperation _changeLowFrequencyFilterOperation;
        private readonly IUndoHistory _undoHistory;
        private IFilterView _view;

        public LowFrequencyFilterController(IFilterViewFactory filterViewFactory, IAvailableDisplayFilters availableDisplayFilters, IFilter lowFrequencyFilterModel, IFilterSetType filterSetTypeModel, IChangeLowFrequencyFilterOperation changeLowFrequencyFilterOperation, IUndoHistory undoHistory)
        {
            Throw.IfNull(filterViewFactory, nameof(filterViewFactory));
            Throw.IfNull(availableDisplayFilters, nameof(availableDisplayFilters));
            Throw.IfNull(lowFrequencyFilterModel, nameof(lowFrequencyFilterModel));
            Throw.IfNull(filterSetTypeModel, nameof(filterSetTypeModel));
            Throw.IfNull(changeLowFrequencyFilterOperation, nameof(changeLowFrequencyFilterOperation));
            Throw.IfNull(undoHistory, nameof(undoHistory));
            _filterViewFactory = filterViewFactory;
            _availableDisplayFilters = availableDisplayFilters;
            _lowFrequencyFilterModel = lowFrequencyFilterModel;
            _filterSetTypeModel = filterSetTypeModel;
            _changeLowFrequencyFilterOperation = changeLowFrequencyFilterOperation;
            _undoHistory = undoHistory;
            // Model handlers are attached before CreateView, which attaches the two view handlers.
            // Dispose removes all four.
            _filterSetTypeModel.TypeChanged += UpdateViewAfterActiveFilterSetChanged;
            _lowFrequencyFilterModel.RdnetDisplayNameChanged += UpdateViewAfterRdnetDisplayNameChanged;
            CreateView();
        }

        public object View => _view;

        public void Dispose()
        {
            _filterSetTypeModel.TypeChanged -= UpdateViewAfterActiveFilterSetChanged;
            _lowFrequencyFilterModel.RdnetDisplayNameChanged -= UpdateViewAfterRdnetDisplayNameChanged;
            _view.SelectedFilterRdnetChanged -= UpdateAfterSelectedRdnetChanged;
            _view.SelectedFilterLocalChanged -= UpdateAfterSelectedLocalChanged;
        }

        private void UpdateViewAfterActiveFilterSetChanged()
        {
            _view.ActiveFilterSet = FilterSetTypeConverter.ConvertFilterSetTypeToView(_filterSetTypeModel.Type);
        }

        private void UpdateViewAfterRdnetDisplayNameChanged()
        {
            // A model-side change updates both lists, the local one through the replacement rule
            // when the filter has no local name.
            _view.SelectedFilterRdnet = _lowFrequencyFilterModel.RdnetDisplayName;
            SetLocalDisplayNameInView();
        }

        private void CreateView()
        {
            _view = _filterViewFactory.Create();
            // The Rdnet list holds every low-frequency filter, while the local list holds only
            // those with a local name, so the two lists can differ in length.
            _view.AvailableFiltersRdnet = _availableDisplayFilters.LowFrequencyFilters.Select(l => l.DisplayNameRdnet);
            _view.AvailableFiltersLocal = GetLowFrequencyFiltersThatAreInLocalFilterSet().Select(l => l.DisplayNameLocal.Value);
            _view.SelectedFilterRdnet = _lowFrequencyFilterModel.RdnetDisplayName;
            SetLocalDisplayNameInView();
            _view.ActiveFilterSet = FilterSetTypeConverter.ConvertFilterSetTypeToView(_filterSetTypeModel.Type);
            _view.SelectedFilterRdnetChanged += UpdateAfterSelectedRdnetChanged;
            _view.SelectedFilterLocalChanged += UpdateAfterSelectedLocalChanged;
        }

        /// <summary>
        /// When the selected filter has no local name, the local list shows its replacement
        /// instead: the filter whose Rdnet name equals
        /// FilterInRdnetFilterSetToReplaceWithWhenSwitchingToLocal, using that filter's local name.
        /// Single throws unless exactly one filter matches, so Rdnet names must be unique and each
        /// replacement name must appear once in the catalog.
        /// </summary>
        private void SetLocalDisplayNameInView()
        {
            DisplayFilter filter = _availableDisplayFilters.LowFrequencyFilters.Single(l => l.DisplayNameRdnet == _lowFrequencyFilterModel.RdnetDisplayName);
            if (filter.DisplayNameLocal.IsNotNull)
            {
                _view.SelectedFilterLocal = filter.DisplayNameLocal.Value;
            }
            else
            {
                DisplayFilter filterInLocalFilterSettThatActsAsReplacement = _availableDisplayFilters.LowFrequencyFilters.Single(l => l.DisplayNameRdnet == filter.FilterInRdnetFilterSetToReplaceWithWhenSwitchingToLocal.Value);
                _view.SelectedFilterLocal = filterInLocalFilterSettThatActsAsReplacement.DisplayNameLocal.Value;
            }
        }

        private void UpdateAfterSelectedRdnetChanged()
        {
            // Only the list of the active filter set writes to the model. A change event from the
            // Rdnet list while Local is active returns without an operation or a restore point.
            if (_filterSetTypeModel.Type == FilterSetTypes.Local)
            {
                return;
            }
            UpdateModel(_view.SelectedFilterRdnet);
            // Moves the local list to the equivalent or replacement entry for the new Rdnet
            // selection.
            SetLocalDisplayNameInView();
            _undoHistory.CreateRestorePoint("Low Frequency Filter changed", "Low Frequency Filter changed to '" + _view.SelectedFilterRdnet + "'");
        }

        private void UpdateAfterSelectedLocalChanged()
        {
            if (_filterSetTypeModel.Type == FilterSetTypes.Rawdata)
            {
                return;
            }
            // Maps the chosen local name back to the one filter carrying it and takes that
            // filter's Rdnet name, which is what the model stores.
            string rdnetDisplayName = _availableDisplayFilters.LowFrequencyFilters.Single(l => l.DisplayNameLocal.Value == _view.SelectedFilterLocal).DisplayNameRdnet;
            UpdateModel(rdnetDisplayName);
            SetRdnetDisplayNameInView(rdnetDisplayName);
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

        private IEnumerable<DisplayFilter> GetLowFrequencyFiltersThatAreInLocalFilterSet()
        {
            return _availableDisplayFilters.LowFrequencyFilters.Where(l => l.DisplayNameLocal.IsNotNull);
        }
    }
}
