/*
 * Declares the filter set type model: a settable type with a change event.
 */
using System;

namespace IXVALIN.Filters.Model
{
    internal interface IFilterSetType
    {
        FilterSetTypes Type { set; get; }
        event Action TypeChanged;
    }
}
