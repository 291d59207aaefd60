/*
 * Keeps one high frequency filter selector in step with its filter model. The selector shows two
 * lists side by side: names from the Rdnet filter set and names from the Local filter set. The
 * active filter set type decides which list edits the model. A choice in that list is written
 * through the change operation, the other list is set to the matching entry, and an undo restore
 * point is recorded. Model events for a changed set type or Rdnet display name push values back to
 * the view. The view is built once in the constructor, and Dispose detaches every handler that was
 * attached.
 */
namespace IXVALIN.Filters.Controller
{
    using System;
    using System.Linq;
    using IXVALIN.Filters.Filter;
    using IXVALIN.Filters.Gui.Interfaces;
    using IXVALIN.Filters.Model;
    using IXVALIN.Filters.Operations;
    using IXVALIN.Utils;
    using S4.Plugin.UndoHistory;
    using Visibility = System.Windows.Visibility;

    internal class BoxFilterController : IBoxFilterController
    {
        private readonly IFilterViewFactory _filterViewFactory;
        private readonly IAvailableDisplayFilters _availableDisplayFilters;
        /// <summary>
        /// The filter this controller edits; its Rdnet display name is the value both lists are
        /// derived from.
        /// </summary>
        private readonly IFilter _highFrequencyFilterModel;
        private readonly IFilterSetType _filterSetTypeModel;
        private readonly IChangeHighFrequencyFilterOperation _changeHighFrequencyFilterOperation;
        private readonly IUndoHistory _undoHistory;
        /// <summary>
        /// Created in CreateView during construction and never replaced, so Dispose unhooks the
        /// same instance that was subscribed.
        /// </summary>
        private IFilterView _view;

        public BoxFilterController(IFilterViewFactory filterViewFactory, IAvailableDisplayFilters availableDisplayFilters, IFilter highFrequencyFilterModel,
                                   IFilterSetType filterSetTypeModel, IChangeHighFrequencyFilterOperation changeHighFrequencyFilterOperation, IUndoHistory undoHistory)
        {
            Throw.IfNull(highFrequencyFilterModel, "highFrequencyFilterModel");
            Throw.IfNull(filterViewFactory, "filterViewFactory");
            Throw.IfNull(availableDisplayFilters, "availableDisplayFilters");
            Throw.IfNull(highFrequencyFilterModel, "highFrequencyFilterModel");
            Throw.IfNull(filterSetTypeModel, "filterSetTypeModel");
            Throw.IfNull(changeHighFrequencyFilterOperation, "changeHighFrequencyFilterOperation");
            Throw.IfNull(undoHistory, "undoHistory");

            _filterViewFactory = filterViewFactory;
            _availableDisplayFilters = availableDisplayFilters;
            _highFrequencyFilterModel = highFrequencyFilterModel;
            _filterSetTypeModel = filterSetTypeModel;
            _changeHighFrequencyFilterOperation = changeHighFrequencyFilterOperation;
            _undoHistory = undoHistory;

            _filterSetTypeModel.TypeChanged += UpdateViewAfterActiveFilterSetChanged;
            _highFrequencyFilterModel.RdnetDisplayNameChanged += UpdateViewAfterRdnetDisplayNameChanged;

            CreateView();
        }

        /// <summary>
        /// Exposes the IFilterView created by the factory, typed as object.
        /// </summary>
        public Object View
        {
            get { return _view; }
        }

        /// <summary>
        /// Detaches the two model handlers and the two view handlers; the view itself is not
        /// disposed here.
        /// </summary>
        public void Dispose()
        {
            _filterSetTypeModel.TypeChanged -= UpdateViewAfterActiveFilterSetChanged;
            _highFrequencyFilterModel.RdnetDisplayNameChanged -= UpdateViewAfterRdnetDisplayNameChanged;
            _view.SelectedFilterRdnetChanged -= UpdateAfterSelectedRdnetChanged;
            _view.SelectedFilterLocalChanged -= UpdateModelAfterSelectedLocalChanged;
        }

        /// <summary>
        /// Mirrors a set type change so the view shows which list is active; neither selection is
        /// changed.
        /// </summary>
        private void UpdateViewAfterActiveFilterSetChanged()
        {
            _view.ActiveFilterSet = ConvertFilterSetType(_filterSetTypeModel.Type);
        }

        /// <summary>
        /// The Rdnet list shows the model's name directly, but the Local list is recomputed,
        /// because its entry may be a replacement filter.
        /// </summary>
        private void UpdateViewAfterRdnetDisplayNameChanged()
        {
            _view.SelectedFilterRdnet = _highFrequencyFilterModel.RdnetDisplayName;
            SetLocalDisplayNameInView();
        }

        /// <summary>
        /// Fills both lists and both selections from the current model state, and only then
        /// subscribes to the view's selection events, so these initial assignments cannot reach the
        /// handlers.
        /// </summary>
        private void CreateView()
        {
            _view = _filterViewFactory.Create();
            _view.AvailableFiltersRdnet = _availableDisplayFilters.HighFrequencyFilters.Select(l => l.DisplayNameRdnet);
            // The Local list holds only filters that have a local name; a filter without one is
            // reached only through its replacement.
            _view.AvailableFiltersLocal = GetHighFrequencyFiltersThatAreInLocalFilterSet().Select(l => l.DisplayNameLocal.Value);
            _view.SelectedFilterRdnet = _highFrequencyFilterModel.RdnetDisplayName;
            SetLocalDisplayNameInView();
            _view.ActiveFilterSet = ConvertFilterSetType(_filterSetTypeModel.Type);
            _view.SelectedFilterRdnetChanged += UpdateAfterSelectedRdnetChanged;
            _view.SelectedFilterLocalChanged += UpdateModelAfterSelectedLocalChanged;
        }

