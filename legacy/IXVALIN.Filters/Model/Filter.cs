/*
 * Holds one filter's Rdnet name and raises RdnetDisplayNameChanged only when a different string is
 * assigned, so setting the same name again triggers no handlers.
 */
using System;
using IXVALIN.Utils;

namespace IXVALIN.Filters.Model
{
    internal class Filter : IFilter
    {
        private string  _rdnetDisplayName;

        public Filter( string rdnetDisplayName )
        {
            _rdnetDisplayName          = rdnetDisplayName;
        }

        public string RdnetDisplayName
        {
            get { return _rdnetDisplayName; }
            set {
                    if( _rdnetDisplayName != value )
                    { 
                        _rdnetDisplayName   = value;
                        RdnetDisplayNameChanged.Raise();
                    }
            }
        }
        public event Action RdnetDisplayNameChanged;
    }
}
