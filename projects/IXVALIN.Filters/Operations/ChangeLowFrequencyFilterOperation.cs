/*
 * Stores a new low frequency filter name in the model and then pushes every channel's filters
 * again through the set-filter operation.
 */
namespace IXVALIN.Filters.Operations {
	using IXVALIN.Filters.Model;
	using IXVALIN.Utils;

	internal class ChangeLowFrequencyFilterOperation : IChangeLowFrequencyFilterOperation {
		private readonly IModel _model;
		private readonly ISetFilterOperation _setFilterOperation;

		public ChangeLowFrequencyFilterOperation(IModel model, ISetFilterOperation setFilterOperation) {
			Throw.IfNull(model, "model");
			Throw.IfNull(setFilterOperation, "setFilterOperation");
			_model = model;
			_setFilterOperation = setFilterOperation;
		}

		#region Implementation of IChangeLowFrequencyFilterOperation

		public void Execute(string newLowFrequencyRdnetDisplayName) {
			_model.LowFrequencyFilter.RdnetDisplayName = newLowFrequencyRdnetDisplayName;
			SetFilterTransferFunctionsIntoFocusVirtualDspFilterStage();
		}
		#endregion

		/// <summary>
		/// Every channel is resent. Sub channels get the sub filter name in place of the low
		/// frequency one, and each call passes the channel's own high frequency filter and sub
		/// flag.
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
