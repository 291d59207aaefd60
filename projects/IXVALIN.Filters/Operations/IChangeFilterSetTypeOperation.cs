/*
 * Declares an operation that switches the filter set type to a given value.
 */
using IXVALIN.Filters.Model;

namespace IXVALIN.Filters.Operations
{
    internal interface IChangeFilterSetTypeOperation
    {
        void Execute(FilterSetTypes value);
    }
}
