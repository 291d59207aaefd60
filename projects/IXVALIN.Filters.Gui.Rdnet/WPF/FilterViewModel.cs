/*
 * Keeps the state of one filter selector for WPF binding: the Rd-Net and local choices, the lists
 * they are picked from, the active filter set and the visibility. Every setter goes through
 * ViewModel.Set, so bindings are told only about real changes. The two selections can be written
 * two ways: the public setters also raise the matching *Changed event, while the IFilterView
 * setters only update the field and the binding.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using IXVALIN.Filters.Gui.Interfaces;
using IXVALIN.Utils;

namespace IXVALIN.Filters.Gui.WPF
{
	/// <summary>
	/// View model of one filter selector. The controller sets it through <see cref="IFilterView" />;
	/// a selection that the user makes through the bound properties raises the *Changed events.
	/// </summary>
	public class FilterViewModel : ViewModel, IFilterView
	{
		private FilterSetTypes _activeFilterSet;
		private string _selectedFilterRdnet;
		private string _selectedFilterLocal;
		private IEnumerable<string> _availableFiltersRdnet;
		private IEnumerable<string> _availableFiltersLocal;
		private Visibility _visible = Visibility.Visible;

		public FilterSetTypes ActiveFilterSet
		{
			get { return _activeFilterSet; }
			set { Set(ref _activeFilterSet, value); }
		}

		public string SelectedFilterRdnet
		{
			get { return _selectedFilterRdnet; }
			set
			{
				// Set returns false when the new value equals the stored one, so picking the entry
				// that is already selected raises no event.
				if (Set(ref _selectedFilterRdnet, value))
				{
					SelectedFilterRdnetChanged.Raise();
				}
			}
		}

		string IFilterView.SelectedFilterRdnet
		{
			get { return _selectedFilterRdnet; }
			// Passing the public property's name makes the bindings refresh. Because
			// SelectedFilterRdnetChanged is not raised here, a value the controller writes does
			// not come back to it as a user selection.
			set { Set(ref _selectedFilterRdnet, value, nameof(SelectedFilterRdnet)); }
		}

		public string SelectedFilterLocal
		{
			get { return _selectedFilterLocal; }
			set
			{
				if (Set(ref _selectedFilterLocal, value))
				{
					SelectedFilterLocalChanged.Raise();
				}
			}
		}

		string IFilterView.SelectedFilterLocal
		{
			get { return _selectedFilterLocal; }
			// Same as the Rd-Net member: notifies under SelectedFilterLocal without raising
			// SelectedFilterLocalChanged.
			set { Set(ref _selectedFilterLocal, value, nameof(SelectedFilterLocal)); }
		}

		public IEnumerable<string> AvailableFiltersRdnet
		{
			get { return _availableFiltersRdnet; }
			set { Set(ref _availableFiltersRdnet, value); }
		}

		public IEnumerable<string> AvailableFiltersLocal
		{
			get { return _availableFiltersLocal; }
			set { Set(ref _availableFiltersLocal, value); }
		}

		public Visibility Visible
		{
			get { return _visible; }
			set { Set(ref _visible, value); }
		}

		public event Action SelectedFilterRdnetChanged;
		public event Action SelectedFilterLocalChanged;
	}
}
