/*
 * Keeps the model's per-box high-frequency filters in step with the output channel list after the
 * channel count changes. After a change it first checks that the channel layout allows one channel
 * per box, then trims or extends the model's filter list and lift-state list to the channel count.
 * New entries get the first available high-frequency filter, and that filter is applied to each
 * new box through ISetFilterOperation.
 */
namespace IXVALIN.Filters.Operations
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Filter;
    using Model;
    using S4.Plugin.VDSP.ChangeOutCountOp;
    using S4.Plugin.VirtualDSP.OutputFilters;
    using Utils;

    internal class SynchronizeModelToNumberOfChannelsOperation : IChangeOutputsOperation
    {
        private readonly IOutputChannelsAccess _outputChannelsAccess;
        private readonly IAvailableDisplayFilters _availableDisplayFilters;
        private readonly ISetFilterOperation _setFilterOperation;
        private readonly IModel _model;

        public SynchronizeModelToNumberOfChannelsOperation(
            IOutputChannelsAccess outputChannelsAccess, 
            IAvailableDisplayFilters availableDisplayFilters, 
            ISetFilterOperation setFilterOperation,
            IModel model)
        {
            Throw.IfNull(outputChannelsAccess, "outputChannelsAccess");
            Throw.IfNull(availableDisplayFilters, "availableDisplayFilters");
            Throw.IfNull(setFilterOperation, "setFilterOperation");
            Throw.IfNull(model, "model");

            _outputChannelsAccess = outputChannelsAccess;
            _availableDisplayFilters = availableDisplayFilters;
            _setFilterOperation = setFilterOperation;
            _model = model;
        }

        /// <summary>
        /// Nothing is done before the change, so all work happens in PerformActionsAfterChange.
        /// </summary>
        public void PerformActionsBeforeChange()
        {
            // before change we can't know which elements will be added or deleted
            // after lam has ben edited we can find out all changes
        }

        public void PerformActionsAfterChange()
        {
            UpdateModel();
        }

        private void UpdateModel()
        {
            // The layout is validated first so that an invalid channel list throws before the
            // model is resized.
            EnsureOutputChannelsHaveOneChannelPerBox();

            SyncModelToOutputChannelCount();
        }

        private void SyncModelToOutputChannelCount()
        {
            // With 5 model filters and 3 channels the result is 2, so 2 filters are removed. With
            // 2 filters and 4 channels it is -2, so 2 are appended. A result of 0 leaves the model
            // unchanged.
            var numberOfElementThatNeedToBeRemovedFromEnd = _model.HighFrequencyFilters.Count - _outputChannelsAccess.ChannelInfos.Count;
            
            // if model is bigger than channels we must remove some elements
            if (numberOfElementThatNeedToBeRemovedFromEnd > 0)
            {
                _model.RemoveLastHighFrequencyFilters(numberOfElementThatNeedToBeRemovedFromEnd);
                // The lift-state list is replaced with a new list trimmed by the same amount,
                // keeping its leading entries. This relies on its length matching the filter
                // count.
                _model.HighFrequencyFiltersLiftState = new List<int>(_model.HighFrequencyFiltersLiftState.Take(_model.HighFrequencyFiltersLiftState.Count - numberOfElementThatNeedToBeRemovedFromEnd));
            }

            // if model is smaller than channels we must add filters in the end
            if (numberOfElementThatNeedToBeRemovedFromEnd < 0)
            {
                AppendNewModelElements(-numberOfElementThatNeedToBeRemovedFromEnd);

                // New boxes start with lift state 0, and the whole list is assigned as a new list
                // rather than changed in place.
                var newLiftStates = new List<int>(_model.HighFrequencyFiltersLiftState);
                newLiftStates.AddRange(Enumerable.Repeat(0, -numberOfElementThatNeedToBeRemovedFromEnd));
                _model.HighFrequencyFiltersLiftState = newLiftStates;
            }
        }

        // we assume that output channels appear in the order seen by user
        private void EnsureOutputChannelsHaveOneChannelPerBox()
        {
            var ok = true;
            for (int i = 0; i < _outputChannelsAccess.ChannelInfos.Count; i++)
            {
                var channel = _outputChannelsAccess.ChannelInfos[i];
                // Channel i may belong to box i or i + 1, so channel 2 passes with BoxIndex 2 or 3
                // and fails with 1 or 4. Every channel must also use input 0. All channels are
                // checked before one exception is thrown.
                if (channel.BoxIndex < i || channel.BoxIndex > i + 1)
                {
                    ok = false;
                }

                if (channel.InputIndex != 0)
                {
                    ok = false;
                }
            }

            if (!ok)
            {
                throw new Exception("Each box must have exactly one input channel!");
            }
        }

        private void AppendNewModelElements(int numberOfModelElementsToAppend)
        {
            // The high list is sorted in ascending numeric order, so First() picks the
            // lowest-valued filter. It throws if the list is empty.
            var availableHighFrequencyFilter = GetFilter(_availableDisplayFilters.HighFrequencyFilters.First(), _model.FilterSetType.Type);
            
            // The sequence is lazy, so the Filter objects are created when
            // AppendHighFrequencyFilters enumerates it.
            var newFiltersToAppend = Enumerable.Range(0, numberOfModelElementsToAppend)
                                               .Select(l => new Filter(availableHighFrequencyFilter));

            var numberOfFiltersBeforeAddingElements = _model.HighFrequencyFilters.Count;

            _model.AppendHighFrequencyFilters(newFiltersToAppend);

            // The count taken before appending gives the new positions. With 2 filters before and
            // 2 appended, boxes 2 and 3 are set.
            var indexesOfCreatedOutputChannels =
                Enumerable.Range(numberOfFiltersBeforeAddingElements, numberOfModelElementsToAppend);

            // we assume that output channels appear in the order seen by user
            foreach (var outputChannelIndex in indexesOfCreatedOutputChannels)
            {
                // Each new box gets the model's current low-frequency filter with the chosen
                // high-frequency filter as a non-sub filter, using the channel position as the box
                // index.
                _setFilterOperation.SetFilter(
                    outputChannelIndex, 
                    _model.LowFrequencyFilter.RdnetDisplayName, 
                    availableHighFrequencyFilter, 
                    false);
            }
        }

        /// <summary>
        /// The model stores rdnet names, so this picks the rdnet name in Rdnet mode. In any other
        /// mode it picks the rdnet name when a local variant exists, and otherwise the replacement
        /// name.
        /// </summary>
        private string GetFilter(DisplayFilter filter, FilterSetTypes filterSetType)
        {
            if (filterSetType == FilterSetTypes.Rdnet)
            {
                return filter.DisplayNameRdnet;
            }

            // if a filter exist in local mode use it
            if (filter.DisplayNameLocal.IsNotNull)
            {
                return filter.DisplayNameRdnet;
            }
            
            // if a filter local doesnt exist then use this filter name
            return filter.FilterInRdnetFilterSetToReplaceWithWhenSwitchingToLocal.Value;
        }
    }
}
