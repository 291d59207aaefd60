// Stand-in for the S4 host: the mechanics of a line array, its frame first, then its boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace S4.Plugin.LineArrayMechanics
{
    public interface IElement
    {
        string TypeId { get; }
        double? AngleToNextElement { get; }
        event Action AngleChanged;
    }

    public interface ILineArrayMechanics
    {
        IEnumerable<IElement> Elements { get; }
        event Action ElementsChanged;
        bool IsFlown { get; }
        event Action IsFlownChanged;
    }

    public class Element : IElement
    {
        private double? _angleToNextElement;

        public Element(string typeId, double? angleToNextElement)
        {
            TypeId = typeId;
            _angleToNextElement = angleToNextElement;
        }

        public string TypeId { get; }

        /// <summary>The angle to the next element, in radians.</summary>
        public double? AngleToNextElement
        {
            get { return _angleToNextElement; }
            set
            {
                _angleToNextElement = value;
                AngleChanged?.Invoke();
            }
        }

        public event Action AngleChanged;
    }

    public class LineArray : ILineArrayMechanics
    {
        private List<IElement> _elements = new List<IElement>();
        private bool _isFlown = true;

        public IEnumerable<IElement> Elements
        {
            get { return _elements; }
            set
            {
                _elements = value.ToList();
                ElementsChanged?.Invoke();
            }
        }

        public event Action ElementsChanged;

        public bool IsFlown
        {
            get { return _isFlown; }
            set
            {
                _isFlown = value;
                IsFlownChanged?.Invoke();
            }
        }

        public event Action IsFlownChanged;
    }
}
