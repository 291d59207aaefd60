/*
 * Binds the active filter set type between the model and the filters view in both directions.
 * Model changes are copied to the view. A view change runs the change operation, resets both lift
 * counters and records an undo restore point.
 */
namespace IXVALIN.Filters.Controller
{
    using IXVALIN.Filters.Gui.Interfaces;
    using IXVALIN.Filters.Model;
    using IXVALIN.Filters.Operations;
    using IXVALIN.Utils;
    using S4.Plugin.UndoHistory;

    internal class FilterSetTypeController :  IFilterSetTypeController
    {
        private readonly IModel _model;
        private readonly IFiltersView _view;
        private readonly IChangeFilterSetTypeOperation _changeFilterSetTypeOperation;
        private readonly IUndoHistory _undoHistory;

        public FilterSetTypeController(IModel model, IFiltersView view, IChangeFilterSetTypeOperation changeFilterSetTypeOperation, IUndoHistory undoHistory)
        {
            Throw.IfNull(model, "model");
            Throw.IfNull(view, "view");
            Throw.IfNull(changeFilterSetTypeOperation, "changeFilterSetTypeOperation");
            Throw.IfNull(undoHistory, "undoHistory");

            _model = model;
            _view = view;
            _changeFilterSetTypeOperation = changeFilterSetTypeOperation;
            _undoHistory = undoHistory;

            _model.FilterSetType.TypeChanged += UpdateViewFromModel;
            // The view gets its initial value before the view handler is attached, so this
            // assignment cannot run UpdateModelFromView.
            _view.ActiveFilterSet = FilterSetTypeConverter.ConvertFilterSetTypeToView(_model.FilterSetType.Type);
            _view.ActiveFilterSetChanged += UpdateModelFromView;
        }

        /// <summary>
        /// Detaches both handlers; the model and the view are not disposed here.
        /// </summary>
        public void Dispose()
        {
            _model.FilterSetType.TypeChanged -= UpdateViewFromModel;
            _view.ActiveFilterSetChanged -= UpdateModelFromView;
        }

        private void UpdateViewFromModel()
        {
            _view.ActiveFilterSet = FilterSetTypeConverter.ConvertFilterSetTypeToView(_model.FilterSetType.Type);
        }

        /// <summary>
        /// Applies the view's choice through the operation, then sets both lift counters to 0, then
        /// records a restore point whose description names the chosen set.
        /// </summary>
        private void UpdateModelFromView()
        {
            _changeFilterSetTypeOperation.Execute(FilterSetTypeConverter.ConvertFilterSetTypeToModel(_view.ActiveFilterSet));
            _model.LowFrequencyLiftCounter = 0;
            _model.HighFrequencyLiftCounter = 0;
            _undoHistory.CreateRestorePoint("Filter Set changed", "Filter Set changed to '" + _view.ActiveFilterSet + "'");
        }
    }
}
