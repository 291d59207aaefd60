/*
 * Plugin entry point that collects host models as they are injected and, once all five required
 * models are present, builds the filters model, the controller and the channel synchronization
 * operation. The host calls InjectModel once per model, and each call stores every interface the
 * argument implements. GetModel, CreateController and GetOperation then expose persistence data,
 * the controller and the change-outputs operation. Before initialization the first two throw with
 * a list of the missing models, while GetOperation returns null. No external GUI is offered.
 */
namespace IXVALIN.Filters {
	using System;
	using System.Linq;

	using IXVALIN.Filters.Controller;
	using IXVALIN.Filters.Filter;
	using IXVALIN.Filters.Model;
	using IXVALIN.Filters.Operations;

	using S4.Plugin;
	using S4.Plugin.LineArrayMechanics;
	using S4.Plugin.Persistence;
	using S4.Plugin.SystemDefinitionFilterData;
	using S4.Plugin.UndoHistory;
	using S4.Plugin.VDSP.ChangeOutCountOp;
	using S4.Plugin.VirtualDSP.OutputFilters;

	/// <summary>
	/// Provides the main IxvalinFilters plugin instance.
	/// </summary>
	public class IxvalinFiltersPluginInstance : IPluginInstance, IDisposable {
		/// <summary>
		/// Shared by the available filters list and the set-filter operation that Initialize
		/// builds.
		/// </summary>
		private readonly IFilterConverter _filterConverter = new FilterConverter();
		private ISystemDefinitionFilterData _systemDefinitionFilterData;
		private IOutputChannelsAccess _outputChannelsAccess;
		private IOutputFilterAccess _outputFilterAccess;

		private IUndoHistory _undoHistory;
		private ILineArrayMechanics _lineArrayMechanics;
		private FiltersController _filtersController;
		private SynchronizeModelToNumberOfChannelsOperation _synchronizeModelToNumberOfChannelsOperation;

		private IModel _model;

		#region IPluginInstance Members

		/// <summary>
		/// Call when the plugin is unloaded.
		/// </summary>
		public void Dispose() { }

		/// <summary>
		/// Injects the specified model.
		/// </summary>
		/// <typeparam name="T">The model type.</typeparam>
		/// <param name="model">The model.</param>
		public void InjectModel<T>(T model) where T : class {
			// One object can implement several of these interfaces, so each check is independent
			// and a single call can fill more than one field.
			if (model is ISystemDefinitionFilterData) {
				_systemDefinitionFilterData = model as ISystemDefinitionFilterData;
			}
			if (model is IOutputChannelsAccess) {
				_outputChannelsAccess = model as IOutputChannelsAccess;
			}
			if (model is IOutputFilterAccess) {
				_outputFilterAccess = model as IOutputFilterAccess;
			}
			if (model is IUndoHistory) {
				_undoHistory = model as IUndoHistory;
			}
			if (model is ILineArrayMechanics) {
				_lineArrayMechanics = model as ILineArrayMechanics;
			}

			// Initialize runs on every call made while all five are set, so a later injection
			// rebuilds the model and controller and replaces the previous ones.
			if (_systemDefinitionFilterData != null &&
			    _outputChannelsAccess != null &&
			    _outputFilterAccess != null &&
			    _undoHistory != null &&
			    _lineArrayMechanics != null) {
				Initialize();
			}
		}

		/// <summary>
		/// Returns the model with the specified type.
		/// </summary>
		/// <typeparam name="T">The model type.</typeparam>
		/// <returns>The model.</returns>
		/// <exception cref="System.NotSupportedException"></exception>
		/// <exception cref="System.InvalidOperationException"></exception>
		public T GetModel<T>() where T : class {
			// Only IPersistentData is served, and each call wraps the current model in a new
			// PersistentData.
			if (typeof(T) != typeof(IPersistentData)) {
				throw new NotSupportedException(string.Format("This plugin provides no external model of type {0}!"
					, typeof(T)));
			}
			// A null controller means Initialize has not run, so _model is also still null.
			if (_filtersController == null) {
				throw new InvalidOperationException(CreateMissingModelInjectMessage());
			}
			return new PersistentData(_model) as T;
		}

