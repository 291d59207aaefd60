/*
 * Sets the shared low frequency filter and then rewrites every channel, since each channel's
 * filter is written as the pair of the low frequency filter and that channel's own high frequency
 * filter.
 */
using IXVALIN.Utils;
using IXVALIN.Filters.Model;

namespace IXVALIN.Filters.Operations
{
    internal class ChangeLowFrequencyFilterOperation : IChangeLowFrequencyFilterOperation
    {
        private readonly IModel _model;
        private readonly ISetFilterOperation _setFilterOperation;

        public ChangeLowFrequencyFilterOperation(IModel model, ISetFilterOperation setFilterOperation)
        {
            Throw.IfNull(model, "model");
            Throw.IfNull(setFilterOperation, "setFilterOperation");

            _model = model;
            _setFilterOperation = setFilterOperation;
        }

        public void Execute(string newLowFrequencyRdnetDisplayName)
        {
            // The name is stored before the loop so every SetFilter call reads the new low
            // frequency name; with zero channels nothing is written.
            _model.LowFrequencyFilter.RdnetDisplayName = newLowFrequencyRdnetDisplayName;
            SetFilterTransferFunctionsIntoFocusVirtualDspFilterStage();
        }

        private void SetFilterTransferFunctionsIntoFocusVirtualDspFilterStage()
        {
            for (var i = 0; i < _model.HighFrequencyFilters.Count; i++)
            {
                _setFilterOperation.SetFilter(i, _model.LowFrequencyFilter.RdnetDisplayName, _model.HighFrequencyFilters[i].RdnetDisplayName);
            }
        }
    }
}
