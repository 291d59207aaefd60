/*
 * Keeps a single high frequency filter model and a filter selector view in step, with the view
 * offering the filter both by its Rdnet name and by its local name. The constructor builds the
 * view, fills its lists and selections from the model, then listens for changes. Changes to the
 * model or the active filter set are pushed into the view. A selection the user makes in the
 * selector of the active set is written back through the change operation and recorded as an undo
 * restore point. Dispose must be called to detach the handlers from the shared model objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVALIN.Filters.Filter;
using IXVALIN.Filters.Gui.Interfaces;
using IXVALIN.Filters.Model;
using IXVALIN.Filters.Operations;
using IXVALIN.Utils;
using S4.Plugin.UndoHistory;

namespace IXVALIN.Filters.Controller
{
    /// <summary>
    /// The view handed out through View is created once in the constructor and stays the same
    /// object for the controller's lifetime.
    /// </summary>
    internal class BoxFilterController : IBoxFilterController, IDisposable
    {
        private readonly IFilterViewFactory                  _filterViewFactory;
        private readonly IAvailableDisplayFilters            _availableDisplayFilters;
        private readonly IFilter                             _highFrequencyFilterModel;
        private readonly IFilterSetType                      _filterSetTypeModel;
        private readonly IChangeHighFrequencyFilterOperation _changeHighFrequencyFilterOperation;
        private readonly IUndoHistory                        _undoHistory;
        private IFilterView _view;

        public BoxFilterController( 
            IFilterViewFactory filterViewFactory,
            IAvailableDisplayFilters availableDisplayFilters,
            IFilter highFrequencyFilterModel,
            IFilterSetType filterSetTypeModel,
            IChangeHighFrequencyFilterOperation changeHighFrequencyFilterOperation,
            IUndoHistory undoHistory )
        {
            Throw.IfNull( highFrequencyFilterModel, nameof( highFrequencyFilterModel ) );
            Throw.IfNull( filterViewFactory, nameof( filterViewFactory ) );
            Throw.IfNull( availableDisplayFilters, nameof( availableDisplayFilters ) );
            Throw.IfNull( highFrequencyFilterModel, nameof( highFrequencyFilterModel ) );
            Throw.IfNull( filterSetTypeModel, nameof( filterSetTypeModel ) );
            Throw.IfNull( changeHighFrequencyFilterOperation, nameof( changeHighFrequencyFilterOperation ) );
            Throw.IfNull( undoHistory, nameof( undoHistory ) );

            _filterViewFactory                       = filterViewFactory;
            _availableDisplayFilters                 = availableDisplayFilters;
            _highFrequencyFilterModel                = highFrequencyFilterModel;
            _filterSetTypeModel                      = filterSetTypeModel;
            _changeHighFrequencyFilterOperation      = changeHighFrequencyFilterOperation;
            _undoHistory                             = undoHistory;
            // These subscriptions tie the controller's lifetime to the models; Dispose removes
            // them again.
            _filterSetTypeModel.TypeChanged          += UpdateViewAfterActiveFilterSetChanged;
            _highFrequencyFilterModel.RdnetDisplayNameChanged += UpdateViewAfterRdnetDisplayNameChanged;
            CreateView();
        }

        public object View { get { return _view; } }

        /// <summary>
        /// Detaches the model and view handlers attached in the constructor and CreateView. The
        /// view itself is not disposed here.
        /// </summary>
        public void Dispose()
        {
            _filterSetTypeModel.TypeChanged          -= UpdateViewAfterActiveFilterSetChanged;
            _highFrequencyFilterModel.RdnetDisplayNameChanged -= UpdateViewAfterRdnetDisplayNameChanged;
            _view.SelectedFilterRdnetChanged -= UpdateAfterSelectedRdnetChanged;
            _view.SelectedFilterLocalChanged -= UpdateModelAfterSelectedLocalChanged;
        }

        private void UpdateViewAfterActiveFilterSetChanged()
        {
            _view.ActiveFilterSet = ConvertFilterSetType( _filterSetTypeModel.Type );
        }

        /// <summary>
        /// A new Rdnet name also changes the local selection, so both selectors always show the
        /// same filter.
        /// </summary>
        private void UpdateViewAfterRdnetDisplayNameChanged()
        {
            _view.SelectedFilterRdnet = _highFrequencyFilterModel.RdnetDisplayName;
            SetLocalDisplayNameInView();
        }

        /// <summary>
        /// Each local entry is paired with the Rdnet entry at the same position in the available
        /// filter order, minus the filters that have no local name.
        /// </summary>
        private void CreateView()
        {
            _view = _filterViewFactory.Create();

            _view.AvailableFiltersRdnet = _availableDisplayFilters.HighFrequencyFilters.Select( l => l.DisplayNameRdnet );
            // Filters without a local name are left out, so for high filters [1.1 (local A), 2 (no
            // local), 15 (local B)] the local list is [A, B].
            _view.AvailableFiltersLocal = GetHighFrequencyFiltersThatAreInLocalFilterSet().Select( l => l.DisplayNameLocal.Value );

            _view.SelectedFilterRdnet = _highFrequencyFilterModel.RdnetDisplayName;
            SetLocalDisplayNameInView();

            _view.ActiveFilterSet = ConvertFilterSetType( _filterSetTypeModel.Type );

            // The view handlers are attached last. If setting the properties above raises these
            // events, no model update or restore point happens during set-up.
            _view.SelectedFilterRdnetChanged += UpdateAfterSelectedRdnetChanged;
            _view.SelectedFilterLocalChanged += UpdateModelAfterSelectedLocalChanged;
        }

        /// <summary>
        /// Handles a pick in the Rdnet selector; it is ignored while the Local set is active, so
        /// only the visible selector can change the model.
        /// </summary>
        private void UpdateAfterSelectedRdnetChanged()
        {
            if( _filterSetTypeModel.Type == Model.FilterSetTypes.Local ) return;

            UpdateModel( _view.SelectedFilterRdnet );
            // SetLocalDisplayNameInView reads the name from the model, so it has to run after
            // UpdateModel.
            SetLocalDisplayNameInView();
            _undoHistory.CreateRestorePoint( "High Frequency Filter changed", "High Frequency Filter changed to '" + _view.SelectedFilterRdnet + "'" );
        }

        /// <summary>
        /// Handles a pick in the local selector, ignored while the Rdnet set is active. It turns
        /// the local name back into the Rdnet name that the model and operation work with.
        /// </summary>
        private void UpdateModelAfterSelectedLocalChanged()
        {
            if( _filterSetTypeModel.Type == Model.FilterSetTypes.Rdnet ) return;

            // Single throws unless exactly one available filter carries the picked local name.
            var rdnetDisplayName = _availableDisplayFilters.HighFrequencyFilters.Single( l => l.DisplayNameLocal.Value == _view.SelectedFilterLocal ).DisplayNameRdnet;

            UpdateModel( rdnetDisplayName );
            // The Rdnet selector is set to the resolved name here. If that raises
            // SelectedFilterRdnetChanged, the handler returns early because the Local set is
            // active.
            SetRdnetDisplayNameInView( rdnetDisplayName );
            _undoHistory.CreateRestorePoint( "High Frequency Filter changed", "High Frequency Filter changed to '" + _view.SelectedFilterLocal + "'" );            
        }

        private void SetRdnetDisplayNameInView( string rdnetDisplayName )
        {
            _view.SelectedFilterRdnet = rdnetDisplayName;
        }

        /// <summary>
        /// Shows the local counterpart of the model's current Rdnet name. Single throws if that
        /// name is not among the available high frequency filters.
        /// </summary>
        private void SetLocalDisplayNameInView()
        {
            var filter = _availableDisplayFilters.HighFrequencyFilters.Single( l => l.DisplayNameRdnet == _highFrequencyFilterModel.RdnetDisplayName );

            if( filter.DisplayNameLocal.IsNotNull )
            {
                _view.SelectedFilterLocal = filter.DisplayNameLocal.Value;
            }
            else
            {
                // A filter with no local name names a replacement Rdnet filter, and that
                // replacement's local name is shown instead. Example: model on 2 with replacement
                // 1.1 shows the local name of 1.1.
                var highFrequencyReplacementFilter = _availableDisplayFilters.HighFrequencyFilters.Single( l => l.DisplayNameRdnet == filter.FilterInRdnetFilterSetToReplaceWithWhenSwitchingToLocal.Value );
                _view.SelectedFilterLocal = highFrequencyReplacementFilter.DisplayNameLocal.Value;
            }
        }

        private void UpdateModel( string rdnetDisplayName )
        {
            _changeHighFrequencyFilterOperation.Execute( _highFrequencyFilterModel, rdnetDisplayName );
        }

        /// <summary>
        /// Maps the model enum to the view enum member by member; any other value throws.
        /// </summary>
        private Gui.Interfaces.FilterSetTypes ConvertFilterSetType( Model.FilterSetTypes value )
        {
            switch( value )
            {
                case Model.FilterSetTypes.Rdnet: return Gui.Interfaces.FilterSetTypes.Rdnet;
                case Model.FilterSetTypes.Local: return Gui.Interfaces.FilterSetTypes.Local;
                default: throw new Exception( "Unknown filter set type!" );
            }
        }
        /// <summary>
        /// Keeps the order of HighFrequencyFilters, which the local list and the local index map
        /// both rely on.
        /// </summary>
        private IEnumerable<DisplayFilter> GetHighFrequencyFiltersThatAreInLocalFilterSet()
        {
            return _availableDisplayFilters.HighFrequencyFilters.Where( l => l.DisplayNameLocal.IsNotNull );
        }
    }
}
