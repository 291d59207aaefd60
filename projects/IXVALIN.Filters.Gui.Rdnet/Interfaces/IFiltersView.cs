/*
 * Declares the container view for a whole filter set: one low-frequency filter view, a collection
 * of high-frequency filter views and a subwoofer filter view whose visibility can be switched. It
 * also has lift up and down requests for each band, with enable flags and counters. Child views
 * are passed in as plain objects, so this interface refers to no controller types.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace IXVALIN.Filters.Gui.Interfaces
{
	public interface IFiltersView
	{
		FilterSetTypes ActiveFilterSet { set; get; }
		event Action ActiveFilterSetChanged;

		object Control { get; }

		IFilterView LowFrequencyFilterView { get; }
		ObservableCollection<IFilterView> HighFrequencyFilterViews { get; }

		void InsertLowFrequencyFilterView(object lowFrequencyFilterView);
		void InsertSubFrequencyFilterView(object subFrequencyFilterView);
		Visibility SubwooferFilterVisible { set; get; }
		void AppendHighFrequencyFilterViews(IEnumerable<object> highFrequencyFilterViews);
		/// <summary>
		/// Takes only a count, not the views themselves.
		/// </summary>
		void RemoveHighFrequencyFilterViews(int numberOfViewsToRemove);

		event Action LowFrequencyLiftUpRequested;
		event Action LowFrequencyLiftDownRequested;
		event Action HighFrequencyLiftUpRequested;
		event Action HighFrequencyLiftDownRequested;

		bool LowFrequencyLiftUpEnabled { set; get; }
		bool LowFrequencyLiftDownEnabled { set; get; }
		bool HighFrequencyLiftUpEnabled { set; get; }
		bool HighFrequencyLiftDownEnabled { set; get; }

		int LowFrequencyLiftCounter { set; get; }
		int HighFrequencyLiftCounter { set; get; }
	}
}
