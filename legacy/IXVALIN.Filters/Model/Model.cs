/*
 * Holds the shared filter state: the active filter set, one low frequency filter, a list of high
 * frequency filters and their lift state, and two lift counters. Each change raises its own event.
 */
using System;
using System.Collections.Generic;
using IXVALIN.Utils;

namespace IXVALIN.Filters.Model
{
    internal class Model : IModel
    {
        public IFilterSetType FilterSetType { get; } = new FilterSetType();
        public event Action HighFrequencyFiltersCountChanged;

        public Model( string lowFrequencyFilterRdnetDisplayName )
        {
            LowFrequencyFilter         = new Filter( lowFrequencyFilterRdnetDisplayName );
        }

        public IFilter LowFrequencyFilter { get; }
        public IReadOnlyList<IFilter> HighFrequencyFilters { get { return _highFrequencyFilters; } }

        /// <summary>
        /// The sequence is enumerated once by AddRange, and one count event is raised for the whole
        /// batch.
        /// </summary>
        public void AppendHighFrequencyFilters( IEnumerable<IFilter> valuesToAppend )
        {
            _highFrequencyFilters.AddRange( valuesToAppend );
            HighFrequencyFiltersCountChanged.Raise();
        }

        /// <summary>
        /// Removes from the end: with 5 filters, removing 2 calls RemoveRange(3, 2). Asking for
        /// more than Count gives a negative start index, and RemoveRange throws.
        /// </summary>
        public void RemoveLastHighFrequencyFilters( int numberOfValuesToRemove )
        {
            _highFrequencyFilters.RemoveRange( _highFrequencyFilters.Count - numberOfValuesToRemove ,numberOfValuesToRemove );
            HighFrequencyFiltersCountChanged.Raise();
        }

        /// <summary>
        /// Both counters raise their event only when the value differs from the stored one.
        /// </summary>
        public int LowFrequencyLiftCounter
        {
            get { return _lowFrequencyLiftCounter; }
            set
            {
                if( _lowFrequencyLiftCounter == value ) return;
                _lowFrequencyLiftCounter = value;
                LowFrequencyLiftCounterChanged.Raise();
            }
        }


        public event Action LowFrequencyLiftCounterChanged;


        public int HighFrequencyLiftCounter
        {
            get { return _highFrequencyLiftCounter; }
            set
            {
                if( _highFrequencyLiftCounter == value ) return;
                _highFrequencyLiftCounter = value;
                HighFrequencyLiftCounterChanged.Raise();
            }
        }


        public event Action HighFrequencyLiftCounterChanged;

        public IReadOnlyList<int> HighFrequencyFiltersLiftState
        {
            get { return _highFrequencyFiltersLiftState; }
            // Unlike the other setters, this one raises its event on every assignment, even with
            // an equal list.
            set { _highFrequencyFiltersLiftState = value; HighFrequencyFiltersLiftStateChanged.Raise(); }
        }

        public event Action HighFrequencyFiltersLiftStateChanged;

        private int _lowFrequencyLiftCounter;
        private int _highFrequencyLiftCounter;
        private readonly List<IFilter> _highFrequencyFilters = new List<IFilter>();
        IReadOnlyList<int> _highFrequencyFiltersLiftState = new List<int>();
    }
}
