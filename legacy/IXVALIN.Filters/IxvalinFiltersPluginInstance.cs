/*
 * Plugin entry point that gathers four host models through repeated InjectModel calls, builds the
 * filter model and controllers once all are present, and then hands out the controller, a
 * persistence wrapper and the channel-count synchronization operation. The host may inject models
 * in any order and over several calls; each call keeps whatever wanted interfaces the argument
 * implements, and Initialize runs when the last missing one arrives. CreateController and GetModel
 * throw until that has happened.
 */
using System;
using System.Linq;
using IXVALIN.Filters.Filter;
using IXVALIN.Filters.Operations;
using S4.Plugin;
using S4.Plugin.Persistence;
using S4.Plugin.SystemDefinitionFilterData;
using S4.Plugin.UndoHistory;
using S4.Plugin.VDSP.ChangeOutCountOp;
using S4.Plugin.VirtualDSP.OutputFilters;
using IXVALIN.Filters.Controller;
using IXVALIN.Filters.Model;

namespace IXVALIN.Filters
{
    public class IxvalinFiltersPluginInstance : IPluginInstance, IDisposable
    {
        private ISystemDefinitionFilterData _systemDefinitionFilterData;
        private IOutputChannelsAccess _outputChannelsAccess;
        private IOutputFilterAccess _outputFilterAccess;
        private IUndoHistory _undoHistory;
        private FiltersController _filtersController;
        private readonly IFilterConverter _filterConverter = new FilterConverter();
        private SynchronizeModelToNumberOfChannelsOperation _synchronizeModelToNumberOfChannelsOperation;
        private IModel _model;

        public void Dispose()
        {
        }

        /// <summary>
        /// One object may implement several of the wanted interfaces and fill several fields at
        /// once; an argument matching none changes nothing. The completeness check runs on every
        /// call, so injecting any model again after all four are present runs Initialize again and
        /// replaces the model and controller.
        /// </summary>
        public void InjectModel<T>(T model) where T : class
        {
            var data = model as ISystemDefinitionFilterData;
            if (data != null)
                _systemDefinitionFilterData = data;
            var access = model as IOutputChannelsAccess;
            if (access != null)
                _outputChannelsAccess = access;
            var filterAccess = model as IOutputFilterAccess;
            if (filterAccess != null)
                _outputFilterAccess = filterAccess;
            var undoHistory = model as IUndoHistory;
            if (undoHistory != null)
                _undoHistory = undoHistory;
            if (_systemDefinitionFilterData != null && _outputChannelsAccess != null && _outputFilterAccess != null && _undoHistory != null)
                Initialize();
        }

        public T GetModel<T>() where T : class
        {
            // Only IPersistentData is offered; each call wraps the current model in a new
            // PersistentData, so reads and writes through it act directly on the shared model.
            if (typeof(T) != typeof(IPersistentData))
                throw new NotSupportedException(string.Format("This plugin provides no external model of type {0}!", typeof(T)));
            if (_filtersController == null)
                throw new InvalidOperationException(CreateMissingModelInjectMessage());
            return new PersistentData(_model) as T;
        }

        public T GetOperation<T>() where T : class
        {
            if (typeof(T) == typeof(IChangeOutputsOperation))
            {
                // No readiness check here, so before Initialize has run this returns null.
                return _synchronizeModelToNumberOfChannelsOperation as T;
            }
            throw new NotSupportedException(string.Format("This plugin does not support operations of type {0}!", typeof(T)));
        }

        public T CreateGui<T>() where T : class
        {
            throw new NotSupportedException("This plugin provides no external gui!");
        }

        public T CreateController<T>() where T : class
        {
            if (_filtersController == null)
                throw new InvalidOperationException(CreateMissingModelInjectMessage());
            return _filtersController as T;
        }

        private void Initialize()
        {
            var availableDisplayFilters = new AvailableDisplayFilters(_systemDefinitionFilterData, _filterConverter);
            var setFilterOperation = new SetFilterOperation(_filterConverter, _systemDefinitionFilterData, _outputFilterAccess);
            // The model starts with the last available low frequency filter and, below, one high
            // frequency filter per output channel set to the first high frequency entry; Last and
            // First throw if either list is empty.
            _model = new Model.Model(availableDisplayFilters.LowFrequencyFilters.Last().DisplayNameRdnet);
            var highFrequencyFilters = Enumerable.Range(0, _outputChannelsAccess.ChannelInfos.Count).Select(l => new Model.Filter(availableDisplayFilters.HighFrequencyFilters.First().DisplayNameRdnet));
            _model.AppendHighFrequencyFilters(highFrequencyFilters);
            // Every channel's lift state starts at 0, one entry per high frequency filter, e.g.
            // three channels give [0, 0, 0].
            _model.HighFrequencyFiltersLiftState = Enumerable.Repeat<int>(0, _model.HighFrequencyFilters.Count).ToList();
            _synchronizeModelToNumberOfChannelsOperation = new SynchronizeModelToNumberOfChannelsOperation(_outputChannelsAccess, availableDisplayFilters, setFilterOperation, _model);
            _filtersController = new FiltersControllerFactory().Create(_model, _undoHistory, availableDisplayFilters, setFilterOperation);
        }

        private string CreateMissingModelInjectMessage()
        {
            var neededModel1 = (_systemDefinitionFilterData == null ? "ISystemDefinitionFilterData, " : "");
            var neededModel2 = (_outputChannelsAccess == null ? "IOutputChannelsAccess, " : "");
            var neededModel3 = (_outputFilterAccess == null ? "IOutputFilterAccess" : "");
            var neededModel4 = (_undoHistory == null ? "IUndoHistory, " : "");
            // Names each field still null so the caller can see which injections are missing.
            return "Controller cannot be created because not all models were injected first! The following models were not injected: " + neededModel1 + neededModel2 + neededModel4 + neededModel3;
        }
    }
}
