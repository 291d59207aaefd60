/*
 * Declares a view for picking one filter from either of two name lists, Rdnet or Local, raising a
 * separate event when either selection changes.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace IXVALIN.Filters.Gui.Interfaces
{
	public enum FilterSetTypes
	{
		Rdnet,
		Local,
	}

	public interface IFilterView
	{
		FilterSetTypes ActiveFilterSet { set; get; }

		string SelectedFilterRdnet { set; get; }
		string SelectedFilterLocal { set; get; }

		IEnumerable<string> AvailableFiltersRdnet { set; get; }
		IEnumerable<string> AvailableFiltersLocal { set; get; }

		Visibility Visible { set; get; }

		event Action SelectedFilterRdnetChanged;
		event Action SelectedFilterLocalChanged;
	}
}
