/*
 * Backs the WPF filters panel. It holds one low and one sub frequency filter view, a growable list
 * of high frequency views, and the enabled state and counters of the two lift pairs. Controllers
 * write the active filter set through IFiltersView. This refreshes the bindings without raising
 * ActiveFilterSetChanged, while a change made through the public setter raises the event. The lift
 * buttons are commands that only raise their *Requested events, so what a lift does is up to
 * whoever handles those events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using IXVALIN.Filters.Gui.Interfaces;
using IXVALIN.Utils;

namespace IXVALIN.Filters.Gui.WPF
{
	/// <summary>
	/// View model of the filters panel, shown by <see cref="FiltersView" />. The controllers set it through
	/// <see cref="IFiltersView" />; the filter set that the user chooses and the lift buttons that the user
	/// presses raise the *Changed and *Requested events.
	/// </summary>
	public class FiltersViewModel : ViewModel, IFiltersView
	{
		/// <summary>
		/// Created on the first read of Control and reused after that.
		/// </summary>
		private FiltersView _control;
		private FilterSetTypes _activeFilterSet;
		private IFilterView _lowFrequencyFilterView;
		private IFilterView _subFrequencyFilterView;
		private Visibility _subwooferFilterVisible = Visibility.Visible;
		private bool _lowFrequencyLiftUpEnabled;
		private bool _lowFrequencyLiftDownEnabled;
		private bool _highFrequencyLiftUpEnabled;
		private bool _highFrequencyLiftDownEnabled;
		private int _lowFrequencyLiftCounter;
		private int _highFrequencyLiftCounter;

		public FiltersViewModel()
		{
			// Each command does nothing but raise its event, and Command always reports that it
			// can run.
			LowFrequencyLiftUpCommand = new Command(() => LowFrequencyLiftUpRequested.Raise());
			LowFrequencyLiftDownCommand = new Command(() => LowFrequencyLiftDownRequested.Raise());
			HighFrequencyLiftUpCommand = new Command(() => HighFrequencyLiftUpRequested.Raise());
			HighFrequencyLiftDownCommand = new Command(() => HighFrequencyLiftDownRequested.Raise());
		}

		public FilterSetTypes ActiveFilterSet
		{
			get { return _activeFilterSet; }
			set
			{
				// Raised only when the value really changes, so setting the current filter set
				// again is silent.
				if (Set(ref _activeFilterSet, value))
				{
					ActiveFilterSetChanged.Raise();
				}
			}
		}

		FilterSetTypes IFiltersView.ActiveFilterSet
		{
			get { return _activeFilterSet; }
			// Controller path: the bindings are notified under ActiveFilterSet's name, but
			// ActiveFilterSetChanged is not raised, so the controller's own change is not reported
			// back to it.
			set { Set(ref _activeFilterSet, value, nameof(ActiveFilterSet)); }
		}

		public event Action ActiveFilterSetChanged;

		public object Control
		{
			// Builds the view once with this object as its DataContext; every later read returns
			// the same view.
			get { return _control ?? (_control = new FiltersView { DataContext = this }); }
		}

		public IFilterView LowFrequencyFilterView
		{
			get { return _lowFrequencyFilterView; }
			// Private, so only InsertLowFrequencyFilterView replaces it. Set still notifies the
			// binding, which lets the panel swap in the new view.
			private set { Set(ref _lowFrequencyFilterView, value); }
		}

		public IFilterView SubFrequencyFilterView
		{
			get { return _subFrequencyFilterView; }
			private set { Set(ref _subFrequencyFilterView, value); }
		}

		public ObservableCollection<IFilterView> HighFrequencyFilterViews { get; } = new ObservableCollection<IFilterView>();

		public Visibility SubwooferFilterVisible
		{
			get { return _subwooferFilterVisible; }
			set { Set(ref _subwooferFilterVisible, value); }
		}

		public void InsertLowFrequencyFilterView(object lowFrequencyFilterView)
		{
			// Hard cast: an argument that is not an IFilterView throws InvalidCastException and
			// leaves the current view in place.
			LowFrequencyFilterView = (IFilterView)lowFrequencyFilterView;
		}

		public void InsertSubFrequencyFilterView(object subFrequencyFilterView)
		{
			SubFrequencyFilterView = (IFilterView)subFrequencyFilterView;
		}

		/// <summary>
		/// Adds to the end in the order given; the ObservableCollection reports each add to the
		/// bindings.
		/// </summary>
		public void AppendHighFrequencyFilterViews(IEnumerable<object> highFrequencyFilterViews)
		{
			foreach (var view in highFrequencyFilterViews)
			{
				// If a cast fails partway through, the views cast before it stay added.
				HighFrequencyFilterViews.Add((IFilterView)view);
			}
		}

		/// <summary>
		/// Removes views from the end. For example, with four views, removing 2 leaves the first
		/// two. Zero or a negative count removes nothing.
		/// </summary>
		public void RemoveHighFrequencyFilterViews(int numberOfViewsToRemove)
		{
			for (int i = 0; i < numberOfViewsToRemove; i++)
			{
				// Asking to remove more views than there are empties the list, and then
				// RemoveAt(-1) throws ArgumentOutOfRangeException.
				HighFrequencyFilterViews.RemoveAt(HighFrequencyFilterViews.Count - 1);
			}
		}

		public event Action LowFrequencyLiftUpRequested;
		public event Action LowFrequencyLiftDownRequested;
		public event Action HighFrequencyLiftUpRequested;
		public event Action HighFrequencyLiftDownRequested;

		public ICommand LowFrequencyLiftUpCommand { get; }
		public ICommand LowFrequencyLiftDownCommand { get; }
		public ICommand HighFrequencyLiftUpCommand { get; }
		public ICommand HighFrequencyLiftDownCommand { get; }

		public bool LowFrequencyLiftUpEnabled
		{
			get { return _lowFrequencyLiftUpEnabled; }
			set { Set(ref _lowFrequencyLiftUpEnabled, value); }
		}

		public bool LowFrequencyLiftDownEnabled
		{
			get { return _lowFrequencyLiftDownEnabled; }
			set { Set(ref _lowFrequencyLiftDownEnabled, value); }
		}

		public bool HighFrequencyLiftUpEnabled
		{
			get { return _highFrequencyLiftUpEnabled; }
			set { Set(ref _highFrequencyLiftUpEnabled, value); }
		}

		public bool HighFrequencyLiftDownEnabled
		{
			get { return _highFrequencyLiftDownEnabled; }
			set { Set(ref _highFrequencyLiftDownEnabled, value); }
		}

		public int LowFrequencyLiftCounter
		{
			get { return _lowFrequencyLiftCounter; }
			set { Set(ref _lowFrequencyLiftCounter, value); }
		}

		public int HighFrequencyLiftCounter
		{
			get { return _highFrequencyLiftCounter; }
			set { Set(ref _highFrequencyLiftCounter, value); }
		}
	}
}
