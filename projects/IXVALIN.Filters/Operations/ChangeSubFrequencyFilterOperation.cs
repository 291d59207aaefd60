/*
 * Stores a new sub frequency filter name in the model and then resends every channel's filter pair
 * through the set-filter operation.
 */
namespace IXVALIN.Filters.Operations {
	using IXVALIN.Filters.Model;
	using IXVALIN.Utils;

	internal class ChangeSubFrequencyFilterOperation : IChangeSubFrequencyFilterOperation {
		private readonly IModel _model;
		private readonly ISetFilterOperation _setFilterOperation;

		public ChangeSubFrequencyFilterOperation(IModel model, ISetFilterOperation setFilterOperation) {
			Throw.IfNull(model, "model");
			Throw.IfNull(setFilterOperation, "setFilterOperation");
			_model = model;
			_setFilterOperation = setFilterOperation;
		}

		#region Implementation of IChangeSubFrequencyFilterOperation

		public void Execute(string newSubFrequencyRdnetDisplayName) {
			// Stored before the loop so that sub channels pick up the new name when they read
			// SubFrequencyFilter.
			_model.SubFrequencyFilter.RdnetDisplayName = newSubFrequencyRdnetDisplayName;
			SetFilterTransferFunctionsIntoFocusVirtualDspFilterStage();
		}
		#endregion

		/// <summary>
		/// Channels where IsSub is false are resent too, with the unchanged low frequency name, so
		/// the loop covers every channel.
		/// </summary>
		private void SetFilterTransferFunctionsIntoFocusVirtualDspFilterStage() {
			for (int i = 0; i < _model.HighFrequencyFilters.Count; i++) {
				string lowFrequencyRdnetDisplayName = _model.LowFrequencyFilter.RdnetDisplayName;
				if (_model.IsSub(i)) {
					lowFrequencyRdnetDisplayName = _model.SubFrequencyFilter.RdnetDisplayName;
				}
				_setFilterOperation.SetFilter(i, lowFrequencyRdnetDisplayName,
					_model.HighFrequencyFilters[i].RdnetDisplayName, _model.IsSub(i));
			}
		}
	}
}
