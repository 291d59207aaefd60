/*
 * Keeps the active filter-set choice in sync both ways between the model's FilterSetType and an
 * IFiltersView. A model TypeChanged pushes the converted type into the view. A view change runs
 * the change operation, resets both lift counters and records an undo restore point. Dispose
 * detaches both handlers.
 */
using System;
using IXVALIN.Filters.Gui.Interfaces;
using IXVALIN.Filters.Model;
using IXVALIN.Filters.Operations;
using IXVALIN.Utils;
using S4.Plugin.UndoHistory;

namespace IXVALIN.Filters.Controller
{
    internal class FilterSetTypeController : IFilterSetTypeController
    {
        private readonly IModel _model;
        private readonly IFiltersView _view;
        private readonly IChangeFilterSetTypeOperation _changeFilterSetTypeOperation;
        private readonly IUndoHistory _undoHistory;

        public FilterSetTypeController(
            IModel model,
            IFiltersView view,
            IChangeFilterSetTypeOperation changeFilterSetTypeOperation,
            IUndoHistory undoHistory)
        {
            Throw.IfNull(model, nameof(model));
            Throw.IfNull(view, nameof(view));
            Throw.IfNull(changeFilterSetTypeOperation, nameof(changeFilterSetTypeOperation));
            Throw.IfNull(undoHistory, nameof(undoHistory));
            _model = model;
            _view = view;
            _changeFilterSetTypeOperation = changeFilterSetTypeOperation;
            _undoHistory = undoHistory;
            _model.FilterSetType.TypeChanged += UpdateViewFromModel;
            // The view is seeded after the model subscription but before the view subscription. So
            // if setting ActiveFilterSet raises ActiveFilterSetChanged, initialization causes no
            // model change and no restore point.
            _view.ActiveFilterSet = FilterSetTypeConverter.ConvertFilterSetTypeToView(_model.FilterSetType.Type);
            _view.ActiveFilterSetChanged += UpdateModelFromView;
        }

        private void UpdateViewFromModel()
        {
            _view.ActiveFilterSet = FilterSetTypeConverter.ConvertFilterSetTypeToView(_model.FilterSetType.Type);
        }

        private void UpdateModelFromView()
        {
            _changeFilterSetTypeOperation.Execute(FilterSetTypeConverter.ConvertFilterSetTypeToModel(_view.ActiveFilterSet));
            // Both lift counters are zeroed after the operation has applied the new type and
            // before the restore point is taken, so the recorded state starts the new set at zero
            // for low and high frequency.
            _model.LowFrequencyLiftCounter = 0;
            _model.HighFrequencyLiftCounter = 0;
            _undoHistory.CreateRestorePoint("Filter Set changed", "Filter Set changed to '" + _view.ActiveFilterSet + "'");
        }
        
        public void Dispose()
        {
            _model.FilterSetType.TypeChanged -= UpdateViewFromModel;
            _view.ActiveFilterSetChanged -= UpdateModelFromView;
        }
    }
}
