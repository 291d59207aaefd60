namespace IXVALIN.Filters.Model
{
    using System;
    using System.Collections.Generic;
    using S4.Plugin.LineArrayMechanics;
    using Utils;

    /// <summary>
    /// Holds the filter state per band and derives box indices from the line array elements.
    /// </summary>
    internal class Model : IModel
    {
        private int _lowFrequencyLiftCounter;
        private int _highFrequencyLiftCounter;
        private readonly List<IFilter> _highFrequencyFilters = new List<IFilter>();
        private IReadOnlyList<int> _highFrequencyFiltersLiftState = new List<int>();

        public IFilterSetType FilterSetType { get; } = new FilterSetType();

        public Model(
            ILineArrayMechanics lam,
            string lowFrequencyFilterRdnetDisplayName,
            string subFrequencyFilterRdnetDisplayName)
        {
            LineArrayMechanics = lam;
            LowFrequencyFilter = new Filter(lowFrequencyFilterRdnetDisplayName);
            SubFrequencyFilter = new Filter(subFrequencyFilterRdnetDisplayName);
        }

        public IFilter LowFrequencyFilter { get; }

        public IFilter SubFrequencyFilter { get; }

        public ILineArrayMechanics LineArrayMechanics { get; }
        /// <summary>
        /// Rebuilt on every access from the current elements, leaving out those matching the flybar
        /// pattern. For example, elements [flybar, A, B] give modules [A, B], with box 0 being A.
        /// </summary>
        public List<IElement> LineArrayModules
        {
            get
            {
                List<IElement> modules = new List<IElement>();
                foreach (var element in LineArrayMechanics.Elements)
                {
                    if (!BoxConstants.FlyBarRegex.IsMatch(element.TypeId))
                        modules.Add(element);
                }
                return modules;
            }
        }

        public IReadOnlyList<IFilter> HighFrequencyFilters
        { 
            get
            {
                return _highFrequencyFilters;
            }
        }

        public event Action HighFrequencyFiltersCountChanged;

        public void AppendHighFrequencyFilters(System.Collections.Generic.IEnumerable<IFilter> valuesToAppend)
        {
            _highFrequencyFilters.AddRange(valuesToAppend);
            // Raised after the list has changed, so handlers see the new count.
            HighFrequencyFiltersCountChanged.Raise();
        }

        public void RemoveLastHighFrequencyFilters(int numberOfValuesToRemove)
        {
            // Removes from the end, so the count must be between 0 and the current count or
            // RemoveRange throws. Passing Count clears the list.
            _highFrequencyFilters.RemoveRange(_highFrequencyFilters.Count - numberOfValuesToRemove, numberOfValuesToRemove);
            HighFrequencyFiltersCountChanged.Raise();
        }

        public int LowFrequencyLiftCounter
        {
            get
            {
                return _lowFrequencyLiftCounter;
            }
            set
            {
                // Assigning the current value raises no event.
                if (_lowFrequencyLiftCounter == value)
                {
                    return;
                }

                _lowFrequencyLiftCounter = value;
                LowFrequencyLiftCounterChanged.Raise();
            }
        }

        public int HighFrequencyLiftCounter
        {
            get
            {
                return _highFrequencyLiftCounter;
            }
            set
            {
                if (_highFrequencyLiftCounter == value)
                {
                    return;
                }

                _highFrequencyLiftCounter = value;
                HighFrequencyLiftCounterChanged.Raise();
            }
        }

        public event Action LowFrequencyLiftCounterChanged;
        
        public event Action HighFrequencyLiftCounterChanged;

        public IReadOnlyList<int> HighFrequencyFiltersLiftState
        {
            get
            {
                return _highFrequencyFiltersLiftState;
            }
            set
            {
                // There is no equality check here, so every assignment raises the event, even with
                // the same list.
                _highFrequencyFiltersLiftState = value;
                HighFrequencyFiltersLiftStateChanged.Raise();
            }
        }

        public event Action HighFrequencyFiltersLiftStateChanged;

        public bool IsSub(int boxid) {
            // Out-of-range ids return false rather than throwing, so callers may pass channel
            // indices beyond the module count.
            if (boxid < 0 || boxid >= this.LineArrayModules.Count)
                return false;

            IElement el = this.LineArrayModules[boxid];
            // Uses an exact, case-sensitive match against SubLabels.
            return BoxConstants.SubLabels.Contains(el.TypeId);
        }

        public bool HasSub() {
            foreach (var el in this.LineArrayModules) {
                if (BoxConstants.SubLabels.Contains(el.TypeId))
                    return true;
            }
            return false;
        }
    }
}
