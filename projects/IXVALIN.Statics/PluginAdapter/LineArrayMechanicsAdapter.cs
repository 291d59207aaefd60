/*
 * Mirrors the plugin mechanics' element list as three derived values: the angles between
 * consecutive elements in degrees, the first element's type as the frame type, and the types of
 * all later elements as box types. Any ElementsChanged or per-element AngleChanged event triggers
 * a full rebuild. The rebuild drops the old handlers, snapshots the new list, hooks each element,
 * recomputes the values and raises all three change events. Update also runs once in the
 * constructor, so the properties are filled before any event fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVALIN.Utils;
using S4.Plugin.LineArrayMechanics;

namespace IXVALIN.Statics.PluginAdapter
{
    class LineArrayMechanicsAdapter : ILineArrayMechanicsAdapter
    {
        private readonly ILineArrayMechanics _mechanics;
        private List<IElement> _elements = new List<IElement>();

        public LineArrayMechanicsAdapter(ILineArrayMechanics mechanics)
        {
            _mechanics = mechanics;
            _mechanics.ElementsChanged += Update;
            Update();
        }

        public IEnumerable<double> AnglesInDegrees { get; private set; }

        public event Action AnglesChanged;

        public IEnumerable<string> BoxTypes { get; private set; }

        public event Action BoxTypesChanged;

        public MayBe<string> FrameType { get; private set; }

        public event Action FrameTypeChanged;

        private void Update()
        {
            // Unhooking the old snapshot first stops removed elements from still triggering Update
            // and keeps surviving elements from getting a second handler.
            UnsubscribeFromStoredElements();
            UpdateStoredElementsFromCurrent();
            SubscribeToStoredElements();
            UpdateAnglesFromStoredElements();
            UpdateFrameTypeAndBoxTypesFromStoredElements();
            // All three events are raised on every update, even when a value did not change.
            AnglesChanged.Raise();
            BoxTypesChanged.Raise();
            FrameTypeChanged.Raise();
        }

        private void UpdateAnglesFromStoredElements()
        {
            var angles = new List<double>();
            // The last element has no next element, so 4 elements give 3 angles; with an empty
            // list Take(-1) yields nothing.
            foreach (var element in _elements.Take(_elements.Count - 1))
            {
                // Converts radians to degrees, so π/6 becomes 30.
                angles.Add(element.AngleToNextElement.Value * 180 / Math.PI);
            }

            AnglesInDegrees = angles;
        }

        private void UpdateFrameTypeAndBoxTypesFromStoredElements()
        {
            if (_elements.Any())
            {
                FrameType = _elements.First().TypeId;
            }
            else
            {
                FrameType = (string)null;
            }

            var boxTypes = new List<string>();
            // Skipping the frame means a single-element list gives no box types.
            foreach (var element in _elements.Skip(1))
            {
                boxTypes.Add(element.TypeId);
            }

            BoxTypes = boxTypes;
        }

        private void UpdateStoredElementsFromCurrent()
        {
            // ToList keeps a snapshot, so the later unsubscribe runs against exactly the elements
            // that were subscribed.
            _elements = _mechanics.Elements.ToList();
        }

        private void SubscribeToStoredElements()
        {
            foreach (var element in _elements)
            {
                element.AngleChanged += Update;
            }
        }

        private void UnsubscribeFromStoredElements()
        {
            foreach (var element in _elements)
            {
                element.AngleChanged -= Update;
            }
        }
    }
}
