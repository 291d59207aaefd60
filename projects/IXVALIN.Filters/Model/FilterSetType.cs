/*
 * Holds which filter set type is active and raises TypeChanged only when a different value is
 * assigned. It starts at the enum's default value.
 */
namespace IXVALIN.Filters.Model
{
    using System;
    using Utils;

    internal class FilterSetType : IFilterSetType
    {
        private FilterSetTypes _type;

        public FilterSetTypes Type
        {
            get { return _type; }
            set
            {
                if (_type != value)
                {
                    _type = value;
                    TypeChanged.Raise();
                }
            }
        }

        public event Action TypeChanged;
    }
}
