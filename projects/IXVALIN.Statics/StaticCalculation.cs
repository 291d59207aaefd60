/*
 * Keeps a list of notifications telling whether the current flown line array meets its safety
 * factor limits, and rebuilds it whenever an injected model reports a change. Each change first
 * stops the previous calculation, then either shows a single status message or starts a background
 * calculation whose result is turned into messages on the UI scheduler. The list is shared by
 * these paths, and ItemsChanged is raised after it is rebuilt. Inject must run before anything
 * happens, and it triggers the first update itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using S4.Plugin.Notifications;
using IXVALIN.Statics.PluginAdapter;
using S4.Plugin.LineArrayMechanics;
using S4.Plugin.Units;
using System.Threading.Tasks;
using IXVALIN.Statics.IxvalinAdapter;
using IXVALIN.Statics.Properties;
using IXVALIN.Statics.Utils;
using IXVALIN.Utils;

namespace IXVALIN.Statics
{
    internal class StaticCalculation : IStaticCalculation, INotifications
    {
        /// <summary>
        /// Safety factors below this, after rounding to two decimals, give a warning rather than a
        /// success.
        /// </summary>
        internal const double WarningThreshold = 4.0;
        /// <summary>
        /// Below this rounded value the result is an error.
        /// </summary>
        internal const double FailureThreshold = 2.0;

        public IEnumerable<INotification> Items => _items;
        
        private IUnitSystem _unitSystem;
        private IVerticalAngle _verticalAngle;
        private ILineArrayMechanics _linearrayMechanics;
        private ILineArrayMechanicsAdapter _lineArrayMechanicsAdapter;
        private IPinpointMode _pinpointMode;
        private readonly IAsyncStaticCalculation _asyncStaticCalculation;
        private readonly ISynchronizationContext _synchronizationContext;
        private IKillableTask<StaticCalculationResult> _lastCalculationTask;
        private Task _lastUpdateMessagesTask;
        private readonly IFrameAndBoxTypeMapper _frameAndBoxTypeMapper;
        /// <summary>
        /// Threshold texts are formatted once with two decimals in the current culture, e.g. 2.0
        /// becomes "2.00".
        /// </summary>
        private readonly string _failureThresholdText = FailureThreshold.ToString("0.00");
        private readonly string _warningThresholdText = WarningThreshold.ToString("0.00");

        public StaticCalculation(
            IAsyncStaticCalculation asyncStaticCalculation,
            ISynchronizationContext synchronizationContext,
            IFrameAndBoxTypeMapper frameAndBoxTypeMapper)
        {
            Throw.IfNull(asyncStaticCalculation, nameof(asyncStaticCalculation));
            Throw.IfNull(synchronizationContext, nameof(synchronizationContext));
            Throw.IfNull(frameAndBoxTypeMapper, nameof(frameAndBoxTypeMapper));

            _synchronizationContext = synchronizationContext;
            _asyncStaticCalculation = asyncStaticCalculation;
            _frameAndBoxTypeMapper = frameAndBoxTypeMapper;
        }

        /// <summary>
        /// Receives the models after construction, subscribes UpdateMessages to every change event
        /// and then runs it once so the list reflects the current state immediately.
        /// </summary>
        public void Inject(
            IUnitSystem unitSystem,
            IVerticalAngle verticalAngle,
            ILineArrayMechanics linearrayMechanics,
            ILineArrayMechanicsAdapter lineArrayMechanicsAdapter,
            IPinpointMode pinpointMode)
        {
            _pinpointMode = pinpointMode;
            _lineArrayMechanicsAdapter = lineArrayMechanicsAdapter;
            _linearrayMechanics = linearrayMechanics;
            _verticalAngle = verticalAngle;
            _unitSystem = unitSystem;

            _verticalAngle.Changed += UpdateMessages;
            _unitSystem.Changed += UpdateMessages;
            _pinpointMode.Changed += UpdateMessages;
            _lineArrayMechanicsAdapter.AnglesChanged += UpdateMessages;
            _lineArrayMechanicsAdapter.FrameTypeChanged += UpdateMessages;
            _lineArrayMechanicsAdapter.BoxTypesChanged += UpdateMessages;
            _linearrayMechanics.IsFlownChanged += UpdateMessages;

            UpdateMessages();
        }

        private void UpdateMessages()
        {
            // Cancels any running calculation first, so its continuation sees a cancelled task and
            // leaves the list to this newer update.
            _lastCalculationTask?.Kill();

            var flybarType = _frameAndBoxTypeMapper.GetFrameType(_lineArrayMechanicsAdapter.FrameType.Value);
            // Materialised with ToList so each box name is mapped once, and the check and the
            // later Select read the same results.
            var boxTypes = _lineArrayMechanicsAdapter.BoxTypes.Select(l => _frameAndBoxTypeMapper.GetBoxType(l)).ToList();

            // An unknown frame or box name wins over every other state, even for a stacked array;
            // an invalid pinpoint mode is only reported for a flown array of at least two boxes.
            if (!flybarType.HasValue || boxTypes.Any(l => !l.HasValue))
            {
                ShowUnknownFrameOrBoxTypeInfoMessage();
            }
            else if (LinearrayIsStacked() || LinearrayHasLessThan2Boxes())
            {
                ShowNoMessages();
            }
            else if (PinpointModeIsInvalid())
            {
                ShowInvalidPinPointConfigurationWarningMessage();
            }
            else
            {
                // The progress message stays until the result continuation replaces it.
                ShowInProgressMessage();
                UpdateSafetyResultsAsync(flybarType.Value, boxTypes.Select(l => l.Value));
            }
        }

        private bool LinearrayIsStacked()
        {
            return !_linearrayMechanics.IsFlown;
        }

        /// <summary>
        /// Raises ItemsChanged only when there was something to clear, so repeated updates for a
        /// stacked or too-short array do not notify again.
        /// </summary>
        private void ShowNoMessages()
        {
            if (!_items.Any()) return;
            _items.Clear();
            ItemsChanged.Raise();
        }

        /// <summary>
        /// Each Show method does nothing if the same single message is already displayed, so rapid
        /// change events do not raise ItemsChanged repeatedly.
        /// </summary>
        private void ShowUnknownFrameOrBoxTypeInfoMessage()
        {
            if (UnknownFrameOrBoxTypeInfoMessageIsShown()) return;
            _items.Clear();
            AddInfo(Resources.UnknownFrameOrBoxType);
            ItemsChanged.Raise();
        }

        private void ShowInvalidPinPointConfigurationWarningMessage()
        {
            if (InvalidPinpointCfgIsShown()) return;
            _items.Clear();
            AddWarning(Resources.InvalidPinpointConfiguration);
            ItemsChanged.Raise();
        }

        private void ShowInProgressMessage()
        {
            if (ProgressIsShown()) return;
            _items.Clear();
            AddProgress(Resources.InProgress);
            ItemsChanged.Raise();
        }

        private void UpdateSafetyResultsAsync(FlybarType frame, IEnumerable<BoxType> boxTypes)
        {
            // Mode is captured now, so the load lines follow the mode the calculation was
            // requested with even if it changes before the result arrives.
            var mode = _pinpointMode.Mode;

            _lastCalculationTask = _asyncStaticCalculation.CalculateAsync(
                boxTypes: boxTypes,
                splayAngles: _lineArrayMechanicsAdapter.AnglesInDegrees,
                flybarType: frame,
                verticalAngle: _verticalAngle.VerticalAngleDegree,
                pickupPointConfig:
                _pinpointMode.Mode == Mode.Single ? PickupConfiguration.Single : PickupConfiguration.Dual,
                positionOfFirstBox: Position.Default);

            // Blocks until the previous result continuation has finished before a new one is
            // chained.
            _lastUpdateMessagesTask?.Wait();
            // The continuation runs whatever the task's outcome and is queued on the scheduler
            // captured by the synchronization context, so results are applied there and not on the
            // worker thread.
            _lastUpdateMessagesTask = _lastCalculationTask.Task.ContinueWith(
                t => SetResultMessages(t, mode), _synchronizationContext.Scheduler);
        }

        /// <summary>
        /// Builds the final list: one severity message from the rounded safety factor, two load
        /// lines in Dual mode, then the disclaimer, followed by a single ItemsChanged.
        /// </summary>
        private void SetResultMessages(Task<StaticCalculationResult> task, Mode mode)
        {
            // A cancelled task belongs to a superseded request, whose replacement already owns the
            // list.
            if (task.IsCanceled) return;
            // Any failure in validation, name conversion or the solver is shown as the unknown
            // frame or box type message.
            if (task.IsFaulted)
            {
                ShowUnknownFrameOrBoxTypeInfoMessage();
                return;
            }

            _items.Clear();

            // Rounding comes before the comparison, so the message agrees with the printed value:
            // 1.996 becomes 2.00 and is a warning, not an error; 3.999 becomes 4.00 and counts as
            // fulfilled.
            var resultSF = Math.Round(task.Result.LowestSf, 2);
            var sf = resultSF.ToString("0.00");

            if (resultSF < FailureThreshold)
            {
                var message = string.Format(Resources.FailedFormat, sf, _failureThresholdText);
                AddError(message);
            }
            else if (resultSF < WarningThreshold)
            {
                var message = string.Format(Resources.WarningFormat, sf, _warningThresholdText);
                AddWarning(message);
            }
            else
            {
                // The fulfilled message quotes the warning threshold, the limit a success has
                // reached.
                var message = string.Format(Resources.FulfilledFormat, sf, _warningThresholdText);
                AddSuccess(message);
            }

            if (mode == Mode.Dual)
            {
                // Loads are formatted in the mass unit that is current when the result arrives; a
                // change of the unit system restarts the whole calculation through its Changed
                // event.
                var units = _unitSystem.CurrentDefaultMass.Symbol;
                var frontLoad = _unitSystem.CurrentDefaultMass.ToFormattedUnitString(task.Result.FrontPinpointLoad);
                var rearLoad = _unitSystem.CurrentDefaultMass.ToFormattedUnitString(task.Result.RearPinpointLoad);
                AddInfo(string.Format(Resources.FrontLoadFormat, frontLoad, units));
                AddInfo(string.Format(Resources.RearLoadFormat, rearLoad, units));
            }

            AddInfo(Resources.Disclaimer);
            ItemsChanged.Raise();
        }

        private void AddInfo(string message)
        {
            AddNotification(Severity.Info, message);
        }

        private void AddWarning(string message)
        {
            AddNotification(Severity.Warning, message);
        }

        private void AddError(string message)
        {
            AddNotification(Severity.Error, message);
        }

        private void AddProgress(string message)
        {
            AddNotification(Severity.Progress, message);
        }

        private void AddSuccess(string message)
        {
            AddNotification(Severity.Success, message);
        }

        private void AddNotification(Severity severity, string message)
        {
            _items.Add(new Notification(severity, message));
        }

        /// <summary>
        /// These checks recognise the displayed state by comparing the single item's text with the
        /// resource string.
        /// </summary>
        private bool UnknownFrameOrBoxTypeInfoMessageIsShown()
        {
            return _items.Count == 1 && _items[0].Message == Resources.UnknownFrameOrBoxType;
        }

        private bool InvalidPinpointCfgIsShown()
        {
            return _items.Count == 1 && _items[0].Message == Resources.InvalidPinpointConfiguration;
        }

        private bool ProgressIsShown()
        {
            return _items.Count == 1 && _items[0].Message == Resources.InProgress;
        }

        private bool LinearrayHasLessThan2Boxes()
        {
            return _lineArrayMechanicsAdapter.AnglesInDegrees.Count() < 2;
        }

        private bool PinpointModeIsInvalid()
        {
            return _pinpointMode.Mode == Mode.Invalid;
        }

        private class Notification : INotification
        {
            public Notification(Severity severity, string message)
            {
                Severity = severity;
                Message = message;
                Details = "";
            }

            public string Message { get; }
            public string Details { get; }
            public Severity Severity { get; }
        }
        /// <summary>
        /// Created at field initialisation, so it exists before Inject; being readonly, it is only
        /// cleared and refilled, never replaced.
        /// </summary>
        private readonly List<INotification> _items = new List<INotification>();
        public event Action ItemsChanged;
    }
}
