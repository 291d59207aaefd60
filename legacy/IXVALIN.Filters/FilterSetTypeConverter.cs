/*
 * Translates the filter set type between the GUI interface enum and the model enum, mapping Rdnet
 * to Rdnet and Local to Local in both directions.
 */
using System;
using IXVALIN.Filters.Gui.Interfaces;

namespace IXVALIN.Filters
{
    internal static class FilterSetTypeConverter
    {
        public static FilterSetTypes ConvertFilterSetTypeToView(Model.FilterSetTypes value)
        {
            switch (value)
            {
                case Model.FilterSetTypes.Rdnet:
                    return FilterSetTypes.Rdnet;
                case Model.FilterSetTypes.Local:
                    return FilterSetTypes.Local;
                default:
                    // Any value outside the two known members, such as an out-of-range integer
                    // cast to the enum, ends in a plain Exception rather than falling back to a
                    // default.
                    throw new Exception("Unknown filter set type!");
            }
        }

        public static Model.FilterSetTypes ConvertFilterSetTypeToModel(FilterSetTypes value)
        {
            switch (value)
            {
            case FilterSetTypes.Rdnet:
                    return Model.FilterSetTypes.Rdnet;
            case FilterSetTypes.Local:
                    return Model.FilterSetTypes.Local;
                default:
                    throw new Exception("Unknown filter set type!");
            }
        }
    }
}
