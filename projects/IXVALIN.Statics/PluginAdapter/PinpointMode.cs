/*
 * Classifies the suspension's selected pinpoints as Single, Dual or Invalid and raises Changed
 * only when that classification moves. Inject must run before anything else. It stores the
 * suspension and the mechanics adapter, subscribes UpdateMode to selection and frame-type changes,
 * and computes the first mode. For a two-pinpoint selection, each label is mapped to a pinpoint
 * type through the current frame type.
 */
using System;
using System.Linq;
using IXVALIN.Statics.IxvalinAdapter;
using IXVALIN.Utils;
using S4.Plugin.LineArraySuspension;

namespace IXVALIN.Statics.PluginAdapter
{
    class PinpointMode : IPinpointModeWithInjection, IPinpointMode
    {
        private ILineArraySuspension _suspension;
        private ILineArrayMechanicsAdapter _lineArrayMechanicsAdapter;
        private readonly IPinPointTypeMapper _pinPointTypeMapper;

        /// <summary>
        /// Only the mapper is stored here; Mode keeps its default value until Inject computes it.
        /// </summary>
        public PinpointMode(IPinPointTypeMapper pinPointTypeMapper)
        {
            _pinPointTypeMapper = pinPointTypeMapper;
        }

        public Mode Mode { get; private set; }

        public event Action Changed;

        public void Inject(ILineArraySuspension suspension, ILineArrayMechanicsAdapter lineArrayMechanicsAdapter)
        {
            _suspension = suspension;
            _suspension.SelectedPinpointsChanged += UpdateMode;
            _lineArrayMechanicsAdapter = lineArrayMechanicsAdapter;
            _lineArrayMechanicsAdapter.FrameTypeChanged += UpdateMode;
            UpdateMode();
        }

        private void UpdateMode()
        {
            var newMode = CalculateMode();
            // Recalculations that give the same mode raise nothing, for example a frame-type
            // change while one pinpoint stays selected.
            if (Mode != newMode)
            {
                Mode = newMode;
                Changed.Raise();
            }
        }

        private Mode CalculateMode()
        {
            // A single selected pinpoint is Single whatever the frame type.
            if (_suspension.SelectedPinpoints.Count() == 1)
            {
                return Mode.Single;
            }

            // Zero, three or more selected pinpoints are Invalid.
            if (_suspension.SelectedPinpoints.Count() != 2)
            {
                return Mode.Invalid;
            }

            // The frame type is read only in the two-pinpoint case.
            var firstPinPointType =
                _pinPointTypeMapper.GetPinPointType(_lineArrayMechanicsAdapter.FrameType.Value,
                    _suspension.SelectedPinpoints.ElementAt(0).Label);
            var secondPinPointType =
                _pinPointTypeMapper.GetPinPointType(_lineArrayMechanicsAdapter.FrameType.Value,
                    _suspension.SelectedPinpoints.ElementAt(1).Label);
            // Either label having no type for this frame makes the pair Invalid.
            if (!firstPinPointType.HasValue || !secondPinPointType.HasValue)
            {
                return Mode.Invalid;
            }

            // Dual needs one First and one Last in either order; any other pair, such as First
            // with First, is Invalid.
            if (firstPinPointType == PinPointType.First && secondPinPointType == PinPointType.Last ||
                firstPinPointType == PinPointType.Last && secondPinPointType == PinPointType.First)
            {
                return Mode.Dual;
            }

            return Mode.Invalid;
        }
    }
}
