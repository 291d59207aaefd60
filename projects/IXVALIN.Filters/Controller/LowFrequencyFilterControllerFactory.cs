/*
 * Holds the dependencies shared by every low frequency filter controller and builds a new
 * controller for each filter model and filter set type passed to Create. Nothing here checks for
 * null. The controller constructor does, so a null dependency only surfaces at the first Create
 * call.
 */
using IXVALIN.Filters.Gui.Interfaces;
using IXVALIN.Filters.Model;
using IXVALIN.Filters.Operations;
using S4.Plugin.UndoHistory;

namespace IXVALIN.Filters.Controller
{
	internal class LowFrequencyFilterControllerFactory : ILowFrequencyFilterControllerFactory
	{
		#region Constructors

		public LowFrequencyFilterControllerFactory(Filter.IAvailableDisplayFilters availableDisplayFilters, IFilterViewFactory filterViewFactory, IChangeLowFrequencyFilterOperation changeLowFrequencyFilterOperation, IUndoHistory undoHistory)
		{
			_availableDisplayFilters = availableDisplayFilters;
			_filterViewFactory = filterViewFactory;
			_changeLowFrequencyFilterOperation = changeLowFrequencyFilterOperation;
			_undoHistory = undoHistory;
		}
		#endregion

		#region Public Methods

		public ILowFrequencyFilterController Create(IFilter lowFrequencyFilterModel, IFilterSetType filterSetTypeModel)
		{
			// Each returned controller subscribes to its models' events, so the caller must
			// dispose it.
			return new LowFrequencyFilterController(_filterViewFactory, _availableDisplayFilters, lowFrequencyFilterModel, filterSetTypeModel, _changeLowFrequencyFilterOperation, _undoHistory);
		}
		#endregion

		#region Private Fields

		private readonly Filter.IAvailableDisplayFilters _availableDisplayFilters;
		private readonly IFilterViewFactory _filterViewFactory;
		private readonly IChangeLowFrequencyFilterOperation _changeLowFrequencyFilterOperation;
		private readonly IUndoHistory _undoHistory;
		#endregion
	}
}
