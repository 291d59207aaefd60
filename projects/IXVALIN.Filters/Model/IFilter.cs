/*
 * Declares a filter model that holds an Rdnet display name and has an event for its changes.
 */
using System;

namespace IXVALIN.Filters.Model
{
	internal interface IFilter
	{
		string RdnetDisplayName { set; get; }
		event Action RdnetDisplayNameChanged;
	}
}
