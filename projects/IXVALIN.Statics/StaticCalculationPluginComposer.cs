/*
 * Acts as the plugin entry point: it builds the static calculation, collects the host models
 * handed to it one at a time and in any order, and passes them on once all are present. Two
 * wrappers are derived from models as they arrive, and the pinpoint mode is built as soon as both
 * the line array mechanics and the suspension models have been received. Until initialisation
 * completes, GetModel throws and names what is missing; afterwards it serves only the
 * notifications.
 */
using System;
using IXVALIN.Statics.PluginAdapter;
using IXVALIN.Statics.Utils;
using S4.Plugin;
using S4.Plugin.LineArraySuspension;
using S4.Plugin.LineArrayMechanics;
using S4.Plugin.Notifications;
using S4.Plugin.PositionOrientation;
using S4.Plugin.Units;

namespace IXVALIN.Statics
{
    public class StaticCalculationPluginComposer : IPluginInstance, IDisposable
    {
        private readonly IStaticCalculation _mainModule;
        private readonly IVerticalAngleFactory _verticalAngleFactory;
        private readonly ILineArrayMechanicsAdapterFactory _lineArrayMechanicsAdapterFactory;

        private IUnitSystem _unitSystem;
        private IVerticalAngle _verticalAngle;
        private ILineArrayMechanics _linearrayMechanics;
        private ILineArrayMechanicsAdapter _lineArrayMechanicsAdapter;
        private IPinpointModeWithInjection _pinpointMode;
        private readonly IPinPointModeFactory _pinPointModeFactory;
        private ILineArraySuspension _lineArraySuspension;
        private bool _notInitialized = true;

        /// <summary>
        /// Builds the real object graph; the UI synchronization context is created here, so this
        /// constructor has to run on the thread whose scheduler will apply the results.
        /// </summary>
        public StaticCalculationPluginComposer()
        {
            _pinPointModeFactory = new PinPointModeFactory(new PinPointTypeMapper());

            _mainModule = new StaticCalculation(
            new AsyncStaticCalculation(),
            new UiSynchronizationContext(),
            new FrameAndBoxTypeMapper());

            _verticalAngleFactory = new VerticalAngleFactory();
            _lineArrayMechanicsAdapterFactory = new LineArrayMechanicsAdapterFactory();
        }

        /// <summary>
        /// Takes every collaborator from outside, so each one can be replaced.
        /// </summary>
        internal StaticCalculationPluginComposer(
            IPinPointModeFactory pinPointModeFactory,
            IStaticCalculation staticCalculation,
            IVerticalAngleFactory verticalAngleFactory,
            ILineArrayMechanicsAdapterFactory lineArrayMechanicsAdapterFactory)
        {
            _pinPointModeFactory = pinPointModeFactory;
            _mainModule = staticCalculation;
            _verticalAngleFactory = verticalAngleFactory;
            _lineArrayMechanicsAdapterFactory = lineArrayMechanicsAdapterFactory;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Matches on the static type argument T, not on the runtime type of model, so a model
        /// passed as a class type or as another interface matches nothing.
        /// </summary>
        public void InjectModel<T>(T model) where T : class
        {
            if (Equal<T, IUnitSystem>())
            {
                _unitSystem = model as IUnitSystem;
            }
            if (Equal<T, IPositionOrientation>())
            {
                _verticalAngle = _verticalAngleFactory.Create(model as IPositionOrientation);
            }
            if (Equal<T, ILineArrayMechanics>())
            {
                _linearrayMechanics = model as ILineArrayMechanics;
                // The pinpoint mode needs both the adapter and the suspension; whichever of the
                // two models arrives second triggers its creation here or below, and a repeated
                // arrival builds a fresh one.
                _lineArrayMechanicsAdapter = _lineArrayMechanicsAdapterFactory.Create(_linearrayMechanics);

                if (_lineArraySuspension != null)
                {
                    _pinpointMode = _pinPointModeFactory.Create();
                    _pinpointMode.Inject(_lineArraySuspension, _lineArrayMechanicsAdapter);
                }
            }

            if (Equal<T, ILineArraySuspension>())
            {
                _lineArraySuspension = model as ILineArraySuspension;
                if (_lineArrayMechanicsAdapter != null)
                {
                    _pinpointMode = _pinPointModeFactory.Create();
                    _pinpointMode.Inject(_lineArraySuspension, _lineArrayMechanicsAdapter);
                }
            }

            // This check runs after every injection, so the last missing model completes
            // initialisation.
            InitializeWhenAllDependenciesAreSatisfied();
        }

        

        public T GetModel<T>() where T : class
        {
            if (_notInitialized)
            {
                // Missing names are listed on separate lines; a missing pinpoint mode is reported
                // as ILineArraySuspension, although it is also absent while line array mechanics
                // is missing.
                var unitModelText = _unitSystem == null ? "\r\nIUnitSystem" : "";
                var verticalAngleText = _verticalAngle == null ? "\r\nIPositionOrientation" : "";
                var linearrayMechanicsText = _linearrayMechanics == null ? "\r\nILinearrayMechanics" : "";
                var pinpointModeText = _pinpointMode == null ? "\r\nILineArraySuspension" : "";

                throw new InvalidOperationException("missing dependency." + unitModelText + verticalAngleText + linearrayMechanicsText + pinpointModeText);
            }

            // Only INotifications is offered, and it is served by the calculation module itself;
            // any other type throws NotSupportedException.
            if (typeof(T) == typeof(INotifications))
            {
                return _mainModule as T;
            }

            ThrowNotSupported<T>();
            return null;
        }

        /// <summary>
        /// No operations, GUIs or controllers are provided; each request throws.
        /// </summary>
        public T GetOperation<T>() where T : class
        {
            ThrowNotSupported<T>();
            return null;
        }

        public T CreateGui<T>() where T : class
        {
            ThrowNotSupported<T>();
            return null;
        }

        public T CreateController<T>() where T : class
        {
            ThrowNotSupported<T>();
            return null;
        }

        private static bool Equal<T1, T2>() => typeof(T1) == typeof(T2);

        private void InitializeWhenAllDependenciesAreSatisfied()
        {
            // The adapter is checked together with the model it wraps; all five must be set.
            var failed =
                _unitSystem == null ||
                _verticalAngle == null ||
                _linearrayMechanics == null ||
                _lineArrayMechanicsAdapter == null ||
                _pinpointMode == null;

            if (failed) return;

            // Inject subscribes the module to the models' change events and starts the first
            // result.
            _mainModule.Inject(
                _unitSystem,
                _verticalAngle,
                _linearrayMechanics,
                _lineArrayMechanicsAdapter,
                _pinpointMode);
            
            _notInitialized = false;
        }

        private static void ThrowNotSupported<T>() where T : class
        {
            throw new NotSupportedException($"Unknown module: {typeof(T)}");
        }
    }
}