        /// <summary>
        /// Handles a pick in the Rdnet list; while the Local set is active this list does not drive
        /// the model, so the event is ignored.
        /// </summary>
        private void UpdateAfterSelectedRdnetChanged()
        {
            if (_filterSetTypeModel.Type == IXVALIN.Filters.Model.FilterSetTypes.Local)
            {
                return;
            }

            // The model must be updated first, because SetLocalDisplayNameInView reads the new
            // name back from the model.
            UpdateModel(_view.SelectedFilterRdnet);
            SetLocalDisplayNameInView();
            // The restore point is created after the model change and names the picked Rdnet
            // filter.
            _undoHistory.CreateRestorePoint("High Frequency Filter changed", "High Frequency Filter changed to '" + _view.SelectedFilterRdnet + "'");
        }

        /// <summary>
        /// Handles a pick in the Local list, and acts only while the Local set is active.
        /// </summary>
        private void UpdateModelAfterSelectedLocalChanged()
        {
            if (_filterSetTypeModel.Type != IXVALIN.Filters.Model.FilterSetTypes.Local)
            {
                return;
            }

            // Maps the chosen local name back to its Rdnet name; Single throws if no available
            // filter, or more than one, carries that local name.
            string rdnetDisplayName = _availableDisplayFilters.HighFrequencyFilters.Single(l => l.DisplayNameLocal.Value == _view.SelectedFilterLocal).DisplayNameRdnet;
            UpdateModel(rdnetDisplayName);
            // The Rdnet list is set to the same filter, so both lists show the model's state.
            SetRdnetDisplayNameInView(rdnetDisplayName);
            _undoHistory.CreateRestorePoint("High Frequency Filter changed", "High Frequency Filter changed to '" + _view.SelectedFilterLocal + "'");
        }

        private void SetRdnetDisplayNameInView(string rdnetDisplayName)
        {
            _view.SelectedFilterRdnet = rdnetDisplayName;
        }

        /// <summary>
        /// Selects the Local list entry that matches the model's current Rdnet name. Example:
        /// filter B has no local name and names A as its replacement; a model holding B makes the
        /// Local list show A's local name.
        /// </summary>
        private void SetLocalDisplayNameInView()
        {
            // Single throws unless exactly one available filter carries the model's Rdnet name.
            DisplayFilter sameRdnetDisplayName = _availableDisplayFilters.HighFrequencyFilters.Single(l => l.DisplayNameRdnet == _highFrequencyFilterModel.RdnetDisplayName);

            if (sameRdnetDisplayName.DisplayNameLocal.IsNotNull)
            {
                _view.SelectedFilterLocal = sameRdnetDisplayName.DisplayNameLocal.Value;
                return;
            }

            // For a filter absent from the Local set, the replacement named by
            // FilterInRdnetFilterSetToReplaceWithWhenSwitchingToLocal is looked up by its Rdnet
            // name, and its local name is shown.
            DisplayFilter replaceBy = _availableDisplayFilters.HighFrequencyFilters.Single(l => l.DisplayNameRdnet == sameRdnetDisplayName.FilterInRdnetFilterSetToReplaceWithWhenSwitchingToLocal.Value);
            _view.SelectedFilterLocal = replaceBy.DisplayNameLocal.Value;
        }

        /// <summary>
        /// All model writes go through the change operation rather than setting the filter
        /// directly.
        /// </summary>
        private void UpdateModel(string rdnetDisplayName)
        {
            _changeHighFrequencyFilterOperation.Execute(_highFrequencyFilterModel, rdnetDisplayName);
        }

        /// <summary>
        /// Uses Hidden rather than Collapsed, so in WPF the hidden view still takes up its layout
        /// space.
        /// </summary>
        public void SetVisible(bool visible)
        {
            if (visible)
            {
                _view.Visible = Visibility.Visible;
            }
            else
            {
                _view.Visible = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Translates between the model and GUI enums of the same name; any other value throws.
        /// </summary>
        private IXVALIN.Filters.Gui.Interfaces.FilterSetTypes ConvertFilterSetType(IXVALIN.Filters.Model.FilterSetTypes value)
        {
            switch (value)
            {
                case IXVALIN.Filters.Model.FilterSetTypes.Rdnet: return IXVALIN.Filters.Gui.Interfaces.FilterSetTypes.Rdnet;
                case IXVALIN.Filters.Model.FilterSetTypes.Local: return IXVALIN.Filters.Gui.Interfaces.FilterSetTypes.Local;
                default: throw new Exception("Unknown filter set type!");
            }
        }

        private System.Collections.Generic.IEnumerable<DisplayFilter> GetHighFrequencyFiltersThatAreInLocalFilterSet()
        {
            return _availableDisplayFilters.HighFrequencyFilters.Where(l => l.DisplayNameLocal.IsNotNull);
        }
    }
}