		/// <summary>
		/// Returns the operation with the specified type.
		/// </summary>
		/// <typeparam name="T">The operation type.</typeparam>
		/// <returns>The type.</returns>
		/// <exception cref="System.NotSupportedException"></exception>
		public T GetOperation<T>() where T : class {
			// Before initialization this field is null, and the caller gets null rather than an
			// exception.
			if (typeof(T) == typeof(IChangeOutputsOperation)) {
				return _synchronizeModelToNumberOfChannelsOperation as T;
			}
			throw new NotSupportedException(string.Format("This plugin does not support operations of type {0}!",
				typeof(T)));
		}

		/// <summary>
		/// Returns the requested gui view instance.
		/// </summary>
		/// <typeparam name="T">The gui view type.</typeparam>
		/// <returns>The view.</returns>
		/// <exception cref="System.NotSupportedException">This plugin provides no external gui!</exception>
		public T CreateGui<T>() where T : class {
			throw new NotSupportedException("This plugin provides no external gui!");
		}

		/// <summary>
		/// Returns the controller with the specified type.
		/// </summary>
		/// <typeparam name="T">The controller type.</typeparam>
		/// <returns>The controller.</returns>
		/// <exception cref="System.InvalidOperationException">
		/// Controller cannot be created because
		/// the model was not initialized!
		/// </exception>
		public T CreateController<T>() where T : class {
			if (_filtersController == null) {
				throw new InvalidOperationException(CreateMissingModelInjectMessage());
			}
			return _filtersController as T;
		}

		private void Initialize() {
			var availableDisplayFilters = new AvailableDisplayFilters(_systemDefinitionFilterData, _filterConverter);
			var setFilterOperation = new SetFilterOperation(_filterConverter, _systemDefinitionFilterData,
				_outputFilterAccess);
			// Stays empty when the system definition has no sub frequency filters; otherwise the
			// last entry becomes the default sub filter.
			string defaultSubFrequencyFilterName = "";
			if (availableDisplayFilters.SubFrequencyFilters.Count() > 0) {
				defaultSubFrequencyFilterName = availableDisplayFilters.SubFrequencyFilters.Last().DisplayNameRdnet;
			}
			// Last() throws when there are no low frequency filters, so at least one is required;
			// the last one is the default.
			_model = new Model.Model(_lineArrayMechanics, availableDisplayFilters.LowFrequencyFilters.Last().DisplayNameRdnet,
				defaultSubFrequencyFilterName);
			// One high frequency filter per output channel, each starting at the first available
			// high frequency filter; for example, 4 channels give 4 filters.
			var filtersModelInitialList = Enumerable.Range(0, _outputChannelsAccess.ChannelInfos.Count)
				.Select(l => new Model.Filter(availableDisplayFilters.HighFrequencyFilters.First().DisplayNameRdnet));
			_model.AppendHighFrequencyFilters(filtersModelInitialList);
			// Lift state holds one index per high frequency filter, and each entry starts at 0.
			_model.HighFrequencyFiltersLiftState = Enumerable.Repeat(0, _model.HighFrequencyFilters.Count).ToList();

			// Built before the controller so GetOperation can return it; it shares the model and
			// set-filter operation with the controller.
			_synchronizeModelToNumberOfChannelsOperation = new SynchronizeModelToNumberOfChannelsOperation
			(_outputChannelsAccess, availableDisplayFilters, setFilterOperation, _model);

			_filtersController = new FiltersControllerFactory().Create(_model, _undoHistory,
				availableDisplayFilters, setFilterOperation);
		}

		/// <summary>
		/// Names each interface that is still null, separated by commas, for the exceptions thrown
		/// before initialization.
		/// </summary>
		private string CreateMissingModelInjectMessage() {
			string missingSystemDefinitionFilterData =
				_systemDefinitionFilterData == null ? "ISystemDefinitionFilterData, " : "";
			string missingOutputChannelsAccess = _outputChannelsAccess == null ? "IOutputChannelsAccess, " : "";
			string missingUndoHistory = _undoHistory == null ? "IUndoHistory, " : "";
			string missingLineArrayMechanics = _lineArrayMechanics == null ? "ILineArrayMechanics, " : "";
			string missingOutputFilterAccess = _outputFilterAccess == null ? "IOutputFilterAccess" : "";

			return "Controller cannot be created because not all models were injected first! " +
			       "The following models were not injected: " +
			       missingSystemDefinitionFilterData + missingOutputChannelsAccess + missingUndoHistory + missingLineArrayMechanics +
			       missingOutputFilterAccess;
		}

		#endregion
	}
}
