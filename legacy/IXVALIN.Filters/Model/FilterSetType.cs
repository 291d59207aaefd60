/*
 * Holds which filter set is active and raises TypeChanged only when a different value is assigned.
 */
using System;
using IXVALIN.Utils;

namespace IXVALIN.Filters.Model
{
    internal class FilterSetType: IFilterSetType
    {
        public FilterSetTypes Type
        {
            get { return _type; }
            set
            {
                if( _type != value )
                {
                    _type = value;
                    TypeChanged.Raise();
                }
            }
        }
        public  event  Action TypeChanged;
        private FilterSetTypes  _type;
    }
}
