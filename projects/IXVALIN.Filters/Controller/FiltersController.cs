/*
 * Builds the filters panel for the secondary properties host and owns the child controllers that
 * fill it. The constructor creates the panel view first, because each child controller is created
 * against it. It then adds the set type, low frequency, sub frequency, per-filter high frequency
 * and lift controllers. One box filter controller exists per high frequency filter in the model,
 * kept in the same order as the box views in the panel. Model events then adjust the number of
 * boxes and which boxes and the sub filter box are visible; Dispose detaches them and disposes
 * every child.
 */
namespace IXVALIN.Filters.Controller
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using IXVALIN.Filters.Gui.Interfaces;
    using IXVALIN.Filters.Model;
    using IXVALIN.Utils;
    using S4.Plugin.SecondaryProperties;
    using Visibility = System.Windows.Visibility;

    internal class FiltersController : ISecondaryPropertiesController
    {
        private readonly IFiltersViewFactory _filtersViewFactory;
        private readonly IFilterSetTypeControllerFactory _filterSetTypeControllerFactory;
        private readonly IBoxFilterControllerFactory _boxFilterControllerFactory;
        private readonly ILowFrequencyFilterControllerFactory _lowFrequencyFilterControllerFactory;
        private readonly ISubFrequencyFilterControllerFactory _subFrequencyFilterControllerFactory;
        private readonly IModel _model;
        private IFiltersView _view;
        private readonly ILowFrequencyLiftControllerFactory _lowFrequencyLiftControllerFactory;
        private readonly IHighFrequencyLiftControllerFactory _highFrequencyLiftControllerFactory;
        private ILowFrequencyLiftController _lowFrequencyLiftController;
        private IHighFrequencyLiftController _highFrequencyLiftController;
        private ILowFrequencyFilterController _lowFrequencyFilterController;
        private ISubFrequencyFilterController _subFrequencyFilterController;
        private IFilterSetTypeController _filterSetTypeController;
        /// <summary>
        /// Index i here matches index i in the model's HighFrequencyFilters and in the view's box
        /// list; CreateBoxFilterController and UpdateAfterBoxCountChange keep the three in step.
        /// </summary>
        private readonly List<IBoxFilterController> _boxFilterControllers = new List<IBoxFilterController>();

        public FiltersController(IFiltersViewFactory filtersViewFactory, IFilterSetTypeControllerFactory filterSetTypeControllerFactory, IBoxFilterControllerFactory boxFilterControllerFactory,
                                   ILowFrequencyFilterControllerFactory lowFrequencyFilterControllerFactory, ISubFrequencyFilterControllerFactory subFrequencyFilterControllerFactory, IModel model,
                                   ILowFrequencyLiftControllerFactory lowFrequencyLiftControllerFactory, IHighFrequencyLiftControllerFactory highFrequencyLiftControllerFactory)
        {
            Throw.IfNull(filtersViewFactory, "filtersViewFactory");
            Throw.IfNull(filterSetTypeControllerFactory, "filterSetTypeControllerFactory");
            Throw.IfNull(boxFilterControllerFactory, "boxFilterControllerFactory");
            Throw.IfNull(lowFrequencyFilterControllerFactory, "lowFrequencyFilterControllerFactory");
            Throw.IfNull(subFrequencyFilterControllerFactory, "subFrequencyFilterControllerFactory");
            Throw.IfNull(model, "model");
            Throw.IfNull(lowFrequencyLiftControllerFactory, "lowFrequencyLiftControllerFactory");
            Throw.IfNull(highFrequencyLiftControllerFactory, "highFrequencyLiftControllerFactory");

            _filtersViewFactory = filtersViewFactory;
            _filterSetTypeControllerFactory = filterSetTypeControllerFactory;
            _boxFilterControllerFactory = boxFilterControllerFactory;
            _lowFrequencyFilterControllerFactory = lowFrequencyFilterControllerFactory;
            _subFrequencyFilterControllerFactory = subFrequencyFilterControllerFactory;
            _model = model;
            _lowFrequencyLiftControllerFactory = lowFrequencyLiftControllerFactory;
            _highFrequencyLiftControllerFactory = highFrequencyLiftControllerFactory;

            // CreateView must run first, because every following step reads _view.
            CreateView();
            CreateFilterSetTypeController();
            CreateLowFrequencyFilterController();
            CreateSubFrequencyFilterController();
            CreateBoxFilterControllers();
            CreateLiftControllers();
            // The model handlers are attached last, after every child field is set, so they never
            // run against a missing child controller.
            _model.LineArrayMechanics.ElementsChanged += BoxTypesUpdate;
            _model.HighFrequencyFiltersCountChanged += UpdateAfterBoxCountChange;
        }

        public void Dispose()
        {
            // Model handlers are detached before the children are disposed, so a later model event
            // cannot reach a disposed box controller.
            _model.LineArrayMechanics.ElementsChanged -= BoxTypesUpdate;
            _model.HighFrequencyFiltersCountChanged -= UpdateAfterBoxCountChange;
            _lowFrequencyFilterController.Dispose();
            _subFrequencyFilterController.Dispose();

            foreach (var boxFilterController in _boxFilterControllers)
            {
                boxFilterController.Dispose();
            }

            _lowFrequencyLiftController.Dispose();
            _highFrequencyLiftController.Dispose();
            _filterSetTypeController.Dispose();
        }

        /// <summary>
        /// Only a WPF view exists, matching SupportedFrameworks, so asking for a Windows Forms view
        /// throws.
        /// </summary>
        public Object GetFormsView()
        {
            throw new InvalidOperationException("This controller only provides a wpf view!");
        }

        public Object GetWpfView()
        {
            return _view.Control;
        }

        public UiFramework SupportedFrameworks
        {
            get { return UiFramework.Wpf; }
        }

        public string Title
        {
            get { return "Filters"; }
        }

        internal IFiltersView View
        {
            get { return _view; }
        }

        private void CreateLiftControllers()
        {
            _lowFrequencyLiftController = _lowFrequencyLiftControllerFactory.Create(_view);
            _highFrequencyLiftController = _highFrequencyLiftControllerFactory.Create(_view);
        }

        /// <summary>
        /// Grows or shrinks the box list to match the model. Example: with 4 box views and 6 model
        /// filters, controllers are created for filters 4 and 5. With 6 views and 4 filters, the
        /// last 2 views are removed, and controllers 4 and 5 are disposed and dropped.
        /// </summary>
        private void UpdateAfterBoxCountChange()
        {
            int filterCount = _model.HighFrequencyFilters.Count;
            int viewCount = _view.HighFrequencyFilterViews.Count();

            // Runs zero times when the view already has at least as many boxes as the model has
            // filters.
            for (int i = viewCount; i < filterCount; i++)
            {
                CreateBoxFilterController(_model.HighFrequencyFilters[i]);
            }

            if (viewCount > filterCount)
            {
                _view.RemoveHighFrequencyFilterViews(viewCount - filterCount);
                // Relies on the controller list having as many entries as the view has boxes, so
                // Skip(filterCount) selects exactly the removed ones.
                foreach (var boxFilterController in _boxFilterControllers.Skip(filterCount))
                {
                    boxFilterController.Dispose();
                }
                // Runs after disposal, so the disposed controllers do not stay in the list.
                _boxFilterControllers.RemoveRange(filterCount, viewCount - filterCount);
            }
        }

        private void CreateBoxFilterControllers()
        {
            foreach (var filter in _model.HighFrequencyFilters)
            {
                CreateBoxFilterController(filter);
            }
        }

        /// <summary>
        /// The controller is added to the list before its visibility is computed, so Count - 1 is
        /// the new filter's index; a filter for which the model's IsSub returns true is hidden.
        /// </summary>
        private void CreateBoxFilterController(IFilter highFrequencyFilterModel)
        {
            IBoxFilterController boxFilterController = _boxFilterControllerFactory.Create(highFrequencyFilterModel, _model.FilterSetType);
            _boxFilterControllers.Add(boxFilterController);
            boxFilterController.SetVisible(_model.IsSub(_boxFilterControllers.Count - 1) == false);
            // The box view is appended at the end, in the same position as the controller in the
            // list.
            _view.AppendHighFrequencyFilterViews(new[] { boxFilterController.View });
        }

        private void CreateLowFrequencyFilterController()
        {
            _lowFrequencyFilterController = _lowFrequencyFilterControllerFactory.Create(_model.LowFrequencyFilter, _model.FilterSetType);
            _view.InsertLowFrequencyFilterView(_lowFrequencyFilterController.View);
        }

        private void CreateSubFrequencyFilterController()
        {
            _subFrequencyFilterController = _subFrequencyFilterControllerFactory.Create(_model.SubFrequencyFilter, _model.FilterSetType);
            _view.InsertSubFrequencyFilterView(_subFrequencyFilterController.View);
            // The sub filter box is shown only when the model reports HasSub.
            SetSubFrequencyVisible(_model.HasSub());
        }

        /// <summary>
        /// Runs when the line array mechanics elements change. It re-evaluates the sub filter
        /// visibility and each box's visibility by its index, without creating or removing
        /// controllers.
        /// </summary>
        public void BoxTypesUpdate()
        {
            SetSubFrequencyVisible(_model.HasSub());

            for (int i = 0; i < _boxFilterControllers.Count; i++)
            {
                _boxFilterControllers[i].SetVisible(_model.IsSub(i) == false);
            }
        }

        /// <summary>
        /// Uses Hidden rather than Collapsed, so the sub filter box keeps its layout space when not
        /// shown.
        /// </summary>
        public void SetSubFrequencyVisible(bool visible)
        {
            if (visible)
            {
                _view.SubwooferFilterVisible = Visibility.Visible;
            }
            else
            {
                _view.SubwooferFilterVisible = Visibility.Hidden;
            }
        }

        private void CreateFilterSetTypeController()
        {
            _filterSetTypeController = _filterSetTypeControllerFactory.Create(_view);
        }

        private void CreateView()
        {
            _view = _filtersViewFactory.Create();
        }
    }
}
