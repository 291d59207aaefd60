// Stand-in for the S4 host: the pinpoints a line array is suspended from.
using System;
using System.Collections.Generic;
using System.Linq;

namespace S4.Plugin.LineArraySuspension
{
    public interface IPinpoint
    {
        string Label { get; }
    }

    public interface ILineArraySuspension
    {
        IEnumerable<IPinpoint> SelectedPinpoints { get; }
        event Action SelectedPinpointsChanged;
    }

    public class Pinpoint : IPinpoint
    {
        public Pinpoint(string label)
        {
            Label = label;
        }

        public string Label { get; }
    }

    public class Suspension : ILineArraySuspension
    {
        private List<IPinpoint> _selectedPinpoints = new List<IPinpoint>();

        public IEnumerable<IPinpoint> SelectedPinpoints
        {
            get { return _selectedPinpoints; }
            set
            {
                _selectedPinpoints = value.ToList();
                SelectedPinpointsChanged?.Invoke();
            }
        }

        public event Action SelectedPinpointsChanged;
    }
}
