/*
 * Composes the whole Filters panel as a WPF-only secondary-properties controller. The constructor
 * creates the view first, then the filter-set, low-frequency, per-box and lift controllers, all
 * built against that view. A model event for a change in the number of high-frequency filters
 * keeps the box controllers and their views the same length as the model list, adding or removing
 * only at the end. This controller owns every child controller and disposes each one in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVALIN.Filters.Gui.Interfaces;
using IXVALIN.Filters.Model;
using IXVALIN.Utils;
using S4.Plugin.SecondaryProperties;

namespace IXVALIN.Filters.Controller
{
    internal class FiltersController : ISecondaryPropertiesController
    {
        private readonly IFiltersViewFactory _filtersViewFactory;
        private readonly IFilterSetTypeControllerFactory _filterSetTypeControllerFactory;
        private readonly IBoxFilterControllerFactory _boxFilterControllerFactory;
        private readonly ILowFrequencyFilterControllerFactory _lowFrequencyFilterControllerFactory;
        private readonly IModel _model;
        /// <summary>
        /// Kept in the same order as the model's HighFrequencyFilters and the views appended to the
        /// panel. Index i in each of the three refers to the same filter, which
        /// UpdateAfterBoxCountChange relies on when trimming the tail.
        /// </summary>
        private readonly List<IBoxFilterController> _boxFilterControllers = new List<IBoxFilterController>();
        private IFiltersView _view;
        private readonly ILowFrequencyLiftControllerFactory _lowFrequencyLiftControllerFactory;
        private readonly IHighFrequencyLiftControllerFactory _highFrequencyLiftControllerFactory;
        private ILowFrequencyLiftController _lowFrequencyLiftController;
        private IHighFrequencyLiftController _highFrequencyLiftController;
        private ILowFrequencyFilterController _lowFrequencyFilterController;
        private IFilterSetTypeController _filterSetTypeController;

        public FiltersController(IFiltersViewFactory filtersViewFactory, IFilterSetTypeControllerFactory filterSetTypeControllerFactory, IBoxFilterControllerFactory boxFilterControllerFactory, ILowFrequencyFilterControllerFactory lowFrequencyFilterControllerFactory, IModel model, ILowFrequencyLiftControllerFactory lowFrequencyLiftControllerFactory, IHighFrequencyLiftControllerFactory highFrequencyLiftControllerFactory)
        {
            Throw.IfNull(filtersViewFactory, nameof(filtersViewFactory));
            Throw.IfNull(filterSetTypeControllerFactory, nameof(filterSetTypeControllerFactory));
            Throw.IfNull(boxFilterControllerFactory, nameof(boxFilterControllerFactory));
            Throw.IfNull(lowFrequencyFilterControllerFactory, nameof(lowFrequencyFilterControllerFactory));
            Throw.IfNull(model, nameof(model));
            Throw.IfNull(lowFrequencyLiftControllerFactory, nameof(lowFrequencyLiftControllerFactory));
            Throw.IfNull(highFrequencyLiftControllerFactory, nameof(highFrequencyLiftControllerFactory));
            _filtersViewFactory = filtersViewFactory;
            _filterSetTypeControllerFactory = filterSetTypeControllerFactory;
            _boxFilterControllerFactory = boxFilterControllerFactory;
            _lowFrequencyFilterControllerFactory = lowFrequencyFilterControllerFactory;
            _model = model;
            _lowFrequencyLiftControllerFactory = lowFrequencyLiftControllerFactory;
            _highFrequencyLiftControllerFactory = highFrequencyLiftControllerFactory;
            // Order matters: CreateView must run first because every later Create method reads
            // _view, and the lift controllers refresh the view in their constructors.
            CreateView();
            CreateFilterSetTypeController();
            CreateLowFrequencyFilterController();
            CreateBoxFilterControllers();
            CreateLiftControllers();
            // Subscribed only after the initial box controllers exist, so the handler always
            // compares against a fully built view.
            _model.HighFrequencyFiltersCountChanged += UpdateAfterBoxCountChange;
        }

        private void CreateLiftControllers()
        {
            _lowFrequencyLiftController = _lowFrequencyLiftControllerFactory.Create(_view);
            _highFrequencyLiftController = _highFrequencyLiftControllerFactory.Create(_view);
        }

        /// <summary>
        /// Reconciles by position, not identity. Example: with 3 views and a model grown to 5,
        /// controllers are created for model items 3 and 4. With 5 views and a model shrunk to 2,
        /// the last 3 views are removed and controllers 2 to 4 are disposed and dropped. Entries
        /// within the shared length are never rebuilt, even if the filter at that position was
        /// replaced.
        /// </summary>
        private void UpdateAfterBoxCountChange()
        {
            int modelCount = _model.HighFrequencyFilters.Count;
            // The view count, not _boxFilterControllers.Count, is the reference. The two stay
            // equal because every controller is added through CreateBoxFilterController, which
            // also appends its view.
            int viewCount = _view.HighFrequencyFilterViews.Count();
            for (int i = viewCount; i < modelCount; i++)
            {
                CreateBoxFilterController(_model.HighFrequencyFilters[i]);
            }
            if (viewCount > modelCount)
            {
                _view.RemoveHighFrequencyFilterViews(viewCount - modelCount);
                // The foreach finishes disposing before RemoveRange runs, so exactly the
                // controllers being removed are disposed.
                foreach (IBoxFilterController boxFilterController in _boxFilterControllers.Skip(modelCount))
                {
                    boxFilterController.Dispose();
                }
                _boxFilterControllers.RemoveRange(modelCount, viewCount - modelCount);
            }
        }

        private void CreateBoxFilterControllers()
        {
            foreach (IFilter highFrequencyFilterModel in _model.HighFrequencyFilters)
            {
                CreateBoxFilterController(highFrequencyFilterModel);
            }
        }

        private void CreateBoxFilterController(IFilter highFrequencyFilterModel)
        {
            // Every box controller receives the same shared FilterSetType model alongside its own
            // filter model.
            IBoxFilterController boxFilterController = _boxFilterControllerFactory.Create(highFrequencyFilterModel, _model.FilterSetType);
            _boxFilterControllers.Add(boxFilterController);
            _view.AppendHighFrequencyFilterViews(boxFilterController.View);
        }

        private void CreateLowFrequencyFilterController()
        {
            _lowFrequencyFilterController = _lowFrequencyFilterControllerFactory.Create(_model.LowFrequencyFilter, _model.FilterSetType);
            _view.InsertLowFrequencyFilterView(_lowFrequencyFilterController.View);
        }

        private void CreateFilterSetTypeController()
        {
            _filterSetTypeController = _filterSetTypeControllerFactory.Create(_view);
        }

        private void CreateView()
        {
            _view = _filtersViewFactory.Create();
        }

        public object GetFormsView()
        {
            // Only WPF is supported, matching SupportedFrameworks, so this call always throws.
            throw new InvalidOperationException("This controller only provides a wpf view!");
        }

        public object GetWpfView()
        {
            return _view.Control;
        }

        public UiFramework SupportedFrameworks => UiFramework.Wpf;

        public string Title => "Filters";

        internal IFiltersView View => _view;

        public void Dispose()
        {
            // Unsubscribes first, so no count change can create new box controllers while the
            // children are being disposed.
            _model.HighFrequencyFiltersCountChanged -= UpdateAfterBoxCountChange;
            _lowFrequencyFilterController.Dispose();
            foreach (IBoxFilterController boxFilterController in _boxFilterControllers)
            {
                boxFilterController.Dispose();
            }
            _lowFrequencyLiftController.Dispose();
            _highFrequencyLiftController.Dispose();
            _filterSetTypeController.Dispose();
        }
    }
}
