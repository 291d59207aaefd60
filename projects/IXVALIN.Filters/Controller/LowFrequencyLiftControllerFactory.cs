/*
 * Keeps the model, the index map, the change operation and the undo history, and builds a lift
 * controller bound to whichever filters view is passed to Create. Nothing here checks for null;
 * the controller constructor does.
 */
using IXVALIN.Filters.Gui.Interfaces;
using IXVALIN.Filters.Model;
using IXVALIN.Filters.Operations;
using S4.Plugin.UndoHistory;

namespace IXVALIN.Filters.Controller
{
	internal class LowFrequencyLiftControllerFactory : ILowFrequencyLiftControllerFactory
	{
		#region Constructors
		
		public LowFrequencyLiftControllerFactory(IModel model, Filter.IIndexToRdnetDisplayNameMap indexToRdnetDisplayNameMap, IChangeLowFrequencyFilterOperation changeLowFrequencyFilterOperation, IUndoHistory undoHistory)
		{
			_model = model;
			_changeLowFrequencyFilterOperation = changeLowFrequencyFilterOperation;
			_undoHistory = undoHistory;
			_indexToRdnetDisplayNameMap = indexToRdnetDisplayNameMap;
		}
		#endregion

		
		#region Public Methods
        
		public ILowFrequencyLiftController Create(IFiltersView filtersView)
		{
			// Every controller made here subscribes to the same shared model. Each one must be
			// disposed when its view goes away, or it keeps reacting to model changes.
			return new LowFrequencyLiftController(_model, filtersView, _indexToRdnetDisplayNameMap, _changeLowFrequencyFilterOperation, _undoHistory);
		}
		#endregion

		#region Private Fields
		private readonly Filter.IIndexToRdnetDisplayNameMap _indexToRdnetDisplayNameMap;
		private readonly IModel _model;
		private readonly IChangeLowFrequencyFilterOperation _changeLowFrequencyFilterOperation;
		private readonly IUndoHistory _undoHistory;
		#endregion
	}
}
