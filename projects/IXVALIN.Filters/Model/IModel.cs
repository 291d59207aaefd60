/*
 * Declares the filters model: the filter set type, one low-frequency filter, one sub filter, a
 * high-frequency filter list that grows by appending and shrinks by removing a count, lift
 * counters for both bands and a list of high-frequency lift state values. Each of these mutable
 * values except the single filters has its own change event.
 */
using System;
using System.Collections.Generic;
using S4.Plugin.LineArrayMechanics;

namespace IXVALIN.Filters.Model
{
	internal interface IModel
	{
		IFilterSetType FilterSetType { get; }
		IFilter LowFrequencyFilter { get; }
		IFilter SubFrequencyFilter { get; }
		ILineArrayMechanics LineArrayMechanics { get; }
		bool IsSub(int boxid);
		bool HasSub();
		IReadOnlyList<IFilter> HighFrequencyFilters { get; }
		void AppendHighFrequencyFilters(IEnumerable<IFilter> valuesToAppend);
		void RemoveLastHighFrequencyFilters(int numberOfValuesToRemove);
		event Action HighFrequencyFiltersCountChanged;

		int LowFrequencyLiftCounter { get; set; }
		int HighFrequencyLiftCounter { get; set; }
		event Action LowFrequencyLiftCounterChanged;
		event Action HighFrequencyLiftCounterChanged;

		IReadOnlyList<int> HighFrequencyFiltersLiftState { get; set; }
		event Action HighFrequencyFiltersLiftStateChanged;
	}
}
