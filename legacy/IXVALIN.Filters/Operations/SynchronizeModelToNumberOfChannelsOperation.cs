/*
 * Resizes the model to the number of output channels after the output count has changed. It first
 * checks that each channel feeds input 0 of a box whose index is the channel index or one above.
 * It then trims or extends the high frequency filter list and its lift state to the channel count.
 * Added channels get the first available high filter and have it applied to their boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using S4.Plugin.VDSP.ChangeOutCountOp;
using S4.Plugin.VirtualDSP.OutputFilters;
using IXVALIN.Utils;
using IXVALIN.Filters.Filter;
using IXVALIN.Filters.Model;

namespace IXVALIN.Filters.Operations
{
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
            IModel model )
        {
            Throw.IfNull(outputChannelsAccess,     nameof(outputChannelsAccess));
            Throw.IfNull(availableDisplayFilters,  nameof(availableDisplayFilters));
            Throw.IfNull(setFilterOperation,       nameof(setFilterOperation));
            Throw.IfNull(model,                    nameof(model));

            _outputChannelsAccess    = outputChannelsAccess;
            _availableDisplayFilters = availableDisplayFilters;
            _setFilterOperation      = setFilterOperation;
            _model                   = model;
        }

        /// <summary>
        /// Nothing needs doing before the change; all the work happens afterwards.
        /// </summary>
        public void PerformActionsBeforeChange()
        {
            
        }

        public void PerformActionsAfterChange()
        {
            UpdateModel();
        }

        private void UpdateModel()
        {
            EnsureOutputChannelsHaveOneChannelPerBox();

            SyncModelToOutputChannelCount();
        }

        private void SyncModelToOutputChannelCount()
        {
            // Example: 6 model filters and 4 channels give 2, so the last 2 are removed; 4 filters
            // and 6 channels give -2, so 2 are appended.
            int modelOffset = _model.HighFrequencyFilters.Count - _outputChannelsAccess.ChannelInfos.Count;
            if( modelOffset > 0 )
            {
                _model.RemoveLastHighFrequencyFilters( modelOffset );

                // The lift state is cut by the same count, keeping its leading entries in step
                // with the remaining filters.
                var newLiftState = _model.HighFrequencyFiltersLiftState.Take( _model.HighFrequencyFiltersLiftState.Count - modelOffset ).ToList();
                _model.HighFrequencyFiltersLiftState = newLiftState;
            }

            if( modelOffset < 0 )
            {
                AppendNewModelElements( -modelOffset );

                var newLiftState = new List<int>( _model.HighFrequencyFiltersLiftState );
                // New channels start with lift state 0.
                newLiftState.AddRange( Enumerable.Repeat( 0, -modelOffset ) );
                _model.HighFrequencyFiltersLiftState = newLiftState;
            }
        }

        /// <summary>
        /// Throws unless each channel i has BoxIndex i or i + 1 and InputIndex 0. Example: channel
        /// 2 passes with box 2 or 3 and fails with box 1.
        /// </summary>
        private void EnsureOutputChannelsHaveOneChannelPerBox()
        {
            bool hasMoreThanOneChannelPerBox = true;

            for( int i = 0; i < _outputChannelsAccess.ChannelInfos.Count; i++ )
            {
                var channel = _outputChannelsAccess.ChannelInfos[ i ];

                if( channel.BoxIndex < i || channel.BoxIndex > i + 1 )
                {
                    hasMoreThanOneChannelPerBox = false;
                }

                if( channel.InputIndex != 0  )
                {
                    hasMoreThanOneChannelPerBox = false;
                }
            }

            if( hasMoreThanOneChannelPerBox == false )
            {
                throw new Exception( "Each box must have exactly one input channel!" );
            }
        }

        private void AppendNewModelElements( int numberOfModelElementsToAppend )
        {
            // Uses the first high filter, the numerically smallest, resolved for the active set.
            // First throws if there are no high filters.
            var availableHighFrequencyFilter = GetFilter( _availableDisplayFilters.HighFrequencyFilters.First(), _model.FilterSetType.Type );

            // The Select runs once when AppendHighFrequencyFilters enumerates it, so each new
            // channel gets its own Filter object.
            var newModelElements = Enumerable
                                 .Range( 0, numberOfModelElementsToAppend )
                                 .Select( l => new Model.Filter( availableHighFrequencyFilter ) );

            _model.AppendHighFrequencyFilters( newModelElements );

            // Covers only the appended positions: with 6 filters after adding 2, indexes 4 and 5.
            // Each channel index is used as the box index.
            foreach( int channelIndex in Enumerable.Range( _model.HighFrequencyFilters.Count - numberOfModelElementsToAppend, numberOfModelElementsToAppend ) )
            {
                _setFilterOperation.SetFilter( channelIndex, _model.LowFrequencyFilter.RdnetDisplayName, availableHighFrequencyFilter );
            }
        }

        /// <summary>
        /// Under Rdnet, or under Local when a local name exists, the Rdnet name is returned. Under
        /// Local without a local name, the replacement Rdnet name is returned.
        /// </summary>
        private string GetFilter( DisplayFilter filter, FilterSetTypes filterSetType )
        {
            if( filterSetType == FilterSetTypes.Rdnet )
            {
                return filter.DisplayNameRdnet;
            }
            else if( filter.DisplayNameLocal.IsNotNull == false )
            {
                return filter.FilterInRdnetFilterSetToReplaceWithWhenSwitchingToLocal.Value;
            }
            else
            {
                return filter.DisplayNameRdnet;
            }
        }
    }
}
